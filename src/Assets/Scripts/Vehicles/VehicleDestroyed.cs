/*
 * Plays the destruction effects once, from Start, for a wrecked-vehicle object. These are an
 * explosion sound at the main camera, an explosion prefab raised explosionPositionYFromPivot above
 * the pivot, and a camera shake. A smoke prefab follows unless GameSettings reports a low-end
 * iPhone, then an A* graph update over the collider's bounds.
 */
using UnityEngine;
using System.Collections;

public class VehicleDestroyed : MonoBehaviour {
	private Transform myTransform;
	public AudioClip explosionClip;
	public Transform explosionPrefab;
	public Transform smokePrefab;
	public float explosionPositionYFromPivot = 8f;
	public float smokePositionYFromPivot = 8f;
	
	void Awake() {
		myTransform = transform;
	}

	// Use this for initialization
	void Start () {
		AudioSource.PlayClipAtPoint(explosionClip, Camera.main.transform.position);

		//Explosion
		if (explosionPrefab != null) {
			Transform transformInst = Instantiate(explosionPrefab, myTransform.position + new Vector3(0f, explosionPositionYFromPivot, 0f), explosionPrefab.rotation) as Transform;
			if( transformInst.GetComponent<ExplosionDestroy>() != null){
			}
			else if (transformInst.GetComponent<ParticleSystem>() != null) {
				// Particle instances are destroyed after duration plus start lifetime plus one
				// second; instances with ExplosionDestroy are left alone here.
				StartCoroutine(WaitToDestroy(transformInst.particleSystem.duration + transformInst.particleSystem.startLifetime + 1.0f, 
				                             transformInst));
			}
		}
		
		//CameraShake
		Camera.main.transform.GetComponent<CameraFollowTarget>().Shake();
		
		//Smoke
		if (!GameSettings.IsLowiPhoneGeneration()) {
			if(smokePrefab != null) {
				Transform transformInst = Instantiate(smokePrefab, myTransform.position + new Vector3(0f, smokePositionYFromPivot, 0f), smokePrefab.rotation) as Transform;
				if (transformInst.GetComponent<ParticleSystem>() != null) {
					StartCoroutine(WaitToDestroy(transformInst.particleSystem.duration + transformInst.particleSystem.startLifetime + 1.0f, 
					                             transformInst));
				}
			}
		}

		if (myTransform.collider != null) {
			Bounds bounds = myTransform.collider.bounds;
			AstarPath.active.UpdateGraphs(bounds);
		}
	}
	
	IEnumerator WaitToDestroy(float seconds, Transform someTransform) {
		yield return new WaitForSeconds(seconds);
		Destroy (someTransform.gameObject);
	}
	
}
