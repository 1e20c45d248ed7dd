/*
 * Civilian behaviour on top of CharacterBase. Each physics step it picks an animation from its
 * mode and movement. While observing, it checks shuffled soldier and enemy lists at a cooldown for
 * anyone shooting within observeRadius. A spotted shooter or a hit triggers the character: Hide,
 * Prisoner, Move and TV civilians path to their next checkpoint, and YellHelp triggers nearby
 * objects with the same tag. While seesEnemy is set, observing pauses; Still and Move civilians
 * play a scared animation for scaredTime and then clear it. CharacterCematery calls
 * RemoveObserveTarget so the lists drop dead characters.
 */
using UnityEngine;

public class CharacterCivilian : CharacterBase
{
	public enum CivilianMode {Still, Hide, Prisoner, Move, TV}
	public CivilianMode civilianMode = CivilianMode.Still;
	
	/// <summary>
	/// Set by a hit or by a Hide-mode trigger; only the Still and Move branch in FixedUpdate clears
	/// it.
	/// </summary>
	protected bool seesEnemy = false;
	
	Vector3 gotoPosition;
	public bool isInEndPoint =false;
	
	public bool isObserving			= false;
	public float observeGoToDistance = 20f;
	public float observeRadius		= 35f;
	public float observingCooldown	= 0.5f;
	protected float observingCooldownCounter = 0f;
	public float yellHelpRange 		= 15f;
	
	public	float scaredTime				= 15f;
	/// <summary>
	/// Counts down in fixed steps while a Still or Move civilian is scared; reset to scaredTime
	/// when it runs out.
	/// </summary>
	float scaredTimeCounter					= 0f;
	
	public	float animationMoveSpeed		= 1.25f;
	public	float animationWalkSpeed		= 1.75f;
	
	/// <summary>
	/// Filled once by FindObserveTargets; later changes happen only through AddObserveTarget and
	/// RemoveObserveTarget.
	/// </summary>
	protected GameObject[] observeTargetsSoldier;
	protected GameObject[] observeTargetsEnemy;
	protected bool isTargetsSearched = false;
	
	public bool isCivilianTriggerd = false;
	
	protected override void Start()
	{
		FindObserveTargets();

		scaredTimeCounter = scaredTime;
		
		// Casting the AnimationState to bool checks that the clip exists, so the speed is set only
		// for clips the model has.
		if ((bool)animation["move"])
			animation["move"].speed = animationMoveSpeed;
		if ((bool)animation["walk"])
			animation["walk"].speed = animationWalkSpeed;
		
		base.Start();
	}
	
	public void FindObserveTargets()
	{
		observeTargetsSoldier 				= GameObject.FindGameObjectsWithTag("Soldier");   
		// Observe takes the first shooting match in array order, so shuffling varies which shooter
		// is picked when several qualify.
		observeTargetsSoldier 				= Functions.Shuffle(observeTargetsSoldier);
		
		observeTargetsEnemy 				= GameObject.FindGameObjectsWithTag("Enemy");   
		observeTargetsEnemy 				= Functions.Shuffle(observeTargetsEnemy);
		
		isTargetsSearched					= true;
	}
	
	protected override void FixedUpdate()
	{
		if (!isDead)
		{
			if (isMoving)
			{
				if (civilianMode == CivilianMode.Hide)
				{
					animation.CrossFade("run");
				}
				else if (civilianMode == CivilianMode.TV)
				{
					animation.CrossFade("move");
				}
				else
				{
					animation.CrossFade("walk");
				}
			}
			else
			{
				animation.CrossFade(idleAnimationName);
			}
			
			if (isObserving)
			{
				if (seesEnemy)
				{
					if (civilianMode == CivilianMode.Still || civilianMode == CivilianMode.Move)
					{
						isMoving = false;
						
						animation.CrossFade("scared");
						
						// With scaredTime 15 and a 0.02 s step, the scared pose lasts about 750
						// steps.
						if (scaredTimeCounter <= 0f)
						{
							scaredTimeCounter			= scaredTime;

							seesEnemy					= false;
							
							animation.CrossFade(idleAnimationName);
						}
						else
							scaredTimeCounter -= Time.fixedDeltaTime;
					}
				}
				else
				{
					// Called inside FixedUpdate, Time.deltaTime returns the fixed step, so with
					// observingCooldown 0.5 and a 0.02 s step the scan runs every 25 steps.
					ObservingCooldownCounter();
					if (observingCooldownCounter <= 0)
					{
						observingCooldownCounter = observingCooldown;
						
						ObserveTargets();
					}
				}
			}
		}
		
		base.FixedUpdate();
	}
	
