/*
 * Runs a linear boot-camp tutorial: tutorialTask moves one step per NextTask call, and each step
 * it enters switches tutorial points, gates, button animations and typed-out hint text. Update
 * polls only the steps whose completion is counted here, where every entry of a target,
 * collectable or dog-tag array has become null; other steps wait for outside calls to the public
 * NextTask. Hint text is revealed a couple of characters per tick into a SpriteText that is looked
 * up one second after Start. A soldier entering this trigger after the landing zone spawns ends
 * the tutorial in success, and having no soldiers ends it in failure. Both outcomes reach EndLevel
 * after levelEndTime, which saves and then loads either the menu or the chapter 1 intro.
 */
using UnityEngine;
using System.Collections;

public class BootCamp : MonoBehaviour {

	private Transform myTransform;
	/// <summary>
	/// Points are switched with TutorialPoint.ActivatePoint/DeactivatePoint as NextTask enters the
	/// step that uses them.
	/// </summary>
	public Transform tutorialPointMove = null;
	public Transform tutorialPointShooting = null;
	public Transform tutorialPointBuyGrenades = null;
	public Transform tutorialPointThrowGrenades = null;
	public Transform tutorialPointCollectCollectables = null;
	public Transform tutorialPointCollectDogTags = null;
	public Transform tutorialPointMap = null;
	
	/// <summary>
	/// Opened by GateManager.OpenGate on entering GoToBuyGrenades, GoToCollectCollectables,
	/// GoToCollectDogTags and GoToExtraction, in that order.
	/// </summary>
	public Transform toGrenadesGate = null;
	public Transform toCollectablesGate = null;
	public Transform toDogTagsGate = null;
	public Transform toExtractionGate = null;
	
	private Transform tutorialTextTransform;
	private Transform tutorialTextBackgroundTransform;
	
	//------------- TASKS -------------
	public enum TutorialTasks {
		/// <summary>
		/// Declaration order is the tutorial order, because NextTask casts to int and adds one, so
		/// inserting or reordering members changes the sequence. From Extraction the next step is
		/// END_OF_ENUM, after which NextTask does nothing.
		/// </summary>
		Move,
		GoToShooting,
		Shooting,
		GoToBuyGrenades,
		BuyGrenades,
		CollectGrenades,
		GoToThrowGrenades,
		ThrowGrenades,
		GoToCollectCollectables,
		CollectCollectables,
		GoToCollectDogTags,
		CollectDogTags,
		GoToMap,
		Map,
		GoToExtraction,
		Extraction,
		
		END_OF_ENUM
	};
	private TutorialTasks tutorialTask = TutorialTasks.Move;
	
	public GameObject levelEndLoseAudio = null;
	public GameObject levelEndWinAudio = null;
	/// <summary>
	/// Keeps the fail notification to a single showing.
	/// </summary>
	private bool isFailShown = false;
	
	/// <summary>
	/// ActivateLandingZone overwrites this with the spawned instance, so StartSoldiersEndAnimation
	/// later reaches the live landing zone and not the prefab.
	/// </summary>
	public Transform landingZonePrefab = null;
	private bool isLandingZoneActivated = false;
	
	/// <summary>
	/// A step using one of these arrays is done once every entry compares equal to null, which
	/// Unity also reports for destroyed objects. An empty array counts as done on the first poll.
	/// </summary>
	public Transform[] shootingTargets;
	public Transform[] throwGrenadeTargets;
	private bool isTargetDestroyed = false;
	
	public Transform[] collectables;
	
	public Transform[] dogTags;
	
	public AudioClip congratulationAudio = null;
	
	public AudioClip tutorialBonusCommandPointsAudio = null;
	
	/// <summary>
	/// Scratch result, recomputed by each polling case in Update before it is read.
	/// </summary>
	private bool isTaskUnfinished = true;
		
	
	//-------------
	public float waitToShowFailNotificationTime = 1.5f;
	public float waitToShowSuccessNotificationTime = 1.5f;
	public float landingZoneYOffset = 0.5f;
	private float bootCampCommandPointsYIncrement = 4.0f;
	/// <summary>
	/// Seconds from success or failure until EndLevel runs.
	/// </summary>
	private float levelEndTime = 10.0f;
	
