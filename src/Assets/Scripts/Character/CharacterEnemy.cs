/*
 * Runs an enemy's perception and reaction on top of CharacterBase. It gathers soldier and
 * civilian-soldier targets and picks one it can see, or the one that shot it. When hit, it targets
 * the shooter and alerts allies nearby. When killed, it spawns a random drop and reports kill
 * achievements. Start scales combat stats by level stars and new game plus, and delays target
 * discovery by half a second; until isTargetsSearched is set, Observe only rebuilds the list.
 * Observe, ShotNotification, HitCharacter and YellHelp share observeTargets, soldierShooter,
 * soldierHasShot and seesEnemy.
 */
using UnityEngine;
using System.Collections;

public class CharacterEnemy : CharacterBase
{
	/// <summary>
	/// Targets closer than this count as seen whatever the view angle; targets farther away must
	/// pass LookTarget with observeAngle and observeDistance.
	/// </summary>
	public float observeShortRadius = 10f;
	public float observeLongRadius = 35f;
	public float observeDistance = 35f;
	public float observeAngle = 45f;

	public float observingCooldown = 0.5f;

	/// <summary>
	/// Compared with a strict less-than in CheckShootingDistance, and scaled on three-star levels
	/// in Start.
	/// </summary>
	public float maxShootingDistance = 50f;

	public bool isObserving;
	public bool isPatrolling;
	/// <summary>
	/// When set, a shot notification makes Observe return the shooter directly, and a hit from a
	/// soldier makes this enemy target that soldier.
	/// </summary>
	public bool isAutoShootingOn;
	protected bool seesEnemy;

	/// <summary>
	/// Set by ShotNotification. Observe clears it only when isAutoShootingOn is true; while it
	/// stays set, Observe skips the target scan and returns null.
	/// </summary>
	protected bool soldierHasShot;

	/// <summary>
	/// Seeded with Random.value (0 to 1) in Start, so enemies spawned together do not count down in
	/// step.
	/// </summary>
	protected float observingCooldownCounter;

	protected GameObject[] observeTargets;

	protected bool isTargetsSearched;

	public float yellHelpRange = 15f; //the deceased gunman spreads his alert and enemies around that the soldier has been spotted

	public bool isLongShortObserve;

	/// <summary>
	/// Drops spawn 2 units above the enemy's position.
	/// </summary>
	private Vector3 dropPosition = new Vector3(0f,2f,0f);

	/// <summary>
	/// Last soldier known to have attacked or been spotted; YellHelp and suicide charges aim at it.
	/// </summary>
	protected Transform soldierShooter;

	protected float xpValue;
	public SoldierStorage.XPType xpType;

	private bool canDrop;
	private bool isDropped;

	private DropTypes.DropType dropType;

	/// <summary>
	/// HitCharacter can run again on an already dead enemy, so this keeps achievement counting to
	/// one time per kill.
	/// </summary>
	private bool isAchievementStuffAlreadyProcessed;

	protected override void Start ()
	{
		StartCoroutine(WaitToFindTargets(0.5f)); // let civilian soldier instantiate first!

		xpValue = GameSettings.GetXPValue(xpType);

		// Staggers enemies spawned together; at most one second of offset.
		observingCooldownCounter = Random.value;
		shootingRoundCooldownCounter = 0f;

		base.Start();

		// A TWO-star level or any other value leaves the stats unchanged. Names containing Sniper
		// or Suicide keep their shot count and bullet speed, but on THREE they still get the
		// cooldown, bullet-lifetime and range factors.
		switch(LevelStatics.GetLevelStars())
		{
			case LevelResultProperties.LEVEL_STARS.ONE:
			{
				if(!name.Contains("Sniper") && !name.Contains("Suicide"))
				{
					maxShootCount += GameSettings.enemyMaxShootCountEasy;
					shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorEasy;
				}

				break;
			}

			case LevelResultProperties.LEVEL_STARS.THREE:
			{
				if(!name.Contains("Sniper") && !name.Contains("Suicide"))
				{
					maxShootCount += GameSettings.enemyMaxShootCountHard;
					shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorHard;
				}
				
				shootingRoundCooldown *= GameSettings.enemyShootingRoundCooldownFactorHard;
				shootingDestroyBullet *= GameSettings.enemyShootingDestroyBulletFactorHard;
				maxShootingDistance *= GameSettings.enemyMaxShootingDistanceFactorHard;

				break;
			}
		}

		if(!MenuProperties.isSingleMission && MenuProperties.isNewGamePlus) // first hp then damage and then shooting count etc. etc. (easy mode does not have to be considered here)
		{
			// Hit points grow by a flat amount, not a factor.
			health.SetHitPoints(health.hitPoints + GameSettings.newGamePlusEnemyHitPointsIncrease);

			if(!name.Contains("Sniper") && !name.Contains("Suicide"))
			{
				maxShootCount += GameSettings.newGamePlusEnemyShootingCountIncrease;
			}

			shootingRoundCooldown *= GameSettings.newGamePlusEnemyShootingRoundCooldownFactor;
		}
	}

