/*
 * Drives an enemy that calls in artillery instead of shooting. With no target seen it observes on
 * the inherited timer. Once ObserveTargets picks a target it faces that living soldier and counts
 * down artilleryFireTimeCounter. ArtilleryFire then marks three ground spots with reused indicator
 * instances and spawns a shell high above each, and coroutines push the shells after random
 * delays, play their audio and switch indicators off. After each volley the seen state is cleared,
 * so observation starts over; OnDestroy removes the indicators created in Start.
 */
using UnityEngine;
using System.Collections;

public class CharacterEnemySpotter : CharacterEnemy
{
	private float artilleryFireTimeCounter;
	private Transform[] hitPositionIndicators;
	private RaycastHit rayHit;
	
	public float artilleryFireTime = 8.0f;
	public Transform hitPositionIndicator;
	public float hitPositionIndicatorPositionY = 0.7f;
	public float hitPositionIndicatorLifeTime = 2.5f;
	public float randomDistanceFromCenter = 10.0f;
	public Transform ammoPrefab;
	public AudioClip[] artilleryLaunchAudioClips;
	public float audioDelay = 2.0f;

    protected override void Start()
    {
		// A random start of 0 to 1 second makes the first volley come almost as soon as a target
		// is seen.
		artilleryFireTimeCounter = Random.value;
		
		hitPositionIndicators = new Transform[3];
		// Emission is switched off on the prefab before cloning, so the clones start quiet until
		// ArtilleryFire turns them on.
		if( hitPositionIndicator.GetComponent<ParticleEmitter>() != null )
		{
			hitPositionIndicator.GetComponent<ParticleEmitter>().emit = false;
		}
		for( int i = 0; i < hitPositionIndicators.Length; i++ )
		{
			// Created once and reused by every volley; the array length sets how many shells each
			// volley fires.
			hitPositionIndicators[i] = (Transform)Instantiate( hitPositionIndicator, Vector3.zero, hitPositionIndicator.rotation );
		}
		
		base.Start();
    }

