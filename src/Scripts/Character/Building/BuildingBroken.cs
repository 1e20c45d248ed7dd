/*
 * Plays the effects of a building breaking as soon as this object starts. These are a random break
 * clip, an explosion raised explosionPositionYFromPivot above the pivot, a camera shake and,
 * except on low iPhone generations, smoke. Particle-based effects are destroyed after their
 * duration plus start lifetime plus one second.
 */
using UnityEngine;
using System.Collections;

public class BuildingBroken : MonoBehaviour
{
	private Transform myTransform;
	public AudioClip[] brokenClips;
	public Transform explosionPrefab;
	public float explosionPositionYFromPivot=8;
	public Transform smokePrefab;
	public float smokePositionYFromPivot=8;
	
	void Awake ()
	{
		myTransform=transform;
	}
	
	void Start ()
	{	
		if(brokenClips!=null && brokenClips.Length>0){
			int randomIndex=Functions.GetRandomIndexFromArray(brokenClips.Length);
			// With no clips listed, the AudioSource plays its own clip.
			audio.clip=brokenClips[randomIndex];
		}
		audio.Play();

		if(explosionPrefab!=null){
			Transform explosionObject;
			explosionObject=(Transform)Instantiate(explosionPrefab,myTransform.position+new Vector3(0,explosionPositionYFromPivot,0),explosionPrefab.rotation);

			if(explosionObject.GetComponent<ExplosionDestroy>()!=null){
			
			}else if(explosionObject.GetComponent<ParticleSystem>()!=null){
				StartCoroutine(WaitToDestroy(explosionObject.particleSystem.duration+explosionObject.particleSystem.startLifetime+1,explosionObject));
			}
		}	


		// Camera.main must carry a CameraFollowTarget; its Shake does nothing while it has no
		// target.
		Camera.main.transform.GetComponent<CameraFollowTarget>().Shake();

		if(!GameSettings.IsLowiPhoneGeneration()){
			if(smokePrefab!=null){
				Transform smokeObject;
				smokeObject=(Transform)Instantiate(smokePrefab,myTransform.position+new Vector3(0,smokePositionYFromPivot,0),smokePrefab.rotation);
				if(smokeObject.GetComponent<ParticleSystem>()!=null){
					StartCoroutine(WaitToDestroy(smokeObject.particleSystem.duration+smokeObject.particleSystem.startLifetime+1,smokeObject));
				}
			}
		}
	}
	
	IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(someTransform.gameObject);
	}
}
