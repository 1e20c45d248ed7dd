using UnityEngine;

// On the main camera: the marks left on the ground (grenade craters, blood and zombie stains, footsteps).
// There is no decal art: a mark is not drawn.
public class DecalSystem : MonoBehaviour {
	public enum DecalType {
		Grenade,
		BloodStain,
		ZombieStain,
		Footstep
	}
	
	public float footStepTimer = 0.25f;	// seconds between two footsteps of a moving soldier

	// A mark of the given type at position (not drawn).
	public void AddDecal (DecalType decalType, Vector3 position) {
	}
}
