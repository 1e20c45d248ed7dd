/*
 * Drives an enemy that runs at a target, throws dynamite and can blow itself up. ObserveTargets or
 * SetSuicideTargetAndCharge set suicideTarget and start a charge. FixedUpdate then follows the
 * target with periodic re-pathing until it is within throwDistance, where StopAndThrowDynamite
 * switches to a throw state. That state plays the throw clip once, spawns physics dynamite through
 * WaitToHideAndThrowDynamite and keeps facing the target for throwCooldown seconds before moving
 * again. SuicideExplosion, called directly or after a delay through LateSuicideExplosion, applies
 * area damage, spawns the explosion effect and removes the character.
 */
using UnityEngine;
using System.Collections;

public class CharacterEnemySuicide : CharacterEnemy
{
	private Transform suicideTarget;
	private bool suicideCharge;
	/// <summary>
	/// Seconds until the next forced path request during a charge.
	/// </summary>
	private float suicidePathfindingCooldownCounter;
	
	public float suicideExplosionDistance = 3.0f;
	public float suicideExplosionDamageRadius = 4.0f;
	public float suiciedExplosionDamage = 10.0f;
	public float suicideExplosionDamageReductionDistance = 4.0f;
	public float explosionPhysicalForceForward = 2000.0f;
	public float explosionPhysicalForceUp = 200.0f;
	public AudioClip suicideExplosionClip;
	public Transform suicideExplosionPrefab;
	public float suicidePathfindingCooldown = 1.0f;
	
	private bool isThrowDynamite;
	private bool isDynamiteThrown;
	/// <summary>
	/// Distance at which a charge stops and a throw starts; it also scales the throw force.
	/// </summary>
	private float throwDistance = 35.0f;
	private Transform throwTarget;
	/// <summary>
	/// Seconds spent in the throw state before the character moves again.
	/// </summary>
	private float throwCooldown = 3.0f;
	private float throwCooldownCounter;

	public Transform dynamiteInHand;
	public Transform suicideSparks;
	public Transform dynamite;
	public bool isExploded;
	public Transform throwAudioPosition;
	public AudioClip[] throwAudioClips;

    protected override void Start()
    {
		throwCooldownCounter = throwCooldown;
		// Putting the throw clip on layer 10 ranks it above lower-layer clips when blended.
		if( animation["throw"] != null )
		{
			animation["throw"].layer = 10;
		}
		base.Start();
    }

