using UnityEngine;

// One-time popups that have been shown already; saved with the profile's progress (SaveData).
public static class PopupProperties {

	public static bool isNewGamePlusShown = false;
	public static bool isDifficultyShown = false;
	public static bool isAirborneShown = false;
	public static bool isDeltaForceShown = false;
	public static bool isGrenadierShown = false;
	public static bool isMedicShown = false;
	public static bool isMachinegunnerShown = false;
}