	//-------- TEXT WRITING --------- 
	private float textWriteCooldown = 0.002f;
	/// <summary>
	/// Typing state: wholeText is the full hint, charCounter is how many characters are shown, and
	/// textWriteCooldownCounter counts down to the next reveal.
	/// </summary>
	private bool isWriteText = false;
	private string wholeText;
	private string partText;
	private int charCounter = 0;
	private float textWriteCooldownCounter = 0.0f;
	
	private GameObject features = null;
	/// <summary>
	/// True when the tutorial was already accomplished at Start. EndLevel then returns to the menu
	/// instead of the chapter intro.
	/// </summary>
	private bool isLoadMainMenu = false;
	
	/// <summary>
	/// Raised when BuyGrenades starts; this class only sets hilightShopGrenade.
	/// </summary>
	public bool hilightShopGrenade = false;
	public bool hilightShopBuy = false;
	
	void Awake(){
		myTransform = transform;	
	}
	
	void Start () {
		Ammunition.isBootCampNextTaskDone = false;
		if (tutorialPointMove != null) {
			tutorialPointMove.GetComponent<TutorialPoint> ().ActivatePoint ();
		}
		// Read before this run can set isTutorialAccomplished itself, so EndLevel can tell a
		// replay from a first completion.
		if (MenuProperties.isTutorialAccomplished) {
			isLoadMainMenu = true;
		}
		LevelStatics.isLevelStarted = true;
		features = GameObject.FindGameObjectWithTag ("Features");
		// Until this lookup finishes, tutorialTextTransform is null, and any step NextTask enters
		// in that second shows no text.
		StartCoroutine (WaitToFindTutorialText (1.0f));
	}
	
	IEnumerator WaitToFindTutorialText(float seconds){
		yield return new WaitForSeconds(seconds);
		
		// FindChild returns null when the path is missing, which the null checks below and in
		// NextTask tolerate.
		tutorialTextBackgroundTransform = GameObject.FindGameObjectWithTag ("InGameButtons").transform.FindChild ("Tutorial/TextBackground");
		if (tutorialTextBackgroundTransform != null) {
			tutorialTextBackgroundTransform.renderer.enabled = true;
		}
		
		tutorialTextTransform = GameObject.FindGameObjectWithTag ("InGameButtons").transform.FindChild ("Tutorial/Text");
		
		if (tutorialTextTransform != null) {
			StartWriteText(TextManager.GetText("TUTORIAL_MOVE"));
		}
		
	}
	
