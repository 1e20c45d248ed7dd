/*
 * On the first entry of a collider with a CharacterSoldier, starts the animation of every listed
 * vehicle that has not already been triggered. If animationString is non-empty that clip is
 * played, and otherwise the default animation is played.
 */
using UnityEngine;

public class VehicleActivateTrigger : MonoBehaviour {
	
	public Transform[] vehicles;
	private bool isTriggered;
	
	public string animationString;
	
	public bool showGizmo = true;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (!isTriggered) {
			CharacterSoldier soldier = other.transform.GetComponent<CharacterSoldier>();
			if (soldier != null) {
				isTriggered = true;
				if (vehicles != null) {
					for (int x = 0; x < vehicles.Length; x++) {
						if (vehicles[x] != null) {
							VehicleBase vehicleBase = vehicles[x].GetComponent<VehicleBase>();
							if (!vehicleBase.IsVehicleTriggered()) {
								if (animationString != "") {
									vehicles[x].animation.Play(animationString);
								} else {
									vehicles[x].animation.Play();
								}
							}
						}
					}
				}
			}
		}
	}
}