	private IEnumerator WaitToFindTargets(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Runs after the delay so objects created at scene start are tagged and findable.
		FindObserveTargets();
		isTargetsSearched = true;
	}

	public bool SeesEnemy()
	{
		return this.seesEnemy;
	}

	//PUBLIC METHOD
	public void FindObserveTargets()
	{
		// Soldiers fill the first slots and civilian soldiers follow. For example, 2 soldiers and
		// 3 civilians give 5 slots: 0–1 soldiers, 2–4 civilians.
		GameObject[] soldierObjects = GameObject.FindGameObjectsWithTag("Soldier");
		GameObject[] civilianSoldierObjects = GameObject.FindGameObjectsWithTag("CivilianSoldier");
		
		
		if(soldierObjects != null && civilianSoldierObjects != null)
		{
			observeTargets = new GameObject[soldierObjects.Length + civilianSoldierObjects.Length];
			
			int i = 0;
			
			for(i=0; i<soldierObjects.Length; i++)
			{
				observeTargets[i] = soldierObjects[i];
			}
			
			for(int j=0; j<civilianSoldierObjects.Length; j++)
			{
				// i carries on from the end of the soldier loop, so civilians are appended after
				// the soldiers.
				observeTargets[i] = civilianSoldierObjects[j];
				i++;
			}
		}

		// Shuffled so that, with several visible targets, Observe's first-match scan picks a
		// different one from enemy to enemy.
		observeTargets = Functions.Shuffle(observeTargets);
	}

	protected override void FixedUpdate ()
	{
		if(!isDead && !isMoving)
		{
			// Plays the idle animation every physics step while the enemy is alive and not moving.
			animation.CrossFade(idleAnimationName);
		}

		base.FixedUpdate();
	}

	//PROTECTED METHOD
	protected bool CheckShootingDistance(float distance)
	{
		// A distance equal to the limit is out of range: 50 with a limit of 50 returns false.
		if(distance < this.maxShootingDistance)
		{
			return true;
		}

		return false;
	}

