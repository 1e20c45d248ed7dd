/*
 * Shows the Angry Chickens results as three labels, with a button that loads MenuMain.
 */
using UnityEngine;

public class MenuAngryChickensDebrief : MonoBehaviour {
	
	/// <summary>
	/// These are static, so values written before this scene loads are still here; nothing in this
	/// class resets them, so they hold the last stored run and start at zero.
	/// </summary>
	public static float surviveTime;
	public static int killedChickens; 
	public static int killedSpecialChickens;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI () {
		
		// The time uses default float formatting, so 12.5 shows as "You survived for 12.5
		// seconds".
		GUI.Label(new Rect(0.2f * Screen.width,
		                       0.2f * Screen.height,
		                       0.3f * Screen.width,
		                       0.1f * Screen.height),
            "You survived for " + surviveTime.ToString() + " seconds");
		
		GUI.Label(new Rect(0.2f * Screen.width,
		                   0.3f * Screen.height,
		                   0.3f * Screen.width,
		                   0.1f * Screen.height),
            "You killed " + killedChickens.ToString() + " chickens");
		
		GUI.Label(new Rect(0.2f * Screen.width,
		                   0.4f * Screen.height,
		                   0.3f * Screen.width,
		                   0.1f * Screen.height),
            "You killed " + killedSpecialChickens.ToString() + " special chickens");
		
		if (GUI.Button(new Rect(Screen.width - 0.2f * Screen.width,
                        Screen.height - 0.2f * Screen.height,
                        0.1f * Screen.width,
                        0.1f * Screen.height),
                "Menu")) {
			
			Application.LoadLevel("MenuMain");
			
		}

	}
}
