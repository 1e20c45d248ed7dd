/*
 * Implements a guard that watches soldier and civilian-soldier targets. It builds its target list
 * half a second after Start and scans the list every observingCooldown seconds. When auto-shooting
 * is on and a target is in view, it locks on, reloads its shot count, starts shooting if in range,
 * and calls YellHelp to put nearby enemies on the same target. Start also scales shooting stats by
 * level difficulty and by new game plus.
 */
using UnityEngine;
using System.Collections;

public class CharacterEnemyGuard : CharacterBase
{
  /// <summary>
  /// LookTarget's view range in units, alongside observeAngle, used to decide whether a target
  /// counts as seen.
  /// </summary>
  public float observeDistance = 35;
  public float observeAngle = 45;
  public float observingCooldown = 0.5f;
  public float maxShootingDistance = 50;
  public float yellHelpRange = 15;
  public bool isAutoShootingOn;
  protected bool seesEnemy;
  protected float observingCooldownCounter;
  private GameObject[] observeTargets;
  private bool isTargetsSearched;
  /// <summary>
  /// The target this guard most recently locked on to, handed to nearby enemies by YellHelp.
  /// </summary>
  private Transform enemyShooter;

  protected override void Start()
  {
    // The target search is delayed by 0.5 seconds so objects placed at start are present. Until
    // then, Observe rebuilds the list itself.
    StartCoroutine(WaitToFindTargets(0.5f));
    base.Start();
    
    switch (LevelStatics.GetLevelStars())
    {
      case LevelResultProperties.LEVEL_STARS.ONE:
        // Objects whose names contain "Sniper" or "Suicide" keep their shot count and bullet
        // speed. The round cooldown, bullet lifetime and range changes below still apply to them.
        if (!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide"))
        {
          maxShootCount += GameSettings.enemyMaxShootCountEasy;
          shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorEasy;
        }
        break;
      
      case LevelResultProperties.LEVEL_STARS.THREE:
        if (!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide"))
        {
          maxShootCount += GameSettings.enemyMaxShootCountHard;
          shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorHard;
        }

        shootingRoundCooldown *= GameSettings.enemyShootingRoundCooldownFactorHard;
        shootingDestroyBullet *= GameSettings.enemyShootingDestroyBulletFactorHard;
        maxShootingDistance *= GameSettings.enemyMaxShootingDistanceFactorHard;
        break;
    }

    // New game plus raises hit points, raises the shot count (except for Sniper and Suicide), and
    // scales the round cooldown. This is skipped in single missions.
    if (!MenuProperties.isSingleMission && MenuProperties.isNewGamePlus)
    {
      health.SetHitPoints(health.hitPoints + GameSettings.newGamePlusEnemyHitPointsIncrease);

      if (!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide"))
      {
        maxShootCount += GameSettings.newGamePlusEnemyShootingCountIncrease;
      }
      shootingRoundCooldown *= GameSettings.newGamePlusEnemyShootingRoundCooldownFactor;
    }
  }
  
  protected override void FixedUpdate()
  {
    if (!isDead && !isWounded && LevelStatics.isLevelGameOn)
    {
      // The counter is not decremented while it sits at zero or below. A shooting guard is
      // therefore re-checked on the first tick after it stops shooting.
      if (observingCooldownCounter <= 0)
      {
        if (!isShooting)
        {
          observingCooldownCounter = observingCooldown;
          Observe();
        }
      }
      else
      {
        ObservingCooldownCounter();
      }
    }

    base.FixedUpdate();
  }

  /// <summary>
  /// Walks the shuffled target list and locks on to the first target that is seen. isShooting is
  /// cleared at the top of each pass, so it ends false when nothing is seen. The health check reads
  /// this guard's own health, not the target's.
  /// </summary>
  protected void Observe()
  {
    bool lookNear = false;
    
    // Also rebuilds the list when the search finished with no targets, so soldiers that appear
    // later are picked up.
    if (isTargetsSearched && observeTargets.Length > 0)
    {
      for (int i = 0; i < observeTargets.Length; i++)
      {
        isShooting = false;
        
        if (observeTargets[i] != null)
        {
          CharacterBase characterBase = observeTargets[i].GetComponent<CharacterBase>();

          if (characterBase != null && health != null && health.hitPoints > 0)
          {
            lookNear = LookTarget(observeTargets[i].transform, observeAngle, observeDistance);

            if (lookNear && isAutoShootingOn)
            {
              enemyShooter = observeTargets[i].transform;
              
              if (enemyShooter != shootingTarget)
              {
                shootingCooldownCounter = Random.value * 2.5f;
              }
              
              SetShootingTarget(enemyShooter);

              if (CheckShootingDistance(Vector3.Distance(enemyShooter.position, myTransform.position)))
              {
                isShooting = true;
              }

              shootCount = maxShootCount;
              YellHelp();
              break;
            }
          }
        }
      }
    }
    else
    {
      FindObserveTargets();
    }
  }

  /// <summary>
  /// Strict comparison: a target exactly at maxShootingDistance is out of range.
  /// </summary>
  private bool CheckShootingDistance(float distance)
  {
    if (distance < maxShootingDistance)
    {
      return true;
    }

    return false;
  }

  private IEnumerator WaitToFindTargets(float seconds)
  {
    yield return new WaitForSeconds(seconds);

    FindObserveTargets();
    isTargetsSearched = true;
  }

  /// <summary>
  /// Lists soldiers first and civilian soldiers after them, then shuffles the list so guards do not
  /// all favour the same target.
  /// </summary>
  public void FindObserveTargets()
  {
    GameObject[] soldierObjects = GameObject.FindGameObjectsWithTag("Soldier");
    GameObject[] civilianSoldierObjects = GameObject.FindGameObjectsWithTag("CivilianSoldier");

    if (soldierObjects != null && civilianSoldierObjects != null)
    {
      observeTargets = new GameObject[soldierObjects.Length + civilianSoldierObjects.Length];

      int index = 0;

      for (index = 0; index < soldierObjects.Length; index++)
      {
        observeTargets[index] = soldierObjects[index];
      }
      
      for (int i = 0; i < civilianSoldierObjects.Length; i++)
      {
        observeTargets[index] = civilianSoldierObjects[i];
        index++;
      }
    }

    observeTargets = Functions.Shuffle<GameObject>(observeTargets);
  }

  protected void ObservingCooldownCounter()
  {
    observingCooldownCounter -= Time.deltaTime;
  }
  
  /// <summary>
  /// Removes each entry equal to the target; the list must already have been built.
  /// </summary>
  public void RemoveObserveTarget(GameObject target)
  {
    for (int i = 0; i < observeTargets.Length; i++)
    {
      if (observeTargets[i] == target)
      {
        observeTargets = Functions.RemoveAt<GameObject>(observeTargets, i);
      }
    }
  }

  /// <summary>
  /// Copies the list into a new array one slot longer and appends the target at the end. Duplicates
  /// are not checked.
  /// </summary>
  public void AddObserveTarget(GameObject target)
  {
    GameObject[] tempObserveObjects = new GameObject[observeTargets.Length];

    for (int i = 0; i < tempObserveObjects.Length; i++)
    {
      tempObserveObjects[i] = observeTargets[i];
    }

    observeTargets = new GameObject[tempObserveObjects.Length + 1];

    for (int i = 0; i < tempObserveObjects.Length; i++)
    {
      observeTargets[i] = tempObserveObjects[i];
    }

    observeTargets[observeTargets.Length - 1] = target;
  }

  /// <summary>
  /// Alerts every object tagged Enemy, Eliminate or EnemyGuard within yellHelpRange of this guard.
  /// Idle enemies that can shoot take enemyShooter as their target with a random 0 to 1 second shot
  /// delay. They only start shooting if this guard, not they, is within range. Other objects that
  /// carry CharacterEnemySuicide are sent to charge that target.
  /// </summary>
  public void YellHelp()
  {
    GameObject[] enemyObjects = GameObject.FindGameObjectsWithTag("Enemy");
    GameObject[] eliminateObjects = GameObject.FindGameObjectsWithTag("Eliminate");
    GameObject[] enemyGuardObjects = GameObject.FindGameObjectsWithTag("EnemyGuard");

    GameObject[] enemyObjectsAll = new GameObject[enemyObjects.Length + eliminateObjects.Length + 
                                                  enemyGuardObjects.Length];
    enemyObjects.CopyTo(enemyObjectsAll, 0);
    eliminateObjects.CopyTo(enemyObjectsAll, enemyObjects.Length);
    enemyGuardObjects.CopyTo(enemyObjectsAll, enemyObjects.Length + eliminateObjects.Length);

    for (int i = 0; i < enemyObjectsAll.Length; i++)
    {
      if (Vector3.Distance(myTransform.position, enemyObjectsAll[i].transform.position) < yellHelpRange)
      {
        CharacterEnemy characterEnemy = enemyObjectsAll[i].GetComponent<CharacterEnemy>();

        if (characterEnemy != null && !characterEnemy.isShooting && characterEnemy.canShoot)
        {
          characterEnemy.SetShootingTarget(enemyShooter);
          
          if (CheckShootingDistance(Vector3.Distance(enemyShooter.position, myTransform.position)))
          {
            characterEnemy.isShooting = true;
          }

          characterEnemy.SetShootingCooldownCounter(Random.value);
          characterEnemy.SetSeesEnemy(true);
        }
        else
        {
          CharacterEnemySuicide characterEnemySuicide = enemyObjectsAll[i].GetComponent<CharacterEnemySuicide>();

          if (characterEnemySuicide != null)
          {
            characterEnemySuicide.SetSuicideTargetAndCharge(enemyShooter);
          }
        }
      }
    }
  }

  /// <summary>
  /// Becomes true only after the delayed search in WaitToFindTargets has run.
  /// </summary>
  public bool isObserveTargetSearched()
  {
    return isTargetsSearched;
  }
}
