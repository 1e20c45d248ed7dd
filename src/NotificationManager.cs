/*
 * Creates notifications by cloning a GUITexture template, choosing a texture by notification type
 * from the current language folder, and sizing it from screen height and the texture's aspect
 * ratio. It then attaches a Notification component holding placement and timing. The public Show
 * methods all end in InstanceNotification. The mission-result, objective-met and go-to-extraction
 * paths first wait inside coroutines for cooldownToNewNotificationCounter. Update runs that shared
 * counter down, while the Show methods set it or add to it, so each queued banner waits for the
 * delay left when it was started.
 */
using UnityEngine;
using System.Collections;

public class NotificationManager : MonoBehaviour
{
	/// <summary>
	/// Template cloned for every notification; it needs a GUITexture component, since every branch
	/// writes the clone's texture and pixelInset.
	/// </summary>
	public Transform notificationGUITexture;
	
    public enum NotificationType
    {
		MissionStart,
		MissionSuccess,
		MissionFail,
		CommandPoints,
		Grenade,
		Bazooka,
		Health,
		BuildingDestroyed,
		VehicleDestroyed,
		ObjectiveMet,
		Objectives,
		LifeTime,
		HealthToSoldier,
		DogTags,
		AirStrike,
		JournalistsKilled,
		HostagesKilled,
		GoToExtraction
    }
	
	/// <summary>
	/// Scratch vector used to rewrite only the z of a spawned object's position; each branch reads
	/// it right after writing it.
	/// </summary>
	private Vector3 newPosition;
	
	/// <summary>
	/// Fixed delay, set in Start, that objective and extraction requests put on the shared counter.
	/// </summary>
	private float cooldownToNewNotification;
	/// <summary>
	/// Seconds left before a queued banner may appear; Update only decrements it while
	/// non-negative, so it settles slightly below zero until a Show method raises it again.
	/// </summary>
	private float cooldownToNewNotificationCounter;
	
	/// <summary>
	/// Latches so mission success and mission fail each create at most one banner; nothing here
	/// resets them.
	/// </summary>
	private bool isSuccessShown;
	private bool isFaillShown;

	/// <summary>
	/// Vertical step in pixels between stacked objective lines; dividing by Screen.height turns it
	/// into a viewport offset.
	/// </summary>
	private float notificationHeight = 80;
	
	void Start ()
	{
		// Example: if notificationObjectiveMetTime were 2, the cooldown would be 3.6 seconds.
		cooldownToNewNotification = GameSettings.notificationObjectiveMetTime * 1.8f;
	}
	
