/*
 * Turns gameplay events into on-screen text notifications. Each public Show method picks a screen
 * position, a placement style and timing, and every notification is then built by
 * InstanceNotification. InstanceNotification clones one of the assigned text templates, fills it
 * with text from TextManager, and attaches a NotificationEZ component that carries the text,
 * visible time, position and placement. A shared countdown, cooldownToNewNotificationCounter,
 * ticks down in Update; the queued paths start a coroutine that waits for the counter's current
 * value and then set or extend it, so later announcements line up behind earlier ones. Collectable
 * and command-point popups skip the countdown and appear at once at a world position.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Lives on a scene object; every spawned notification is an independent clone, so this class only
/// schedules and configures them and keeps no list of what is on screen.
/// </summary>
public class NotificationManagerEZ : MonoBehaviour {

	/// <summary>
	/// Passed to every Show method to choose the text and template. BuildingDestroyed,
	/// VehicleDestroyed, LifeTime, HealthToSoldier and ZombieSwap have no branch in
	/// InstanceNotification, so they create nothing.
	/// </summary>
	public enum NotificationTypeEZ {MissionStart, MissionSuccess, MissionFail, CommandPoints, Grenade, Bazooka,
		Health, BuildingDestroyed, VehicleDestroyed, ObjectiveMet, Objectives, LifeTime, HealthToSoldier, DogTags, AirStrike, JournalistsKilled, HostagesKilled, GoToExtraction, ZombieWaveStart, ZombieSwapPointActivated, ZombieSwap, ZombieAirDrop};
	
	/// <summary>
	/// Templates cloned by InstanceNotification; each must have a SpriteText component, because its
	/// Text is set right after cloning. The Num variants carry command-point amounts, yellow for
	/// gains and red for zero or less.
	/// </summary>
	public Transform notificationTextYellow;
	public Transform notificationTextYellowNum;
	public Transform notificationTextBigYellow;
	public Transform notificationTextBigWhite;
	public Transform notificationTextSmallWhite;
	public Transform notificationTextRed;
	public Transform notificationTextRedNum;
	public Transform notificationTextBigRed;
	
	
	/// <summary>
	/// Fixed spacing applied after mission-start and objective-met announcements, set once in
	/// Start.
	/// </summary>
	private float cooldownToNewNotification;
	/// <summary>
	/// Seconds left before the next queued notification may appear. Coroutines read it at the
	/// moment they start, and the Show methods then set it or add to it.
	/// </summary>
	private float cooldownToNewNotificationCounter;
	
	/// <summary>
	/// One-shot guards for ShowNotification. Nothing shown here clears them, so a second success or
	/// failure on the same manager is ignored.
	/// </summary>
	private bool isSuccessShown;
	private bool isFaillShown;
	
	private Vector3 inGameButtonsPosition; //Used only by 3D notifications
	private bool isInGameButtonsPosition;   //Used only by 3D notifications

	void Start () {
		// Example: if notificationObjectiveMetTime is 3, each mission-start or objective-met
		// announcement holds the queue for 5.4 seconds.
		cooldownToNewNotification = GameSettings.notificationObjectiveMetTime * 1.8f;
	}

	/// <summary>
	/// Decrements only while the counter is zero or above, so it stops just below zero instead of
	/// running down without limit.
	/// </summary>
	void Update () {
		if (cooldownToNewNotificationCounter >= 0f){
			cooldownToNewNotificationCounter -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Success and Fail appear once each, with Expand placement; any other type appears centred and
	/// Static. All of them wait out the current countdown first. The counter is then overwritten,
	/// not extended, with visibleTime + 1.5, so a call with visibleTime 2 holds later notifications
	/// for 3.5 seconds from now.
	/// </summary>
	public void ShowNotification (NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime){
		bool allowShow = false;
		// Expand is kept only for the two mission-result types; the third branch switches
		// everything else to Static.
		NotificationEZ.NotificationPlacementTypeEZ notificationPlacementType = NotificationEZ.NotificationPlacementTypeEZ.Expand;
		if (!isSuccessShown && notificationType == NotificationManagerEZ.NotificationTypeEZ.MissionSuccess){
			allowShow = true;
			isSuccessShown = true;
		}
		else if (!isFaillShown && notificationType == NotificationManagerEZ.NotificationTypeEZ.MissionFail){
			allowShow = true;
			isFaillShown = true;
		}
		else if (notificationType != NotificationManagerEZ.NotificationTypeEZ.MissionSuccess && notificationType != NotificationManagerEZ.NotificationTypeEZ.MissionFail){
			notificationPlacementType = NotificationEZ.NotificationPlacementTypeEZ.Static;
			allowShow = true;
		}  
		
		if(allowShow){
			// StartCoroutine runs the coroutine up to its first yield right away, so the wait
			// reads the old countdown before the next line replaces it. Swapping these two lines
			// would make every notification wait its own cooldown.
			StartCoroutine(WaitToShowFailOrSuccess(notificationType, visibleTime, notificationPlacementType));
			cooldownToNewNotificationCounter = visibleTime + 1.5f;
		}
	}
	/// <summary>
	/// Used by ShowNotification for every type it passes, not only success and fail. The
	/// notification sits at screen centre (0.5, 0.5 as fractions of screen size).
	/// </summary>
	IEnumerator WaitToShowFailOrSuccess(NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, NotificationEZ.NotificationPlacementTypeEZ notificationPlacementType){
		// A countdown that has already run out gives no meaningful delay.
		yield return new WaitForSeconds (cooldownToNewNotificationCounter);
		InstanceNotification(notificationType, visibleTime, new Vector3(0.5f, 0.5f, 0f), CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0f, notificationPlacementType, 0, string.Empty);
	}

	/// <summary>
	/// Sends pickups to the world position given, with FollowPosition placement and no wait on the
	/// countdown.
	/// </summary>
	public void ShowNotificationCollectables (NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, Vector3 position){
		InstanceNotification(notificationType, visibleTime, position, CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0f, NotificationEZ.NotificationPlacementTypeEZ.FollowPosition, 0, string.Empty);
	}
	/// <summary>
	/// The wave number reaches InstanceNotification as intNumber and is appended to the wave text.
	/// It is shown centred with Expand placement and does not touch the countdown.
	/// </summary>
	public void ShowNotificationZombieWave (NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, int waveIndex){
		InstanceNotification(notificationType, visibleTime, new Vector3(0.5f, 0.5f, 0f), CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0f, NotificationEZ.NotificationPlacementTypeEZ.Expand, waveIndex, string.Empty);
	}
	/// <summary>
	/// Shows an "objectives" header, then one sliding line per end mode, and resets the countdown.
	/// It does not wait for any earlier countdown, so it is meant for the start of a level.
	/// </summary>
	public void ShowNotificationMissionStart (NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, LevelEndCheck.LevelEndModes[] levelEndModes){
		float startHorizontal = 0.6f;
		float missionStartTimeScalar = 1f;
		// The header's lifetime shrinks when there are fewer objective lines. With visibleTime 10
		// it lasts 7.1 s for one mode, 8.6 s for two, and 10 s for three or more, or for an empty
		// array.
		switch(levelEndModes.Length){
		case 1:
			missionStartTimeScalar = 0.71f;
			break;
		case 2:
			missionStartTimeScalar = 0.86f;
			break;
		case 3:
			missionStartTimeScalar = 1f;
			break;
		default:
			missionStartTimeScalar = 1f;
			break;
		}
		// The header passes LevelEndModes.None, so InstanceNotification reaches its default branch
		// and swaps in the white template with the objectives text.
		InstanceNotification(NotificationManagerEZ.NotificationTypeEZ.Objectives, visibleTime * missionStartTimeScalar, new Vector3(0.5f, startHorizontal, 0f), CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0f, NotificationEZ.NotificationPlacementTypeEZ.Static, 0, string.Empty);
		// Each line starts at x = -0.5, left of the screen in screen fractions, and slides right.
		// The lines are staggered by i times the slide delay. With three modes they sit at heights
		// 0.45, 0.30 and 0.15, with delays 0, d and 2d.
		for (int i = 0; i < levelEndModes.Length; i++){
			float delay = 0f;
			if (i > 0){
				delay = (i * GameSettings.notificationSlideLeftToRightDelayTime);
			}
			// Decremented before the first line, so the first objective sits 0.15 below the header
			// at 0.6.
			startHorizontal -= 0.15f;
			InstanceNotification(notificationType, visibleTime, new Vector3(-0.5f, startHorizontal, 0f), CommandPoints.CommandPointsType.None, 0, levelEndModes[i], 0, delay, NotificationEZ.NotificationPlacementTypeEZ.SlideLeftToRight, 0, string.Empty);
		}
		// Set, not added, so a mission start replaces any countdown already running.
		cooldownToNewNotificationCounter = cooldownToNewNotification;
	}
	/// <summary>
	/// Queues the "objective met" header and the met objective behind the current countdown, then
	/// holds later notifications for the fixed cooldown.
	/// </summary>
	public void ShowNotificationObjectiveMet (NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, LevelEndCheck.LevelEndModes levelEndMode){
		StartCoroutine(WaitToShowObjectiveMet(notificationType, visibleTime, levelEndMode));
		// Runs after StartCoroutine for the same reason as in ShowNotification: the coroutine has
		// already read the old value.
		cooldownToNewNotificationCounter = cooldownToNewNotification;
	}
	/// <summary>
	/// Both lines appear in the same frame once the wait ends. The header is at height 0.6 and the
	/// objective at 0.45, both Static, so any delay is ignored.
	/// </summary>
	IEnumerator WaitToShowObjectiveMet(NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, LevelEndCheck.LevelEndModes levelEndMode){
		yield return new WaitForSeconds (cooldownToNewNotificationCounter);
		float startHorizontal = 0.6f;
		// LevelEndModes.None routes this through the default branch, which swaps in the white
		// template with the objective-met text.
		InstanceNotification(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet, visibleTime, new Vector3(0.5f, startHorizontal, 0f), CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0f, NotificationEZ.NotificationPlacementTypeEZ.Static, 0, string.Empty);
		startHorizontal -= 0.15f;
		InstanceNotification(notificationType, visibleTime, new Vector3(0.5f, startHorizontal, 0f), CommandPoints.CommandPointsType.None, 0, levelEndMode, 0, 0f, NotificationEZ.NotificationPlacementTypeEZ.Static, 0, string.Empty);
	}
	
	/// <summary>
	/// Unlike the other queued methods this adds the cooldown to the counter. Example: with 2 s
	/// remaining and a 5.4 s cooldown, the message waits 2 s and later notifications wait 7.4 s.
	/// </summary>
	public void ShowNotificationGoToExtraction (NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, LevelEndCheck.LevelEndModes levelEndMode){
		StartCoroutine(WaitToShowGoToExtraction(notificationType, visibleTime, levelEndMode));
		cooldownToNewNotificationCounter += cooldownToNewNotification;
	}

	/// <summary>
	/// Centred at half screen height. With LevelEndModes.None, InstanceNotification falls through
	/// to the go-to-extraction text; with GoToExtractionPoint it shows the escape text instead.
	/// </summary>
	IEnumerator WaitToShowGoToExtraction(NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, LevelEndCheck.LevelEndModes levelEndMode){
		yield return new WaitForSeconds (cooldownToNewNotificationCounter);
		float startHorizontal = 0.5f;
		InstanceNotification(notificationType, visibleTime, new Vector3(0.5f, startHorizontal, 0f), CommandPoints.CommandPointsType.None, 0, levelEndMode, 0, 0f, NotificationEZ.NotificationPlacementTypeEZ.Static, 0, string.Empty);
	}
	
	/// <summary>
	/// The amount decides both the colour of the number template and its text. Some command-point
	/// kinds add a second label line.
	/// </summary>
	public void ShowNotificationCommandPoints (NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, Vector3 position, CommandPoints.CommandPointsType commandPointsType, int amount){
		InstanceNotification(notificationType, visibleTime, position, commandPointsType, amount, LevelEndCheck.LevelEndModes.None, 0, 0f, NotificationEZ.NotificationPlacementTypeEZ.FollowPosition, 0, string.Empty);
	}
	
	/// <summary>
	/// Common builder for every notification. The position argument is read as screen fractions for
	/// centred types and as a world point for command points and pickups. Every clone is first
	/// placed 60 units along z from the InGameButtons object.
	/// </summary>
	void InstanceNotification(NotificationManagerEZ.NotificationTypeEZ notificationType, 
	                          float visibleTime, Vector3 position, 
	                          CommandPoints.CommandPointsType commandPointsType, int amount, 
	                          LevelEndCheck.LevelEndModes levelEndMode, int timeLeft, 
	                          float delay,
	                          NotificationEZ.NotificationPlacementTypeEZ notificationPlacementType, 
	                          int intNumber, string soldierName)
	{
		// Holds the final text handed to NotificationEZ. In the command-point branch it is reused,
		// first for the number and then for the extra label.
		string localizedString = string.Empty;
		
		//This is just to get the button position which is used only by 3D notifications
		if (!isInGameButtonsPosition){
			// Looked up once and cached. An object tagged InGameButtons must exist on the first
			// call, or reading transform from the null result throws.
			inGameButtonsPosition = GameObject.FindGameObjectWithTag("InGameButtons").transform.position;
			isInGameButtonsPosition = true;
		}
		
		if (notificationType == NotificationManagerEZ.NotificationTypeEZ.MissionStart ||  // --- Small notifications (first line of two when starting the mission)
		    notificationType == NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet || 
		    notificationType == NotificationManagerEZ.NotificationTypeEZ.Objectives || 
		    notificationType == NotificationManagerEZ.NotificationTypeEZ.JournalistsKilled || 
		    notificationType == NotificationManagerEZ.NotificationTypeEZ.HostagesKilled ||
		    notificationType == NotificationManagerEZ.NotificationTypeEZ.GoToExtraction ) 
		{
			// Starts with the big yellow template. The default branch below may destroy it and
			// clone a white or red one when no end mode names the text.
			Transform notification = (Transform)Instantiate(notificationTextBigYellow, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextYellow.rotation);
			//switch to MissionStart, ObjectiveMet, Objectives
			switch (levelEndMode){
			case LevelEndCheck.LevelEndModes.KillAllEnemies: //--- Infantry
				localizedString = TextManager.GetText("NOTIFICATION_KILL_ENEMY_INFANTRY");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.DestroyAllEnemyBuildings: //--- Buildings
				localizedString = TextManager.GetText("NOTIFICATION_DESTROY_ALL_ENEMY_BUILDINGS");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.DestroyAllEnemyVehicles: //--- Vehicles
				localizedString = TextManager.GetText("NOTIFICATION_DESTROY_ALL_ENEMY_VEHICLES");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.Eliminate: //--- Target
				localizedString = TextManager.GetText("NOTIFICATION_KILL_TARGET_ENEMIES");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.Resque: //--- Hostages
				localizedString = TextManager.GetText("NOTIFICATION_SAVE_THE_HOSTAGES");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.Bodyguard: //--- Journalists
				localizedString = TextManager.GetText("NOTIFICATION_PROTECT_THE_JOURNALISTS");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.HitRun:  //--- HitAndRun
				localizedString = TextManager.GetText("NOTIFICATION_KILL_ALL_ENEMIES");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.Delay:  //--- Survive
				localizedString = TextManager.GetText("NOTIFICATION_SURVIVE");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.GoToExtractionPoint:
				localizedString = TextManager.GetText("NOTIFICATION_ESCAPE");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.DestroyAllEnemyMissiles:
				localizedString = TextManager.GetText("NOTIFICATION_DESTROY_MISSILES");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			case LevelEndCheck.LevelEndModes.Zombie:
				localizedString = TextManager.GetText("NOTIFICATION_SURVIVE");
				notification.GetComponent<SpriteText>().Text = localizedString;
				break;
			// Reached only with LevelEndModes.None; here the notification type alone picks both
			// the text and the template.
			default:
				// The yellow clone is destroyed and replaced for the header and casualty types.
				// GoToExtraction keeps the yellow clone, and MissionStart without a mode ends up
				// with empty text.
				switch(notificationType){
				case NotificationManagerEZ.NotificationTypeEZ.Objectives:
					Destroy(notification.gameObject);
					notification = (Transform)Instantiate(notificationTextBigWhite, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextBigWhite.rotation);
					localizedString = TextManager.GetText("NOTIFICATION_OBJECTIVES");
					notification.GetComponent<SpriteText>().Text = localizedString;
					break;
				case NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet:
					Destroy(notification.gameObject);
					notification = (Transform)Instantiate(notificationTextBigWhite, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextBigWhite.rotation);
					localizedString = TextManager.GetText("NOTIFICATION_OBJECTIVE_MET");
					notification.GetComponent<SpriteText>().Text = localizedString;
					break;
				case NotificationManagerEZ.NotificationTypeEZ.HostagesKilled:
					Destroy(notification.gameObject);
					notification = (Transform)Instantiate(notificationTextBigRed, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextBigRed.rotation);
					localizedString = TextManager.GetText("NOTIFICATION_HOSTAGES_KILLED");
					notification.GetComponent<SpriteText>().Text = localizedString;
					break;
				case NotificationManagerEZ.NotificationTypeEZ.JournalistsKilled:
					Destroy(notification.gameObject);
					notification = (Transform)Instantiate(notificationTextBigRed, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextBigRed.rotation);
					localizedString = TextManager.GetText("NOTIFICATION_JOURNALISTS_KILLED");
					notification.GetComponent<SpriteText>().Text = localizedString;
					break;	
				case NotificationManagerEZ.NotificationTypeEZ.GoToExtraction:
					localizedString = TextManager.GetText("NOTIFICATION_GO_TO_EXTRACTION");
					notification.GetComponent<SpriteText>().Text = localizedString;;
					break;
				default:
					notification.GetComponent<SpriteText>().Text = string.Empty;
					break;
				}
				break;
			}
			
			// Only one NotificationEZ is added per clone, so the GetComponent on the next line
			// returns the one just added.
			notification.gameObject.AddComponent<NotificationEZ>();
			NotificationEZ script = notification.GetComponent<NotificationEZ>();
			
			// Both branches set the placement; only the second also forwards the slide delay.
			// Headers and casualty messages therefore always appear without delay, even if one is
			// passed.
			if( notificationType == NotificationManagerEZ.NotificationTypeEZ.Objectives || 
			   notificationType == NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet ||
			   notificationType == NotificationManagerEZ.NotificationTypeEZ.HostagesKilled ||
			   notificationType == NotificationManagerEZ.NotificationTypeEZ.JournalistsKilled ){
				script.notificationPlacementType = notificationPlacementType;
			}
			else{
				script.notificationPlacementType = notificationPlacementType;
				script.delayTime = delay;
			}
			
			script.visibleTime = visibleTime;
			// Converts screen fractions to pixels. Example: (0.5, 0.45) on a 1920x1080 screen
			// gives (960, 486).
			script.positionInScreen  = new Vector3((Screen.width * position.x),(Screen.height * position.y), 0f);
			script.localizedString = localizedString;
		}
		else{
			// Mission results, command points, pickups and zombie messages. Types not listed reach
			// the default and create nothing, though the InGameButtons lookup above has already
			// run.
			switch (notificationType){
			case NotificationManagerEZ.NotificationTypeEZ.MissionSuccess:// --- Success and Fail
				Transform notificationSuccess = (Transform)Instantiate(notificationTextBigYellow, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextYellow.rotation);
				// The tutorial scene is recognised by its loaded level name and gets its own
				// success text. The same test picks the failure text below.
				if (Application.loadedLevelName == "boot_camp"){
					localizedString = TextManager.GetText("NOTIFICATION_TUTORIAL_SUCCESS");
					notificationSuccess.GetComponent<SpriteText>().Text= localizedString;
				}
				else
				{
					localizedString = TextManager.GetText("NOTIFICATION_MISSION_SUCCESS");
					notificationSuccess.GetComponent<SpriteText>().Text= localizedString;
				}
				
				notificationSuccess.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptSuccess = notificationSuccess.GetComponent<NotificationEZ>();
				scriptSuccess.notificationPlacementType = notificationPlacementType;
				scriptSuccess.visibleTime = visibleTime;
				scriptSuccess.positionInScreen  = new Vector3((Screen.width * position.x),(Screen.height * position.y), 0f);
				scriptSuccess.localizedString = localizedString;
				break;
			case NotificationManagerEZ.NotificationTypeEZ.MissionFail:
				Transform notificationFail = (Transform)Instantiate(notificationTextBigRed, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextBigRed.rotation);
				if (Application.loadedLevelName == "boot_camp"){
					localizedString = TextManager.GetText("NOTIFICATION_TUTORIAL_FAILED");
					notificationFail.GetComponent<SpriteText>().Text= localizedString;
				}
				else
				{
					localizedString = TextManager.GetText("NOTIFICATION_MISSION_FAILED");
					notificationFail.GetComponent<SpriteText>().Text= localizedString;
				}
				
				notificationFail.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptFail = notificationFail.GetComponent<NotificationEZ>();
				scriptFail.notificationPlacementType = notificationPlacementType;
				scriptFail.visibleTime = visibleTime;
				scriptFail.positionInScreen  = new Vector3((Screen.width * position.x),(Screen.height * position.y), 0f);
				scriptFail.localizedString = localizedString;
				break;
			case NotificationManagerEZ.NotificationTypeEZ.CommandPoints: // --- CommandPoints
				// The number is shown exactly as the integer formats, with no sign added; a
				// negative amount keeps its minus sign.
				string number = amount.ToString();
				bool extraText = false;
				// Only these six kinds get a second label line and a longer lifetime. Any other
				// kind shows just the number.
				switch (commandPointsType){
				case CommandPoints.CommandPointsType.Intelligence:
					extraText = true;
					break;
				case CommandPoints.CommandPointsType.Card:
					extraText = true;
					break;
				case CommandPoints.CommandPointsType.WMD:
					extraText = true;
					break;
				case CommandPoints.CommandPointsType.DropIntelligence:
					extraText = true;
					break;
				case CommandPoints.CommandPointsType.Snowman:
					extraText = true;
					break;
				case CommandPoints.CommandPointsType.SmallDogTags:
					extraText = true;
					break;
				default:
					break;
				}
				
				Transform notificationCP;
				// Zero and negative amounts both use the red number template.
				if (amount > 0){
					notificationCP = (Transform)Instantiate(notificationTextYellowNum, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextYellowNum.rotation);
				}
				else{
					notificationCP = (Transform)Instantiate(notificationTextRedNum, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextRedNum.rotation);
				}
				
				localizedString = number;
				notificationCP.GetComponent<SpriteText>().Text = localizedString;
				
				// In zombie missions the number is recoloured to a fixed RGB tint, whichever
				// template was chosen.
				if (MenuProperties.nextMissionIsZombie){
					notificationCP.GetComponent<SpriteText>().Color = new Color(72f / 255f, 202f / 255f, 164f / 255f);
				}
				
				notificationCP.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptCP = notificationCP.GetComponent<NotificationEZ>();
				scriptCP.notificationPlacementType = notificationPlacementType;
				scriptCP.followPosition = position; //This is used for the type FollowPosition
				// Converted from world to screen space with Camera.main, which must exist when
				// this runs; followPosition keeps the world point for the FollowPosition
				// placement.
				scriptCP.positionInScreen  = Camera.main.WorldToScreenPoint(position);
				scriptCP.localizedString = localizedString;
				
				// The number's lifetime is scaled when a label accompanies it.
				if (extraText == false){
					scriptCP.visibleTime = visibleTime;
				}
				else{
					scriptCP.visibleTime = visibleTime * GameSettings.notificationCommandPointsWithExtraTextVisibleFactor;
				}
				
				// The label is a separate NotificationEZ object that follows the same world point,
				// drawn 6 percent of screen height from the number. Example: on a 1080-pixel
				// screen the offset is 64.8 px, and with visibleTime 1 the label lasts 2.6 s.
				if (extraText == true){
					Transform notificationCPExtra = (Transform)Instantiate(notificationTextSmallWhite, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextSmallWhite.rotation);
					switch(commandPointsType){
					case CommandPoints.CommandPointsType.Intelligence:
						localizedString = TextManager.GetText("NOTIFICATION_INTEL_FOUND");
						notificationCPExtra.GetComponent<SpriteText>().Text = localizedString; 
						break;
					case CommandPoints.CommandPointsType.Card:
						localizedString = TextManager.GetText("NOTIFICATION_INTEL_FOUND");
						notificationCPExtra.GetComponent<SpriteText>().Text = localizedString;
						break;
					case CommandPoints.CommandPointsType.DropIntelligence:
						localizedString = TextManager.GetText("NOTIFICATION_INTEL_FOUND");
						notificationCPExtra.GetComponent<SpriteText>().Text = localizedString;
						break;
					case CommandPoints.CommandPointsType.SmallDogTags:
						localizedString = TextManager.GetText("NOTIFICATION_DOG_TAG_FOUND");
						notificationCPExtra.GetComponent<SpriteText>().Text = localizedString;
						break;
					case CommandPoints.CommandPointsType.WMD:
						localizedString = TextManager.GetText("NOTIFICATION_WMD_DISARMED");
						notificationCPExtra.GetComponent<SpriteText>().Text = localizedString;
						break;
					case CommandPoints.CommandPointsType.Snowman:
						localizedString = TextManager.GetText("NOTIFICATION_FROSTY_NEUTRALIZED");
						notificationCPExtra.GetComponent<SpriteText>().Text = localizedString;
						break;
					default:
						break;
					}
			
					notificationCPExtra.gameObject.AddComponent<NotificationEZ>();
					NotificationEZ scriptCPExtra = notificationCPExtra.GetComponent<NotificationEZ>();
					scriptCPExtra.notificationPlacementType = notificationPlacementType;
					scriptCPExtra.followPosition = position;
					scriptCPExtra.positionInScreen  = Camera.main.WorldToScreenPoint(position);
					// Both the offset and the lifetime are computed here, independent of the
					// number's own scaling factor.
					scriptCPExtra.yOffset = Screen.height * 0.06f;
					scriptCPExtra.visibleTime = visibleTime * 2.6f;
					scriptCPExtra.localizedString = localizedString;
				}
				break;
			// The pickup messages (grenades, rockets, air strikes, health, medals) use the small
			// white template and set followPosition but not positionInScreen, unlike command
			// points, so their screen placement comes from the world point alone.
			case NotificationManagerEZ.NotificationTypeEZ.Grenade: 
				Transform notificationGrenade = (Transform)Instantiate(notificationTextSmallWhite, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextSmallWhite.rotation);
				localizedString = TextManager.GetText("NOTIFICATION_GRENADES");
				notificationGrenade.GetComponent<SpriteText>().Text = localizedString;
				notificationGrenade.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptGrenade = notificationGrenade.GetComponent<NotificationEZ>();
				scriptGrenade.notificationPlacementType = notificationPlacementType;
				scriptGrenade.followPosition = position;
				scriptGrenade.visibleTime = visibleTime;
				scriptGrenade.localizedString = localizedString;
				break;
			case NotificationManagerEZ.NotificationTypeEZ.Bazooka:
				Transform notificationBazooka = (Transform)Instantiate(notificationTextSmallWhite, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextSmallWhite.rotation);
				localizedString = TextManager.GetText("NOTIFICATION_ROCKETS");
				notificationBazooka.GetComponent<SpriteText>().Text = localizedString;
				notificationBazooka.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptBazooka = notificationBazooka.GetComponent<NotificationEZ>();
				scriptBazooka.notificationPlacementType = notificationPlacementType;
				scriptBazooka.followPosition = position;
				scriptBazooka.visibleTime = visibleTime;
				scriptBazooka.localizedString = localizedString;
				break;
			case NotificationManagerEZ.NotificationTypeEZ.AirStrike: 
				Transform notificationAirStrike = (Transform)Instantiate(notificationTextSmallWhite, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextSmallWhite.rotation);
				localizedString = TextManager.GetText("NOTIFICATION_AIR_STRIKES");
				notificationAirStrike.GetComponent<SpriteText>().Text = localizedString;
				notificationAirStrike.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptAirStrike = notificationAirStrike.GetComponent<NotificationEZ>();
				scriptAirStrike.notificationPlacementType = notificationPlacementType;
				scriptAirStrike.followPosition = position;
				scriptAirStrike.visibleTime = visibleTime;
				scriptAirStrike.localizedString = localizedString;
				break;
			case NotificationManagerEZ.NotificationTypeEZ.Health:
				Transform notificationHealth = (Transform)Instantiate(notificationTextSmallWhite, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextSmallWhite.rotation);
				localizedString = TextManager.GetText("NOTIFICATION_HEALTH");
				notificationHealth.GetComponent<SpriteText>().Text = localizedString;
				notificationHealth.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptHealth = notificationHealth.GetComponent<NotificationEZ>();
				scriptHealth.notificationPlacementType = notificationPlacementType;
				scriptHealth.followPosition = position;
				scriptHealth.visibleTime = visibleTime;
				scriptHealth.localizedString = localizedString;
				break;
			case NotificationManagerEZ.NotificationTypeEZ.DogTags:
				Transform notificationDogTags = (Transform)Instantiate(notificationTextSmallWhite, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextSmallWhite.rotation);
				localizedString = TextManager.GetText("NOTIFICATION_MEDAL_COLLECTED");
				notificationDogTags.GetComponent<SpriteText>().Text = localizedString;
				notificationDogTags.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptDogTags = notificationDogTags.GetComponent<NotificationEZ>();
				scriptDogTags.notificationPlacementType = notificationPlacementType;
				scriptDogTags.followPosition = position;
				scriptDogTags.visibleTime = visibleTime;
				scriptDogTags.localizedString = localizedString;
				break;
			case NotificationManagerEZ.NotificationTypeEZ.ZombieWaveStart:
				Transform notificationZombieWaveStart = (Transform)Instantiate(notificationTextBigRed, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextBigRed.rotation);
				// The wave index is appended after a colon. Example: wave 3 gives the wave text
				// followed by ": 3".
				localizedString = TextManager.GetText("ZOMBIE_WAVE") + ": " + intNumber;
				notificationZombieWaveStart.GetComponent<SpriteText>().Text = localizedString;

				notificationZombieWaveStart.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptZombieWaveStart = notificationZombieWaveStart.GetComponent<NotificationEZ>();
				scriptZombieWaveStart.notificationPlacementType = notificationPlacementType;
				scriptZombieWaveStart.visibleTime = visibleTime;
				scriptZombieWaveStart.positionInScreen  = new Vector3((Screen.width * position.x),(Screen.height * position.y), 0f);
				scriptZombieWaveStart.localizedString = localizedString;
				break;
			// Swap-point and air-drop messages share the big red template and centred
			// screen-fraction placement with the wave message.
			case NotificationManagerEZ.NotificationTypeEZ.ZombieSwapPointActivated:
				Transform notificationZombieSwapPoint = (Transform)Instantiate(notificationTextBigRed, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextBigRed.rotation);
				localizedString = TextManager.GetText("ZOMBIE_UNIT_AVAILABLE");
				notificationZombieSwapPoint.GetComponent<SpriteText>().Text = localizedString;
				
				notificationZombieSwapPoint.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptZombieSwapPoint = notificationZombieSwapPoint.GetComponent<NotificationEZ>();
				scriptZombieSwapPoint.notificationPlacementType = notificationPlacementType;
				scriptZombieSwapPoint.visibleTime = visibleTime;
				scriptZombieSwapPoint.positionInScreen  = new Vector3((Screen.width * position.x),(Screen.height * position.y), 0f);
				scriptZombieSwapPoint.localizedString = localizedString;
				break;
			case NotificationManagerEZ.NotificationTypeEZ.ZombieAirDrop:
				Transform notificationZombieAirDrop = (Transform)Instantiate(notificationTextBigRed, inGameButtonsPosition + new Vector3(0f, 0f, 60f), notificationTextBigRed.rotation);
				localizedString = TextManager.GetText("ZOMBIE_AIRDROP_ARRIVED");
				notificationZombieAirDrop.GetComponent<SpriteText>().Text = localizedString;
				
				notificationZombieAirDrop.gameObject.AddComponent<NotificationEZ>();
				NotificationEZ scriptZombieAirDrop = notificationZombieAirDrop.GetComponent<NotificationEZ>();
				scriptZombieAirDrop.notificationPlacementType = notificationPlacementType;
				scriptZombieAirDrop.visibleTime = visibleTime;
				scriptZombieAirDrop.positionInScreen  = new Vector3((Screen.width * position.x),(Screen.height * position.y), 0f);
				scriptZombieAirDrop.localizedString = localizedString;
				break;
			// Types without a case get no clone and no NotificationEZ.
			default:
				break;
			}
		}
	}
}
