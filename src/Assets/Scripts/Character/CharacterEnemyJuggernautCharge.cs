/*
 * Drives a shielded enemy that walks toward a target it has observed and stops once it is within
 * observeGoToDistance. Each fixed step, goToNearCooldownCounter gates GoToNear, which re-plans the
 * approach while an enemy is seen. The inherited observing timer gates ObserveTargets, which picks
 * the target and decides whether to shoot. While shootingRoundCooldownCounter is at or below zero,
 * HitCharacter plays a shield sound and effect; bullet hits then skip base damage and turn the
 * character on the shooter instead.
 */
using UnityEngine;

public class CharacterEnemyJuggernautCharge : CharacterEnemy
{
	/// <summary>
	/// Seconds until GoToNear may run again; it only counts down while an enemy is seen.
	/// </summary>
	private float goToNearCooldownCounter;
	
	/// <summary>
	/// Stopping distance: beyond it a path toward the target is requested, within it the character
	/// stands still.
	/// </summary>
	public float observeGoToDistance = 20.0f;
	public float goToNearCooldown = 1.0f;
	public Transform shieldAudioTransform;
	public AudioClip[] shieldAudioClips;
	public Transform shieldAreaDamageHitPrefab;

    protected override void Start()
    {
		base.Start();
    }

    protected override void FixedUpdate()
    {
        // The behaviour below is skipped while dead, wounded or outside level play, but
        // base.FixedUpdate still runs.
        if (!isDead && !isWounded && LevelStatics.isLevelGameOn)
        {
			if( isMoving )
			{
				animation.CrossFade( "move" );
			}
			
			if( isObserving )
			{
				if( seesEnemy )
				{
					// The counter starts at zero, so the first step that sees an enemy re-plans at
					// once; with goToNearCooldown 1 it then re-plans about once a second.
					if( goToNearCooldownCounter <= 0 )
					{
						goToNearCooldownCounter = goToNearCooldown;
						GoToNear();
					}
					else
					{
						GoToNearCooldownCounter();
					}

					// Facing is forced only while standing; replacing the target's height with our
					// own keeps LookAt turning around the vertical axis alone.
					if( !isMoving && shootingTarget != null )
					{
						Vector3 lookAtTargetPosition = shootingTarget.position;
						lookAtTargetPosition.y = myTransform.position.y;
						myTransform.LookAt( lookAtTargetPosition );
					}
				}
				
				ObservingCooldownCounter();
				if( observingCooldownCounter <= 0 )
				{
					observingCooldownCounter = observingCooldown;
					ObserveTargets();
				}
			}
		}
		
		base.FixedUpdate();
    }
	
	
	private void ObserveTargets()
	{
		// No new target is taken while a shooting round is under way.
		if( !isShooting )
		{
			Transform target = Observe();
			
			if( target != null )
			{
				if( target != shootingTarget )
				{
					// Switching to a different target resets shootingCooldownCounter to a random 0
					// to 2.5, while keeping the same target leaves it untouched.
					shootingCooldownCounter = Random.value * 2.5f;
				}
				
				SetShootingTarget( target );
				float distToShootingTarget = Vector3.Distance( myTransform.position, shootingTarget.position );
				
				// Example: with observeGoToDistance 20, a target 30 away gets a fresh path and
				// isMoving, while one 15 away leaves the character standing; both count as seen.
				if( distToShootingTarget > observeGoToDistance )
				{
					SetMovementTarget( target.position );
					path = null;
					seeker.StartPath( myTransform.position, target.position, MyCompleteFunction );
					currentWaypoint = 0;
					seesEnemy = true;
					isMoving = true;
				}
				else
				{
					isMoving = false;
					seesEnemy = true;
				}
				
				// shootCount is refilled only when the distance check passes; otherwise isShooting
				// is cleared.
				if ( CheckShootingDistance( distToShootingTarget ) )
				{
					isShooting = true;
					shootCount = maxShootCount;
				}
				else
				{
					isShooting = false;
				}
				
				YellHelp();
			}
		}
	}
	
