/*
 * Pauses and resumes the game by setting Time.timeScale and by halting audio and physics by hand.
 * Pause pauses playing audio sources, sleeps awake rigidbodies after saving their velocities,
 * lowers the level music and disables an iTween on the main camera. It records what it halted in
 * static lists, and Unpause resumes exactly those, so the two calls must alternate. The gamePaused
 * flag turns a repeated call to either one into a no-op.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PauseGame {
	private static float normalLevelAudioVolume;
	private static bool isNormalLevelAudioSet;
	private static float pauseLevelAudioVolume;
	private static List<AudioSource> audioSourceComponents;
	private static List<Rigidbody> rigidbodyComponents;
	/// <summary>
	/// Parallel to rigidbodyComponents: index i holds the velocity of the body at index i, saved
	/// just before it was put to sleep.
	/// </summary>
	private static List<Vector3> rigidbodyVelocitys;
	private static bool gamePaused = false;
	
	//Audio and physics does not pause by Time.timeScale adjustment, thats why this code needed
	private static void PauseAudioSources() {
		var found = Object.FindObjectsOfType(typeof (AudioSource));
		audioSourceComponents = new List<AudioSource>();
		foreach (var o in found) { 
			if(!o.name.Contains("LevelAudio")) { //level audio should not be stopped, just changed from normaly volume to paused volume
				AudioSource asrc = (AudioSource)o;
				if(asrc != null && asrc.enabled && asrc.isPlaying) {
					audioSourceComponents.Add(asrc);
					asrc.Pause();
				}
			}
		}
	}
	
	private static void UnpauseAudioSources() {
		foreach(AudioSource asrc in audioSourceComponents) {
			if(asrc != null) {
				asrc.Play();
			}
		}
	}
	
	private static void PauseRigidbodys() {
		var found = Object.FindObjectsOfType(typeof (Rigidbody));
		rigidbodyComponents = new List<Rigidbody>();
		rigidbodyVelocitys = new List<Vector3>();
		foreach (var o in found) { 
			Rigidbody rb = (Rigidbody)o;
			// Bodies already asleep are skipped, so Unpause wakes only the ones this call put to
			// sleep.
			if(rb != null && !rb.IsSleeping()) {
				rigidbodyVelocitys.Add(rb.velocity);
				rigidbodyComponents.Add(rb);
				rb.Sleep();
			}
		}
	}
	
	private static void UnpauseRigidbodys() {
		for(int i=0; i < rigidbodyComponents.Count; i++) {
			rigidbodyComponents[i].WakeUp();
			if(!rigidbodyComponents[i].isKinematic) {//unity bug not to set velocity to kinematic rigidbodys
				rigidbodyComponents[i].velocity = rigidbodyVelocitys[i];
			}
		}
	}
	
	public static void Pause() {
		if(gamePaused)
			return;
		
		gamePaused = true;
		Time.timeScale = 0;
		// Scales the 0.02-second physics step by the time scale, giving 0 while paused and 0.02
		// again after Unpause.
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
		
		PauseAudioSources();
		
		PauseRigidbodys();
		
		GameObject levelAudio = GameObject.FindGameObjectWithTag("LevelAudio");
		if(levelAudio != null) {
			// The normal volume is captured on the first pause only, and every later Unpause
			// restores that first value.
			if(!isNormalLevelAudioSet) {
				isNormalLevelAudioSet = true;
				normalLevelAudioVolume = levelAudio.audio.volume;
			}
			levelAudio.audio.volume = pauseLevelAudioVolume;
		}
		//Camera fires up iTween augment after certain time; Must disable that augment via unpausing
		if(Camera.mainCamera.GetComponent<iTween>()) {
			Camera.mainCamera.GetComponent<iTween>().enabled = false;
		}
	}
	
	public static void Unpause() {
		if(!gamePaused)
			return;
		
		gamePaused = false;
		
		UnpauseAudioSources();
		
		UnpauseRigidbodys();
		
		GameObject levelAudio = GameObject.FindGameObjectWithTag("LevelAudio");
		if(levelAudio != null) {
			levelAudio.audio.volume = normalLevelAudioVolume;
		}
		Time.timeScale = 1.00F;
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
		if(Camera.mainCamera.GetComponent<iTween>()) {
			Camera.mainCamera.GetComponent<iTween>().enabled = true;
		}
	}
	
	public static bool IsPaused() {
		return gamePaused;
	}
}