    protected override void FixedUpdate()
    {
        if (!isDead && !isWounded && LevelStatics.isLevelGameOn)
        {
			if( isMoving )
			{
				animation.CrossFade( "run" );
			}
			
			if( !isThrowDynamite )
			{
				if( suicideCharge )
				{
					// A destroyed target ends the charge, and observation resumes on later steps.
					if( suicideTarget == null )
					{
						suicideCharge = false;
					}
					else
					{
						CharacterBase suicideTargetCharacterBase = suicideTarget.GetComponent<CharacterBase>();
						// A dead or wounded target also ends the charge.
						if( suicideTargetCharacterBase != null && !suicideTargetCharacterBase.isDead && !suicideTargetCharacterBase.isWounded )
						{
							SetMovementTarget( suicideTarget.position );
							SuicidePathfindingCooldownCounter();
							// Re-paths every suicidePathfindingCooldown seconds, or sooner once
							// all waypoints of the current path are used, e.g. with cooldown 1 and
							// a target that keeps moving, the route is refreshed about once a
							// second.
							if( suicidePathfindingCooldownCounter <= 0 )
							{
								suicidePathfindingCooldownCounter = suicidePathfindingCooldown;
								path = null;
								seeker.StartPath( myTransform.position, suicideTarget.position, MyCompleteFunction );
								currentWaypoint = 0;
							}
							else if( path != null && currentWaypoint >= path.vectorPath.Length )
							{
								path = null;
								seeker.StartPath( myTransform.position, suicideTarget.position, MyCompleteFunction );
								currentWaypoint = 0;
							}
							isMoving = true;
							
							// Within throwDistance the character faces the target horizontally and
							// enters the throw state on this same step.
							if( Vector3.Distance( myTransform.position, suicideTarget.position ) <= throwDistance )
							{
								Vector3 lookAtTargetPosition = suicideTarget.position;
								lookAtTargetPosition.y = myTransform.position.y;
								myTransform.LookAt( lookAtTargetPosition );
								StopAndThrowDynamite( suicideTarget );
							}
						}
						else
						{
							suicideCharge = false;
						}
					}
				}
				else
				{
					if( isObserving )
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
			else
			{
				// isDynamiteThrown makes the animation, sound and dynamite coroutine start once
				// per throw state rather than every step.
				if( !isDynamiteThrown )
				{
					isDynamiteThrown = true;
					
					// The dynamite leaves the hand at 32% of the throw clip; e.g. for a 2-second
					// clip it spawns at 0.64 s and reappears 1 s after that.
					StartCoroutine( WaitToHideAndThrowDynamite( animation["throw"] != null ? animation["throw"].length * 0.32f : 0.0f ) );
					if( animation["throw"] != null )
					{
						animation["throw"].wrapMode = WrapMode.Once;
						animation.Play( "throw", PlayMode.StopAll );
					}
					
					if( throwAudioPosition != null )
					{
						if( throwAudioClips != null && throwAudioClips.Length > 0 )
						{
							int index = Functions.GetRandomIndexFromArray( throwAudioClips.Length );
							throwAudioPosition.audio.clip = throwAudioClips[index];
						}
						throwAudioPosition.audio.Play();
					}
				}
				
				// When the cooldown expires the throw flags reset and movement resumes;
				// suicideCharge is untouched, so a charge in progress continues.
				if( throwCooldownCounter <= 0 )
				{
					throwCooldownCounter = throwCooldown;
					isThrowDynamite = false;
					isDynamiteThrown = false;
					isMoving = true;
				}
				else 
				{
					if( throwTarget != null )
					{
						Vector3 lookAtTargetPosition = throwTarget.position;
						lookAtTargetPosition.y = myTransform.position.y;
						myTransform.LookAt( lookAtTargetPosition );
					}
					
					throwCooldownCounter -= Time.deltaTime;
				}
			}
		}
		
		base.FixedUpdate();
    }
	
	
	/// <summary>
	/// Sparks and their first child emitter are switched together; a missing emitter on the root
	/// skips both.
	/// </summary>
	private void SetSuicideSparks( bool emit )
	{
		if( suicideSparks != null && suicideSparks.particleEmitter != null )
		{
			suicideSparks.particleEmitter.emit = emit;
			
			if( suicideSparks.childCount > 0 && suicideSparks.GetChild(0).particleEmitter != null )
			{
				suicideSparks.GetChild(0).particleEmitter.emit = emit;
			}
		}
	}
	
	private void SetDynamiteRenderer( bool enabled )
	{
		if( dynamiteInHand != null )
		{
			dynamiteInHand.renderer.enabled = enabled;
		}
	}
	
	private IEnumerator WaitToHideAndThrowDynamite( float seconds )
	{
	    yield return new WaitForSeconds( seconds );
	    
		// If the hand or the throw target is gone when the delay ends, nothing is thrown and the
		// in-hand dynamite stays visible.
		if( dynamiteInHand != null && throwTarget != null )
		{
			Transform tempDynamite = (Transform)Instantiate( dynamite, dynamiteInHand.position, dynamiteInHand.rotation );
			tempDynamite.GetComponent<AreaDamage>().SetShooter( myTransform );
			
			Rigidbody dynamiteRigidBody = tempDynamite.GetComponent<Rigidbody>();
			if( dynamiteRigidBody != null )
			{
				// The aim point is up to 10 off the target in x and z and 20 above it. Force is a
				// random 2200 to 3000 scaled by distance over throwDistance; e.g. a target 17.5
				// away gives 1100 to 1500.
				Vector3 dynamiteNewPosition = new Vector3( throwTarget.position.x + Random.Range( -10.0f, 10.0f ), throwTarget.position.y + 20, throwTarget.position.z + Random.Range( -10.0f, 10.0f ) );
				Vector3 direction = ( dynamiteNewPosition - tempDynamite.position ).normalized;
				dynamiteRigidBody.AddForce( direction * ( Random.Range( 2200.0f, 3000.0f ) * ( Vector3.Distance( throwTarget.position, tempDynamite.position ) / throwDistance ) ) );
				dynamiteRigidBody.AddTorque( tempDynamite.TransformDirection( Vector3.up ) * ( 4000 ) );
			}
			
			// Thrown dynamite is destroyed after 6 seconds.
			Destroy( tempDynamite.gameObject, 6 );
			
			SetDynamiteRenderer( false );
			SetSuicideSparks( false );
			
			StartCoroutine( WaitToShowDynamite( animation["throw"] != null ? animation["throw"].length * 0.5f : 0.0f ) );
		}
	}
	
	private IEnumerator WaitToShowDynamite( float seconds )
	{
	    yield return new WaitForSeconds( seconds );
	    
		SetDynamiteRenderer( true );
		SetSuicideSparks( true );
	}
	
	private void SuicidePathfindingCooldownCounter()
	{
		suicidePathfindingCooldownCounter -= Time.deltaTime;
	}
	
	/// <summary>
	/// Lets other code start a charge at a given target without observing.
	/// </summary>
	public void SetSuicideTargetAndCharge( Transform target )
	{
		suicideTarget = target;
		suicideCharge = true;
	}
	
	private void ObserveTargets()
	{
		// The observed result overwrites suicideTarget; null leaves the charge off.
		suicideTarget = Observe();
		
		if( suicideTarget != null )
		{
			SetSuicideSparks( true );
			
			suicideCharge = true;
			// The throw check runs only when a child named SuicideTrigger exists, and its
			// SuicideTrigger script is enabled once a target is found.
			Transform suicideTriggerTransform = myTransform.Find( "SuicideTrigger" );
			
			if( suicideTriggerTransform != null )
			{
				SuicideTrigger suicideCollisionScript = suicideTriggerTransform.GetComponent<SuicideTrigger>();
				if( suicideCollisionScript != null )
				{
					suicideCollisionScript.enabled = true;
				}
				
				if( Vector3.Distance( myTransform.position, suicideTarget.position ) <= throwDistance )
				{
					Vector3 lookAtTargetPosition = suicideTarget.position;
					lookAtTargetPosition.y = myTransform.position.y;
					myTransform.LookAt( lookAtTargetPosition );
					StopAndThrowDynamite( suicideTarget );
				}
			}
		}
	}
	
	public void SuicideExplosion( bool useCharacterCemetary )
	{
		isExploded = true;
		
		// Area damage goes through the CountAreaDamage on the object tagged Features and is
		// skipped if either is absent.
		GameObject featureHolder = GameObject.FindGameObjectWithTag( "Features" );
		if( featureHolder != null )
		{
			CountAreaDamage countAreaDamage = featureHolder.transform.GetComponent<CountAreaDamage>();
			if( countAreaDamage != null )
			{
				countAreaDamage.AreaDamage( myTransform, null, suicideExplosionDamageRadius, suiciedExplosionDamage, suicideExplosionDamageReductionDistance, explosionPhysicalForceForward, explosionPhysicalForceUp, false, CountAreaDamage.DamageType.SuicideExplosion );
			}
		}

		if( suicideExplosionPrefab != null )
		{
			Transform suicideExplosion = (Transform)Instantiate( suicideExplosionPrefab, myTransform.position, suicideExplosionPrefab.rotation );
			
			// An effect with a ParticleSystem but no ExplosionDestroy is destroyed after the
			// system's duration.
			if( suicideExplosion.GetComponent<ExplosionDestroy>() != null )
			{
			}
			else if( suicideExplosion.GetComponent<ParticleSystem>() != null )
			{
				Destroy( suicideExplosion.gameObject, suicideExplosion.GetComponent<ParticleSystem>().duration );
			}
			
			suicideExplosion.audio.Play();
		}

		// The character is removed either through CharacterCematery.Kill or by destroying its
		// object outright.
		if( useCharacterCemetary )
		{
			CharacterCematery.Kill( myTransform.gameObject, 0, true, commandPointsType );
		}
		else
		{
			Destroy( myTransform.gameObject );
		}
	}
	
	public void StopAndThrowDynamite( Transform target )
	{
		throwTarget = target;
		isThrowDynamite = true;
		isMoving = false;
		
		// Zeroing the path counter makes a resumed charge request a new path on its next step.
		suicidePathfindingCooldownCounter = 0;
	}
	
	public void LateSuicideExplosion( bool useCharacterCemetary, float seconds )
	{
		StartCoroutine( WaitToExplode( seconds, useCharacterCemetary ) );
	}
	
	private IEnumerator WaitToExplode( float seconds, bool useCharacterCemetary )
	{
	    yield return new WaitForSeconds( seconds );
	    
		SuicideExplosion( useCharacterCemetary );
	}
	
	private IEnumerator WaitToDestroy( float seconds, Transform someTransform )
	{
	    yield return new WaitForSeconds( seconds );
	    
		Destroy( someTransform.gameObject );
	}
}
