/*
 * Loads the profile's language on Awake if TextManager has not started, lets level and menu code
 * set up or clear the hardware cursors through the flag in GameSettings, forwards each frame to
 * Pointer.Update, and saves a screenshot on F9.
 */
using UnityEngine;

public class MyDeviceOrientation : MonoBehaviour {
	
	public enum CursorType {
		Normal = 0,
		Shoot = 1,
		SpecialWeapon = 2
	}
	
	private int counter = 0;

	public MyDeviceOrientation() {}
	
	void Awake() {
		if(!TextManager.isStarted) {
			TextManager.LoadLanguage(ProfileCore.getLanguage());
		}
	}

	/// <summary>
	/// Slots 0, 1 and 2 line up with CursorType Normal, Shoot and SpecialWeapon.
	/// </summary>
	public void InitCursor() { //set only on levels
		if(!GameSettings.isCursorsInitialized) {
			GameSettings.useHardwareCursor = true;
			GameSettings.isCursorsInitialized = true;
			HardwareCursors.InitializeCursor(0, Application.dataPath+"/normal.cur");
			HardwareCursors.InitializeCursor(1, Application.dataPath+"/shoot.cur");
			HardwareCursors.InitializeCursor(2, Application.dataPath+"/special_weapon.cur");
			HardwareCursors.SetCurrentCursor(HardwareCursors.HardwareCursorType.NORMAL);
		}
	}
	
	public void DeinitCursor() {// reset only on menu
		if(GameSettings.isCursorsInitialized) {
			GameSettings.useHardwareCursor = false;
			GameSettings.isCursorsInitialized = false;
		}
	}
	
	void Update() {
		Pointer.Update();
		
	}

	void LateUpdate () {
		if(Input.GetKeyDown("f9")) {
			// The counter keeps names apart within one second, e.g. time 03_15_42 and counter 0
			// give Screenshot03_15_420.
			string screenshotName = "Screenshot"+System.DateTime.Now.ToString("hh_mm_ss")+counter;
			Application.CaptureScreenshot(screenshotName);
			counter++;
		}
	}
}
