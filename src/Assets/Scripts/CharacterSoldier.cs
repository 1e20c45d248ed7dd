/*
 * Specialises CharacterBase for player soldiers, covering move and idle animations with footstep
 * decals, group-wide stopping, pathfinding orders and a victory cheering loop. StopMoving halts
 * this soldier at once and flags every other soldier. Each flagged soldier then stops in
 * FixedUpdate through LateStopMoving, once a 1.5 second wait has passed and it is within 12 units
 * of its target. Grenades and bazooka rockets start above the average position of all soldiers
 * rather than at the shooter. Once the end animation starts, base updates stop and water sounds
 * are silenced.
 */
using UnityEngine;
using System.Collections;

public class CharacterSoldier : CharacterBase {
	private bool shouldStop = false;
	
	private float stopWaitingTimeCounter;
	private float stopWaitingTime = 1.5f;
	private float stopDistance = 12;
	
	private HitIndicator hitIndicator;
	
	public HealthParticle healthParticle;
	public bool isEndAnimationOn = false;
	private int animationCounter = 0;
	
	private float trailTimer;
	
	private PlayerPurchasedStuff.ItemType specialistType;
	
	protected override void Awake () {
		base.Awake();
	}
	
	protected override void Start () {
		stopWaitingTimeCounter = stopWaitingTime;
	
		base.Start();
		
		// find hit indicator
		GameObject theFeatureObj = GameObject.FindGameObjectWithTag("Features");
		if (theFeatureObj != null) {
			hitIndicator = theFeatureObj.GetComponent<HitIndicator>();
		}
		
		Transform theHpUpTransform = myTransform.Find("HealthUp");
		if (theHpUpTransform != null) {
			healthParticle = theHpUpTransform.GetComponent<HealthParticle>();
		}
		
		// The specialist type comes from the object name; a specialist whose name matches none of
		// the three keeps the enum's default value.
		if (isSpecialist) {
			if (name.Contains("Medic")) {
				specialistType = PlayerPurchasedStuff.ItemType.medic;
			}
			else if (name.Contains("MachineGunner")) {
				specialistType = PlayerPurchasedStuff.ItemType.machineGunner;
			}
			else if (name.Contains("DeltaForce")) {
				specialistType = PlayerPurchasedStuff.ItemType.deltaForce;
			}
		}
	}
	
	protected override void FixedUpdate () {
		if (!isEndAnimationOn) {
			if (!isDead) {
				if (isMoving) {
					animation.CrossFade("move");
					
					// A footstep decal is placed each time the timer runs out, and the timer is
					// then refilled from the DecalSystem's interval.
					trailTimer -= Time.deltaTime;
					if (trailTimer < 0) {
						DecalSystem theDecalSystem = Camera.mainCamera.GetComponent<DecalSystem>();
						theDecalSystem.AddDecal(DecalSystem.DecalType.Footstep, myTransform.position);

						trailTimer = theDecalSystem.footStepTimer;
					}
				}
				else if (!isShooting) {
					animation.CrossFade(idleAnimationName);
				}
			}
			
			if (shouldStop) {
				LateStopMoving();
			}
		
			base.FixedUpdate();
		}
		else {
			// During the end animation base.FixedUpdate is skipped, and every Water-tagged audio
			// source is stopped on each fixed step.
			WaterWalkOff();
			
			// stop water effect
			GameObject[] waterArray = GameObject.FindGameObjectsWithTag("Water");
			for (int i = 0; i < waterArray.Length; i++) {
				if (waterArray[i].audio != null && waterArray[i].audio.isPlaying) {
					waterArray[i].audio.Stop();
				}
			}
		}
	}
	
	public PlayerPurchasedStuff.ItemType GetSpecialistType () {
		return specialistType;
	}
	
	public void StartEndAnimation () {
		string endingAnimationName = "cheer";
		// cheer2 is chosen half the time, and only when the animation component has that clip.
		if (animation["cheer2"] && Random.value > 0.5f) {
			endingAnimationName = "cheer2";
		}
		isEndAnimationOn = true;
		animation.CrossFade(endingAnimationName);
		
		// The look target is kept at the soldier's own height so the body turns toward the camera
		// while staying upright.
		Vector3 lookPosition = Camera.mainCamera.transform.position;
		lookPosition.y = myTransform.position.y;
		myTransform.LookAt(lookPosition);
		
		StartCoroutine(WaitToChangeEndAnimation(Random.value + 1.0f));
	}
	
	/// <summary>
	/// Alternates idle and cheering every one to two seconds: counter 0 plays idle, 1 cheers, 2
	/// plays idle, and so on. After the tenth change the chain ends. StartEndAnimation does not
	/// reset the counter.
	/// </summary>
	IEnumerator WaitToChangeEndAnimation (float seconds) {
		yield return new WaitForSeconds(seconds);
		
		if (animationCounter % 2 == 0) {
			animation.CrossFade(idleAnimationName);
		}
		else {
			string cheerAnimationName = "cheer";
			if (animation["cheer2"] && Random.value > 0.5f) {
				cheerAnimationName = "cheer2";
			}
			
			animation.CrossFade(cheerAnimationName);
		}
		
		animationCounter++;
		
		if (animationCounter < 10) {
			StartCoroutine(WaitToChangeEndAnimation(Random.value + 1.0f));
		}
	}
	
