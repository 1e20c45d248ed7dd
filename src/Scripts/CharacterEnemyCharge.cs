/*
 * Drives a melee or charging enemy, with zombie variants, on top of CharacterEnemy. Start tunes
 * speed, move animation and hit points, and caches every Soldier-tagged transform once. After
 * that, each FixedUpdate runs one of three modes: observe-and-chase, feeding, or a locked attack.
 * An attack (DoZombieAttack) starts timed coroutines that deal damage partway through the attack
 * animation. In feeding mode, FeedZombie sends the enemy walking to a point instead of a soldier.
 * HitCharacter layers death handling on the base class: it silences audio and spawns a one-time
 * drop.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

public class CharacterEnemyCharge : CharacterEnemy
{
  public float observeGoToDistance = 20;
  public float goToNearCooldown = 1f;
  /// <summary>
  /// Replaced in Start: either by "move2", on a coin flip when that clip exists, or by "run" for
  /// Explosive enemies, which wins over both.
  /// </summary>
  private string moveAnimationName = "move";
  /// <summary>
  /// Feeding zombies stop walking and start the feed animation once they are within this many units
  /// of their feed target.
  /// </summary>
  private float feedDistance = 4;
  /// <summary>
  /// Reach of a melee hit, measured from the "HitPoint" child. Without that child the check uses
  /// the body position and this distance plus 4.
  /// </summary>
  private float zombieHitDistance = 5;
  public float zombieHitForce = 3;
  public float zombieHitPhysicalForceForward = 800;
  public float zombieHitPhysicalForceUp = 600;
  public float zombieAttackCooldown = 1.5f;
  public float explosionDamageRadius = 4;
  public float explosionDamage = 10;
  public float explosionDamageReductionDistance = 4;
  public float explosionPhysicalForceForward = 2000;
  public float explosionPhysicalForceUp = 200;
  public CountAreaDamage.DamageType damageType = CountAreaDamage.DamageType.Zombie;
  /// <summary>
  /// Counts down between chase re-plans. GoToNear runs only once it reaches zero or below.
  /// </summary>
  private float goToNearCooldownCounter;
  private bool isFeedZombie;
  private Vector3 lastFeedPosition;
  public bool canFeedZombie;
  private bool isZombieAttack;
  /// <summary>
  /// Time.time of the last zombie attack. Because it starts at 0, the first attack is allowed once
  /// Time.time reaches zombieAttackCooldown.
  /// </summary>
  private float zombieAttackLastTime;
  private float zombieAttackTime;
  public AudioClip[] zombieAttackAudioClips;
  public ZombieAttackType zombieAttackType;
  private Transform zombieHitPoint;
  public Transform areaDamagePrefab;
  /// <summary>
  /// Set by FeedZombie. It stops an Explosive enemy's looping charge sound once the enemy is
  /// standing still, and it blocks that loop from restarting.
  /// </summary>
  private bool shouldStopLoopingAudio;
  /// <summary>
  /// Filled once in Start. Explosive enemies use it to measure their trigger distance to the
  /// nearest soldier, not only to their own target.
  /// </summary>
  private Transform[] soldierTransforms;
  public Transform zombieDrop;
  /// <summary>
  /// Offset added to the body position when the death drop is spawned, so it appears 2 units up.
  /// </summary>
  private Vector3 zombieDropPosition = new Vector3(0, 2, 0);
  private bool isZombieDropDropped;
  public enum ZombieAttackType { Normal, Vomit, Explosive, Giant, Attack };
  public Transform vomitPrefab;
  private Transform vomitPoint;
  /// <summary>
  /// One vomit effect per enemy. It is created on the first vomit attack and then reused by every
  /// later vomit attack.
  /// </summary>
  private Transform vomit;
  private Transform giantHitPoint;
  public Transform zombieRiseAudioPoint;
  public Transform zombieGrowlAudioPoint;
  public AudioClip[] zombieGrowlAudio;
  public float zombieGrowlCooldownMin = 8;
  public float zombieGrowlCooldownMax = 12;
  private float zombieGrowlCooldownCounter;

  protected override void Start()
  {
    // Zombie hit and vomit points are looked up only when isZombie is set. For other enemies they
    // stay null, and later code falls back to the body position.
    base.Start();

    if (isZombie)
    {
      zombieHitPoint = myTransform.FindChild("HitPoint");
      vomitPoint = myTransform.FindChild("root_bone/spine_bone/head_bone/VomitPoint");
    }

    switch (LevelStatics.GetLevelStars())
    {
      case LevelResultProperties.LEVEL_STARS.THREE:
        astarSpeed *= GameSettings.enemyAstarSpeedFactorHard;
        astarSpeedWater *= GameSettings.enemyAstarSpeedFactorHard;
        break;
    }

    if (animation["move2"] != null && Random.value <= 0.5f)
    {
      moveAnimationName = "move2";
    }

    if (zombieAttackType == ZombieAttackType.Explosive)
    {
      moveAnimationName = "run";
    }

    if (zombieAttackType == ZombieAttackType.Giant)
    {
      giantHitPoint = myTransform.FindChild("root_bone/spine_bone1/spine_bone2/right_arm1_bone/right_arm2_bone/right_arm3_bone");
    }

    if (zombieRiseAudioPoint != null)
    {
      Destroy(zombieRiseAudioPoint.gameObject, zombieRiseAudioPoint.audio.clip.length);
    }

    // The first growl comes sooner than later ones. With min 8 and max 12 it plays after 4 to 6
    // seconds; every later gap is the full 8 to 12.
    zombieGrowlCooldownCounter = Random.Range(zombieGrowlCooldownMin, zombieGrowlCooldownMax) * 0.5f;
    GetSoldierTransforms();
  }
  
  /// <summary>
  /// Caches the transforms of every object tagged "Soldier". If none are found, the previous array
  /// (or null) is kept, so the Explosive nearest-soldier check is skipped.
  /// </summary>
  public void GetSoldierTransforms()
  {
    GameObject[] soldierObjects = GameObject.FindGameObjectsWithTag("Soldier");

    if (soldierObjects.Length > 0)
    {
      soldierTransforms = new Transform[soldierObjects.Length];

      for (int i = 0; i < soldierObjects.Length; i++)
      {
        soldierTransforms[i] = soldierObjects[i].transform;
      }
    }
  }
  
  /// <summary>
  /// Picks a mode from the flags. The normal mode runs when the enemy is alive, unwounded, not
  /// attacking and not feeding. The feeding mode walks to the feed target and then plays the feed
  /// animation. The attack mode only keeps the enemy facing its target. base.FixedUpdate runs after
  /// every mode, dead or alive.
  /// </summary>
  protected override void FixedUpdate()
  {
    // After FeedZombie has set the flag, an Explosive enemy's charge loop is cut off as soon as it
    // stops moving.
    if (shouldStopLoopingAudio && zombieAttackType == ZombieAttackType.Explosive &&
        barrel.audio.isPlaying && !isMoving)
    {
      barrel.audio.Stop();
    }

    if (!isDead && !isWounded && LevelStatics.isLevelGameOn && !isZombieAttack && !isFeedZombie)
    {
      if (isMoving)
      {
        animation.CrossFade(moveAnimationName);
      }

      if (isObserving)
      {
        if (seesEnemy)
        {
          // Starts the looping charge sound, which uses the first attack clip, once per approach.
          // The isPlaying check keeps it from restarting every tick.
          if (zombieAttackType == ZombieAttackType.Explosive &&
              !barrel.audio.isPlaying && !shouldStopLoopingAudio)
          {
            if (zombieAttackAudioClips != null && zombieAttackAudioClips.Length > 0)
            {
              barrel.audio.clip = zombieAttackAudioClips[0];
            }
            barrel.audio.Play();
            barrel.audio.loop = true;
          }

          if (goToNearCooldownCounter <= 0)
          {
            goToNearCooldownCounter = goToNearCooldown;
            GoToNear();
          }
          else
          {
            GoToNearCooldownCounter();
          }

          // When standing still, the enemy turns only around the vertical axis. Copying its own
          // height into the target point keeps it upright on slopes.
          if (!isMoving && shootingTarget != null)
          {
            Vector3 targetPoint = shootingTarget.position;
            targetPoint.y = myTransform.position.y;
            myTransform.LookAt(targetPoint);
          }
        }

        // The observe timer keeps running while the enemy sees its target. ObserveTargets is
        // called every observingCooldown seconds whether or not anything is in sight.
        ObservingCooldownCounter();
        if (observingCooldownCounter <= 0)
        {
          observingCooldownCounter = observingCooldown;
          ObserveTargets();
        }
      }

      if (zombieGrowlAudioPoint != null)
      {
        if (zombieGrowlCooldownCounter <= 0)
        {
          // After each growl, the next gap is re-rolled from the full min-to-max range.
          zombieGrowlCooldownCounter = Random.Range(zombieGrowlCooldownMin, zombieGrowlCooldownMax);

          if (zombieGrowlAudio != null && zombieGrowlAudio.Length > 0)
          {
            int soundIndex = Functions.GetRandomIndexFromArray(zombieGrowlAudio.Length);
            zombieGrowlAudioPoint.audio.clip = zombieGrowlAudio[soundIndex];
          }

          zombieGrowlAudioPoint.audio.Play();
        }
        else
        {
          zombieGrowlCooldownCounter -= Time.fixedDeltaTime;
        }
      }
    }
    else if (!isDead && isFeedZombie)
    {
      if (isMoving)
      {
        animation.CrossFade(moveAnimationName);
      }

      // Arriving within feedDistance clears isMoving. Because of that, feed_start is played only
      // on the first tick of each arrival, and WaitToStartFeedAnimation then switches to "feed"
      // once that clip ends.
      if (shootingTarget != null && Vector3.Distance(myTransform.position, shootingTarget.position) <= feedDistance)
      {
        if (isMoving && animation["feed_start"])
        {
          animation.CrossFade("feed_start");
          StartCoroutine(WaitToStartFeedAnimation(animation["feed_start"].length));
        }

        isMoving = false;
      }
      else if (shootingTarget != null && lastFeedPosition != shootingTarget.position)
      {
        ObservingCooldownCounter();

        if (observingCooldownCounter <= 0)
        {
          observingCooldownCounter = observingCooldown;
          GoToPoint(shootingTarget.position);
          lastFeedPosition = shootingTarget.position;
        }
      }
    }
    else if (!isDead && isZombieAttack)
    {
      // While the attack lock is held, the enemy only turns to face the target.
      // WaitToEndZombieAttack releases the lock.
      if (shootingTarget != null)
      {
        myTransform.LookAt(shootingTarget);
      }
    }

    base.FixedUpdate();
  }

  /// <summary>
  /// Skipped while isShooting is set. When Observe returns a target, this method chooses whether to
  /// chase or stand. Then, if the (possibly nearest-soldier) distance is in range, it either starts
  /// shooting or launches a zombie attack, and finally alerts nearby allies through YellHelp.
  /// </summary>
  private void ObserveTargets()
  {
    if (!isShooting)
    {
      Transform observeTarget = null;
      observeTarget = Observe();

      if (observeTarget != null)
      {
        if (observeTarget != shootingTarget)
        {
          // A newly picked target gets a random 0 to 2.5 second delay before the first shot.
          // Re-picking the same target keeps the current counter.
          shootingCooldownCounter = Random.value * 2.5f;
        }

        SetShootingTarget(observeTarget);

        float distance = Vector3.Distance(myTransform.position, shootingTarget.position);

        // Beyond observeGoToDistance, a fresh path is requested straight away. Within it, the
        // enemy holds position and only turns toward the target.
        if (distance > observeGoToDistance)
        {
          SetMovementTarget(observeTarget.position);
          path = null;
          seeker.StartPath(myTransform.position, observeTarget.position, MyCompleteFunction);
          currentWaypoint = 0;
          seesEnemy = true;
          isMoving = true;
        }
        else
        {
          isMoving = false;
          seesEnemy = true;
        }

        // Explosive enemies measure to whichever cached soldier is closest. Example: target 10
        // units away, another soldier 3 away, so the range check uses 3 and the enemy may detonate
        // beside that other soldier.
        if (zombieAttackType == ZombieAttackType.Explosive && 
            soldierTransforms != null && soldierTransforms.Length > 0)
        {
          for (int i = 0; i < soldierTransforms.Length; i++)
          {
            if (soldierTransforms[i] != null)
            {
              float anotherDistance = Vector3.Distance(myTransform.position, soldierTransforms[i].position);

              if (anotherDistance <= distance)
              {
                distance = anotherDistance;
              }
            }
          }
        }

        if (CheckShootingDistance(distance))
        {
          if (!isZombie)
          {
            isShooting = true;
            shootCount = maxShootCount;
          }
          else
          {
            zombieAttackTime = Time.time;

            // Cooldown check on real time. With the last attack at 10.0 and a cooldown of 1.5,
            // observations at 11.0 are skipped and the next attack happens on the first
            // observation at or after 11.5.
            if (zombieAttackTime - zombieAttackLastTime >= zombieAttackCooldown)
            {
              DoZombieAttack(observeTarget);
              zombieAttackLastTime = zombieAttackTime;
            }
          }
        }
        else if (!isZombie)
        {
          isShooting = false;
        }

        YellHelp();
      }
    }
  }

  /// <summary>
  /// Re-plans the chase each time goToNearCooldown runs out. If there is no target, it clears the
  /// sighting and stops. A visible target within observeGoToDistance halts movement and drops both
  /// paths. A visible target farther away reuses any path already on the seeker. A target out of
  /// sight is always re-pathed toward its current position unless it is close.
  /// </summary>
  protected void GoToNear()
  {
    if (shootingTarget == null)
    {
      seesEnemy = false;
      isMoving = false;
      return;
    }

    if (LookTarget(shootingTarget, observeAngle, observeDistance))
    {
      if (Vector3.Distance(myTransform.position, shootingTarget.position) < observeGoToDistance)
      {
        seeker.path = null;
        path = null;
        isMoving = false;
      }
      else 
      {
        // Only requests a path when the seeker has none, so a visible far target is not
        // re-requested on every cycle.
        if (seeker.path == null)
        {
          seeker.StartPath(myTransform.position, shootingTarget.position, MyCompleteFunction);
          currentWaypoint = 0;
        }

        isMoving = true;
      }
    }
    else
    {
      SetMovementTarget(shootingTarget.position);

      if (Vector3.Distance(myTransform.position, shootingTarget.position) < observeGoToDistance)
      {
        isMoving = false;
      }
      else
      {
        path = null;
        seeker.StartPath(myTransform.position, shootingTarget.position, MyCompleteFunction);
        currentWaypoint = 0;
        isMoving = true;
      }

      // Out of sight clears seesEnemy. FixedUpdate then stops calling GoToNear until
      // ObserveTargets sets seesEnemy again.
      seesEnemy = false;
    }
  }

  private void GoToNearCooldownCounter()
  {
    goToNearCooldownCounter -= Time.deltaTime;
  }

  /// <summary>
  /// Sets the movement target and marks the enemy as moving even when there is no seeker. In that
  /// case no path is requested.
  /// </summary>
  public void GoToPoint(Vector3 targetPoint)
  {
    SetMovementTarget(targetPoint);

    if (seeker != null)
    {
      path = null;
      seeker.StartPath(myTransform.position, targetPoint, MyCompleteFunction);
      currentWaypoint = 0;
    }

    isMoving = true;
  }

  /// <summary>
  /// Switches to feeding mode only for enemies with canFeedZombie set; only then is the target
  /// read. The loop-stop flag is set for every enemy.
  /// </summary>
  public void FeedZombie(Transform target)
  {
    if (canFeedZombie)
    {
      GoToPoint(target.position);
      lastFeedPosition = target.position;
      SetShootingTarget(target);
      isFeedZombie = true;
    }

    shouldStopLoopingAudio = true;
  }

  /// <summary>
  /// Picks an attack clip and holds the attack lock for its length plus 0.2 seconds. hitPointFactor
  /// is the fraction of the clip at which a melee hit lands: a 2 second zombie_attack1 hits at 1.2
  /// seconds (0.6), zombie_attack2 at 0.9 seconds (0.45). Damage then depends on the type:
  /// Explosive deals it at once and removes the enemy, Giant and Vomit deal it on timers, and the
  /// others do one delayed melee hit. When no attack clip matches, no lock is set but the damage
  /// branch still runs.
  /// </summary>
  private void DoZombieAttack(Transform target)
  {
    string attackAnimationName = string.Empty; 
    float hitPointFactor = 0f;

    if (animation["zombie_attack1"] != null && animation["zombie_attack2"] != null)
    {
      if (Random.value < 0.5f)
      {
        attackAnimationName = "zombie_attack1";
        hitPointFactor = 0.6f;
      }
      else
      {
        attackAnimationName = "zombie_attack2";
        hitPointFactor = 0.45f;
      }
    }
    else if (animation["zombie_attack1"] != null)
    {
      attackAnimationName = "zombie_attack1";
      hitPointFactor = 0.6f;
    }
    else if (animation["zombie_attack"] != null)
    {
      attackAnimationName = "zombie_attack";
      hitPointFactor = 0.6f;
    }

    // Only sets the lock when a clip was found, so the enemy is never frozen without an animation
    // to time the release.
    if (attackAnimationName != string.Empty)
    {
      isZombieAttack = true;
      isMoving = false;
      StartCoroutine(WaitToEndZombieAttack(animation[attackAnimationName].length + 0.2f));
      animation.CrossFade(attackAnimationName);
    }

    if (target != null)
    {
      CharacterSoldier characterSoldier = target.GetComponent<CharacterSoldier>();

      // Damage is dealt only when the target carries a CharacterSoldier component. Other targets
      // get at most the animation.
      if (characterSoldier != null)
      {
        if (zombieAttackType == ZombieAttackType.Explosive)
        {
          if (areaDamagePrefab != null)
          {
            Transform explosion = 
            (Transform)Instantiate(areaDamagePrefab, myTransform.position, areaDamagePrefab.rotation);

            // Effects without their own ExplosionDestroy are cleaned up here once all particles
            // have played: duration plus start lifetime plus one spare second.
            if (explosion.GetComponent<ExplosionDestroy>() == null)
            {
              if (explosion.GetComponent<ParticleSystem>() != null)
              {
                Destroy(explosion.gameObject, explosion.particleSystem.duration + 
                                              explosion.particleSystem.startLifetime + 1f);
              }
            }
          }

          GameObject featuresObject = GameObject.FindGameObjectWithTag("Features");

          if (featuresObject != null)
          {
            CountAreaDamage countAreaDamage = featuresObject.transform.GetComponent<CountAreaDamage>();
            
            if (countAreaDamage != null)
            {
              countAreaDamage.AreaDamage(myTransform, myTransform, explosionDamageRadius, explosionDamage, 
                                         explosionDamageReductionDistance, explosionPhysicalForceForward, 
                                         explosionPhysicalForceUp, false, damageType);
            }
          }

          // The Explosive enemy removes itself right after dealing area damage, so each one
          // attacks only once.
          Destroy(myTransform.gameObject);
        }
        else if (zombieAttackType == ZombieAttackType.Giant)
        {
          if (zombieAttackAudioClips != null && zombieAttackAudioClips.Length > 0)
          {
            int soundIndex = Functions.GetRandomIndexFromArray(zombieAttackAudioClips.Length);
            barrel.audio.clip = zombieAttackAudioClips[soundIndex];
          }
          barrel.audio.Play();

          // Giant damage lands halfway through the "zombie_attack" clip, at the moment the arm
          // comes down.
          StartCoroutine(WaitToCauseGiantDamage(animation["zombie_attack"].length * 0.5f));
        }
        else
        {
          if (zombieAttackAudioClips != null && zombieAttackAudioClips.Length > 0)
          {
            int soundIndex = Functions.GetRandomIndexFromArray(zombieAttackAudioClips.Length);
            barrel.audio.clip = zombieAttackAudioClips[soundIndex];
          }
          barrel.audio.Play();

          if (zombieAttackType == ZombieAttackType.Vomit)
          {
            if (vomitPrefab != null)
            {
              if (vomit == null)
              {
                // The effect is placed at the head's VomitPoint and parented to it, so the stream
                // follows the head. Both the root and its first child get a CountVomitDamage that
                // points back to this enemy.
                vomit = (Transform)Instantiate(vomitPrefab, vomitPoint != null ?
                                               vomitPoint.position : myTransform.position + new Vector3(0, 2, 0),
                                               myTransform.FindChild("root_bone/spine_bone/head_bone/VomitPoint").rotation);
                vomit.parent = myTransform.FindChild("root_bone/spine_bone/head_bone/VomitPoint");
                CharacterEnemyCharge characterEnemyCharge = myTransform.GetComponent<CharacterEnemyCharge>();
                vomit.GetComponent<CountVomitDamage>().SetCharacterEnemyCharge(characterEnemyCharge);
                vomit.GetChild(0).GetComponent<CountVomitDamage>().SetCharacterEnemyCharge(characterEnemyCharge);
              }

              // Starts the vomit timing chain at 15% of the "zombie_attack" clip.
              StartCoroutine(WaitToStartVomit(animation["zombie_attack"].length * 0.15f, vomit, true));
            }
          }
          else
          {
            StartCoroutine(WaitToHitCharacter(animation[attackAnimationName] != null ? 
                                              animation[attackAnimationName].length * hitPointFactor : 0.0f, 
                                              characterSoldier));
          }
        }
      }
    }
  }

  /// <summary>
  /// Runs the delayed Giant smash. If the enemy is still alive and has the arm bone, it spawns the
  /// effect at the arm. It then deals area damage centred on the arm but credited to this enemy,
  /// and shakes the main camera.
  /// </summary>
  private IEnumerator WaitToCauseGiantDamage(float seconds)
  {
    yield return new WaitForSeconds(seconds);

    if (!isDead && giantHitPoint != null)
    {
      if (areaDamagePrefab != null)
      {
        Transform explosion = 
        (Transform)Instantiate(areaDamagePrefab, giantHitPoint.position, areaDamagePrefab.rotation);

        if (explosion.GetComponent<ExplosionDestroy>() == null)
        {
          if (explosion.GetComponent<ParticleSystem>() != null)
          {
            StartCoroutine(WaitToDestroy(explosion.particleSystem.duration + 
                                         explosion.particleSystem.startLifetime + 1f, 
                                         explosion));
          }
        }
      }

      GameObject features = GameObject.FindGameObjectWithTag("Features");

      if (features != null)
      {
        CountAreaDamage countAreaDamage = features.transform.GetComponent<CountAreaDamage>();
        
        if (countAreaDamage != null)
        {
          countAreaDamage.AreaDamage(giantHitPoint, myTransform, explosionDamageRadius, explosionDamage, 
                                     explosionDamageReductionDistance, explosionPhysicalForceForward, 
                                     explosionPhysicalForceUp, false, damageType);
        }
      }

      Camera.main.transform.GetComponent<CameraFollowTarget>().Shake();
    }
  }

  /// <summary>
  /// Two vomit bursts per attack. With a 2 second clip, the first starts at 0.30 seconds and lasts
  /// 0.46 (23%). After a 0.24 second pause (12%), the second lasts 0.50 (25%). isFirstVomit decides
  /// which duration applies and whether another burst follows.
  /// </summary>
  private IEnumerator WaitToStartVomit(float seconds, Transform vomit, bool isFirstVomit)
  {
    yield return new WaitForSeconds(seconds);

    if (!isDead)
    {
      vomit.particleSystem.Play();

      if (isFirstVomit)
      {
        StartCoroutine(WaitToEndVomit(animation["zombie_attack"].length * 0.23f, vomit, false));
      }
      else
      {
        StartCoroutine(WaitToEndVomit(animation["zombie_attack"].length * 0.25f, vomit, true));
      }
    }
  }

  /// <summary>
  /// Stops the particles even if the enemy has died, so the stream never keeps running. Only a
  /// first burst, flagged by destroyGameObject being false, schedules the second one.
  /// </summary>
  private IEnumerator WaitToEndVomit(float seconds, Transform vomit, bool destroyGameObject)
  {
    yield return new WaitForSeconds(seconds);
    vomit.particleSystem.Stop();

    if (!isDead && !destroyGameObject)
    {
      StartCoroutine(WaitToStartVomit(animation["zombie_attack"].length * 0.12f, vomit, false));
    }
  }

  /// <summary>
  /// The hit lands only if the soldier is still in reach when the delay ends. A soldier who has
  /// stepped away by then takes no damage.
  /// </summary>
  private IEnumerator WaitToHitCharacter(float seconds, CharacterSoldier characterSoldier)
  {
    yield return new WaitForSeconds(seconds);

    if (!isDead)
    {
      if (zombieHitPoint != null)
      {
        if (Vector3.Distance(characterSoldier.transform.position, zombieHitPoint.position) <= zombieHitDistance)
        {
          characterSoldier.HitCharacter(zombieHitForce, myTransform, true, myTransform.position, 
                                        zombieHitPhysicalForceForward, zombieHitPhysicalForceUp, false, 
                                        CountAreaDamage.DamageType.Zombie);
        }
      }
      else
      {
        if (Vector3.Distance(characterSoldier.transform.position, myTransform.position) <= zombieHitDistance + 4)
        {
          characterSoldier.HitCharacter(zombieHitForce, myTransform, true, myTransform.position, 
                                        zombieHitPhysicalForceForward, zombieHitPhysicalForceUp, false, 
                                        CountAreaDamage.DamageType.Zombie);
        }
      }
    }
  }

  private IEnumerator WaitToEndZombieAttack(float seconds)
  {
    yield return new WaitForSeconds(seconds);
    isZombieAttack = false;
  }

  private IEnumerator WaitToStartFeedAnimation(float seconds)
  {
    yield return new WaitForSeconds(seconds);

    if (animation["feed"] != null)
    {
      animation.CrossFade("feed");
    }
  }

  private IEnumerator WaitToDestroy(float seconds, Transform someTransform)
  {
    yield return new WaitForSeconds(seconds);
    Destroy(someTransform.gameObject);
  }

  /// <summary>
  /// Applies the melee hit, scaled by hitForceFactor, to a soldier that is still alive. With
  /// zombieHitForce 3 and a factor of 0.5, the hit force is 1.5.
  /// </summary>
  public void VomitHitSoldier(GameObject soldier, float hitForceFactor)
  {
    CharacterSoldier characterSoldier = soldier.transform.GetComponent<CharacterSoldier>();
    
    if (characterSoldier != null && !characterSoldier.isDead)
    {
      characterSoldier.HitCharacter(zombieHitForce * hitForceFactor, myTransform, true, myTransform.position, 
                                    zombieHitPhysicalForceForward, zombieHitPhysicalForceUp, false, 
                                    CountAreaDamage.DamageType.Zombie);
    }
  }
  
  /// <summary>
  /// The base class applies the damage first, so isDead below already reflects this hit.
  /// </summary>
  public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, 
                                    Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, 
                                    float hitPhysicalForceUp, bool isBullet, 
                                    CountAreaDamage.DamageType damageType)
  {
    base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, 
                      hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
    
    // A dead zombie silences its growl, its attack sound and any vomit still streaming.
    if (isDead && isZombie)
    {
      if (zombieGrowlAudioPoint != null)
      {
        zombieGrowlAudioPoint.audio.Stop();
      }

      if (barrel != null)
      {
        barrel.audio.Stop();
      }
      
      if (zombieAttackType == ZombieAttackType.Vomit && vomit != null && 
          vomit.particleSystem != null)
      {
        vomit.particleSystem.Stop();
      }
    }

    // The flag keeps a second hit on a corpse from spawning another drop. The field is overwritten
    // with the spawned instance.
    if (isDead && zombieDrop != null && !isZombieDropDropped)
    {
      isZombieDropDropped = true;
      zombieDrop = (Transform)Instantiate(zombieDrop, transform.position + zombieDropPosition, 
                                          transform.rotation);
      zombieDrop.GetComponent<Drop>().AutoDestroyDrop(false);
    }
  }
}
