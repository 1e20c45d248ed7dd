/*
 * Runs a turret that shoots in bursts. While not shooting, it calls Observe each
 * observingCooldown. While shooting, it rotates toward the target, fires one bullet per
 * shootingCooldown, and after maxShootRound shots it waits shootRoundCooldown before the next
 * burst. Each shot swings the barrel sideways by an angle drawn from a shuffle bag, then swings it
 * back. Sound, muzzle flame and light are switched on per shot and turned off again by coroutines.
 */
using UnityEngine;
using System.Collections;

public class TechnicalTurret : TurretBase
{
	public float ammoSpeed = 70.0f;
	public int maxShootRound = 5;
	private int shootCount = 0;
	public float shootRoundCooldown = 1.5f;
	private float shootRoundCooldownCounter;
	public float shootingShuffleAngle = 7.0f;
	protected ShuffleBag shootingShuffleBag;
	public float muzzleFlameTime = 0.2f;
	private Transform muzzleFlame;
	
	protected override void Start ()
	{
		shootCount = maxShootRound;
		
		shootingShuffleBag = new ShuffleBag();
		// The counts given with the angles add up to 100, and the angles are the same on both
		// sides. With an angle of 7 they are 0 (count 40), ±1.75 (12 each), ±2.33 (9 each), ±3.5
		// (6 each) and ±7 (3 each), so small deviations get the larger counts.
		if (shootingShuffleAngle != 0) {
			shootingShuffleBag.Add(0.0f, 20);
			shootingShuffleBag.Add(shootingShuffleAngle / 4, 12);
			shootingShuffleBag.Add(shootingShuffleAngle / 3, 9);
			shootingShuffleBag.Add(shootingShuffleAngle / 2, 6);
			shootingShuffleBag.Add(shootingShuffleAngle, 3);
			shootingShuffleBag.Add(0.0f, 20);
			shootingShuffleBag.Add(-shootingShuffleAngle / 4, 12);
			shootingShuffleBag.Add(-shootingShuffleAngle / 3, 9);
			shootingShuffleBag.Add(-shootingShuffleAngle / 2, 6);
			shootingShuffleBag.Add(-shootingShuffleAngle, 3);
		}
		
		base.Start();
		
		// Assume that muzzle flame object name is "particle_shoot"
		if (barrel != null) {
			muzzleFlame = barrel.Find("particle_shoot");
		}
	}

	void FixedUpdate () {
		if (LevelStatics.isLevelGameOn && !PauseGame.IsPaused()) {
			if (isShooting) {
				RotateTurret ();
				if (target != null && Vector3.Distance (target.position, myTransform.position) < observeDistance) {
					// The burst timer is checked before the shot timer. With 5 shots per round,
					// five shots fire at shootingCooldown spacing, then shooting stops for 1.5
					// seconds and the count is reset to 5. In FixedUpdate, Time.deltaTime is the
					// fixed step, so the counters run in seconds.
					if (shootRoundCooldownCounter <= 0) {
						if (shootingCooldownCounter <= 0) {
							shootingCooldownCounter = shootingCooldown;
							Shoot ();
							if (shootCount <= 0) {
								shootRoundCooldownCounter = shootRoundCooldown;
								shootCount = maxShootRound;
							}
						} else {
							ShootingCooldownCounter ();
						}
					} else {
						ShootRoundCooldownCounter ();
					}
				} else {
					// When the target is missing or out of observeDistance, the target is dropped
					// and the counters are reset: the observe timer to zero, the burst timer to
					// zero, and the shot timer to a full shootingCooldown.
					observingCooldownCounter = 0;
					shouldShoot = false;
					shootRoundCooldownCounter = 0;
					shootingCooldownCounter = shootingCooldown;
					target = null;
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
	
	void Shoot ()
	{
		if (target != null && barrel != null) {
			CharacterBase character = target.GetComponent<CharacterBase>();
			if (character != null && !character.isDead) {
				Vector3 targetPosition = target.position;
				// The aim point is raised by half the collider's height. A collider 2 units tall
				// is aimed at 1 unit above the target's position.
				if (target.collider != null) {
					targetPosition.y += (target.collider.bounds.size.y / 2);
				}
				barrel.LookAt(targetPosition);
			
				float shootingAngle = shootingShuffleBag.Next();
				barrel.Rotate(0, shootingAngle, 0);
				
				Transform newAmmo = (Transform)Instantiate(ammoPrefab, barrel.transform.position, barrel.rotation);
				newAmmo.GetComponent<BulletHit>().shooter = myTransform;
				BulletHit bulletHit = newAmmo.GetComponent<BulletHit>();
				if (bulletHit != null) {
					bulletHit.isMoving = true;
					bulletHit.shooter = myTransform;
					bulletHit.speed = ammoSpeed;
				}
				Destroy(newAmmo.gameObject, ammoLifeTime);
				
				// Rotating back by the same angle keeps the sideways offset from adding up over
				// shots.
				barrel.Rotate(0, -shootingAngle, 0);
				
				shootCount--;
				
				if (shootAudioClips != null && shootAudioClips.Length > 0) {
					int index = Functions.GetRandomIndexFromArray(shootAudioClips.Length);
					barrel.audio.clip = shootAudioClips[index];
				}
				
				barrel.audio.Play();
				
				if (muzzleFlame != null) {
					muzzleFlame.particleEmitter.emit = true;
					StartCoroutine(WaitToSetMuzzleEmit (muzzleFlameTime));
				}
				
				if (shootingEffectLight != null) {
					shootingEffectLight.light.intensity = shootingEffectLightIntensity;
					StartCoroutine (WaitToSetShootingEffectLightOff(GameSettings.shootingEffectLightTime));
				}
			} else {
				// A dead target, or one without a CharacterBase, ends shooting, which sends the
				// turret back to observing.
				isShooting = false;
			}
		} else {
			isShooting = false;
		}
	}

	void ShootRoundCooldownCounter ()
	{
		shootRoundCooldownCounter -= Time.deltaTime;
	}
	
	IEnumerator WaitToSetMuzzleEmit (float seconds)
	{
		yield return new WaitForSeconds (seconds);
		
		if (muzzleFlame != null) {
			muzzleFlame.particleEmitter.emit = false;
		}
	}
}
