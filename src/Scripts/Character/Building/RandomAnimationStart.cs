/*
 * Starts the object's default animation after a random 0–1 s delay, if it has an Animation
 * component.
 */
using UnityEngine;
using System.Collections;

public class RandomAnimationStart : MonoBehaviour
{

	void Start ()
	{
		if(animation!=null){
			StartCoroutine(WaitToStartAnimation(Random.Range(0.0f,1.0f)));
		}
	}
	
	IEnumerator WaitToStartAnimation(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		animation.Play();
	}
}