	void Update () {
		if (LevelStatics.isLevelGameOn) {
			CheckSoldiers ();
			
			switch (tutorialTask) {
			case TutorialTasks.Move: //CHECK IN SOLDIER CLASS
				break;
			// Example: with three shooting targets and two destroyed, the remaining one keeps
			// isTaskUnfinished true; NextTask runs on the first frame all three are gone.
			case TutorialTasks.Shooting:
				isTaskUnfinished = false;
				for(int i=0; i<shootingTargets.Length; i++){
					if(shootingTargets[i] != null){
						isTaskUnfinished = true;
					}
				}
				if(!isTaskUnfinished){
					NextTask();
				}	
				break;
			case TutorialTasks.BuyGrenades: //CHECK IN Shop class
				break;
			case TutorialTasks.CollectGrenades: //No check needed
				break;
			// If all grenade targets are already destroyed during GoToThrowGrenades, one frame
			// advances to ThrowGrenades and the next frame advances again to
			// GoToCollectCollectables.
			case TutorialTasks.GoToThrowGrenades: //Same check as for ThrowGrenades
			case TutorialTasks.ThrowGrenades:
				isTaskUnfinished = false;
				for(int i=0; i<throwGrenadeTargets.Length; i++){
					if(throwGrenadeTargets[i] != null){
						isTaskUnfinished = true;
					}
				}
				if(!isTaskUnfinished){
					NextTask();
				}	
				break;
			case TutorialTasks.CollectCollectables:
				isTaskUnfinished = false;
				for(int i=0; i<collectables.Length; i++){
					if(collectables[i] != null){
						isTaskUnfinished = true;
					}
				}
				if(!isTaskUnfinished){
					NextTask();
				}	
				break;
			case TutorialTasks.CollectDogTags:
				isTaskUnfinished = false;
				for(int i=0; i<dogTags.Length; i++){
					if(dogTags[i] != null){
						isTaskUnfinished = true;
					}
				}
				if(!isTaskUnfinished){
					NextTask();
				}	
				break;
			case TutorialTasks.GoToExtraction:
				break;
			}
		}
		
		if (isWriteText) {
			
			// With textWriteCooldown at 0.002 s, any frame time of 2 ms or more drains the counter
			// in one frame, so a reveal happens every second frame.
			if(textWriteCooldownCounter <= 0.0f){
				textWriteCooldownCounter = textWriteCooldown;
				
				// A '[' with ']' eight characters later is treated as a colour tag, and
				// charCounter jumps to the ']' index so the tag is crossed in one tick instead of
				// several. The else-if branch covers the two-character stride having landed one
				// past '[' and adds 7 to reach the same index. Example: '[' at 4, ']' at 12: from
				// 4 adding 8, or from 5 adding 7, both give 12; that tick shows characters 0 to 11
				// and the next shows 0 to 13.
				if(wholeText.Length  > charCounter && wholeText[charCounter] == '[' && wholeText.Length > charCounter + 8 && wholeText[charCounter + 8] == ']'){
					// COLORS
					charCounter += 8;
					partText = wholeText.Substring(0, charCounter);			
					tutorialTextTransform.GetComponent<SpriteText>().Text = partText;
				}
				else if(wholeText.Length > charCounter-1 && charCounter > 0 && wholeText[charCounter-1] == '[' && wholeText.Length > charCounter-1 + 8 && wholeText[charCounter-1 + 8] == ']'){
					// COLORS
					charCounter += 7;
					partText = wholeText.Substring(0, charCounter);			
					tutorialTextTransform.GetComponent<SpriteText>().Text = partText;
				}
				partText = wholeText.Substring(0, charCounter);	
				tutorialTextTransform.GetComponent<SpriteText>().ResetLineBreaksCount();
				tutorialTextTransform.GetComponent<SpriteText>().Text = partText;
				
				// Steps by two but by one from the last index so the full text is shown once.
				// Example: length 5 shows 0, 2 and 4 characters, then 4 equals length minus 1 so
				// the counter goes to 5 and the full text shows; then it goes to 7 and typing
				// stops.
				if(charCounter == wholeText.Length - 1){
					charCounter++;
				}
				else {
					charCounter += 2;
				}
				// The tag jumps leave charCounter at most equal to the length before this check,
				// so the next Substring stays in range.
				if(charCounter > wholeText.Length){
					isWriteText = false;
				}
			}
			else {
				textWriteCooldownCounter -= Time.deltaTime;
			}
			
		}
	}
	
	//-------- TEXT WRITING ---------
	public void StartWriteText(string newText){
		// Needs tutorialTextTransform set, which is why every caller checks it first. A new call
		// during typing restarts from character zero with the new text.
		tutorialTextTransform.GetComponent<SpriteText> ().ResetLineBreaksCount ();
		isWriteText = true;
		textWriteCooldownCounter = 0.0f;
		charCounter = 0;
		wholeText = newText;
	}
	
	public void NextTask(){
		// Actions run for the step being entered, not the one being left. A call for a step that
		// Update also polls is how outside code can skip it.
		if (tutorialTask == TutorialTasks.END_OF_ENUM) {
			return;
		}
		isTaskUnfinished = false;
		
		// Example: from Shooting (2) this gives GoToBuyGrenades (3).
		tutorialTask = (TutorialTasks)((int)tutorialTask+1);
		
		
		switch (tutorialTask) {
		case TutorialTasks.GoToShooting:
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero);
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_CONGRATULATION_1"));
			}
			
			tutorialPointMove.GetComponent<TutorialPoint>().DeactivatePoint();
			tutorialPointShooting.GetComponent<TutorialPoint>().ActivatePoint();
			
			break;
		case TutorialTasks.Shooting:
			