	/// <summary>
	/// Stops this soldier immediately and defers the others through shouldStop, so they halt only
	/// once they are close to their own targets.
	/// </summary>
	public void StopMoving () {
		GameObject[] soldiersArray = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiersArray.Length; i++) {
			if (myTransform.gameObject != soldiersArray[i]) {
				CharacterSoldier aCharacterSoldier = soldiersArray[i].GetComponent<CharacterSoldier>();
				if (aCharacterSoldier != null) {
					aCharacterSoldier.shouldStop = true;
				}
			}
		}
		
		isMoving = false;
	}
	
	/// <summary>
	/// First counts stopWaitingTime down, then checks the distance on every step; a soldier that
	/// never gets within stopDistance keeps moving. The countdown is refilled only when a stop
	/// completes, so after StartMoving clears shouldStop, a later stop request may skip the wait.
	/// </summary>
	void LateStopMoving () {
		if (stopWaitingTimeCounter > 0) {
			stopWaitingTimeCounter -= Time.fixedDeltaTime;
		}
		else {
			if (Vector3.Distance(myTransform.position, movementTarget) < stopDistance) {
				stopWaitingTimeCounter = stopWaitingTime;
			
				isMoving = false;
				shouldStop = false;
			}
		}
	}
	
	public void StartMoving (Vector3 target, bool resetOldPath) {
		if (seeker != null) {
			if (resetOldPath) {
				path = null;
			}
			
			// The path result comes back through MyCompleteFunction. When resetOldPath is false,
			// the existing path and waypoint index are kept.
			seeker.StartPath(myTransform.position, target, MyCompleteFunction);
				
			if (resetOldPath) {
				currentWaypoint = 0;
			}
			
			isMoving = true;
			
			shouldStop = false;
			
			SetMovementTarget(target);
		}
	}
	
	/// <summary>
	/// Requests a new path to the existing movement target, starting from a point offset by
	/// randomisation; the target itself is left unchanged.
	/// </summary>
	public void StartMovingSeparation (Vector3 randomisation, bool resetOldPath) {
		if (seeker != null) {
			if (resetOldPath) {
				path = null;
			}
			
			seeker.StartPath(myTransform.position + randomisation, GetMovementTarget(), MyCompleteFunction);
				
			if (resetOldPath) {
				currentWaypoint = 0;
			}
			
			isMoving = true;
			
			shouldStop = false;
		}
	}
	
	public void SetShootingDirectionTarget (Transform target) {
		isShooting = true;
		
		SetShootingTarget(target);
	}
	
	public override void ThrowGrenade(Vector3 startPosition, Transform shooter, Vector3 target, float accuracy) {
		GameObject[] soldiersArray = GameObject.FindGameObjectsWithTag("Soldier");
		
		// startPosition is ignored and replaced by the soldiers' average position raised 6 units.
		// For example, soldiers at (0,0,0) and (4,0,2) give (2,6,1). With no soldiers nothing is
		// thrown.
		if (soldiersArray.Length > 0) {
			Vector3 positionSum = soldiersArray[0].transform.position;
			for (int i = 1; i < soldiersArray.Length; i++) {
				positionSum += soldiersArray[i].transform.position;
			}
			
			positionSum /= soldiersArray.Length;
			
			// from the ground
			positionSum.y += 6;
			
			base.ThrowGrenade(positionSum, shooter, target, accuracy);
		}
	}
	
	public override void FireBazooka (Transform startPointTransform, Transform shooter, Vector3 target, float accuracy) {
		GameObject[] soldiersArray = GameObject.FindGameObjectsWithTag("Soldier");
		
		if (soldiersArray.Length > 0) {
			Vector3 positionSum = soldiersArray[0].transform.position;
			for (int i = 1; i < soldiersArray.Length; i++) {
				positionSum += soldiersArray[i].transform.position;
			}
			
			positionSum /= soldiersArray.Length;
			
			// from the ground
			positionSum.y += 9f;
			
			// A shared scene object named ShootingTargetSpecial is moved and aimed to act as the
			// launch point, so that object must exist.
			Transform tempTransform = GameObject.Find("ShootingTargetSpecial").transform;
			tempTransform.position = positionSum;
			tempTransform.LookAt(target);
			
			base.FireBazooka(tempTransform, shooter, target, accuracy);
		}
	}
	
	public override void HitCharacter (float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType) {
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		
		// Flashes the on-screen hit indicator after the base damage handling, but only if one was
		// found at Start.
		if (hitIndicator != null) {
			hitIndicator.FlashIndicators();
		}
	}
	
	public override void OnDestroy () {
		base.OnDestroy();
	}
	
	public override void WaterWalkOn () {
		base.WaterWalkOn();
	}
	
	public override void WaterWalkOff () {
		base.WaterWalkOff();
	}
}
