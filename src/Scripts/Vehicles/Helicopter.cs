/*
 * Plays a helicopter animation with sound and a timed dust effect. The animation and audio start
 * after 0.5 seconds. Dust under the parent object starts at 3 seconds and stops 4.5 seconds later,
 * at 7.5 seconds. When the animation ends, the sound stops and the parent is moved to the position
 * (999, 999, 999).
 */
using System.Collections;
using UnityEngine;

public class Helicopter : MonoBehaviour
{	
    bool isActive;
	
    void Start ()
    {
        StartCoroutine(WaitToStart(0.5f));
        StartCoroutine(WaitToStartDust(3.0f));
    }

    void Update ()
    {
        // While active, pausing the game pauses the sound, and the sound starts again on the first
        // frame after the pause ends.
        if (isActive) {
            if (PauseGame.IsPaused ()) {
                audio.Pause();
            } else if (!audio.isPlaying) {
                audio.Play();
            }
        }

        // This runs only after WaitToStart has set isActive, so the stop does not happen in the
        // first 0.5 seconds before the animation starts.
        if (isActive && !animation.isPlaying) {
            isActive = false;
            audio.Stop();
			transform.parent.position = new Vector3(999, 999, 999);
        }
    }
	
    IEnumerator WaitToStart (float seconds) {
        yield return new WaitForSeconds (seconds);
        animation.Play();
        audio.Play();
        isActive = true;
    }
	
	IEnumerator WaitToStartDust(float seconds)
	{
		yield return new WaitForSeconds (seconds);
        transform.parent.Find("Dust").particleEmitter.emit = true;
		
		StartCoroutine(WaitToStopDust(4.5f));
	}
	
	IEnumerator WaitToStopDust(float seconds)
	{
		yield return new WaitForSeconds (seconds);
        transform.parent.Find("Dust").particleEmitter.emit = false;
	}
}
