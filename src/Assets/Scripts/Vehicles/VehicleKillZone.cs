/*
 * A trigger volume that deals 100 damage of type VehicleKillZone to any CharacterBase entering it,
 * but only while isActive, which VehicleBase switches on and off with the vehicle's animation.
 */
using UnityEngine;

public class VehicleKillZone : MonoBehaviour {
	private Transform myTransform;
	public bool isActive = false;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if (isActive) {
			CharacterBase charStats = other.transform.GetComponent<CharacterBase>();
			if (charStats != null) {
				charStats.HitCharacter(100f, 
				                       myTransform, 
				                       true, 
				                       myTransform.position, 
				                       0f, 0f, 
				                       false,
				                       CountAreaDamage.DamageType.VehicleKillZone);
			}
		}
	}
	
}
