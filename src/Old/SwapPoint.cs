/*
 * Spawns a soldier that stands untagged at this point, then turns it into a live "Soldier" once
 * the point is active and something reaches it. StartSwapPoint must run first: it sets the started
 * flag and creates the soldier, which ActivatePoint, OnTriggerEnter and Swap all rely on.
 * Activation either finds a soldier already inside the sphere radius and swaps after half a
 * second, or waits for a trigger. Swap plays a cheer and an effect, then WaitToSwap tags the
 * soldier and registers it with every scene object found by tag that tracks soldiers.
 */
using UnityEngine;
using System.Collections;

public class SwapPoint : MonoBehaviour {

	/// <summary>
	/// Cached in Awake; it supplies the spawn pose and the centre for distance checks.
	/// </summary>
	Transform myTransform;

	public Transform ring;

	public Transform newSoldierPrefab;
	/// <summary>
	/// The pending instance stays untagged until WaitToSwap, so searches for "Soldier" skip it
	/// until then.
	/// </summary>
	Transform newSoldier;

	public Transform effectPrefab;
	
	public bool isRespawn;
	
	public bool isStartInStart = true;
	
	public bool showGizmo = true;

	/// <summary>
	/// OnTriggerEnter swaps only when started and active and not yet triggered; isTriggered blocks
	/// further swaps until StartSwapPoint clears it.
	/// </summary>
	bool isStarted;
	bool isActive;
	bool isTriggered;

