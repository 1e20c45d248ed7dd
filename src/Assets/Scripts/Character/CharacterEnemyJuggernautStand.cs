/*
 * Drives a shielded enemy that never walks. Each fixed step it turns toward a seen target, and
 * when the inherited observing timer runs out ObserveTargets picks a target. HitCharacter follows
 * the same shield rule as the charging variant: while shootingRoundCooldownCounter is at or below
 * zero, any hit plays a shield sound and effect. In that window bullet hits deal no base damage
 * and retarget the character at the shooter.
 */
using UnityEngine;

public class CharacterEnemyJuggernautStand : CharacterEnemy
{
	public Transform shieldAudioTransform;
	public AudioClip[] shieldAudioClips;
	public Transform shieldAreaDamageHitPrefab;

    protected override void Start()
    {
		base.Start();
    }

    protected override void FixedUpdate()
    {
        if (!isDead && !isWounded && LevelStatics.isLevelGameOn)
        {
			if( isObserving )
			{
				// Replacing the target's height with our own keeps the turn horizontal.
				if( seesEnemy && shootingTarget != null )
				{
					Vector3 lookAtTargetPosition = shootingTarget.position;
					lookAtTargetPosition.y = myTransform.position.y;
					myTransform.LookAt( lookAtTargetPosition );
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
		// Targets are re-evaluated only when not already shooting, and a null result clears
		// seesEnemy.
		if( !isShooting )
		{
			Transform target = Observe();
			
			if( target != null )
			{
				if( target != shootingTarget )
				{
					shootingCooldownCounter = Random.value * 2.5f;
				}
				
				SetShootingTarget( target );
				if ( CheckShootingDistance( Vector3.Distance( target.position, myTransform.position ) ) )
				{
					isShooting = true;
				}
				// seesEnemy is set even when the target is out of shooting range, so the character
				// keeps facing it; shootCount is refilled either way.
				seesEnemy = true;
				shootCount = maxShootCount;
				
				YellHelp();
			}
			else
			{
				seesEnemy = false;
			}
		}
	}
	
	public override void HitCharacter( float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType )
	{
		bool initalHit = true;
		
		// Shield window: effect and sound for every hit, base damage skipped for Bullet damage.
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
			
			// The effect spawns half the collider height above the pivot, or 1.2 without a
			// collider.
			float colliderSizeY = 1.2f;
			if( myTransform.collider != null )
			{
				colliderSizeY = myTransform.collider.bounds.size.y * 0.5f;
			}
			Transform shieldAreaDamageHit = (Transform)Instantiate( shieldAreaDamageHitPrefab, myTransform.position + new Vector3( 0, colliderSizeY, 0 ), shieldAreaDamageHitPrefab.rotation );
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
