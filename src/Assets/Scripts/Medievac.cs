/*
 * Plays a delayed medic yell. Start clones the yell prefab as a silent child of this object. When
 * the yell is not already playing, YellMedic waits half a second and then plays a random clip,
 * provided any soldiers remain.
 */
using UnityEngine;
using System.Collections;

public class Medievac : MonoBehaviour {
	
	public Transform medicYell;
	
	public AudioClip[] medicYellAudioClips;
	
	private float medicYellDelayTime = 0.5f;
	
	void Start () {
		if (medicYell != null) {
			medicYell = (Transform)Instantiate(medicYell, transform.position, medicYell.rotation);
			medicYell.parent = transform;
			medicYell.audio.playOnAwake = false;
			medicYell.audio.Pause();
		}
	}
	
	public void YellMedic (GameObject target) {
		if (medicYell != null && !medicYell.audio.isPlaying) {
			StartCoroutine(WaitToYellMedic(medicYellDelayTime));
		}
	}
	
	IEnumerator WaitToYellMedic (float seconds) {
		yield return new WaitForSeconds(seconds);
		
		GameObject[] soldiersArray = GameObject.FindGameObjectsWithTag("Soldier");
		
		// There is no yell once all soldiers are gone; without clips, the prefab's own clip plays.
		if (soldiersArray.Length != 0) {
			if (medicYellAudioClips != null && medicYellAudioClips.Length > 0) {
				int randomAudioIndex = Functions.GetRandomIndexFromArray(medicYellAudioClips.Length);
				medicYell.audio.clip = medicYellAudioClips[randomAudioIndex];
			}
			
			medicYell.audio.Play();
		}
	}
}
