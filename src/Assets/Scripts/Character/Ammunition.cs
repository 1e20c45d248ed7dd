using UnityEngine;

// The squad's special weapons.
public static class Ammunition {
	/// <summary>
	/// None is the first value and so the enum's default.
	/// </summary>
	public enum AmmunitionType {
		None,
		Grenade,
		Bazooka,
		AirStrike
	}
	
	// Boot camp: the tutorial's current task has been done.
	public static bool isBootCampNextTaskDone = false;
}
