/*
 * A damageable vehicle built on Blink that switches itself on and off with its animation. While
 * the animation plays, ActivateVehicle arms the KillZone child, starts the MovementDust sound and
 * emitter and refreshes the A* pathfinding graphs over its collider; when it stops,
 * DeactivateVehicle reverses these. HitVehicle subtracts damage from the Health component and
 * updates the HealthBar child. On the first drop to zero or below, it awards command points and,
 * for every XP type except SpecialVehicleDestroy, XP to each Soldier-tagged object. Both values
 * are looked up once in Start from GameSettings by their configured types.
 */
using UnityEngine;
using System.Collections;

public class VehicleBase : Blink {
	public bool isMovingVehicle;

	public float commandPointsYIncrement = 10f;
	public CommandPoints.CommandPointsType commandPointsType;
	public float cooldownUpdatePathfindingGraphs = 1f;
	public float cooldownUpdatePathfindingGraphsCounter = 0f;

	private bool isVehicleActive;
	private bool isVehicleTriggered;
	protected Health health;
	private bool isDestroyed;
	public Transform destroyedPrefab;
	public float destroyedPrefabAppearsTime;
	private int commandPointsValue;

	private float xpValue;
	public SoldierStorage.XPType xpType;

	protected Transform movementDust;
	private HealthBar healthBar;

	// Use this for initialization
	protected override void Start () {
		health = myTransform.GetComponent<Health>();
		commandPointsValue = GameSettings.GetCommandPointsValue(commandPointsType);
		xpValue = GameSettings.GetXPValue(xpType);
		movementDust = myTransform.Find("MovementDust");
		if (movementDust != null) {
			movementDust.audio.playOnAwake = false;
			movementDust.audio.loop = true;
			movementDust.audio.Pause();
		}
		Transform healthBarTransform = myTransform.Find("HealthBarPosition");
		if(healthBarTransform != null) {
			healthBar = healthBarTransform.GetComponent<HealthBar>();
		}

		base.Start();
		SetHitBlinkRimPower(GameSettings.hitBlinkRimPowerCharacter);
	}
	
	protected override void FixedUpdate () {
		if (animation.isPlaying) {
			ActivateVehicle();
		}
		else {
			DeactivateVehicle();
		}
		
		base.FixedUpdate();
	}


	public virtual bool HitVehicle(float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType) {

		if (health != null) {
			
			// The blink plays only if the vehicle still had hit points before this hit.
			if (health.hitPoints > 0f) {
				HitBlink();
			}

			health.hitPoints -= hitForce;	


			if (healthBar != null) {
				if (health.hitPoints <= 0f) {
					healthBar.DeathHealthBar();
					// The fraction is current over original hit points, e.g. a hit of 25 against
					// 20 remaining of 100 leaves -5, and -5/100 = -0.05 goes to the death bar.
					healthBar.UpdateHealthBar(health.hitPoints / health.GetOriginalHitPoints());
				}
				else {
					healthBar.ShowHealthBar();
					healthBar.UpdateHealthBar(health.hitPoints / health.GetOriginalHitPoints());
				}
			}


			if (health.hitPoints <= 0f) {
				// isDestroyed makes the rewards and the true result happen once; later hits still
				// lower hit points but return false. Untagging removes the vehicle from tag-based
				// searches.
				if (!isDestroyed) {
					isDestroyed = true;
					myTransform.tag = "Untagged";
					GameObject featuresGO = GameObject.FindGameObjectWithTag("Features");
					if (featuresGO != null) {
						LevelStatics.AddCommandPoints(commandPointsValue, myTransform.position, commandPointsYIncrement, commandPointsType);
					}
					if (xpType != SoldierStorage.XPType.SpecialVehicleDestroy) {
						GameObject[] soldierTargets = GameObject.FindGameObjectsWithTag("Soldier");
						if (soldierTargets.Length > 0) {
							for (int i = 0; i < soldierTargets.Length; i++) {
								SoldierStatics soldierStatics = soldierTargets[i].GetComponent<SoldierStatics>();
								if (soldierStatics != null) {
									soldierStatics.AddXP(xpValue);							
								}
							}
						}
					}
					return true;
				}
			}
		}

		return false;
	}
	
	public void ActivateVehicle() {
		// The isVehicleActive guard means calling this every FixedUpdate acts only on the change.
		// isVehicleTriggered, once set, is never cleared here.
		if (isVehicleActive) {
			return;
		}

		isVehicleActive = true;
		isVehicleTriggered = true;

		Transform killZone = myTransform.Find("KillZone");
		if (killZone != null) {
			VehicleKillZone vehicleKillZone = killZone.GetComponent<VehicleKillZone>();
			if (vehicleKillZone != null) {
				vehicleKillZone.isActive = true;
			}
		}

		if (movementDust != null) {
			movementDust.audio.Play();
			if(movementDust.GetComponent<ParticleEmitter>() != null){
				movementDust.GetComponent<ParticleEmitter>().emit = true;
			}
		}
		if (myTransform.collider != null) {
			myTransform.collider.enabled = true;
			
			// Bounds is a struct, so the graph update two and a half seconds later uses the
			// collider's bounds as they were at activation.
			StartCoroutine (WaitToUpdatePathfinding (2.5f, myTransform.collider.bounds));
		}
	}

	IEnumerator WaitToUpdatePathfinding(float seconds, Bounds bounds){
		yield return new WaitForSeconds(seconds);
		AstarPath.active.UpdateGraphs(bounds);
	}

	public bool IsVehicleTriggered() {
		return isVehicleTriggered;
	}

	public void DeactivateVehicle() {
		if (!isVehicleActive) {
			return;
		}
		isVehicleActive = false;
		
		Transform killZone = myTransform.Find("KillZone");
		if (killZone != null) {
			VehicleKillZone vehicleKillZone = killZone.GetComponent<VehicleKillZone>();
			if (vehicleKillZone != null) {
				vehicleKillZone.isActive = false;
			}
		}
		
		if (movementDust != null) {
			movementDust.audio.Pause();
			if(movementDust.GetComponent<ParticleEmitter>() != null){
				movementDust.GetComponent<ParticleEmitter>().emit = false;
			}
		}
		if (myTransform.collider != null) {
			myTransform.collider.enabled = true;
			Bounds bounds = myTransform.collider.bounds;
			AstarPath.active.UpdateGraphs(bounds);
		}
	}
}
