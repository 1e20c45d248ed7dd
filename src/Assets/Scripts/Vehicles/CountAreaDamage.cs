using UnityEngine;

// On "Features": the damage of an explosion to everything around it.
public class CountAreaDamage : MonoBehaviour {
	// What did the damage; every Hit... method is told.
	public enum DamageType {
		Bullet,
		TechnicalBullet,
		TankAmmo,
		Grenade,
		Bazooka,
		SoldierAirStrike,
		EnemyAirStrike,
		Mine,
		Dynamite,
		SuicideExplosion,
		VehicleKillZone,
		AngryChicken,
		Zombie
	}
	
	public float shooterDamageFactor = 0.1f;	// the part of the damage the shooter takes when the explosion gives him small damage
	
	/// <summary>
	/// Damages the characters, vehicles, buildings, animals and target boards within damageRadius of explosion.
	/// The damage (and the physical forces on characters) is whole up to damageRadius - damageReductionDistance
	/// and falls off evenly to nothing at damageRadius. The shooter (and the exploding object itself) is not hurt,
	/// except that with smallDamageForShooter the shooter takes shooterDamageFactor of his share.
	/// </summary>
	public void AreaDamage (Transform explosion, Transform shooter, float damageRadius, float damage, float damageReductionDistance,
	                        float physicalForceForward, float physicalForceUp, bool smallDamageForShooter, DamageType damageType) {
		Vector3 center = explosion.position;
		
		foreach (Object o in Object.FindObjectsOfType(typeof(CharacterBase))) {
			CharacterBase character = (CharacterBase)o;
			if (character.isDead && !character.isWounded) {
				continue;
			}
			float factor = DamageFactor(character.transform, explosion, shooter, center, damageRadius, damageReductionDistance, smallDamageForShooter);
			if (factor > 0) {
				character.HitCharacter(damage * factor, shooter, true, center, physicalForceForward * factor, physicalForceUp * factor, false, damageType);
			}
		}
		
		foreach (Object o in Object.FindObjectsOfType(typeof(VehicleBase))) {
			VehicleBase vehicle = (VehicleBase)o;
			float factor = DamageFactor(vehicle.transform, explosion, shooter, center, damageRadius, damageReductionDistance, smallDamageForShooter);
			if (factor > 0) {
				vehicle.HitVehicle(damage * factor, shooter, damageType);
			}
		}
		
		foreach (Object o in Object.FindObjectsOfType(typeof(BuildingState))) {
			BuildingState building = (BuildingState)o;
			float factor = DamageFactor(building.transform, explosion, shooter, center, damageRadius, damageReductionDistance, smallDamageForShooter);
			if (factor > 0) {
				building.HitBuilding(damage * factor, shooter, damageType);
			}
		}
		
		foreach (Object o in Object.FindObjectsOfType(typeof(AnimalBase))) {
			AnimalBase animal = (AnimalBase)o;
			if (animal.isDead) {
				continue;
			}
			float factor = DamageFactor(animal.transform, explosion, shooter, center, damageRadius, damageReductionDistance, smallDamageForShooter);
			if (factor > 0) {
				animal.HitAnimal(damage * factor, shooter, true, damageType);
			}
		}
		
		foreach (Object o in Object.FindObjectsOfType(typeof(TargetBoard))) {
			TargetBoard board = (TargetBoard)o;
			float factor = DamageFactor(board.transform, explosion, shooter, center, damageRadius, damageReductionDistance, smallDamageForShooter);
			if (factor > 0) {
				board.HitBoard(damage * factor, damageType);
			}
		}
	}
	
	// The part (0..1) of the explosion's damage that reaches target.
	private float DamageFactor (Transform target, Transform explosion, Transform shooter, Vector3 center, float damageRadius, float damageReductionDistance, bool smallDamageForShooter) {
		if (target == explosion) {
			return 0;
		}
		
		float distance = Vector3.Distance(center, NearestPoint(target, center));
		if (distance > damageRadius) {
			return 0;
		}
		
		float factor = 1;
		if (damageReductionDistance > 0 && distance > damageRadius - damageReductionDistance) {
			factor = (damageRadius - distance) / damageReductionDistance;
		}
		
		if (shooter != null && target == shooter) {
			factor = smallDamageForShooter ? factor * shooterDamageFactor : 0;
		}
		
		return factor;
	}
	
	// The point of target (of its collider's bounds, if it has one) nearest to position.
	private Vector3 NearestPoint (Transform target, Vector3 position) {
		if (target.collider == null || !target.collider.enabled) {
			return target.position;
		}
		
		Bounds bounds = target.collider.bounds;
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		return new Vector3(Clamp(position.x, min.x, max.x), Clamp(position.y, min.y, max.y), Clamp(position.z, min.z, max.z));
	}
	
	private float Clamp (float value, float min, float max) {
		return value < min ? min : (value > max ? max : value);
	}
}
