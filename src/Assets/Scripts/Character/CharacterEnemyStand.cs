/*
 * Drives a stationary enemy. Each fixed step it turns toward a seen target, and when the inherited
 * observing timer runs out ObserveTargets picks a target, refills shootCount and starts shooting
 * if the target is within range.
 */
using UnityEngine;

public class CharacterEnemyStand : CharacterEnemy
{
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
		if( !isShooting )
		{
			Transform target = Observe();
			
			if( target != null )
			{
				// Only a change of target gets a random 0 to 2.5 shooting cooldown, so keeping the
				// same target is not delayed again.
				if( target != shootingTarget )
				{
					shootingCooldownCounter = Random.value * 2.5f;
				}
				
				SetShootingTarget( target );
				if ( CheckShootingDistance( Vector3.Distance( target.position, myTransform.position ) ) )
				{
					isShooting = true;
				}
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
}
