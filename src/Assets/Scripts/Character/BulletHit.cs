using UnityEngine;

// The bullet. Its shooter instantiates it at the barrel, facing the target, sets shooter and speed and starts it moving
// (isMoving), and destroys it when its range is flown. It flies straight ahead at speed and hits the first thing on its
// way that takes a hit from it, for hitForce:
// - a bullet of the squad (its shooter is a soldier) hits enemies, civilians, animals, vehicles, buildings and target boards
//   and flies through soldiers and freed prisoners; an enemy's bullet hits only soldiers and freed prisoners;
// - a dead character is flown through; a wounded one is hit only when canHitWounded (the player's own shot);
// - vehicles, buildings and target boards stop every bullet (an enemy's does them no harm), and so do things tagged
//   BlockBullet and the ground. Anything else is flown through.
public class BulletHit : MonoBehaviour {
	public float hitForce = GameSettings.enemyBulletHitForce;
	
	[HideInInspector]
	public Transform shooter;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public bool isMoving;
	[HideInInspector]
	public bool canHitWounded;
	
	private Transform myTransform;
	private bool isShooterChecked;
	private bool isSoldiersBullet;
	
	void Awake () {
		myTransform = transform;
	}
	
	void Update () {
		if (!isMoving) {
			return;
		}
		
		if (!isShooterChecked) {
			isShooterChecked = true;
			isSoldiersBullet = IsSoldierSide(shooter);
		}
		
		Vector3 direction = myTransform.forward;
		float step = speed * Time.deltaTime;
		if (step <= 0) {
			return;
		}
		
		// The nearest thing on this step's way that stops the bullet
		RaycastHit[] hits = Physics.RaycastAll(new Ray(myTransform.position, direction), step);
		bool isHit = false;
		RaycastHit nearestHit = new RaycastHit();
		for (int i = 0; i < hits.Length; i++) {
			if ((!isHit || hits[i].distance < nearestHit.distance) && StopsBullet(hits[i].transform)) {
				nearestHit = hits[i];
				isHit = true;
			}
		}
		
		if (isHit) {
			myTransform.position = nearestHit.point;
			Hit(nearestHit.transform);
		}
		else {
			myTransform.position += direction * step;
		}
	}
	
	private bool StopsBullet (Transform hitTransform) {
		if (IsShooter(hitTransform)) {
			return false;
		}
		
		MonoBehaviour receiver = FindReceiver(hitTransform);
		if (receiver == null) {
			int groundLayers = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("UnwalkableGround");
			return hitTransform.tag == "BlockBullet" || ((1 << hitTransform.gameObject.layer) & groundLayers) != 0;
		}
		
		CharacterBase character = receiver as CharacterBase;
		if (character != null) {
			if (character.isWounded ? !canHitWounded : character.isDead) {
				return false;
			}
			return IsSoldierSide(character.transform) != isSoldiersBullet;
		}
		
		if (receiver is AnimalBase) {
			return isSoldiersBullet && !((AnimalBase)receiver).isDead;
		}
		
		return true;
	}
	
	private void Hit (Transform hitTransform) {
		isMoving = false;
		
		MonoBehaviour receiver = FindReceiver(hitTransform);
		if (receiver is CharacterBase) {
			((CharacterBase)receiver).HitCharacter(hitForce, shooter, true, myTransform.position, 0, 0, true, CountAreaDamage.DamageType.Bullet);
		}
		else if (isSoldiersBullet) {
			if (receiver is VehicleBase) {
				((VehicleBase)receiver).HitVehicle(hitForce * GameSettings.bulletVehicleHitForceFactor, shooter, CountAreaDamage.DamageType.Bullet);
			}
			else if (receiver is BuildingState) {
				((BuildingState)receiver).HitBuilding(hitForce * GameSettings.bulletBuildingHitForceFactor, shooter, CountAreaDamage.DamageType.Bullet);
			}
			else if (receiver is AnimalBase) {
				((AnimalBase)receiver).HitAnimal(hitForce, shooter, true, CountAreaDamage.DamageType.Bullet);
			}
			else if (receiver is TargetBoard) {
				((TargetBoard)receiver).HitBoard(hitForce, CountAreaDamage.DamageType.Bullet);
			}
		}
		
		Destroy(gameObject);
	}
	
	// What takes the hit on hitTransform: the character, vehicle, building, animal or target board it is part of.
	private MonoBehaviour FindReceiver (Transform hitTransform) {
		for (Transform t = hitTransform; t != null; t = t.parent) {
			MonoBehaviour receiver = t.GetComponent<CharacterBase>();
			if (receiver == null) receiver = t.GetComponent<VehicleBase>();
			if (receiver == null) receiver = t.GetComponent<BuildingState>();
			if (receiver == null) receiver = t.GetComponent<AnimalBase>();
			if (receiver == null) receiver = t.GetComponent<TargetBoard>();
			if (receiver != null) {
				return receiver;
			}
		}
		return null;
	}
	
	private bool IsShooter (Transform hitTransform) {
		for (Transform t = hitTransform; t != null; t = t.parent) {
			if (shooter != null && t == shooter) {
				return true;
			}
		}
		return false;
	}
	
	// Soldiers and the prisoners they have freed are on one side, everyone else on the other.
	private bool IsSoldierSide (Transform t) {
		return t != null && (t.tag == "Soldier" || t.tag == "CivilianSoldier" || t.GetComponent<CharacterSoldier>() != null);
	}
}
