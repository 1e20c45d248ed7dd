/*
 * Shows the current profile name on start; on request it pushes the menu, saves, and opens the
 * profile scene.
 */
using UnityEngine;

public class MainMenuProfileHandler : MonoBehaviour {

	public GameObject profileName;

	// Use this for initialization
	void Start () {
		profileName.GetComponent<SpriteText>().Text = ProfileCore.getNameOfProfile();
	}
	
	public void LoadProfileMenu(){
		MenuProperties.pushMenu();
		ProfileCore.LoadedViaMainMenu();
        SaveSystem.Save();
		Application.LoadLevel("profile");
	}
}