	// Use this for initialization
	void Awake () {
		myTransform = transform;
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void StartSwapPoint () {
		isStarted = true;
		isActive = false;
		isTriggered = false;

		if (ring != null && ring.particleEmitter != null) {
			ring.particleEmitter.emit = true;
		}
		
		// Destroying the earlier instance keeps one pending soldier per point when StartSwapPoint
		// runs again.
		if (newSoldier != null) {
			Destroy (newSoldier.gameObject);
		}
		
		newSoldier = Instantiate (newSoldierPrefab, myTransform.position, myTransform.rotation) as Transform;
		newSoldier.tag = "Untagged";
	}

	public void SetRingParticleOff () {
		if (ring != null && ring.particleEmitter != null) {
			ring.particleEmitter.emit = false;
		}
	}

	/// <summary>
	/// Repeated calls while already active do nothing. The tag scan catches soldiers already
	/// standing inside, who would not raise a new trigger-enter event.
	/// </summary>
	public void ActivatePoint () {
		if (!isActive) {
			isActive = true;
			
			if (ring != null && ring.particleEmitter != null) {
				ring.particleEmitter.emit = true;
			}

			GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");

			for (int i = 0; i < soldiers.Length; i++) {
				// Compares against the raw collider radius: a soldier 2 units away with radius 3
				// counts as inside.
				if (Vector3.Distance(soldiers[i].transform.position, myTransform.position) < myTransform.GetComponent<SphereCollider>().radius) {
					isTriggered = true;
					// isTriggered is set before the delay, so a trigger during the half second
					// cannot start a second swap.
					StartCoroutine(WaitToStartSwap(.5f));
					break;
				}
			}
		}
	}
	
	public void DeactivatePoint () {
		if (isActive) {
			isActive = false;
			
			if (ring != null && ring.particleEmitter != null) {
				ring.particleEmitter.emit = false;
			}
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.transform != newSoldier && isStarted && isActive && !isTriggered) {
			Swap ();
		}
	}

	IEnumerator WaitToStartSwap (float seconds) {
		yield return new WaitForSeconds(seconds);
		Swap();
	}

	/// <summary>
	/// Setting isTriggered first and deactivating stops new trigger events from calling Swap again
	/// while the cheer plays.
	/// </summary>
	void Swap () {
		isTriggered = true;
		DeactivatePoint();
		
		if (newSoldier != null && newSoldier.animation["cheer"] != null) {
			newSoldier.animation["cheer"].wrapMode = WrapMode.Once;
			// Layer 10000 ranks this clip above lower animation layers, so the cheer overrides
			// them while it plays once.
			newSoldier.animation["cheer"].layer = 10000;
			newSoldier.animation.CrossFade("cheer");
		
			if (effectPrefab != null) {
				Transform effect = (Transform)Instantiate (effectPrefab, newSoldier.transform.position, effectPrefab.rotation);

				if (effect.GetComponent<ExplosionDestroy>() != null) {
					
				} else if (effect.GetComponent<ParticleSystem>() != null){
					// Particle effects are destroyed after duration plus start lifetime plus one
					// second, for example 2 + 1.5 + 1 = 4.5 s; nothing here destroys effects that
					// have ExplosionDestroy.
					StartCoroutine(WaitToDestroy(effect.particleSystem.duration+effect.particleSystem.startLifetime+1, effect));
				}

				effect.audio.Play();
			}
			
			// The swap completes when the cheer ends. Without a cheer clip it completes after 0 s.
			// With no soldier it never completes.
			StartCoroutine(WaitToSwap(newSoldier.animation["cheer"].length));
		} else if (newSoldier != null) {
			StartCoroutine(WaitToSwap(0f));
		}

		if (MenuProperties.nextMissionIsZombie) {
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");

			// The new soldier is still untagged here, so the count of exactly four covers only the
			// soldiers already active.
			if (soldiers.Length == 4) {
				AchievementAgent.SubmitAchievement(AchievementAgent.ZombieAchievementType.STRENGTH_IN_NUMBERS);
			}
		}
	}
	
	IEnumerator WaitToSwap (float seconds) {
		yield return new WaitForSeconds(seconds);

		if (!isRespawn) {
			
		} else {
			AchievementAgent.ZombieLazarus();
		}

		if (newSoldier != null) {
			// From here on the soldier appears in "Soldier" searches, including the ones each
			// listener below runs.
			newSoldier.tag = "Soldier";
			
			if (isRespawn) {
				// A respawned soldier keeps half its current hit points, for example 100 becomes
				// 50.
				newSoldier.GetComponent<Health>().hitPoints = newSoldier.GetComponent<Health>().hitPoints*.5f;
			}

			GameObject.FindGameObjectWithTag("Features").transform.GetComponent<SoldierShoot>().FindSoldiers();
			
			GameObject[] waters = GameObject.FindGameObjectsWithTag("Water");
			for (int i = 0; i < waters.Length; i++) {
				ColliderTriggerMovementSpeed slowdown = waters[i].GetComponent<ColliderTriggerMovementSpeed>();
				if (slowdown != null) {
					slowdown.AddSoldierToFollowArray(newSoldier.gameObject);
				}
			}
			
			// Only observers whose isObserveTargetSearched returns true get the new target; the
			// others are skipped.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			for (int i = 0; i < enemies.Length; i++) {
				CharacterEnemyCharge en = enemies[i].GetComponent<CharacterEnemyCharge>();
				if (en != null && en.isObserveTargetSearched()) {
					en.AddObserveTarget(newSoldier.gameObject);
					en.GetSoldierTransforms();
				}
			}
			
			GameObject[] eliminates = GameObject.FindGameObjectsWithTag("Eliminate");
			for (int i = 0; i < eliminates.Length; i++) {
				CharacterEnemyCharge en = eliminates[i].GetComponent<CharacterEnemyCharge>();
				if (en != null && en.isObserveTargetSearched()) {

					en.AddObserveTarget(newSoldier.gameObject);
					en.GetSoldierTransforms();
				}
			}
			
			GameObject[] enemyGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
			for (int i = 0; i < enemyGuards.Length; i++) {
				CharacterEnemyGuard en = enemyGuards[i].GetComponent<CharacterEnemyGuard>();
				if (en != null && en.isObserveTargetSearched()) {
					en.AddObserveTarget(newSoldier.gameObject);
				}
			}

			GameObject[] tankTurrets = GameObject.FindGameObjectsWithTag("TankTurret");
			for (int i = 0; i < tankTurrets.Length; i++) {
				TankTurret en = tankTurrets[i].GetComponent<TankTurret>();
				if (en != null && en.isObserveTargetSearched()) {
					en.AddObserveTarget(newSoldier.gameObject);
				}
			}

			GameObject[] technicalTurrets = GameObject.FindGameObjectsWithTag("TechnicalTurret");
			for (int i = 0; i < technicalTurrets.Length; i++) {
				TechnicalTurret en = technicalTurrets[i].GetComponent<TechnicalTurret>();
				if (en != null && en.isObserveTargetSearched()) {
					en.AddObserveTarget(newSoldier.gameObject);
				}
			}
			
			GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
			for (int i = 0; i < civilians.Length; i++) {
				CharacterCivilian c = civilians[i].GetComponent<CharacterCivilian>();
				if (c != null && c.isObserveTargetSearched()) {
					c.AddObserveTarget(newSoldier.gameObject);
				}
			}
			
			// Chickens rebuild their soldier list, which also re-picks their random target.
			GameObject[] chickens = GameObject.FindGameObjectsWithTag("Animal");
			for (int i = 0; i < chickens.Length; i++) {
				ZombieChicken c = chickens[i].GetComponent<ZombieChicken>();
				if (c != null) {
					c.GetSoldierTransforms();
				}
			}
		}
	}

	IEnumerator WaitToDestroy (float seconds, Transform someTransform) {
		yield return new WaitForSeconds(seconds);
		Destroy (someTransform.gameObject);
	}
}
