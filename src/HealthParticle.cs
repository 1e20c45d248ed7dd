/*
 * Heals the parent object in steps while this object's particle emitter is on. ShowHealthParticle
 * adds to a queued amount and starts emitting. Update then pays out at most 1 hit point per
 * 0.175-second cooldown, showing the health bar each time, and stops emitting when the amount runs
 * out, the soldier is dead or health is full.
 */
using UnityEngine;

public class HealthParticle : MonoBehaviour {
	
	private float coolDownCounter;
	private float coolDown = 0.175f;
	
	private float hpStep = 1.0f;
	
	private float amount = 0.0f;
	
	private Health health;
	private CharacterSoldier characterSoldier;
	
	
	void Start() {
		if (transform.parent != null) {
			health = transform.parent.GetComponent<Health>();
			characterSoldier = transform.parent.GetComponent<CharacterSoldier>();
		}
	}
	
	
	void Update() {
		if (health != null && characterSoldier != null && particleEmitter.emit) {
			if (characterSoldier.isDead) {
				particleEmitter.emit = false;
			}
			else if (amount <= 0.0f) {
				particleEmitter.emit = false;
					
				amount = 0.0f;
			}
			else if (coolDownCounter <= 0.0f) {
				coolDownCounter = coolDown;
				
				float step = hpStep;
				if (amount < hpStep) {
					step = amount;
				}
				
				// The full step is always subtracted: a 0.4 remainder adds 0.4 hit points and
				// leaves amount at -0.6, which the next frame treats as used up.
				amount -= hpStep;
				health.AddHitPoints(step);
				characterSoldier.ShowHealthBar();
				
				if (health.IsFullHitPoints()) {
					amount = 0.0f;
				}
			}
			else {
				coolDownCounter -= Time.deltaTime;
			}
		}
	}
	
	
	public bool ShowHealthParticle(float amount) {
		if (health != null && characterSoldier != null && characterSoldier.isDead == false && health.IsFullHitPoints() == false) {
			this.amount += amount;
			characterSoldier.ShowHealthBar();
			particleEmitter.emit = true;

			return true;
		}
		
		return false;
	}
}
