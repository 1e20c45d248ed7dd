/*
 * Briefing screen for the Angry Chickens level: Start fetches the localized title and body once,
 * and each OnGUI pass writes them into the Text_title and Text_body objects and draws the Start
 * and Back buttons.
 */
using UnityEngine;

public class MenuAngryChickenBriefing : MonoBehaviour {
	
	private string title;
	private string body;
	
	// Use this for initialization
	void Start () {
		title = TextManager.GetText("LEVEL_ANGRY_CHICKENS_TITLE");
		body = TextManager.GetText("LEVEL_ANGRY_CHICKENS_BRIEFING");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI () {
		
		GameObject.Find("Text_title").guiText.text = title;
		GameObject.Find("Text_body").guiText.text = body;
		
		
		if(GUI.Button(new Rect(0.2f * Screen.width,
		                       Screen.height - 0.2f * Screen.height,
		                       0.3f * Screen.width,
		                       0.1f * Screen.height),
                      "Start Angry Chickens")) {
			
			Application.LoadLevel("AngryChickens");
			
		}
		
		if (GUI.Button(new Rect(Screen.width - 0.2f * Screen.width,
		                        Screen.height - 0.2f * Screen.height,
		                        0.1f * Screen.width,
		                        0.1f * Screen.height),
		               "Back")) {
			
			// Back returns through the menu stack rather than to a fixed scene.
			MenuProperties.popMenu();
			
		}
	}
}