	protected Transform Observe()
	{
		// Returns the first live, visible target in shuffled order, or null. A civilian qualifies
		// only once isCivilianTriggerd is true. If targets have not been searched yet, or the list
		// is empty, the list is rebuilt and null is returned for this call.
		Transform target = null;
		bool seeTarget = false;
		
		if(this.soldierHasShot)
		{
			if(this.isAutoShootingOn)
			{
				target = this.soldierShooter;
				this.soldierHasShot = false;
			}
		}
		else if(isTargetsSearched && observeTargets.Length > 0)
		{
			for(int i=0; i<this.observeTargets.Length; i++)
			{
				isShooting = false; //if enemy has died upon order

				if(observeTargets[i] != null)
				{
					CharacterBase cBase = this.observeTargets[i].GetComponent<CharacterBase>();
					
					if(cBase != null)
					{
						// Also requires this enemy to have health left.
						if(!cBase.isDead && this.health != null && this.health.hitPoints > 0)
						{
							if(Vector3.Distance(myTransform.position, this.observeTargets[i].transform.position) < this.observeShortRadius)
							{
								seeTarget = true;
							}
							
							if(seeTarget == false)
							{
								seeTarget = LookTarget(this.observeTargets[i].transform, this.observeAngle, this.observeDistance);
							}
							
							if(seeTarget)
							{
								if(this.isAutoShootingOn)
								{
									CharacterCivilian civilian = observeTargets[i].GetComponent<CharacterCivilian>();
									
									if(civilian == null || (civilian != null && civilian.isCivilianTriggerd)) //if civilian has arrived destination and is under attack
									{
										// In auto-shooting mode the spotted target is remembered
										// as the shooter, so a later YellHelp points allies at it.
										soldierShooter = observeTargets[i].transform;
										
										target = this.observeTargets[i].transform;
										break;
									}
								}
								else
								{
									CharacterCivilian civilian = observeTargets[i].GetComponent<CharacterCivilian>();
									
									if(civilian == null || (civilian != null && civilian.isCivilianTriggerd)) //if civilian has arrived destination and is under attack
									{
										target = observeTargets[i].transform;
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		else
		{
			FindObserveTargets();
		}

		return target;
	}

	//PUBLIC METHOD
	public void ShotNotification(Transform shooter)
	{
		this.soldierHasShot = true;
		// Observe consumes this on its next call.
		this.soldierShooter = shooter;
	}

	//PUBLIC METHOD
	public bool GetSeesEnemy()
	{
		return this.seesEnemy;
	}

	protected void ObservingCooldownCounter()
	{
		this.observingCooldownCounter -= Time.deltaTime;
	}

	public void RemoveObserveTarget(GameObject target)
	{
		if(observeTargets != null)
		{
			for(int i=0; i<observeTargets.Length; i++)
			{
				if(observeTargets[i] == target)
				{
					// Functions.RemoveAt returns a replacement array that is assigned back.
					observeTargets = Functions.RemoveAt(observeTargets, i);
				}
			}
		}
	}

	public void AddObserveTarget(GameObject target)
	{
		// observeTargets must already exist. The array is rebuilt one slot longer and the new
		// target goes in the last slot.
		GameObject[] tempTargets = new GameObject[this.observeTargets.Length];
		for(int i=0; i<tempTargets.Length; i++)
		{
			tempTargets[i] = this.observeTargets[i];
		}
		
		this.observeTargets = new GameObject[tempTargets.Length+1];
		for(int i=0; i<tempTargets.Length; i++)
		{
			this.observeTargets[i] = tempTargets[i];
		}
		
		this.observeTargets[this.observeTargets.Length-1] = target;
	}

	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		// The reaction runs only on a live, unwounded enemy hit by a known attacker, and only when
		// that attacker is a CharacterSoldier and auto-shooting is on. Damage itself is always
		// passed on to the base class below.
		if(!isDead && !isWounded && enemyTarget != null)
		{
			if(isAutoShootingOn) // sniper etc.
			{
				CharacterSoldier enemy = enemyTarget.GetComponent<CharacterSoldier>();

				if(enemy != null) // if shooter IS a soldier
				{
					soldierShooter = enemyTarget;

					// Enemies that cannot shoot react only if they carry a CharacterEnemySuicide,
					// which charges the shooter.
					if(!canShoot) // e.g. zombies and suicide bombers
					{
						CharacterEnemySuicide suicideBomber = myTransform.GetComponent<CharacterEnemySuicide>();
					
						if(suicideBomber != null)
						{
							suicideBomber.SetSuicideTargetAndCharge(soldierShooter);
						}
					}
					else // shooting enemies
					{
						SetShootingTarget(soldierShooter);
						
						// The shooter is set as the target even when out of range; firing starts
						// only when it is within maxShootingDistance.
						if(CheckShootingDistance(Vector3.Distance(soldierShooter.position, myTransform.position)))
						{
							isShooting = true;
						}
						
						seesEnemy = true;
					}
					
					// Allies are alerted whether this enemy shoots or charges.
					YellHelp();
				}
			}
		}

		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);

		// isDead is read after the base class applies damage, so the hit that kills also triggers
		// the drop and achievements.
		if(isDead)
		{
			// DropDrop guards itself with isDropped, so later hits on the corpse spawn nothing
			// more.
			DropDrop();

			if(!isAchievementStuffAlreadyProcessed)
			{
				isAchievementStuffAlreadyProcessed = true;

				if(damageType == CountAreaDamage.DamageType.Bazooka)
				{
					AchievementAgent.BazookaKill();
				}
				else if(damageType == CountAreaDamage.DamageType.Grenade)
				{
					AchievementAgent.GrenadeKill();
				}
				else if(damageType == CountAreaDamage.DamageType.SoldierAirStrike)
				{
					AchievementAgent.AirstrikeKill();
				}

				// Specialist kill achievements need the attacker to be a CharacterSoldier.
				CharacterSoldier soldier = enemyTarget != null ? enemyTarget.GetComponent<CharacterSoldier>() : null;

				if(soldier != null && soldier.isSpecialist)
				{
					if(soldier.GetSpecialistType() == PlayerPurchasedStuff.ItemType.deltaForce)
					{
						AchievementAgent.DeltaForceKill();
					}
					else if(soldier.GetSpecialistType() == PlayerPurchasedStuff.ItemType.machineGunner)
					{
						AchievementAgent.MachineGunnerKill();
					}
				}

				AchievementAgent.EnemyKilled();
			}
		}
	}

	//PUBLIC
	public void YellHelp()
	{
		// Enemies, eliminate targets and zombie guards are merged into one array so one pass
		// reaches all three.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject[] eliminates = GameObject.FindGameObjectsWithTag("Eliminate");
		GameObject[] zombieGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");

		GameObject[] enemiesArray = new GameObject[enemies.Length + eliminates.Length + zombieGuards.Length];

		enemies.CopyTo(enemiesArray, 0);
		eliminates.CopyTo(enemiesArray, enemies.Length);
		zombieGuards.CopyTo(enemiesArray, enemies.Length + eliminates.Length);

		for(int i=0; i<enemiesArray.Length; i++)
		{
			if(Vector3.Distance(myTransform.position, enemiesArray[i].transform.position) < this.yellHelpRange)
			{
				CharacterEnemy enemy = enemiesArray[i].GetComponent<CharacterEnemy>();

				// Idle shooters that do not yet see an enemy are turned toward the shooter. Any
				// other enemy in range, including ones already shooting, is checked for a suicide
				// component and sent charging.
				if(enemy != null && !enemy.isShooting && enemy.canShoot && !enemy.seesEnemy)
				{
					enemy.SetShootingTarget(soldierShooter);
					
					// Uses this enemy's maxShootingDistance to judge the ally's distance to the
					// shooter.
					if(this.CheckShootingDistance(Vector3.Distance(this.soldierShooter.position, enemiesArray[i].transform.position)))
					{
						enemy.isShooting = true;
					}
					
					// A random cooldown of 0 to 1 seconds keeps alerted allies from firing in the
					// same frame.
					enemy.shootingCooldownCounter = Random.value;
					enemy.seesEnemy = true;
				}
				else
				{
					CharacterEnemySuicide suicideBomber = enemiesArray[i].GetComponent<CharacterEnemySuicide>();
					
					if(suicideBomber != null)
					{
						suicideBomber.SetSuicideTargetAndCharge(soldierShooter);
					}
				}
			}
		}
	}

	//PUBLIC METHOD
	public void SetSeesEnemy(bool val)
	{
		this.seesEnemy = val;
	}

	//PUBLIC METHOD
	public int GetXPValue()
	{
		// Truncates: 12.7 becomes 12.
		return ((int) xpValue);
	}

	//PUBLIC METHOD
	public override void TriggerCharacter()
	{
		// Only acts while checkpoints remain. The path is cleared and requested again from the
		// seeker, which calls MyCompleteFunction when done, and waypoint following restarts at 0.
		if(this.checkPoints != null && this.checkPoints.Length > this.currentCheckPointIndex)
		{
			ActivateNextCheckPoint();

			SetMovementTarget(checkPoints[currentCheckPointIndex].position);

			path = null;
			seeker.StartPath(myTransform.position, checkPoints[currentCheckPointIndex].position, this.MyCompleteFunction);
			currentWaypoint = 0;
			isMoving = true;
		}

		base.TriggerCharacter();
	}

	public override void TriggerCharacterInCheckPoint()
	{
		base.TriggerCharacterInCheckPoint();
	}

	//set whether a drop is allowed
	public void InitDrop(bool canDrop)
	{
		// Must be called with true before death for DropDrop to spawn anything.
		this.canDrop = canDrop;
	}

	//PUBLIC
	public void DropDrop()
	{
		// Spawns at most once per enemy. A None result still marks the enemy as dropped, and
		// nothing spawns if no object is tagged Features.
		if(!isDropped && canDrop)
		{
			isDropped = true;

			dropType = DropManager.GetRandomDrop();

			if(dropType != DropTypes.DropType.None)
			{
				GameObject features = GameObject.FindGameObjectWithTag("Features");
				
				if(features != null)
				{
					Transform dropPrefab = features.GetComponent<DropTypes>().GetDropPrefab(dropType);
					// The drop takes the enemy's rotation and sits at dropPosition above it.
					Instantiate(dropPrefab, transform.position + dropPosition, transform.rotation);
				}
			}
		}
	}

	public void SetObservingCooldownCounter(float cooldownValue)
	{
		// Overwrites the random staggered start set in Start.
		this.observingCooldownCounter = cooldownValue;
	}

	public bool isObserveTargetSearched()
	{
		// False until half a second after Start, when the delayed target search finishes.
		return this.isTargetsSearched;
	}

	//UNITY METHOD
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
}
