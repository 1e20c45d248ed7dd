using UnityEngine;

// The mission map panel under the in-game buttons (InGameButtons opens it with the map button and closes it).
// ShowMap pauses the game, moves the panel (this object) on the screen with the mission's title and objectives in its
// children "Title" and "Objectives" (SpriteText), and has the Map on "Features" draw the positions over mapArea.
// HideMap moves the panel away, resumes the game and brings the in-game buttons back; after ShowHqOnUpdate the HQ menu
// opens on the next update once the map is hidden.
public class MapMove : MonoBehaviour {
	public Rect mapArea = new Rect(0.1f, 0.2f, 0.8f, 0.65f);	// where the map image is, in parts of the screen
	
	private Transform myTransform;
	private Vector3 shownPosition;
	private bool isShowing;
	private bool showHq;
	private Map map;
	
	void Awake () {
		myTransform = transform;
	}
	
	void Start () {
		shownPosition = myTransform.localPosition;
		MoveAway();
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null) {
			map = features.GetComponent<Map>();
		}
	}
	
	void Update () {
		if (showHq && !isShowing) {
			showHq = false;
			GameObject storeLogic = GameObject.Find("StoreLogic");
			if (storeLogic != null && storeLogic.GetComponent<InGameMenu>() != null) {
				storeLogic.GetComponent<InGameMenu>().ShowMenu();
			}
		}
	}
	
	public void ShowMap (string title, LevelEndCheck.LevelEndModes[] levelEndModes, int timeLeft) {
		if (isShowing) {
			return;
		}
		isShowing = true;
		
		PauseGame.Pause();
		
		// the mission's objectives, each completed one marked as met
		LevelEndCheck levelEndCheck = GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>();
		string[] objectives = levelEndCheck.GetLevelEndModeString().Split('\n');
		for (int i = 0; i < levelEndModes.Length; i++) {
			if (levelEndCheck.IsLevelEndModeCompleted(levelEndModes[i])) {
				objectives[i] += " (" + TextManager.GetText("NOTIFICATION_OBJECTIVE_MET") + ")";
			}
		}
		SetText("Title", title);
		SetText("Objectives", string.Join("\n", objectives));
		
		myTransform.localPosition = shownPosition;
		
		if (map != null) {
			map.ActivateMap(Screen.width * mapArea.x, Screen.height * mapArea.y, Screen.width * mapArea.width, Screen.height * mapArea.height);
		}
	}
	
	public void HideMap () {
		if (!isShowing) {
			return;
		}
		isShowing = false;
		
		MoveAway();
		if (map != null) {
			map.DeactivateMap();
		}
		
		PauseGame.Unpause();
		
		GameObject buttonActions = GameObject.Find("ButtonActions");
		if (buttonActions != null && buttonActions.GetComponent<InGameButtons>() != null) {
			buttonActions.GetComponent<InGameButtons>().ShowHiddenedButtons();
		}
		
		if (Application.loadedLevelName == "boot_camp") {
			GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().ShowTextAndBackground();
		}
		
		// The click that closed the map is no order to the soldiers
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null && features.GetComponent<SoldierMove>() != null) {
			features.GetComponent<SoldierMove>().DoNotTakeNextTouch();
		}
	}
	
	public void ShowHqOnUpdate () {
		showHq = true;
	}
	
	private void MoveAway () {
		Vector3 hiddenPosition = shownPosition;
		hiddenPosition.y = -Screen.height * 1.3f;
		myTransform.localPosition = hiddenPosition;
	}
	
	private void SetText (string childName, string text) {
		Transform child = myTransform.FindChild(childName);
		if (child != null && child.GetComponent<SpriteText>() != null) {
			child.GetComponent<SpriteText>().Text = text;
		}
	}
}