	void Update()
	{
		// Stops once the value drops past zero, so one frame's deltaTime below zero is the lowest
		// it reaches.
		if (cooldownToNewNotificationCounter >= 0) {
			cooldownToNewNotificationCounter -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Success and fail pass only on their first request and keep the Expand placement; every other
	/// type passes every time as Static. A repeated success or fail request is dropped and leaves
	/// the counter unchanged.
	/// </summary>
	public void ShowNotification(NotificationType notificationType, float visibleTime)
	{
		bool showNotification = false;
		Notification.NotificationPlacementType notificationPlacementType = Notification.NotificationPlacementType.Expand;
		
		if(!isSuccessShown && notificationType == NotificationType.MissionSuccess)
		{
			showNotification = true;
			isSuccessShown = true;
		}
		else if(!isFaillShown && notificationType == NotificationType.MissionFail)
		{
			showNotification = true;
			isFaillShown = true;
		}
		else if(notificationType != NotificationType.MissionSuccess && notificationType != NotificationType.MissionFail)
		{
			notificationPlacementType = Notification.NotificationPlacementType.Static;
			showNotification = true;
		}
		
		
		if(showNotification)
		{
			// StartCoroutine runs the coroutine up to its first yield, so it reads the counter
			// before the next line overwrites it: this banner waits the earlier delay, and the
			// next one waits visibleTime + 1.5, for example 4.5 seconds when visibleTime is 3.
			StartCoroutine(WaitToShowFailOrSuccess(notificationType, visibleTime, notificationPlacementType));
			cooldownToNewNotificationCounter = visibleTime + 1.5f;
		}
	}
	
	/// <summary>
	/// Shows the banner at the viewport centre (0.5, 0.5) with no extra data; the wait length is
	/// fixed when the coroutine starts.
	/// </summary>
	IEnumerator WaitToShowFailOrSuccess(NotificationType notificationType, float visibleTime, Notification.NotificationPlacementType notificationPlacementType)
	{
		yield return new WaitForSeconds(cooldownToNewNotificationCounter);
		InstanceNotification(notificationType, visibleTime, new Vector3(0.5f, 0.5f, 0), CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0, notificationPlacementType);
	}
	
	/// <summary>
	/// Follow-placed at the given position with no delay and no change to the shared counter.
	/// </summary>
	public void ShowNotificationCollectables(NotificationType notificationType, float visibleTime, Vector3 position)
	{
		InstanceNotification(notificationType, visibleTime, position, CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0, Notification.NotificationPlacementType.FollowPosition);
	}
	/// <summary>
	/// timeLeft is the only extra data; InstanceNotification uses it to pick a numbered texture.
	/// </summary>
	public void ShowNotificationLifeTime(NotificationType notificationType, float visibleTime, Vector3 position, int timeLeft)
	{
		InstanceNotification(notificationType, visibleTime, position, CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, timeLeft, 0, Notification.NotificationPlacementType.FollowPosition);
	}
	
	/// <summary>
	/// Shows an Objectives heading at y 0.6, then one line per end mode, each one
	/// notificationHeight lower and started later by its index times
	/// notificationSlideLeftToRightDelayTime.
	/// </summary>
	public void ShowNotificationMissionStart(NotificationType notificationType, float visibleTime, LevelEndCheck.LevelEndModes[] levelEndModes)
	{
		float startY = 0.6f;
		
		
		float timeFactor = 1;
		// The heading stays up for a share of visibleTime that grows with the number of end modes:
		// 0.71 for one, 0.86 for two, and full for three or more. An empty array also gives full
		// time and produces only the heading.
		switch(levelEndModes.Length)
		{
		case 1:
			timeFactor = 0.71f;
			break;
		case 2:
			timeFactor = 0.86f;
			break;
		case 3:
			timeFactor = 1;
			break;
		default:
			timeFactor = 1;
			break;
		}
		
		InstanceNotification(NotificationType.Objectives, visibleTime * timeFactor, new Vector3(0.5f, startY, 0), CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0, Notification.NotificationPlacementType.Static);
		
		for(int i = 0; i < levelEndModes.Length; i++)
		{
			float delayTime = 0.0f;
			
			if(i > 0)
			{
				delayTime = i * GameSettings.notificationSlideLeftToRightDelayTime;
			}
			
			// Steps down before each line so the first objective sits just below the heading; on
			// an 800-pixel screen each step is 80/800 = 0.1, giving lines at 0.5, 0.4 and 0.3.
			startY -= notificationHeight/Screen.height;
			
			InstanceNotification(notificationType, visibleTime, new Vector3(0.5f, startY, 0), CommandPoints.CommandPointsType.None, 0, levelEndModes[i], 0, delayTime, Notification.NotificationPlacementType.SlideLeftToRight);
			
		}
		
		// Set rather than added, so a banner queued afterwards waits the full cooldown measured
		// from now.
		cooldownToNewNotificationCounter = cooldownToNewNotification;
	}
	
	/// <summary>
	/// The coroutine captures the current counter before it is overwritten below, so this banner
	/// waits out any earlier delay and later ones wait the fixed cooldown.
	/// </summary>
	public void ShowNotificationObjectiveMet(NotificationType notificationType, float visibleTime, LevelEndCheck.LevelEndModes levelEndMode)
	{
		StartCoroutine(WaitToShowObjectiveMet(notificationType, visibleTime, levelEndMode));
		
		cooldownToNewNotificationCounter = cooldownToNewNotification;
	}
	
	IEnumerator WaitToShowObjectiveMet(NotificationType notificationType, float visibleTime, LevelEndCheck.LevelEndModes levelEndMode)
	{
		yield return new WaitForSeconds(cooldownToNewNotificationCounter);
			// Two Static lines: the objective-met heading at y 0.6, then the completed objective
			// one notificationHeight step below it.
			float startY = 0.6f;
			
			InstanceNotification(NotificationType.ObjectiveMet, visibleTime, new Vector3(0.5f, startY, 0), CommandPoints.CommandPointsType.None, 0, LevelEndCheck.LevelEndModes.None, 0, 0, Notification.NotificationPlacementType.Static);
			startY -= notificationHeight/Screen.height;
			
			InstanceNotification(notificationType, visibleTime, new Vector3(0.5f, startY, 0), CommandPoints.CommandPointsType.None, 0, levelEndMode, 0, 0, Notification.NotificationPlacementType.Static);
	}
	
	public void ShowNotificationGoToExtraction(NotificationType notificationType, float visibleTime, LevelEndCheck.LevelEndModes levelEndMode)
	{
		StartCoroutine(WaitToShowGoToExtraction(notificationType, visibleTime, levelEndMode));
		// Adds instead of replacing, so a later banner waits both the time left and the cooldown;
		// for example, 1 second left plus a 3.6-second cooldown gives 4.6.
		cooldownToNewNotificationCounter += cooldownToNewNotification;
	}
	
	IEnumerator WaitToShowGoToExtraction(NotificationType notificationType, float visibleTime, LevelEndCheck.LevelEndModes levelEndMode)
	{
		yield return new WaitForSeconds(cooldownToNewNotificationCounter);
		// Uses Static at the viewport centre, with levelEndMode choosing the objective texture.
		InstanceNotification(notificationType, visibleTime, new Vector3(0.5f, 0.5f, 0), CommandPoints.CommandPointsType.None, 0, levelEndMode, 0, 0, Notification.NotificationPlacementType.Static);
	}
	
	/// <summary>
	/// Spawns the amount as a number that follows position, plus a caption line for some pickup
	/// types; see the CommandPoints branch.
	/// </summary>
	public void ShowNotificationCommandPoints(NotificationType notificationType, float visibleTime, Vector3 position, CommandPoints.CommandPointsType commandPointsType, int amount)
	{
		InstanceNotification(notificationType, visibleTime, position, commandPointsType, amount, LevelEndCheck.LevelEndModes.None, 0, 0, Notification.NotificationPlacementType.FollowPosition);
	}
	
	/// <summary>
	/// Clones the template at position before choosing a branch; each branch then loads a texture,
	/// sizes pixelInset, sets z and adds a configured Notification. commandPointsType and amount
	/// are read only by CommandPoints, levelEndMode only by the objective group, timeLeft only by
	/// LifeTime, and delay only for objective lines.
	/// </summary>
	void InstanceNotification(NotificationType notificationType, float visibleTime, Vector3 position, CommandPoints.CommandPointsType commandPointsType, int amount, LevelEndCheck.LevelEndModes levelEndMode, int timeLeft, float delay,  Notification.NotificationPlacementType notificationPlacementType)
	{
		float aspectRatio;
		float scaleY;
		
		string texturePath;
		
		Transform notificationTexture = (Transform)Instantiate(notificationGUITexture.transform, position, notificationGUITexture.rotation);
		switch(notificationType)
		{
			case NotificationType.MissionStart:
			case NotificationType.ObjectiveMet:
			case NotificationType.Objectives:
			case NotificationType.JournalistsKilled:
			case NotificationType.HostagesKilled:
			case NotificationType.GoToExtraction:
			
				// A recognised levelEndMode picks that objective's texture whatever the
				// notification type is; only an unmatched mode such as None lets the type choose
				// its own heading texture.
				switch(levelEndMode)
				{
				case LevelEndCheck.LevelEndModes.KillAllEnemies:
					texturePath = "kill_enemy_infantry";
					break;
				case LevelEndCheck.LevelEndModes.DestroyAllEnemyBuildings:
					texturePath = "destroy_all_enemy_buildings";
					break;
				case LevelEndCheck.LevelEndModes.DestroyAllEnemyVehicles:
					texturePath = "destroy_all_enemy_vehicles";
					break;
				case LevelEndCheck.LevelEndModes.Eliminate:
					texturePath = "kill_target_enemies";
					break;
				case LevelEndCheck.LevelEndModes.Resque:
					texturePath = "save_the_hostages";
					break;
				case LevelEndCheck.LevelEndModes.Bodyguard:
					texturePath = "protect_the_journalists";
					break;
				case LevelEndCheck.LevelEndModes.HitRun:
					texturePath = "kill_all_enemies";
					break;
				case LevelEndCheck.LevelEndModes.Delay:
					texturePath = "survive";
					break;
				case LevelEndCheck.LevelEndModes.GoToExtractionPoint:
					texturePath = "escape";
					break;
				case LevelEndCheck.LevelEndModes.DestroyAllEnemyMissiles:
					texturePath = "destroy_missiles";
					break;
				// Types with no heading texture here, such as MissionStart, get an empty path, and
				// the setup block below is skipped.
				default:
					switch(notificationType)
					{
						case NotificationType.Objectives:
						texturePath = "objectives";
						break;
					case NotificationType.ObjectiveMet:
						texturePath = "objective_met";
						break;
					case NotificationType.HostagesKilled:
						texturePath = "hostages_killed";
						break;
					case NotificationType.JournalistsKilled:
						texturePath = "journalists_killed";
						break;
					case NotificationType.GoToExtraction:
						texturePath = "go_to_extraction";
						break;
					default:
						texturePath = string.Empty;
						break;
					}
					break;
				}
				if(texturePath != string.Empty)
				{
					// Loads Notifications, then the language, then the name, from Resources;
					// aspectRatio is height divided by width.
					notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/"+texturePath, typeof(Texture2D));
					aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
					
					if(texturePath == "objectives" || texturePath == "objective_met")
					{
						scaleY = Screen.height * 0.08f;	
					}
					else
					{
						scaleY = Screen.height * 0.1f;	
					}
					
					notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
					newPosition = notificationTexture.position;
					// Mission texts share one z setting from GameSettings, separate from pickup
					// text and numbers.
					newPosition.z = GameSettings.zValueForNotificationMissionsText;
					notificationTexture.position = newPosition;
					notificationTexture.gameObject.AddComponent<Notification>();
					Notification notification = notificationTexture.GetComponent<Notification>();
					
					// Both branches set the same placement; only textures outside this list also
					// receive the delay, so headings and the killed messages start without one.
					if(	texturePath == "objectives" ||
						texturePath == "objective_met" ||
						texturePath == "hostages_killed" ||
						texturePath == "journalists_killed")
					{
						notification.notificationPlacementType = notificationPlacementType;
					}
					else
					{
						notification.notificationPlacementType = notificationPlacementType;
						notification.delayTime = delay;
					}
					
					notification.visibleTime = visibleTime;
				}
				
				break;
		
			case NotificationType.MissionSuccess:
				// Success and fail use the same 10% height and mission z as objective lines; their
				// placement arrives from ShowNotification.
				notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/mission_success", typeof(Texture2D));
				aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
					
				scaleY = Screen.height * 0.1f;	
				notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
				newPosition = notificationTexture.position;
				newPosition.z = GameSettings.zValueForNotificationMissionsText;
				notificationTexture.position = newPosition;
				notificationTexture.gameObject.AddComponent<Notification>();
				Notification notification01 = notificationTexture.GetComponent<Notification>();
				notification01.notificationPlacementType = notificationPlacementType;
				notification01.visibleTime = visibleTime;
				break;
			
			case NotificationType.MissionFail:
				notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/mission_failed", typeof(Texture2D));
				aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
					
				scaleY = Screen.height * 0.1f;	
				notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
				newPosition = notificationTexture.position;
				newPosition.z = GameSettings.zValueForNotificationMissionsText;
				notificationTexture.position = newPosition;
				notificationTexture.gameObject.AddComponent<Notification>();
				Notification notification02 = notificationTexture.GetComponent<Notification>();
				notification02.notificationPlacementType = notificationPlacementType;
				notification02.visibleTime = visibleTime;
				break;
			
			
			case NotificationType.CommandPoints:
				// The amount doubles as the texture name, so each amount shown needs its own image
				// under Notifications/numbers.
				texturePath = amount.ToString();
				bool extraText = false;
				
				// This switch only flags the pickup types that get a caption (Intelligence, Card,
				// WMD, Snowman, DropIntelligence); a type not listed clears the path, so no number
				// is shown.
				switch(commandPointsType)
				{
				case CommandPoints.CommandPointsType.Civilian:
					break;
				case CommandPoints.CommandPointsType.Soldier:
					break;
				case CommandPoints.CommandPointsType.CivilianBuilding:
					break;
				case CommandPoints.CommandPointsType.Animal:
					break;
				case CommandPoints.CommandPointsType.Hostage:
					break;
				case CommandPoints.CommandPointsType.EnemyRookie:
					break;
				case CommandPoints.CommandPointsType.Enemy:
					break;
				case CommandPoints.CommandPointsType.SpecialEnemy:
					break;
				case CommandPoints.CommandPointsType.EnemyGeneral:
					break;
				case CommandPoints.CommandPointsType.EnemySuicide:
					break;
				case CommandPoints.CommandPointsType.EnemySniper:
					break;
				case CommandPoints.CommandPointsType.EnemyJuggernaut:
					break;	
				case CommandPoints.CommandPointsType.EnemyLightVehicle:
					break;
				case CommandPoints.CommandPointsType.EnemyHeavyVehicle:
					break;
				case CommandPoints.CommandPointsType.EnemyBarrack:
					break;
				case CommandPoints.CommandPointsType.EnemyTower:
					break;
				case CommandPoints.CommandPointsType.EnemyBunker:
					break;
				case CommandPoints.CommandPointsType.EnemyRadioTower:
					break;
				case CommandPoints.CommandPointsType.EnemyMissiles:
					break;
				case CommandPoints.CommandPointsType.Intelligence:
					extraText = true;
					break;
				
				case CommandPoints.CommandPointsType.Card:
					extraText = true;
					break;
				
				case CommandPoints.CommandPointsType.WMD:
					extraText = true;
					break;
				
				case CommandPoints.CommandPointsType.Snowman:
					extraText = true;
					break;
					
				case CommandPoints.CommandPointsType.DropIntelligence:
					extraText = true;
					break;
					
				case CommandPoints.CommandPointsType.BootCamp:
					break;
						
				default:
					texturePath = string.Empty;
					break;
				}
				if(texturePath != string.Empty)
				{
					Texture texture = (Texture2D)Resources.Load("Notifications/numbers/" + texturePath, typeof(Texture2D));
					// A missing number image is checked for: the number setup is skipped, but a
					// caption can still be created below.
					if(texture != null)
					{
						notificationTexture.guiTexture.texture = texture;
						aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
						
						scaleY = Screen.height * 0.025f;
						notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
						newPosition = notificationTexture.position;
						newPosition.z = GameSettings.zValueForNotificationCommandPoints;
						notificationTexture.position = newPosition;
						notificationTexture.gameObject.AddComponent<Notification>();
						Notification notification03 = notificationTexture.GetComponent<Notification>();
						notification03.notificationPlacementType = notificationPlacementType;
						notification03.followPosition = position;
						if(!extraText)
						{
							notification03.visibleTime = visibleTime;
						}
						else
						{
							// A number shown with a caption stays up longer, scaled by a
							// GameSettings factor.
							notification03.visibleTime = visibleTime * GameSettings.notificationCommandPointsWithExtraTextVisibleFactor;
						}
						
						
					}
				}
				if(extraText)
				{
					// The caption is a second clone at the same position, sized and timed
					// separately from the number.
					Transform secondTexture = (Transform)Instantiate(notificationGUITexture.transform, position, notificationGUITexture.rotation);
					string extraTextPath = string.Empty;
					
					switch(commandPointsType)
					{
						case CommandPoints.CommandPointsType.Intelligence:
						case CommandPoints.CommandPointsType.Card:
						case CommandPoints.CommandPointsType.DropIntelligence:
							extraTextPath = "intel_found";
							break;
					
						case CommandPoints.CommandPointsType.WMD:
							extraTextPath = "wmd_disarmed";
							break;
					
						// Snowman is flagged for a caption but maps to no texture, so its clone is
						// destroyed below and only the number shows.
						case CommandPoints.CommandPointsType.Snowman:
							extraTextPath = string.Empty;
							break;
						
						default:
							aspectRatio = 0;
							extraTextPath = string.Empty;
							break;
					}
					
					if(extraTextPath != string.Empty)
					{
						secondTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/" + extraTextPath, typeof(Texture2D));
						aspectRatio = (float)secondTexture.guiTexture.texture.height/(float)secondTexture.guiTexture.texture.width;
						
						scaleY = Screen.height * 0.02f;
						secondTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
						newPosition = secondTexture.position;
						newPosition.z = GameSettings.zValueForNotificationCommandPoints;
						secondTexture.position = newPosition;
						secondTexture.gameObject.AddComponent<Notification>();
						Notification notification04 = secondTexture.GetComponent<Notification>();
						notification04.notificationPlacementType = notificationPlacementType;
						notification04.followPosition = position;
						// Example: on a 1000-pixel screen scaleY is 20, so yOffset is 80 and the
						// caption lasts 2.6 times visibleTime.
						notification04.yOffset = scaleY * 4;
						notification04.visibleTime = visibleTime * 2.6f;
					}
					else
					{
						Destroy(secondTexture.gameObject);
					}
				}
				break;
			
			
			
			case NotificationType.Grenade:
				// Pickup texts share 2.5% height, the plain-text z and the given follow position.
				notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/grenades", typeof(Texture2D));
				aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
					
				scaleY = Screen.height * 0.025f;	
				notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
				newPosition = notificationTexture.position;
				newPosition.z = GameSettings.zValueForNotificationText;
				notificationTexture.position = newPosition;
				notificationTexture.gameObject.AddComponent<Notification>();
				Notification notification05 = notificationTexture.GetComponent<Notification>();
				notification05.notificationPlacementType = notificationPlacementType;
				notification05.followPosition = position;
				notification05.visibleTime = visibleTime;
				break;
			
			case NotificationType.Bazooka:
				notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/rockets", typeof(Texture2D));
				aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
					
				scaleY = Screen.height * 0.025f;	
				notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
				newPosition = notificationTexture.position;
				newPosition.z = GameSettings.zValueForNotificationText;
				notificationTexture.position = newPosition;
				notificationTexture.gameObject.AddComponent<Notification>();
				Notification notification06 = notificationTexture.GetComponent<Notification>();
				notification06.notificationPlacementType = notificationPlacementType;
				notification06.followPosition = position;
				notification06.visibleTime = visibleTime;
				break;
			
			case NotificationType.AirStrike:
				// AirStrike reuses the same rockets texture as Bazooka.
				notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/rockets", typeof(Texture2D));
				aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
					
				scaleY = Screen.height * 0.025f;	
				notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
				newPosition = notificationTexture.position;
				newPosition.z = GameSettings.zValueForNotificationText;
				notificationTexture.position = newPosition;
				notificationTexture.gameObject.AddComponent<Notification>();
				Notification notification07 = notificationTexture.GetComponent<Notification>();
				notification07.notificationPlacementType = notificationPlacementType;
				notification07.followPosition = position;
				notification07.visibleTime = visibleTime;
				break;
			
			case NotificationType.Health:
				notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/health", typeof(Texture2D));
				aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
				
				scaleY = Screen.height * 0.025f;	
				notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
				newPosition = notificationTexture.position;
				newPosition.z = GameSettings.zValueForNotificationText;
				notificationTexture.position = newPosition;
				notificationTexture.gameObject.AddComponent<Notification>();
				Notification notification08 = notificationTexture.GetComponent<Notification>();
				notification08.notificationPlacementType = notificationPlacementType;
				notification08.followPosition = position;
				notification08.visibleTime = visibleTime;
				break;
			
			case NotificationType.LifeTime:
				// Loads from the numbers folder rather than the language folder; example: timeLeft
				// 3 loads Notifications/numbers/3_die.
				notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/numbers/" + timeLeft + "_die", typeof(Texture2D));
				aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
					
				scaleY = Screen.height * 0.025f;	
				notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
				newPosition = notificationTexture.position;
				newPosition.z = GameSettings.zValueForNotificationLifeTime;
				notificationTexture.position = newPosition;
				notificationTexture.gameObject.AddComponent<Notification>();
				Notification notification09 = notificationTexture.GetComponent<Notification>();
				notification09.notificationPlacementType = notificationPlacementType;
				notification09.followPosition = position;
				notification09.visibleTime = visibleTime;
				break;
			
			case NotificationType.DogTags:
				notificationTexture.guiTexture.texture = (Texture2D)Resources.Load("Notifications/" + GameSettings.language + "/dog_tag_collected", typeof(Texture2D));
				aspectRatio = (float)notificationTexture.guiTexture.texture.height/(float)notificationTexture.guiTexture.texture.width;
				
				// Dog tags use 3% of screen height, a little larger than other pickup texts.
				scaleY = Screen.height * 0.03f;	
				notificationTexture.guiTexture.pixelInset = CountPixelInset(scaleY, aspectRatio);
				newPosition = notificationTexture.position;
				newPosition.z = GameSettings.zValueForNotificationText;
				notificationTexture.position = newPosition;
				notificationTexture.gameObject.AddComponent<Notification>();
				Notification notification10 = notificationTexture.GetComponent<Notification>();
				notification10.notificationPlacementType = notificationPlacementType;
				notification10.followPosition = position;
				notification10.visibleTime = visibleTime;
				break;
		}
	}
	
	/// <summary>
	/// Returns a rect centred on the object's position, with width = height / aspectRatio. Example:
	/// a 400x100 texture has ratio 0.25, so at height 27 the width is 108 and the rect is (-54,
	/// -13.5, 108, 27).
	/// </summary>
	Rect CountPixelInset(float height, float aspectRatio)
	{
		float width = height / aspectRatio;
		return new Rect(-width*0.5f, -height*0.5f, width, height);	
	}
}