	private void ObserveTargets()
	{
		Transform observeTarget = Observe();
		
		if (observeTarget != null)
		{
			TriggerCharacter();
			YellHelp();
		}
	}
	
	protected Transform Observe()
	{
		// Soldiers are checked first and enemies only if no soldier qualifies; the result is the
		// first target within observeRadius whose isShooting is set, or null. A civilian without
		// health or with hitPoints at 0 finds nothing.
		Transform shootTarget = null;
		bool shootTargetFound = false;
		
		if (observeTargetsSoldier.Length > 0)
		{
			for (int x=0; x<observeTargetsSoldier.Length; x++)
			{
				isShooting = false;
				
				if (observeTargetsSoldier[x] != null)
				{
					CharacterBase observeTargetScript = observeTargetsSoldier[x].GetComponent<CharacterBase>();
					if (observeTargetScript != null && health != null && health.hitPoints > 0)
					{
						if (!shootTargetFound)
						{
							if (Vector3.Distance(myTransform.position, observeTargetsSoldier[x].transform.position) < observeRadius)
							{
								if (observeTargetScript != null && observeTargetScript.isShooting)
								{
									shootTargetFound = true;
								}
							}
						}
					 
						if (shootTargetFound)
						{
							shootTarget = observeTargetsSoldier[x].transform;
							break;
						}
					}
				}
			}
		}
	
		if (!shootTargetFound)
		{
			if (observeTargetsEnemy.Length > 0)
			{
				for (int x=0; x<observeTargetsEnemy.Length; x++)
				{
					isShooting = false;
					
					if (observeTargetsEnemy[x] != null)
					{
						CharacterBase observeTargetScript = observeTargetsEnemy[x].GetComponent<CharacterBase>();
						if (observeTargetScript != null && health != null && health.hitPoints > 0)
						{
							if (!shootTargetFound)
							{
								if (Vector3.Distance(myTransform.position, observeTargetsEnemy[x].transform.position) < observeRadius)
								{
									if (observeTargetScript != null && observeTargetScript.isShooting)
									{
										shootTargetFound = true;
									}
								}
							}
						 
							if (shootTargetFound)
							{
								shootTarget = observeTargetsEnemy[x].transform;
								break;
							}
						}
					}
				}
			}
		}
		
		return shootTarget;
	}
	
	
	protected void ObservingCooldownCounter()
	{
		observingCooldownCounter -= Time.deltaTime;
	}
	
	public override void TriggerCharacter() 
	{
		if (civilianMode == CivilianMode.Hide)
		{
			// The path goes to the checkpoint at the index as it stands after
			// ActivateNextCheckPoint; clearing path drops the old route before the new request.
			if (checkPoints != null && checkPoints.Length > currentCheckPointIndex)
			{
				ActivateNextCheckPoint();
				
				SetMovementTarget(checkPoints[currentCheckPointIndex].position);

        	   	// Search Path
				path = null;
				seeker.StartPath (myTransform.position,checkPoints[currentCheckPointIndex].position, MyCompleteFunction, -1);
         		currentWaypoint = 0;
				
				seesEnemy				= true;
				isMoving				= true;
			}
			// Set even when no checkpoint is left; Still civilians reach only the base trigger.
			isCivilianTriggerd		= true;
		}
		else if (civilianMode == CivilianMode.Prisoner || civilianMode == CivilianMode.Move || civilianMode == CivilianMode.TV)
		{
			if (checkPoints != null && checkPoints.Length > currentCheckPointIndex)
			{
				ActivateNextCheckPoint();
				
				SetMovementTarget(checkPoints[currentCheckPointIndex].position);
				
        	   	// Search Path
				path = null;
				seeker.StartPath (myTransform.position,checkPoints[currentCheckPointIndex].position, MyCompleteFunction, -1);
         		currentWaypoint = 0;
				
				isMoving				= true;
			}
			isCivilianTriggerd		= true;
		}
		
		base.TriggerCharacter();
	}
	
