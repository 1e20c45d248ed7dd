using UnityEngine;
using System.Collections.Generic;

// On the main camera: the marks left on the ground (grenade craters, blood and zombie stains, footsteps).
// There is no decal art: each mark placed is kept in decals, on the ground under its position; the oldest go when there are more than maxDecalCount.
public class DecalSystem : MonoBehaviour {
	public enum DecalType {
		Grenade,
		BloodStain,
		ZombieStain,
		Footstep
	}
	
	public class Decal {
		public DecalType type;
		public Vector3 position;
		
		public Decal (DecalType type, Vector3 position) {
			this.type = type;
			this.position = position;
		}
	}
	
	public float footStepTimer = 0.25f;	// seconds between two footsteps of a moving soldier
	public int maxDecalCount = 200;
	public float groundSearchHeight = 5f;	// the ground is looked for this far above and below the position
	
	public List<Decal> decals = new List<Decal>();
	
	// A mark of the given type on the ground under position.
	public void AddDecal (DecalType decalType, Vector3 position) {
		RaycastHit hit;
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		if (Physics.Raycast(position + Vector3.up * groundSearchHeight, Vector3.down, out hit, groundSearchHeight * 2, layerMask)) {
			position = hit.point;
		}
		
		decals.Add(new Decal(decalType, position));
		while (decals.Count > maxDecalCount && decals.Count > 0) {
			decals.RemoveAt(0);
		}
	}
}