			for(int i=0; i<shootingTargets.Length; i++){
				if(shootingTargets[i] != null){
					shootingTargets[i].FindChild("Highlight").particleEmitter.emit = true;
				}
			}
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_SHOOTING"));
			}
			
			tutorialPointShooting.GetComponent<TutorialPoint>().DeactivatePoint();
			
			break;
		case TutorialTasks.GoToBuyGrenades:
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero);
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_CP"));
			}
			
			toGrenadesGate.GetComponent<GateManager>().OpenGate();
			tutorialPointBuyGrenades.GetComponent<TutorialPoint>().ActivatePoint();
			
			break;
		case TutorialTasks.BuyGrenades:
			
			GameObject.FindGameObjectWithTag("InGameButtons").transform.FindChild("BottomBar/HqButton").GetComponent<AnimateButton>().StartAnimation();
			
			// Grants the boot-camp command-point bonus, shown at the buy-grenades point.
			LevelStatics.AddCommandPoints(GameSettings.bootCampCommandPoints, tutorialPointBuyGrenades.position, bootCampCommandPointsYIncrement, CommandPoints.CommandPointsType.BootCamp);
			if (tutorialBonusCommandPointsAudio != null) {
				AudioSource.PlayClipAtPoint (tutorialBonusCommandPointsAudio, Vector3.zero);
			}
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_HQ"));
			}
			
			hilightShopGrenade = true;
			
			tutorialPointBuyGrenades.GetComponent<TutorialPoint>().DeactivatePoint();
			
			break;
		case TutorialTasks.CollectGrenades:
			
			GameObject.FindGameObjectWithTag("InGameButtons").transform.FindChild("BottomBar/HqButton").GetComponent<AnimateButton>().StopAnimation();
			
			break;
		case TutorialTasks.GoToThrowGrenades:
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_CONGRATULATION_2"));
			}
			
			tutorialPointThrowGrenades.GetComponent<TutorialPoint>().ActivatePoint();
			
			//If one or more soldiers inside the point, then next task straight away
			GameObject [] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
			for(int i=0; i<soldiers.Length; i++){
				// A soldier counts as inside when closer than the collider radius plus 2.5, so
				// radius 3 gives 5.5 units. The nested NextTask enters ThrowGrenades at once, and
				// the break keeps it to one extra advance.
				if(tutorialPointThrowGrenades.GetComponent<SphereCollider>() != null &&
					Vector3.Distance(soldiers[i].transform.position, tutorialPointThrowGrenades.position) < tutorialPointThrowGrenades.GetComponent<SphereCollider>().radius + 2.5f){
					NextTask();
					break;
				}
			}
			
			break;
		case TutorialTasks.ThrowGrenades:
			
			GameObject.FindGameObjectWithTag("InGameButtons").transform.FindChild("BottomBar/GrenadeButton").GetComponent<AnimateButton>().StartAnimation();
			
			for(int i=0; i<throwGrenadeTargets.Length; i++){
				if(throwGrenadeTargets[i] != null){
					throwGrenadeTargets[i].FindChild("Highlight").particleEmitter.emit = true;
				}
			}
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_SPECIAL_WEAPON"));
			}
			
			tutorialPointThrowGrenades.GetComponent<TutorialPoint>().DeactivatePoint();
			
			break;
		case TutorialTasks.GoToCollectCollectables:
			
			GameObject.FindGameObjectWithTag("InGameButtons").transform.FindChild("BottomBar/GrenadeButton").GetComponent<AnimateButton>().StopAnimation();
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero);
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_CONGRATULATION_1"));
			}
			
			toCollectablesGate.GetComponent<GateManager>().OpenGate();
			tutorialPointCollectCollectables.GetComponent<TutorialPoint>().ActivatePoint();
			
			break;
		case TutorialTasks.CollectCollectables:
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_COLLECTABLE"));
			}
			
			tutorialPointCollectCollectables.GetComponent<TutorialPoint>().DeactivatePoint();
			
			break;
		case TutorialTasks.GoToCollectDogTags:
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero);
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_CONGRATULATION_2"));
			}
			
			toDogTagsGate.GetComponent<GateManager>().OpenGate();
			tutorialPointCollectDogTags.GetComponent<TutorialPoint>().ActivatePoint();
			
			break;
		case TutorialTasks.CollectDogTags:
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_DOG_TAGS"));
			}
			
			tutorialPointCollectDogTags.GetComponent<TutorialPoint>().DeactivatePoint();
			
			break;
		case TutorialTasks.GoToMap:
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero);
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_CONGRATULATION_1"));
			}
			
			tutorialPointMap.GetComponent<TutorialPoint>().ActivatePoint();
			
			break;
		case TutorialTasks.Map:
			
			GameObject.FindGameObjectWithTag("InGameButtons").transform.FindChild("BottomBar/MapButton").GetComponent<AnimateButton>().StartAnimation();
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_MAP"));
			}
			
			tutorialPointMap.GetComponent<TutorialPoint>().DeactivatePoint();
			// The landing zone appears only here, and OnTriggerEnter ignores soldiers until it
			// has.
			ActivateLandingZone();
			
			break;
		case TutorialTasks.GoToExtraction:
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero);
			
			GameObject.FindGameObjectWithTag("InGameButtons").transform.FindChild("BottomBar/MapButton").GetComponent<AnimateButton>().StopAnimation();
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_GO_TO_EXTRACTION"));
			}
			
			toExtractionGate.GetComponent<GateManager>().OpenGate();
			
			break;
		case TutorialTasks.Extraction:
			break;
		}
		
	}
	
	public TutorialTasks GetTutorialTask(){
		return tutorialTask;
	}
	
	
	
	
	/// <summary>
	/// Spawns the landing zone at this object, then casts from 100 units above it straight down up
	/// to 1000 units against the Ground layer. On a hit it rests landingZoneYOffset above the
	/// ground, so ground at y 2 with offset 0.5 gives y 2.5; on a miss it stays at this object's
	/// position.
	/// </summary>
	private void ActivateLandingZone(){
		isLandingZoneActivated = true;
		landingZonePrefab = (Transform) Instantiate(landingZonePrefab, myTransform.position, myTransform.rotation);
		
		int groundMask = 1 << LayerMask.NameToLayer("Ground");
		RaycastHit hit;
		Vector3 from = myTransform.position + new Vector3(0, 100, 0);
		
		if (Physics.Raycast(from, Vector3.down, out hit, 1000f, groundMask)){
			landingZonePrefab.position = hit.point + new Vector3(0, landingZoneYOffset, 0);
		}
	}
	
	private void OnTriggerEnter (Collider other){
		// StartSoldiersEndAnimation clears isLevelGameOn, so later soldiers entering the trigger
		// do not repeat the ending.
		if (other.transform.tag == "Soldier" && isLandingZoneActivated && LevelStatics.isLevelGameOn){
			
			if(tutorialTextTransform != null){
				StartWriteText(TextManager.GetText("TUTORIAL_END"));
			}
			
			// Set before EndLevel reads it, which sends a first-time completion to the chapter
			// intro.
			MenuProperties.isTutorialAccomplished = true;
			AchievementAgent.SubmitAchievement(AchievementAgent.AchievementType.BOOT_CAMP);
			StartSoldiersEndAnimation();
			StartCoroutine (WaitToShowSuccessNotification (waitToShowSuccessNotificationTime));
			StartCoroutine (WaitToEndLevel (levelEndTime));
		}
	}

	
	IEnumerator WaitToShowSuccessNotification(float seconds){
		yield return new WaitForSeconds(seconds);
		
		GameObject features = GameObject.FindGameObjectWithTag ("Features");
		if(features != null){
			features.GetComponent<NotificationManagerEZ>().ShowNotification(NotificationManagerEZ.NotificationTypeEZ.MissionSuccess, GameSettings.notificationMissionFailOrSuccessTime);
		}
	}
	
	/// <summary>
	/// Stops play, halts the landing zone's ring particles, pulls the camera close and starts each
	/// soldier's end animation after its own random delay.
	/// </summary>
	void StartSoldiersEndAnimation(){
		Instantiate (levelEndWinAudio);
		LevelStatics.isLevelGameOn = false;
		
		if (landingZonePrefab != null) {
			Transform landingRings = landingZonePrefab.FindChild("rings");
			if(landingRings != null){
				landingRings.particleSystem.Stop();
			}
		}
		
		Camera.mainCamera.transform.GetComponent<CameraFollowTarget> ().centerDistance = 0.0f;
		Camera.mainCamera.transform.GetComponent<CameraZoom> ().SetCameraNear (true);
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag ("Soldier");
		for (int i=0; i<soldiers.Length; i++) {
			// Random.value lies in 0 to 1, so each delay falls between 0 and 1.5 seconds.
			StartCoroutine(WaitToStartAnimation(Random.value * 1.5f, soldiers[i]));
		}
	}
	
	private void HideMapAndHQButtons(){
		GameObject mapButton = GameObject.Find("MapButton");
		GameObject hqButton = GameObject.Find("HqButton");
		// Both buttons are disabled only when both are found.
		if (mapButton != null && hqButton != null) {
			mapButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			hqButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			
		}
	}
	
	IEnumerator WaitToStartAnimation(float seconds, GameObject soldier){
		yield return new WaitForSeconds(seconds);
		soldier.transform.GetComponent<CharacterSoldier> ().StartEndAnimation ();
	}
	
	IEnumerator WaitToEndLevel(float seconds){
		// Runs before the first yield, so the buttons are disabled immediately and the level ends
		// levelEndTime seconds later.
		HideMapAndHQButtons ();
		yield return new WaitForSeconds(seconds);
		EndLevel ();
	}
	
	private void EndLevel(){
		
		// Clears the shared level and boot-camp counters before saving.
		LevelStatics.ResetLevelStatics ();
		CommandPoints.ResetBootCampCommandPoints ();
		DogTags.ResetBootCampDogTags ();
		LevelStatics.isLevelStarted = false;
		SaveSystem.Save ();
		
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag ("Soldier");
		for (int i=0; i<soldiers.Length; i++) {
			soldiers [i].animation.Stop();
		}
		
		features.GetComponent<SoldierShoot>().ResetCursor();
		
		// Failing a never-accomplished tutorial goes to the menu; only a first successful
		// completion reaches the chapter intro.
		if (!isLoadMainMenu && !MenuProperties.isTutorialAccomplished) {
			isLoadMainMenu = true;
		}
		
		if (isLoadMainMenu) {
			MenuProperties.popMenu(0.0f);
		} 
		else{
		
			// GO TO CHAPTER INTRO MENU
			MenuProperties.isChapterIntroShown[0] = true;
			Application.LoadLevel("chapter1_intro");
		}
	}
	
	public bool IsLandingZoneActive(){
		return isLandingZoneActivated;
	}
	
	//------- SHOW FAIL AND SUCCESS NOTIFICATIONS ----------------------------------------
	private void CheckSoldiers(){
		// Clearing isLevelGameOn stops Update from calling this again, so the loss path starts
		// once.
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag ("Soldier");
		if (soldiers.Length == 0) {
			Instantiate (levelEndLoseAudio);
			LevelStatics.isLevelGameOn = false;
			StartCoroutine (WaitToShowFailNotification (waitToShowFailNotificationTime));
			StartCoroutine (WaitToEndLevel (levelEndTime));
		}
	}
	
	IEnumerator WaitToShowFailNotification(float seconds){
		yield return new WaitForSeconds(seconds);
		if (!isFailShown) {
			isFailShown = true;
			GameObject features = GameObject.FindGameObjectWithTag ("Features");
			if(features != null){
				features.GetComponent<NotificationManagerEZ>().ShowNotification(NotificationManagerEZ.NotificationTypeEZ.MissionFail, GameSettings.notificationMissionFailOrSuccessTime);
			}
		}
	}
	
	
	//-------------------------------
	public void ShowTextAndBackground(){
		
		// Null checks cover calls made before the delayed lookup in WaitToFindTutorialText has
		// found the objects.
		if(tutorialTextTransform != null){
			tutorialTextTransform.renderer.enabled = true;
		}
		if(tutorialTextBackgroundTransform != null){
			tutorialTextBackgroundTransform.renderer.enabled = true;
		}
	}
	public void HideTextAndBackground(){
		if(tutorialTextTransform != null){
			tutorialTextTransform.renderer.enabled = false;
		}
		if(tutorialTextBackgroundTransform != null){
			tutorialTextBackgroundTransform.renderer.enabled = false;
		}
	}
	
	
}