	protected void GoToNear()
	{
		// A lost target ends the approach and clears the seen state.
		if( shootingTarget == null )
		{
			seesEnemy = false;
			isMoving = false;
			return;
		}
		
		// While LookTarget succeeds only isMoving is toggled and the current path is kept.
		// Otherwise the target's position becomes the movement goal, a path is requested if it is
		// farther than observeGoToDistance, and seesEnemy is cleared so the approach loop stops
		// until ObserveTargets finds it again.
		if( LookTarget( shootingTarget, observeAngle, observeDistance ) )
		{
			if( Vector3.Distance( myTransform.position, shootingTarget.position ) < observeGoToDistance )
			{
				isMoving = false;
			}
			else
			{
				isMoving = true;
			}
		}
		else
		{
			SetMovementTarget( shootingTarget.position );
			if( Vector3.Distance( myTransform.position, shootingTarget.position ) < observeGoToDistance )
			{
				isMoving = false;
			}
			else
			{
				path = null;
				seeker.StartPath( myTransform.position, shootingTarget.position, MyCompleteFunction );
				currentWaypoint = 0;
				isMoving = true;
			}
			seesEnemy = false;
		} // if( LookTarget( shootingTarget, observeAngle, observeDistance ) )
	}
	
	private void GoToNearCooldownCounter()
	{
		goToNearCooldownCounter -= Time.deltaTime;
	}
	
	public void GoToPoint( Vector3 targetPoint )
	{
		SetMovementTarget( targetPoint );
		// Looks up its own Seeker; without one only the movement target and isMoving are set.
		Seeker seeker = GetComponent<Seeker>();
		
		if( seeker != null )
		{
			path = null;
			seeker.StartPath( myTransform.position, targetPoint, MyCompleteFunction );
			currentWaypoint = 0;
		}
		
		isMoving = true;
	}
	
	public override void HitCharacter( float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType )
	{
		bool initalHit = true;
		
		// Shield window: any hit here plays the shield sound and effect, and a Bullet damage type
		// sets initalHit false so base damage is skipped.
		if( shootingRoundCooldownCounter <= 0 )
		{
			if( damageType == CountAreaDamage.DamageType.Bullet )
			{
				initalHit = false;
			}
			
			if( shieldAudioTransform != null )
			{
				if( shieldAudioClips != null && shieldAudioClips.Length > 0 )
				{
					int index = Functions.GetRandomIndexFromArray( shieldAudioClips.Length );
					shieldAudioTransform.audio.clip = shieldAudioClips[index];
				}
				shieldAudioTransform.audio.Play();
			}
			
			// The effect spawns half the collider's height above the pivot, e.g. 1.5 for a 3-unit
			// collider, falling back to 1.2 with no collider.
			float colliderSizeY = 1.2f;
			if( myTransform.collider != null )
			{
				colliderSizeY = myTransform.collider.bounds.size.y * 0.5f;
			}
			Transform shieldAreaDamageHit = (Transform)Instantiate( shieldAreaDamageHitPrefab, myTransform.position + new Vector3( 0, colliderSizeY, 0 ), shieldAreaDamageHitPrefab.rotation );
			// The clone's particle sizes are doubled and autodestruct removes it once its
			// particles finish.
			shieldAreaDamageHit.particleEmitter.minSize *= 2;
			shieldAreaDamageHit.particleEmitter.maxSize *= 2;
			shieldAreaDamageHit.particleEmitter.emit = true;
			shieldAreaDamageHit.GetComponent<ParticleAnimator>().autodestruct = true;
		}
		
		if ( initalHit )
		{
			base.HitCharacter( hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType );
		}
		else
		{
			// A blocked bullet still makes the shooter the target, starts shooting if it is in
			// range, marks the enemy as seen and calls YellHelp.
			soldierShooter = enemyTarget;
			SetShootingTarget( soldierShooter );
			
			if ( CheckShootingDistance( Vector3.Distance( soldierShooter.position, myTransform.position ) ) )
			{
				isShooting = true;
			}
			seesEnemy = true;
			
			YellHelp();
		} // if ( initalHit )
	} // public override void HitCharacter(...)
}
