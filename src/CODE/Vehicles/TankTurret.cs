/*
 * Runs a tank turret that fires one delayed shell per target. It observes until it is shooting,
 * rotates toward the target, and once the shot cooldown has run out and the turret has stopped
 * rotating, it stores the target's position and fires after shootDelay. Every shot clears the
 * target and returns to observing, so each shell needs a new Observe.
 */
using UnityEngine;
using System.Collections;

public class TankTurret : TurretBase
{
	private bool isShootDelayOn = false;
	private Vector3 tankShootingTargetPosition;
	
	public float tankAmmoRelativeForce = 3000.0f;
	public float shootDelay = 1.2f;
	
	protected override void Start ()
	{
		base.Start();
	}
	
	void FixedUpdate ()
	{
		if (PauseGame.IsPaused()) {
			audio.Pause();
		}
		
		if (LevelStatics.isLevelGameOn && !PauseGame.IsPaused()) {
			// A dead target is dropped at once and the observe timer is zeroed, so a new target is
			// searched for on the next step.
			if (target != null && target.GetComponent<CharacterBase>().isDead) {
				target = null;
				isShooting = false;
				observingCooldownCounter = 0;
			}
			
			// While a delayed shot is pending, the whole aim-and-observe cycle is frozen.
			if (!isShootDelayOn) {
				if (isShooting) {
					RotateTurret ();
					if (shootingCooldownCounter <= 0) {
						if (target == null) {
							isShooting = false;
							observingCooldownCounter = 0;
						} else if (!isRotating) {
							CharacterBase character = target.GetComponent<CharacterBase>();
							if (character != null && !character.isDead) {
								isShootDelayOn = true;
								// The position is fixed here, so the shell goes where the target
								// was when the delay began, not where it is after the delay.
								tankShootingTargetPosition = target.position;
								StartCoroutine(WaitToShoot (shootDelay));
							}
						}
					} else {
						ShootingCooldownCounter ();
					}
				} else {
					ObservingCooldownCounter ();
					
					if (observingCooldownCounter <= 0) {
						observingCooldownCounter = observingCooldown;
						Observe ();
					}
				}
			}
		}
	}
	
	void Shoot ()
	{
		if (barrel != null) {
			barrel.LookAt(tankShootingTargetPosition);
			Transform newAmmo = (Transform)Instantiate(ammoPrefab, barrel.position, barrel.rotation);
			Rigidbody newAmmoRigidbody = newAmmo.GetComponent<Rigidbody>();
			if (newAmmoRigidbody != null) {
				// The shell is pushed by physics force along the barrel's forward axis, instead of
				// being given a speed directly.
				newAmmoRigidbody.AddRelativeForce(Vector3.forward * tankAmmoRelativeForce);
			}
			newAmmo.GetComponent<AreaDamage>().SetShooter(myTransform);
			
			if (shootAudioClips != null && shootAudioClips.Length > 0) {
				int index = Functions.GetRandomIndexFromArray(shootAudioClips.Length);
				barrel.audio.clip = shootAudioClips[index];
			}
			
			barrel.audio.Play();
			
			if (shootingEffectLight != null) {
				shootingEffectLight.light.intensity = shootingEffectLightIntensity;
				StartCoroutine (WaitToSetShootingEffectLightOff(GameSettings.shootingEffectLightTime));
			}
			
			Destroy(newAmmo.gameObject, ammoLifeTime);
		}
		
		shootingCooldownCounter = shootingCooldown;
		isShooting = false;
		observingCooldownCounter = 0.0f;
		target = null;
	}
	
	IEnumerator WaitToShoot (float seconds) {
        yield return new WaitForSeconds (seconds);
		Shoot();
		isShootDelayOn = false;
    }
}
