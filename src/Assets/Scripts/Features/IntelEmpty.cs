/*
 * Plays a one-shot effect when a taken intel table appears. On Start it plays the clip at the main
 * camera and spawns the effect prefab above the pivot. It turns on legacy particle emission and
 * autodestruct, then stops emitting after effectTime so the particles die out.
 */
using UnityEngine;
using System.Collections;

public class IntelEmpty : MonoBehaviour 
{
	
	// Template for effects at taken intel table like smoke, plumes etc.
	
	private Transform myTransform;
	
	public AudioClip effectClip;
	public Transform effectPrefab;
	public float effectPositionYFromPivot = 0f;
	/// <summary>
	/// Seconds of emission before the coroutine turns it off.
	/// </summary>
	public float effectTime = 2f;
	
	//=========================================================================================

	void Start () 
	{
		myTransform = transform;
		
		// Needs a camera tagged MainCamera, because Camera.main is used for the sound position.
		AudioSource.PlayClipAtPoint(effectClip, Camera.main.transform.position);
		Transform effect = (Transform)Instantiate(effectPrefab, myTransform.position + new Vector3(0f, effectPositionYFromPivot, 0f),
				                                      effectPrefab.rotation);
		
		if (effect.GetComponent<ParticleEmitter>() != null)
			effect.GetComponent<ParticleEmitter>().emit = true;
		if (effect.GetComponent<ParticleAnimator>() != null)
			effect.GetComponent<ParticleAnimator>().autodestruct = true;
				                                      
		StartCoroutine(WaitToDestroy(effectTime, effect));
	}
	
	
	void Update()
	{
		
	}	

	//-----------------------------------------------------------------------------------------
	
	
	
    IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
        yield return new WaitForSeconds(seconds);
		// The null check covers an effect that has already been destroyed.
		if (someTransform != null && someTransform.GetComponent<ParticleEmitter>() != null)
			someTransform.GetComponent<ParticleEmitter>().emit = false;
    }	
	
	//-----------------------------------------------------------------------------------------

}
