/*
 * Turns an object into an area-damage explosive that blows up when it enters a trigger (if
 * useTrigger is set) or waitTimeFromFirstCollision seconds after its first physical collision.
 * Explosion spawns the effect prefab with a random clip and hands the radius, damage, falloff and
 * force settings, plus the shooter, to the CountAreaDamage component on the object tagged
 * Features. It then shakes the main camera, adds a grenade decal and destroys this object. The
 * isExploded flag keeps the trigger path and the delayed path from exploding twice. SetShooter
 * must be called beforehand for the shooter to be passed on.
 */
using UnityEngine;
using System.Collections;

public class AreaDamage : MonoBehaviour{
	private Transform myTransform;
	private Transform shooter;
	public Transform explosionPrefab;
	public AudioClip[] explosionAudioClips;
	public bool isExploded = false;
	public bool smallDamageForShooter;
	public bool setDragWhenCollision;
	public CountAreaDamage.DamageType damageType;
	public float explosionTime = 2f;
	public float waitTimeFromFirstCollision = 2f;
	public float damageRadius = 4f;
	public float damage = 10f;
	public float damageReductionDistance = 4f;
	public float explosionPhysicalForceForward = 2000f;
	public float explosionPhysicalForceUp = 200f;
	private bool isFirstCollision = true;
	public bool useTrigger = true;
	public float drag = 4f;
	
	void Awake() {
		myTransform = transform;
	}

	public void SetShooter(Transform t) {
		shooter = t;
	}

	public void Explosion(){
		isExploded = true;
		//Explosion
		if (explosionPrefab != null) {
			Transform transformInst = Instantiate(explosionPrefab, myTransform.position, explosionPrefab.rotation) as Transform;
			if( transformInst.GetComponent<ExplosionDestroy>() != null){
			}
			else if (transformInst.GetComponent<ParticleSystem>() != null) {
				// Instances with ExplosionDestroy get no timed Destroy here. Plain particle
				// instances are removed after duration plus start lifetime plus one second, e.g. 2
				// + 1.5 + 1 = 4.5 seconds.
				Destroy(transformInst.gameObject, transformInst.particleSystem.duration + transformInst.particleSystem.startLifetime + 1.0f);
			}
			
			if(explosionAudioClips != null && explosionAudioClips.Length > 0){
				int randomIndex = Functions.GetRandomIndexFromArray(explosionAudioClips.Length);
				transformInst.audio.clip = explosionAudioClips[randomIndex];
			}
			// Played whether or not a clip was picked, so the explosion prefab must carry an
			// AudioSource.
			transformInst.audio.Play();

		}
		GameObject featuresGO = GameObject.FindGameObjectWithTag("Features");
		if (featuresGO != null) {
			CountAreaDamage countAreaDamage = featuresGO.transform.GetComponent<CountAreaDamage>();
			if (countAreaDamage != null) {
				countAreaDamage.AreaDamage(myTransform, shooter, damageRadius, damage, damageReductionDistance, explosionPhysicalForceForward, explosionPhysicalForceUp, smallDamageForShooter, damageType); 
			}
		}
		
		//CameraShake
		Camera.main.transform.GetComponent<CameraFollowTarget>().Shake();

		Transform particleSystem = myTransform.Find("Particle System");
		if (particleSystem != null) {
			ParticleEmitter safetyParticleEmiter = particleSystem.GetComponent<ParticleEmitter>();
			if (safetyParticleEmiter != null) {
				safetyParticleEmiter.emit = false;
			}
		}

		DecalSystem decalSystem = Camera.mainCamera.GetComponent<DecalSystem>();
		decalSystem.AddDecal(DecalSystem.DecalType.Grenade, transform.position);
		Destroy (myTransform.gameObject);
	}

	void OnTriggerEnter(Collider other) {
		if (useTrigger && !isExploded) {
			Explosion ();
		}
	}

	IEnumerator WaitToDestroy(float seconds, Transform someTransform) {
		yield return new WaitForSeconds(seconds);
		Destroy (someTransform.gameObject);
	}

	void OnCollisionEnter(Collision Other) {
		if (isFirstCollision) {
			// Cleared at once, so later collisions start no further countdowns.
			isFirstCollision = false;
			if (setDragWhenCollision) {
				myTransform.rigidbody.drag = drag;
			}
			StartCoroutine(WaitToExplode(waitTimeFromFirstCollision));
		}
	}

	IEnumerator WaitToExplode(float seconds) {
		yield return new WaitForSeconds (seconds);
		if (!isExploded) {
			Explosion ();
		}
	}

}