    protected override void FixedUpdate()
    {
        if (!isDead && !isWounded && LevelStatics.isLevelGameOn)
        {
			if( isObserving )
			{
				if( seesEnemy )
				{
					// Firing continues only while the target has a CharacterSoldier that is not
					// dead; otherwise the target is dropped.
					if( shootingTarget != null && shootingTarget.GetComponent<CharacterSoldier>() != null && !shootingTarget.GetComponent<CharacterSoldier>().isDead )
					{
						Vector3 lookAtTargetPosition = shootingTarget.position;
						lookAtTargetPosition.y = myTransform.position.y;
						myTransform.LookAt( lookAtTargetPosition );
						
						if( artilleryFireTimeCounter <= 0 )
						{
							// Integer Random.Range excludes its maximum, so the next wait is
							// artilleryFireTime plus -2 to 1 seconds, i.e. 6 to 9 with the default
							// 8.
							artilleryFireTimeCounter = artilleryFireTime + Random.Range( -2, 2 );
							ArtilleryFire();
							// Dropping the target after each volley means another must be observed
							// before the next one.
							isShooting = false;
							shootingTarget = null;
							seesEnemy = false;
						}
						else
						{
							artilleryFireTimeCounter -= Time.fixedDeltaTime;
						}
					}
					else
					{
						isShooting = false;
						shootingTarget = null;
						seesEnemy = false;
					}
				}
				else
				{
					ObservingCooldownCounter();
					if( observingCooldownCounter <= 0 )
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
		if( !isShooting )
		{
			Transform target = Observe();
			
			if( target != null )
			{
				SetShootingTarget( target );
				isShooting = true;
				seesEnemy = true;
				YellHelp();
			}
			else
			{
				seesEnemy = false;
			}
		}
	}
	
	private void ArtilleryFire()
	{
		Vector3 targetPosition = shootingTarget.position;
		float randomDistance;
		// Angles step by 2π/5 (about 1.26 rad) plus up to 0.35 from a 0 to 0.7 start; e.g. start
		// 0.3 with extras 0.1, 0.2 and 0.0 gives 1.66, 3.12 and 4.38 rad. The spots are therefore
		// spread around the target at a random radius up to randomDistanceFromCenter.
		float randomAngle = Random.Range( 0, 0.7f );
		for( int i = 0; i < hitPositionIndicators.Length; i++ )
		{
			randomDistance = Random.value * randomDistanceFromCenter;
			randomAngle += Mathf.PI * 2 / ( hitPositionIndicators.Length + 2 ) + Random.Range( 0, 0.35f );
			hitPositionIndicators[i].position = targetPosition + new Vector3( Mathf.Sin( randomAngle ) * randomDistance, hitPositionIndicatorPositionY, Mathf.Cos( randomAngle ) * randomDistance );
			
			// Each spot is dropped onto the Ground layer by casting down from 60 above it; if
			// nothing is hit within 200 the unsnapped position stays.
			int layerMask = 1 << LayerMask.NameToLayer( "Ground" );
			Vector3 rayStart = hitPositionIndicators[i].position + new Vector3( 0, 60, 0 );
			if( Physics.Raycast( rayStart, Vector3.down, out rayHit, 200, layerMask ) )
			{
				hitPositionIndicators[i].position = rayHit.point + new Vector3( 0, hitPositionIndicatorPositionY, 0 );
			}
			
			hitPositionIndicators[i].GetComponent<ParticleEmitter>().emit = true;
			
			Transform ammo = (Transform)Instantiate( ammoPrefab, Vector3.zero, ammoPrefab.rotation );
			// The shell starts 150 to the right and 180 above its spot and is aimed at it before
			// any force is applied.
			ammo.position = hitPositionIndicators[i].position + Vector3.right * 150 + Vector3.up * 180;
			ammo.LookAt( hitPositionIndicators[i] );
			float delay = Random.value * 1.5f;
			StartCoroutine( WaitToSetForce( delay, ammo ) );
			
			// Each indicator goes dark hitPositionIndicatorLifeTime after its shell's launch
			// delay, e.g. 2.5 + 0.8 = 3.3 seconds.
			StartCoroutine( WaitToSetHitPositionIndicatorOff( hitPositionIndicatorLifeTime + delay, hitPositionIndicators[i] ) );
		}

		if( artilleryLaunchAudioClips != null && artilleryLaunchAudioClips.Length > 0 )
		{
			int index = Functions.GetRandomIndexFromArray( artilleryLaunchAudioClips.Length );
			AudioSource.PlayClipAtPoint( artilleryLaunchAudioClips[index], Vector3.zero );
		}
	}
	
	private IEnumerator WaitToSetHitPositionIndicatorOff( float seconds, Transform indicator )
	{
		yield return new WaitForSeconds( seconds );
		
		if( indicator.GetComponent<ParticleEmitter>() != null )
		{
			indicator.GetComponent<ParticleEmitter>().emit = false;
		}
	}
	
	private IEnumerator WaitToSetForce( float seconds, Transform ammo )
	{
		yield return new WaitForSeconds( seconds );
		
		// The launch force of magnitude 3000 is applied only after the random delay; the shell's
		// own audio follows audioDelay seconds later.
		ammo.rigidbody.AddRelativeForce( ammo.TransformDirection( Vector3.right * 3000 ) );
		
		StartCoroutine( WaitToPlayAudio( audioDelay, ammo ) );
	}
	
	private IEnumerator WaitToPlayAudio( float seconds, Transform ammo )
	{
		yield return new WaitForSeconds( seconds );
		
		ammo.audio.Play();
	}
	
	public override void OnDestroy()
	{
		// Skips indicators that are already gone before destroying the rest.
		if( hitPositionIndicators != null && hitPositionIndicators.Length > 0 )
		{
			for( int i = 0; i < hitPositionIndicators.Length; i++ )
			{
				if( hitPositionIndicators[i] != null )
				{
					Destroy( hitPositionIndicators[i].gameObject );
				}
			}
		}
		base.OnDestroy();
    }
}
