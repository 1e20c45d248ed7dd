/*
 * Plays the "parachute_land" animation, then sinks the parachute and deletes it. After a tenth of
 * the clip length it moves 10 units down over sinkTime using iTween, and is destroyed half a
 * second after that.
 */
using UnityEngine;
using System.Collections;

public class Parachute : MonoBehaviour 
{

	private float sinkTime = 12f;
	
	//=========================================================================================
	
	public void StartAnimation()
	{
		animation.CrossFade("parachute_land");
		
		// A 2 second clip gives a 0.2 second wait before sinking starts.
		StartCoroutine(WaitToSinkParachute(animation["parachute_land"].length*0.1f, transform));
	}
	
	//-----------------------------------------------------------------------------------------
	
	
	
    IEnumerator WaitToSinkParachute(float seconds, Transform parachute)
	{
        yield return new WaitForSeconds(seconds);
		
		iTween.MoveTo(parachute.gameObject, parachute.position + new Vector3(0f, -10, 0f), sinkTime);

		// 12.5 seconds, so the object is destroyed just after the move ends.
		Destroy(parachute.gameObject, sinkTime + 0.5f);
    }
	
	//-----------------------------------------------------------------------------------------	
}
