/*
 * Drives a bomber chicken that chases a randomly chosen soldier and explodes next to it.
 * GetSoldierTransforms picks the target and caches all soldier transforms; other scripts also call
 * it when soldiers change. FixedUpdate asks the Seeker for a fresh path on a cooldown. Run walks
 * the waypoints that MyCompleteFunction stores and switches to Attack when any cached soldier is
 * within attackDistance. FireAttack then starts WaitToExplode, which spawns the effect, applies
 * area damage through the "Features" object and destroys the chicken. HitAnimal spawns a single
 * drop on death.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

public class ZombieChicken : AnimalBase {
	public ZombieChickenType zombieChickenType; public enum ZombieChickenType {Bomber}

	public Transform explosionPrefab;
	GameObject target;
	/// <summary>
	/// Snapshot used by Run for the attack-range test; it stays null until a search finds at least
	/// one soldier.
	/// </summary>
	Transform[] soldierTransforms;

	protected Seeker seeker;
	public Path path;
	protected int currentWaypoint;
	float cooldownToGetNewPathCounter; // For Path Settings
	
	public Transform zombieDrop;
	private bool isZombieDropDropped;

	public Transform zombieRiseAudioPoint;

	public float attackDistance = 6f;
	
	public float explosionDamageRadius = 4f;
	public float explosionDamage = 10f;
	public float explosionDamageReductionDistance = 4f;
	
	public float explosionPhysicalForceForward = 2000f;
	public float explosionPhysicalForceUp = 200f;
	public CountAreaDamage.DamageType damageType = CountAreaDamage.DamageType.Zombie;

	public float astarSpeed = 300;
	
	public float nextWaypointDistance = 3;
	
	public float turningSmoothing = 0.3F;

	public float cooldownToGetNewPath = 1;
	/// <summary>
	/// Offset that places the drop 2 units above the chicken.
	/// </summary>
	private Vector3 zombieDropPosition = new Vector3(0, 2, 0);

	protected override void Start () {
		GetSoldierTransforms();

		seeker = GetComponent<Seeker>();
		// The first repath comes a full cooldown after the immediate GetNewPath call below.
		cooldownToGetNewPathCounter = cooldownToGetNewPath;

		base.Start();

		GetNewPath();
		animalMode = AnimalMode.Run;

		if (zombieRiseAudioPoint != null) {
			Destroy(zombieRiseAudioPoint.gameObject, zombieRiseAudioPoint.audio.clip.length);
		}
	}

	public void GetSoldierTransforms () {
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");

		if (soldiers.Length > 0) {
			// Random.Range with int bounds excludes the upper bound, so with 3 soldiers rand is 0
			// to 2 and each soldier can be chosen. With no soldiers, the target and the array keep
			// their old values.
			int rand = UnityEngine.Random.Range (0, soldiers.Length);
			soldierTransforms = new Transform[soldiers.Length];

			for (int i = 0; i < soldiers.Length; i++) {
				if (i == rand) {
					target = soldiers[i];
				}
				
				soldierTransforms[i] = soldiers[i].transform;
			}
		}
	}

	protected override void Update () {
		base.Update();
	}

	protected override void FixedUpdate () {
		// Destroyed objects compare equal to null in Unity, so a lost target triggers a fresh
		// search on every fixed step until one is found.
		if (target == null) {
			GetSoldierTransforms();
		}

		if (target != null && isActive) {
			// In FixedUpdate, Time.deltaTime is the fixed step, so a 1 s cooldown at 0.02 s steps
			// repaths about every 50 steps.
			if (cooldownToGetNewPathCounter <= 0) {
				cooldownToGetNewPathCounter = cooldownToGetNewPath;
				GetNewPath();
			} else {
				cooldownToGetNewPathCounter -= Time.deltaTime;
			}
			
			switch (animalMode) {
			case AnimalMode.Run:
				animation.CrossFade("run");
				Run ();
				break;
			case AnimalMode.Attack:
				FireAttack ();
				break;
			}
		}

		base.FixedUpdate();
	}
	
	void GetNewPath () {
		if (target != null) {
			// Clearing path makes Run return early until the Seeker callback delivers the new one,
			// so the chicken pauses meanwhile.
			path = null;
			seeker.StartPath(myTransform.position, target.transform.position, MyCompleteFunction);
			currentWaypoint = 0;
		}
	}
	
	private void Run () {
		if (path == null) {
			return;
		}

		if (soldierTransforms != null && soldierTransforms.Length > 0) {
			for (int i = 0; i < soldierTransforms.Length; i++) {
				// The range check runs before any movement, so a soldier in reach stops the walk
				// on that step.
				if (soldierTransforms[i] != null && Vector3.Distance(myTransform.position, soldierTransforms[i].position) <= attackDistance) {
					animalMode = AnimalMode.Attack;
					return;
				}
			}
		}
		
		// Running past the last waypoint requests a new path instead of indexing out of range.
		if (currentWaypoint >= path.vectorPath.Length) {
			currentWaypoint = 0;
			GetNewPath();
			return;
		}
        
		Vector3 moveVector = (path.vectorPath[currentWaypoint] - myTransform.position).normalized;
        // Step length per fixed step is astarSpeed × fixedDeltaTime × 0.025, for example 300 ×
        // 0.02 × 0.025 = 0.15 units.
        moveVector *= astarSpeed * Time.fixedDeltaTime;

		if (currentWaypoint < path.vectorPath.Length - 1) {
			Vector3 dir = path.vectorPath[currentWaypoint+1];
			dir.y = myTransform.position.y;
			// Turns toward the waypoint after the current one, at the chicken's own height, by
			// turningSmoothing of the angle each step: 0.3 of a 40° gap turns it 12°.
			myTransform.Rotate(Vector3.up * Functions.AngleAroundAxis(myTransform.forward, (dir - myTransform.position).normalized, Vector3.up) * turningSmoothing);
		}
		myTransform.Translate(moveVector*.025f, Space.World);
			
		if (Vector3.Distance (myTransform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance) {
            currentWaypoint ++;
			return;
        }
	}

	public void MyCompleteFunction (Path p) {
		// Failed paths are dropped, so path stays null until the next cooldown repath.
		if (!p.error) {
			path = p;
			currentWaypoint = 0;
		}
	}

	private void FireAttack () {
		switch (zombieChickenType) {
			case ZombieChickenType.Bomber:
				// Clearing isActive stops FixedUpdate from calling FireAttack again, so only one
				// explosion coroutine starts.
				isActive = false;
				myTransform.LookAt(target.transform);
				StartCoroutine(WaitToExplode(0f));

				break;
		}
	}
	
	IEnumerator WaitToExplode (float seconds) {
		yield return new WaitForSeconds(seconds);

		if (explosionPrefab != null) {
			Transform explosion = (Transform)Instantiate (explosionPrefab, myTransform.position, explosionPrefab.rotation);
			if (explosion.GetComponent<ExplosionDestroy>() != null) {
				
			} else if (explosion.GetComponent<ParticleSystem>() != null){
				Destroy(explosion.gameObject, explosion.particleSystem.duration+explosion.particleSystem.startLifetime+1);
			}

			explosion.audio.Play();
		}

		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null) {
			CountAreaDamage countAreaDamage = features.transform.GetComponent<CountAreaDamage>();
			if (countAreaDamage != null) {
				countAreaDamage.AreaDamage(myTransform, myTransform, explosionDamageRadius, explosionDamage, explosionDamageReductionDistance, explosionPhysicalForceForward, explosionPhysicalForceUp, false, damageType);
			}
		}
		
		// The chicken is removed even when no explosion prefab is set.
		Destroy (myTransform.gameObject);
	}
	
	IEnumerator WaitToDestroy (float seconds, Transform someTransform) {
		yield return new WaitForSeconds(seconds);
		Destroy (someTransform.gameObject);
	}

	public override void HitAnimal (float hitForce, Transform enemyTarget, bool showHit, CountAreaDamage.DamageType damageType) {
		base.HitAnimal (hitForce, enemyTarget, showHit, damageType);

		if (isDead) {
			// The flag limits the drop and the kill credit to one per chicken, however many hits
			// arrive after death.
			if (zombieDrop != null && !isZombieDropDropped) {
				AchievementAgent.ZombieChickenKill();

				isZombieDropDropped = true;
				// The field is replaced by the spawned instance, which the next line tells not to
				// auto-destroy.
				zombieDrop = (Transform)Instantiate (zombieDrop, transform.position+zombieDropPosition, transform.rotation);
				zombieDrop.GetComponent<Drop>().AutoDestroyDrop(false);
			}
		}
	}
}
