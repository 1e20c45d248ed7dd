/*
 * Periodically heals the other living soldiers. FixedUpdate counts down a cooldown, and when it
 * expires while this character is alive, asks each soldier's health particle to show a heal worth
 * a share of its original hit points. One sound plays if any of them did.
 */
using UnityEngine;

public class Medic : MonoBehaviour {
	
	public float healCooldownTime = 15.0f;
	private float healTimeCounter;
	
	public AudioClip collectedAudio;
	
	private Transform myTransform;
	
	private CharacterBase characterBase;
	
	void Awake () {
		myTransform = transform;
	}
	
	void Start () {
		healTimeCounter = healCooldownTime;
		
		characterBase = myTransform.GetComponent<CharacterBase>();
	}
	
	void FixedUpdate () {
		// The counter starts full, so the first heal comes one cooldown after Start; it keeps
		// counting down while the medic is dead.
		if (!characterBase.isDead && healTimeCounter <= 0.0f) {
			healTimeCounter = healCooldownTime;
			
			bool isPlayed = false;
			
			GameObject[] soldiersArray = GameObject.FindGameObjectsWithTag("Soldier");
			for (int i = 0; i < soldiersArray.Length; i++) {
				if (soldiersArray[i].transform != myTransform) {
					CharacterSoldier soldierCharacter = soldiersArray[i].GetComponent<CharacterSoldier>();
					if (!soldierCharacter.isDead) {
						Health health = soldiersArray[i].GetComponent<Health>();
						// Every other Soldier-tagged object must have CharacterSoldier, Health and
						// a healthParticle. The sound plays once if at least one call returned
						// true.
						isPlayed |= soldierCharacter.healthParticle.ShowHealthParticle(health.GetOriginalHitPoints() * GameSettings.hpFromMedic);
					}
				}
			}
			
			if (isPlayed) {
				AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero);
			}
		}
		else {
			healTimeCounter -= Time.fixedDeltaTime;
		}
	}
}
