/*
 * Plays a looping walk sound while any tagged soldier is moving through this trigger area, and
 * switches each character's water-walk state on entry and exit. The soldier list is gathered once
 * the level has started, then checked every half second. AddSoldierToFollowArray puts new soldiers
 * into that same fixed-size array.
 */
using UnityEngine;

public class ColliderTriggerMovementSpeed : MonoBehaviour
{
	private GameObject[] followCharacterSoldiers;
	public AudioClip walkAudio;
	
	private bool isSoldiersSearched = false;
	private float cooldownCounter;
	private float cooldown = 0.5f;
	private bool shouldAudioPlay = false;
	
	private void Start ()
	{
		// The AudioSource is created here and set to loop, paused, so Update only needs to play or
		// pause it.
		gameObject.AddComponent<AudioSource>();
		audio.clip = walkAudio;
		audio.loop = true;
		audio.playOnAwake = false;
		audio.Pause();
	}
	
	private void Update ()
	{
		if (!isSoldiersSearched) {
			// Soldiers are looked up only once LevelStatics.isLevelGameOn is set, and only once;
			// later arrivals come in through AddSoldierToFollowArray.
			if (LevelStatics.isLevelGameOn) {
				isSoldiersSearched = true;
				followCharacterSoldiers = GameObject.FindGameObjectsWithTag("Soldier");
			}
		} else {
			if (cooldownCounter <= 0) {
				cooldownCounter = cooldown;
				// The loop stops at the first soldier that is both moving and water walking, so
				// the result is true if any soldier matches. An earlier entry that sets it false
				// is overridden by a later match. A slot whose object has no CharacterSoldier
				// leaves the value unchanged.
				for (int x = 0; x < followCharacterSoldiers.Length; x++) {
					if (followCharacterSoldiers[x] != null) {
			   			CharacterSoldier followCharacterSoldier = followCharacterSoldiers[x].transform.GetComponent<CharacterSoldier>();
						if (followCharacterSoldier != null && followCharacterSoldier.isMoving && followCharacterSoldier.isWaterWalking) {
							shouldAudioPlay = true;
							break;
						} else if (followCharacterSoldier != null && !followCharacterSoldier.isMoving && followCharacterSoldier.isWaterWalking) {
							shouldAudioPlay = false;
						} else if (followCharacterSoldier != null && !followCharacterSoldier.isWaterWalking) {
							shouldAudioPlay = false;
						}
					} else {
						shouldAudioPlay = false;
					}
				}
			} else {
				cooldownCounter -= Time.deltaTime;
			}
			
			if (shouldAudioPlay && !audio.isPlaying) {
				audio.Play();
			} else if (!shouldAudioPlay && audio.isPlaying) {
				audio.Pause();
			}
			
			// This runs after the play check, so during a pause the audio is paused every frame.
			// It resumes on the next frame after the game is unpaused.
			if (PauseGame.IsPaused()) {
				audio.Pause();
			}
		}
	}
	
	private void OnTriggerEnter (Collider other)
	{
		CharacterBase characterBase = other.GetComponent<CharacterBase>();
		if (characterBase != null) {
			characterBase.WaterWalkOn();
		}
	}
	
	private void OnTriggerExit (Collider other)
	{
		CharacterBase characterBase = other.GetComponent<CharacterBase>();
		if (characterBase != null) {
			characterBase.WaterWalkOff();
		}
	}
	
	/// <summary>
	/// The array is only filled once the Update search has run. A newcomer takes the first null
	/// slot or the first slot holding a dead soldier, and it is not added if no slot is free,
	/// because the array never grows.
	/// </summary>
	public void AddSoldierToFollowArray (GameObject newSoldier)
	{
		for (int x = 0; x < followCharacterSoldiers.Length; x++) {
			if (followCharacterSoldiers[x] == null) {
				followCharacterSoldiers[x] = newSoldier;
				break;
			} else if (followCharacterSoldiers[x] != null && followCharacterSoldiers[x].GetComponent<CharacterSoldier>().isDead) {
				followCharacterSoldiers[x] = newSoldier;
				break;
			}
		}
	}
}