	public override void TriggerCharacterInCheckPoint()
	{
		isCivilianTriggerd		= true;
		base.TriggerCharacterInCheckPoint();
	}
	
	public void YellHelp()
	{
		// The caller is among the matches at distance 0, so it triggers itself again; each
		// civilian within yellHelpRange is triggered.
		GameObject[] civilians = GameObject.FindGameObjectsWithTag(myTransform.tag);
		
		for (int i=0; i<civilians.Length; i++)
		{
			if (Vector3.Distance(myTransform.position, civilians[i].transform.position) < yellHelpRange)
			{
				CharacterCivilian civilian = civilians[i].GetComponent<CharacterCivilian>();
				if (civilian != null)
				{
					civilian.TriggerCharacter();
				}
			}
		}
	}
	
	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition,float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType) 
	{
		// Prisoner and TV civilians do not react or yell when hit, but they still take damage
		// through the base call.
		if (civilianMode != CivilianMode.Prisoner && civilianMode!= CivilianMode.TV)
		{
			seesEnemy = true;
			isCivilianTriggerd		= true;

			YellHelp();
		}
		
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
	}
	
	public void RemoveObserveTarget(GameObject target)
	{
		bool targetFound = false;
		
		// Remove target from array
		for (int i=0; i<observeTargetsSoldier.Length; i++)
		{
			if (observeTargetsSoldier[i] == target)
			{
				observeTargetsSoldier	= Functions.RemoveAt(observeTargetsSoldier, i);
				targetFound 			= true;
				break;
			}
		}
		
		if (!targetFound)
		{
			// Remove target from array
			for (int i=0; i<observeTargetsEnemy.Length; i++)
			{
				if (observeTargetsEnemy[i] == target)
				{
					observeTargetsEnemy	= Functions.RemoveAt(observeTargetsEnemy, i);
				}
			}
		}
	}

	public void AddObserveTarget(GameObject target)
	{
		CharacterSoldier soldier = target.transform.GetComponent<CharacterSoldier>();
		if (soldier != null)
		{
			// Appends by copying into an array one longer, so 3 targets become 4 with the new one
			// at index 3; there is no duplicate check, and an object with neither component is
			// ignored.
			GameObject[] oldTargets = new GameObject[observeTargetsSoldier.Length];
			
			for (int i=0; i<oldTargets.Length; i++)
			{
				oldTargets[i] = observeTargetsSoldier[i];
			}
			
			observeTargetsSoldier	= new GameObject[oldTargets.Length+1];
			for (int u=0; u<oldTargets.Length; u++)
			{
				observeTargetsSoldier[u] = oldTargets[u];
			}
			observeTargetsSoldier[observeTargetsSoldier.Length-1] = target;
		}
		else
		{
			CharacterEnemy enemy = target.transform.GetComponent<CharacterEnemy>();
			if (enemy != null)
			{
				GameObject[] oldTargets = new GameObject[observeTargetsEnemy.Length];
				
				for (int i=0; i<oldTargets.Length; i++)
				{
					oldTargets[i] = observeTargetsEnemy[i];
				}
				
				observeTargetsEnemy	= new GameObject[oldTargets.Length+1];
				for (int u=0; u<oldTargets.Length; u++)
				{
					observeTargetsEnemy[u] = oldTargets[u];
				}
				observeTargetsEnemy[observeTargetsEnemy.Length-1] = target;
			}
		}
	}
	
	/// <summary>
	/// Reports whether FindObserveTargets has run, and so whether the lists are filled.
	/// </summary>
	public bool isObserveTargetSearched()
	{
		return isTargetsSearched;
	}
}
