using UnityEngine;

public static class ZombiePoints {

	// Zombie points by the kind of zombie killed. The amounts are in GameSettings (GetZombiePointsValue),
	// LevelStatics.AddZombiePoints counts the kills and adds the points to ZombieScore.
	public enum ZombiePointsType {
		/// <summary>
		/// Normal is 0, the default of any field of this type.
		/// </summary>
		Normal,
		Vomit,
		Explosive,
		Giant,
		Chicken
	}
}
