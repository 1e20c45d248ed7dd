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
		
		string objectives = string.Empty;
		if (levelEndModes != null) {
			for (int i = 0; i < levelEndModes.Length; i++) {
				string key = GetObjectiveTextKey(levelEndModes[i]);
				if (key != null) {
					objectives += (objectives.Length > 0 ? "\n" : string.Empty) + "- " + TextManager.GetText(key);
					if (levelEndModes[i] == LevelEndCheck.LevelEndModes.Delay && timeLeft > 0) {
						objectives += " " + timeLeft;
					}
				}
			}
		}
		SetText("Title", title);
		SetText("Objectives", objectives);
		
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
	
	// The text key of an objective, as the mission's notifications say it.
	private static string GetObjectiveTextKey (LevelEndCheck.LevelEndModes levelEndMode) {
		switch (levelEndMode) {
			case LevelEndCheck.LevelEndModes.KillAllEnemies: return "NOTIFICATION_KILL_ENEMY_INFANTRY";
			case LevelEndCheck.LevelEndModes.DestroyAllEnemyBuildings: return "NOTIFICATION_DESTROY_ALL_ENEMY_BUILDINGS";
			case LevelEndCheck.LevelEndModes.DestroyAllEnemyVehicles: return "NOTIFICATION_DESTROY_ALL_ENEMY_VEHICLES";
			case LevelEndCheck.LevelEndModes.Eliminate: return "NOTIFICATION_KILL_TARGET_ENEMIES";
			case LevelEndCheck.LevelEndModes.Resque: return "NOTIFICATION_SAVE_THE_HOSTAGES";
			case LevelEndCheck.LevelEndModes.Bodyguard: return "NOTIFICATION_PROTECT_THE_JOURNALISTS";
			case LevelEndCheck.LevelEndModes.HitRun: return "NOTIFICATION_KILL_ALL_ENEMIES";
			case LevelEndCheck.LevelEndModes.Delay: return "NOTIFICATION_SURVIVE";
			case LevelEndCheck.LevelEndModes.GoToExtractionPoint: return "NOTIFICATION_ESCAPE";
			case LevelEndCheck.LevelEndModes.DestroyAllEnemyMissiles: return "NOTIFICATION_DESTROY_MISSILES";
			case LevelEndCheck.LevelEndModes.Zombie: return "NOTIFICATION_SURVIVE";
			default: return null;
		}
	}
}
