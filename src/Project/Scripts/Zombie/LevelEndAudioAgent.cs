using UnityEngine;

public class LevelEndAudioAgent : MonoBehaviour {

	// On the level-end music object (tag "LevelEndMusic"), instantiated when the level ends.
	// It plays the music until the debrief takes over and destroys it.

	void Start () {
		if (audio != null && !audio.isPlaying) {
			audio.Play();
		}
	}

	public void DestroyLevelEndAudio () {
		if (audio != null) {
			audio.Stop();
		}

		Destroy(gameObject);
	}
}
