/*
 * Tracks current hit points against a maximum saved in Start and replaced by SetHitPoints;
 * AddHitPoints heals only below that maximum and clamps the result to it.
 */
using UnityEngine;

public class Health : MonoBehaviour {
	public float hitPoints = 5f;

	private float originalHitPoints;

	void Start() {
		originalHitPoints = hitPoints;

		// The maximum is saved before this cut, so in boot camp a soldier starts at 60%, e.g. 5 of
		// 5 becomes 3, and can heal back to 5.
		if(Application.loadedLevelName == "boot_camp")
			if(this.transform.GetComponent<CharacterSoldier>() != null)
				hitPoints = hitPoints * 0.6f;
	}

	public void ResetHitPoints() {
		hitPoints = originalHitPoints;
	}
	
	public void SetHitPoints(float newHitPoints) {
		originalHitPoints = newHitPoints;
		ResetHitPoints();
	}

	public bool IsFullHitPoints() {
		if(hitPoints < originalHitPoints)
			return false;
		
		return true;
	}

	public float GetOriginalHitPoints() {
		return originalHitPoints;
	}

	public bool AddHitPoints(float hitPoints) {
		if(!IsFullHitPoints()) {
			this.hitPoints = this.hitPoints + hitPoints;

			if(this.hitPoints > originalHitPoints)
				this.hitPoints = originalHitPoints;
			
			return true;
		}
		
		return false;
	}
}
