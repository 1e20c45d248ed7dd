/*
 * Keeps progress counters and a three-state status (locked, queued, done) for twenty regular and
 * five zombie-mode achievements, and unlocks each one when its counter passes a fixed threshold.
 * Game code calls the event methods at the end of the class. Each one adds to a single counter,
 * gated by MenuProperties.nextMissionIsZombie, and calls SubmitAchievement once its threshold is
 * crossed. SubmitAchievement moves a locked entry to INQUEUE, so later calls for it do nothing,
 * and on the stand-alone PC release it shows a popup with the localized description.
 * GetData/SetData and their zombie twins flatten the counters and states into int arrays and
 * restore them, and ResetData zeroes everything. Platform string ids are built by Init or lazily
 * on first lookup.
 */
using UnityEngine;

/// <summary>
/// AchievementAgent
/// connects achievements with Game, developer can check achievements
/// from this class.
/// </summary>
public static class AchievementAgent
{
	
	//variables and enumerations
	private static string[] achievementStringID;
    private static string[] zombieAchievementStringID;
    /// <summary>
    /// Prefix of the description text keys. A 1-based achievement number is appended, so GRENADIER
    /// (enum value 3) looks up ACHIEVEMENT_DESCRIPTION_4.
    /// </summary>
    private static string achievementDecription = "ACHIEVEMENT_DESCRIPTION_";
    private static string zombieAchievementDecription = "ZOMBIE_ACHIEVEMENT_DESCRIPTION_";

    /// <summary>
    /// The int values 0, 1 and 2 of these states are what GetData writes and SetData casts back, so
    /// reordering them changes what saved numbers mean.
    /// </summary>
    private enum AchievementSituation {
		LOCKED,
		INQUEUE,
		DONE
	};
	
	/// <summary>
	/// Declaration order is the index into achievementQueue, achievementStringID and the
	/// description keys, so adding or reordering members shifts saved states, ids and texts.
	/// </summary>
	public enum AchievementType {
		DEATH_FROM_ABOVE,
		DECKED_OUT,
		DIVERSE_TACTICS,
		GRENADIER,
		SPOTTER,
		ROCKETMAN, 
		ARE_YOU_TRYING,
		MOBA_MASTER,
		BOOT_CAMP,
		TANK_HUNTER,
		MEDAL_OF_HONOR,
		WATCH_YOUR_STEP,
		WAR_BONDS,
		TAG_COLLECTOR,
		AIR_SUPPORT,
		MOW_EM_DOWN,
		SPEC_OPS,
		INTO_THE_FREY,
		OVER_THE_HILL,
		COMING_HOME
	};

    /// <summary>
    /// As with AchievementType, the order here indexes zombieAchievementQueue,
    /// zombieAchievementStringID and the zombie description keys.
    /// </summary>
    public enum ZombieAchievementType
    {
        GATE_CRASHER,
        CHICKEN_KILLER,
        STRENGTH_IN_NUMBERS,
        BF_TRIAGE,
        LAZARUS
    }

	/// <summary>
	/// One status per achievement, indexed by enum value. All entries start LOCKED because it is
	/// the zero value.
	/// </summary>
	private static AchievementSituation[] achievementQueue = 
		new AchievementSituation[System.Enum.GetValues(typeof(AchievementType)).Length];

    private static AchievementSituation[] zombieAchievementQueue =
        new AchievementSituation[System.Enum.GetValues(typeof(ZombieAchievementType)).Length];
	
	/// <summary>
	/// Set once by Init so the string id setup is not repeated.
	/// </summary>
	private static bool isInited = false; //are achievements initilized
	
	// Some counters to count all achievements
	private static int granadeKills = 0;
	private static int bazookaKills = 0;
	private static int airstrikeKills = 0;
	private static int towersDestroyed = 0;
	private static int tanksDestroyed = 0;
	private static int enemiesKilled = 0;
	private static int troopersLostToMines = 0;
	private static int airSupportsOrdered = 0;
	private static int machineGunnerKillCount = 0;
	private static int deltaForceKillCount = 0;
	private static int collectedDogTags = 0;
	/// <summary>
	/// 11 counters plus one slot per AchievementType gives 31. GetData and SetData add the enum
	/// count again, so their arrays are 31 + 20 = 51 long.
	/// </summary>
	private static int numberOfArrayElements = 11 + System.Enum.GetValues(typeof(AchievementAgent.AchievementType)).Length; // save this count to iterate rest of the counters

    // Zombie only counters
    private static int zombieChickenKills = 0;
    private static int zombieMedicrates = 0;
    private static int zombieRevives = 0;
    /// <summary>
    /// 3 counters + 5 achievements = 8. The zombie arrays are therefore 8 + 5 = 13 long.
    /// </summary>
    private static int numberOfZombieArrayElements = 3 + System.Enum.GetValues(typeof(AchievementAgent.ZombieAchievementType)).Length;
	
	// counters to get knowleage about fast kills
	private static float airstrikeKillTimerShort = -1;
	/// <summary>
	/// Airstrike kills counted inside the window that opened at airstrikeKillTimerShort. The
	/// starting timer of -1 makes the first kill always open a new window.
	/// </summary>
	private static int airstrikeKillCountShort = 0;

    // Jos te vedätte ulos Steam-kaupasta, niin laittakaa tämä trueksi, niin ei estä saavutusten tekemistä.
    private static bool canPostAchievements = true;

    /// <summary>
	/// Gets the data.
	/// </summary>
	/// <returns>
	/// The data.
	/// </returns>
	public static int[] GetData() {
		// Layout: indices 0–10 hold the counters, 11–30 hold the achievement states as ints, and
		// 31–50 stay 0.
		int[] retVal = new int[numberOfArrayElements + System.Enum.GetValues(typeof(AchievementType)).Length];
		retVal[0] = granadeKills;
		retVal[1] = bazookaKills;
		retVal[2] = airstrikeKills;
		retVal[3] = towersDestroyed;
		retVal[4] = tanksDestroyed;
		retVal[5] = enemiesKilled;
		retVal[6] = troopersLostToMines;
		retVal[7] = airSupportsOrdered;
        retVal[8] = machineGunnerKillCount ;
        retVal[9] = deltaForceKillCount ;
		retVal[10] = collectedDogTags;
		for (int i = 0; i < System.Enum.GetValues(typeof(AchievementType)).Length; i++) {
			retVal[i + 11] = (int)achievementQueue[i];
		}
		return retVal;
	}
	
	public static void SetData(int[] newData) {
		// The length must be exactly 51, matching GetData. Any other length is logged and ignored,
		// and the current counters and states are left untouched.
		if(newData.Length !=  numberOfArrayElements + System.Enum.GetValues(typeof(AchievementType)).Length) {
            Debug.LogError("We got wrong amount of data from SaveSystem");
            return;
        }
        granadeKills = newData[0];
        bazookaKills = newData[1];
        airstrikeKills = newData[2];
        towersDestroyed = newData[3];
        tanksDestroyed = newData[4];
        enemiesKilled = newData[5];
        troopersLostToMines = newData[6];
        airSupportsOrdered = newData[7];
		machineGunnerKillCount = newData[8];
		deltaForceKillCount = newData[9];
        collectedDogTags = newData[10];
        for (int i = 0; i < System.Enum.GetValues(typeof(AchievementType)).Length; i++) {
            // Each int is cast straight back to a state: 0 LOCKED, 1 INQUEUE, 2 DONE.
            achievementQueue[i] = (AchievementSituation)newData[i + 11];
        }
    }
	
	public static int[] GetZombieData() {
		// 13 slots: 0–2 hold the counters, 3–7 hold the zombie states, and 8–12 stay 0.
		int[] retVal = new int[numberOfZombieArrayElements + System.Enum.GetValues(typeof(ZombieAchievementType)).Length]; 
		retVal[0] = zombieChickenKills;
		retVal[1] = zombieMedicrates;
		retVal[2] = zombieRevives;
		for (int i = 0; i < System.Enum.GetValues(typeof(ZombieAchievementType)).Length; i++) {
			retVal[i + 3] = (int)zombieAchievementQueue[i];
		}
		return retVal;
	}
	
	
	
		public static void SetZombieData(int[] newData) {
		// The length must be exactly 13, matching GetZombieData, or nothing is loaded.
		if(newData.Length !=  numberOfZombieArrayElements + System.Enum.GetValues(typeof(ZombieAchievementType)).Length) {
            Debug.LogError("We got wrong amount of zombiedata from SaveSystem");
            return;
        }
        zombieChickenKills = newData[0];
        zombieMedicrates = newData[1];
        zombieRevives = newData[2];
		
        for (int i = 0; i < System.Enum.GetValues(typeof(ZombieAchievementType)).Length; i++) {
            zombieAchievementQueue[i] = (AchievementSituation)newData[i + 3];
        }
    }
	
	/// <summary>
	/// Puts every counter back to 0 and every regular and zombie status back to LOCKED. The
	/// airstrike window fields and the id arrays keep their current values.
	/// </summary>
	public static void ResetData() {
		granadeKills = 0;
		bazookaKills = 0;
		airstrikeKills = 0;
		towersDestroyed = 0;
		tanksDestroyed = 0;
		enemiesKilled = 0;
		troopersLostToMines = 0;
		airSupportsOrdered = 0;
		machineGunnerKillCount = 0;
		deltaForceKillCount = 0;
		collectedDogTags = 0;
		for (int i = 0; i < System.Enum.GetValues(typeof(AchievementType)).Length; i++) {
			achievementQueue[i] = AchievementSituation.LOCKED;
		}
		
		zombieChickenKills = 0;
		zombieMedicrates = 0;
		zombieRevives = 0;
		
		 for (int i = 0; i < System.Enum.GetValues(typeof(ZombieAchievementType)).Length; i++) {
            zombieAchievementQueue[i] = AchievementSituation.LOCKED;
        }
		
	}
	
	/// <summary>
	/// Ids are filled only for the STEAM_WIN release. On any other release type both arrays exist
	/// but hold nulls. Zombie ids continue the numbering after the twenty regular ones.
	/// </summary>
	private static void InitAchievementStringID() {
		achievementStringID = new string[20];
        if (ReleaseType.getReleaseType() == ReleaseType.RELEASE_TYPE.STEAM_WIN)
        {
            achievementStringID[0] = "ACHIEVEMENT_01";
            achievementStringID[1] = "ACHIEVEMENT_02";
            achievementStringID[2] = "ACHIEVEMENT_03";
            achievementStringID[3] = "ACHIEVEMENT_04";
            achievementStringID[4] = "ACHIEVEMENT_05";
            achievementStringID[5] = "ACHIEVEMENT_06";
            achievementStringID[6] = "ACHIEVEMENT_07";
            achievementStringID[7] = "ACHIEVEMENT_08";
            achievementStringID[8] = "ACHIEVEMENT_09";
            achievementStringID[9] = "ACHIEVEMENT_10";
            achievementStringID[10] = "ACHIEVEMENT_11";
            achievementStringID[11] = "ACHIEVEMENT_12";
            achievementStringID[12] = "ACHIEVEMENT_13";
            achievementStringID[13] = "ACHIEVEMENT_14";
            achievementStringID[14] = "ACHIEVEMENT_15";
            achievementStringID[15] = "ACHIEVEMENT_16";
            achievementStringID[16] = "ACHIEVEMENT_17";
            achievementStringID[17] = "ACHIEVEMENT_18";
            achievementStringID[18] = "ACHIEVEMENT_19";
            achievementStringID[19] = "ACHIEVEMENT_20";
        }

        zombieAchievementStringID = new string[5];
        if (ReleaseType.getReleaseType() == ReleaseType.RELEASE_TYPE.STEAM_WIN)
        {
            zombieAchievementStringID[0] = "ACHIEVEMENT_21";
            zombieAchievementStringID[1] = "ACHIEVEMENT_22";
            zombieAchievementStringID[2] = "ACHIEVEMENT_23";
            zombieAchievementStringID[3] = "ACHIEVEMENT_24";
            zombieAchievementStringID[4] = "ACHIEVEMENT_25";
        }
    }

    /// <summary>
    /// Builds the id arrays on first use if Init has not run. The enum value indexes the array
    /// directly, so outside STEAM_WIN the result is null.
    /// </summary>
    private static string GetAchievementRelatedStringID(AchievementType achievement) {
		int type = (int)achievement;
		if(achievementStringID == null) {
			InitAchievementStringID();
		}
		return achievementStringID[type];
	}

    private static string GetZombieAchievementRelatedStringID(ZombieAchievementType achievement) {
        int type = (int)achievement;
        if (zombieAchievementStringID == null) {
            InitAchievementStringID();
        }
        return zombieAchievementStringID[type];
    }

    /// <summary>
    /// Adds one because the text keys are 1-based: DEATH_FROM_ABOVE (0) reads
    /// ACHIEVEMENT_DESCRIPTION_1.
    /// </summary>
    private static string GetAchievementRelatedDecriptionString(AchievementType achievement) {
		int type = (int)achievement;
		type ++;
		return TextManager.GetText (achievementDecription + type);
	}

    private static string GetAchievementRelatedDecriptionString(ZombieAchievementType achievement) {
        int type = (int)achievement;
        type++;
        return TextManager.GetText (zombieAchievementDecription + type);
    }

    /// <summary>
    /// Index-based public twin. pos is the enum index, so pos 19 (COMING_HOME) reads
    /// ACHIEVEMENT_DESCRIPTION_20.
    /// </summary>
    public static string GetAchievementRelatedDecriptionString(int pos)
    {
		int i = pos;
		i++;
		return TextManager.GetText (achievementDecription + i);
	}

    /// <summary>
    /// Same 1-based shift: pos 0 (GATE_CRASHER) reads ZOMBIE_ACHIEVEMENT_DESCRIPTION_1.
    /// </summary>
    public static string GetZombieAchievementRelatedDecriptionString(int pos)
    {
        int i = pos;
        i++;
        return TextManager.GetText (zombieAchievementDecription + i);
    }

    /// <summary>
    /// True only for LOCKED, so a queued or done achievement both count as unlocked. pos must be a
    /// valid AchievementType index, 0–19.
    /// </summary>
    public static bool IsAchievementLocked(int pos) {
        if(achievementQueue[pos] == AchievementSituation.LOCKED) {
            return true;
        }

		return false;
	}

    /// <summary>
    /// pos must be 0–4. INQUEUE and DONE both return false.
    /// </summary>
    public static bool IsZombieAchievementLocked(int pos)
    {
        if (zombieAchievementQueue[pos] == AchievementSituation.LOCKED)
        {
            return true;
        }

        return false;
    }
    
	/// <summary>
	/// Init the achievement text strings. Has to be invoked before any other fuction.
	/// </summary>
    public static void Init () {
		// Repeated calls return here, so the id arrays are built only once through this path.
		if(isInited) {
			return;
		}
		isInited = true;
		InitAchievementStringID();

	}
	
    /// <summary>
    /// Marks DONE every regular or zombie entry whose platform id equals identifier. Both id arrays
    /// must already exist, so Init or a lookup has to have run first.
    /// </summary>
    private static void reportAchievementFinished(string identifier) {
        Debug.Log("reportAchievementFinished: " + identifier);
        for (int i = 0; i < System.Enum.GetValues(typeof(AchievementType)).Length; i++) {
            if(achievementStringID[i] == identifier) {
                achievementQueue[i] = AchievementSituation.DONE;
            }
        }

        for (int i = 0; i < System.Enum.GetValues(typeof(ZombieAchievementType)).Length; i++) {
            if (zombieAchievementStringID[i] == identifier) {
                zombieAchievementQueue[i] = AchievementSituation.DONE;
            }
        }
    }
	/// <summary>
	/// Handles the achievements which are waiting to translate into steamworks
	/// </summary>
    private static void HandleAchievementsInQueue () {
		for (int i = 0; i < System.Enum.GetValues(typeof(AchievementType)).Length; i++) {
			if(achievementQueue[i] == AchievementSituation.INQUEUE) {}
		}

        for (int i = 0; i < System.Enum.GetValues(typeof(ZombieAchievementType)).Length; i++) {
            if (zombieAchievementQueue[i] == AchievementSituation.INQUEUE) {}
        }
    }

	/// <summary>
	/// Marks the achievement to be translated to steamworks
	/// </summary>
	/// <param name='achievement'>
	/// Achievement.
	/// </param>
	private static void AddAchievementToQueue(AchievementType achievement){
		int i = (int)achievement;
		achievementQueue[i] = AchievementSituation.INQUEUE;
	}

    private static void AddAchievementToQueue(ZombieAchievementType achievement) {
        int i = (int)achievement;
        zombieAchievementQueue[i] = AchievementSituation.INQUEUE;
    }
	
	/// <summary>
	/// Any state past LOCKED counts as submitted. An achievement is therefore submitted at most
	/// once, until ResetData or SetData sets it back to LOCKED.
	/// </summary>
	private static bool IsAlreadySubmitted (AchievementType achievement) {
		int i = (int)achievement;
		if (achievementQueue[i] == AchievementSituation.LOCKED) {
			return false;
		}
		else
		{
			return true;
		}
	}

    private static bool IsAlreadySubmitted(ZombieAchievementType achievement) {
        int i = (int)achievement;
        if (zombieAchievementQueue[i] == AchievementSituation.LOCKED) {
            return false;
        } else {
            return true;
        }
    }
	
	/// <summary>
	/// Order matters here. The status becomes INQUEUE before the canPostAchievements check, so the
	/// unlock is recorded even when posting is off, and this method will not run for it again.
	/// </summary>
	public static void SubmitAchievement(AchievementType achievement) {
		if (!isInited) {
			Init();			
		}
        if(IsAlreadySubmitted(achievement)) {
            return;
        }
        AddAchievementToQueue(achievement);
        if(!canPostAchievements) {
            return;
        }
        string id = GetAchievementRelatedStringID (achievement);
        // Only the stand-alone PC release shows the popup, loaded from Resources at
        // Notifications/PopupAchievement and given the localized description. Other releases only
        // record the state.
        if (ReleaseType.getReleaseType () == ReleaseType.RELEASE_TYPE.STAND_ALONE_PC)
        {
            GameObject Notification = (GameObject)GameObject.Instantiate(Resources.Load("Notifications/PopupAchievement", typeof(GameObject)), Vector3.zero, Quaternion.identity);
            Notification.GetComponent<PopupAchievement>().SetText(GetAchievementRelatedDecriptionString(achievement));
        }
	}

    public static void SubmitAchievement(ZombieAchievementType achievement) {
        if (!isInited) {
            Init();
        }
        if (IsAlreadySubmitted(achievement)) {
            return;
        }
        AddAchievementToQueue(achievement);
        if (!canPostAchievements) {
            return;
        }
        string id = GetZombieAchievementRelatedStringID(achievement);
        if (ReleaseType.getReleaseType() == ReleaseType.RELEASE_TYPE.STAND_ALONE_PC)
        {
            GameObject Notification = (GameObject)GameObject.Instantiate(Resources.Load("Notifications/PopupAchievement", typeof(GameObject)), Vector3.zero, Quaternion.identity);
            // achievement is a ZombieAchievementType, so this call binds to the private zombie
            // overload and reads ZOMBIE_ACHIEVEMENT_DESCRIPTION_n.
            Notification.GetComponent<PopupAchievement>().SetText(GetAchievementRelatedDecriptionString(achievement));
        }
    }
	
	/// <summary>
	/// Shows the achievements. For now only makes sure that the achievements
	/// are initialized.
	/// </summary>
    public static void ShowAchievements () {
		if(!isInited) {
			Init();
		}
    }
	
	// now the "callbacks". You can preform the notification or message to user in there
	// or just to save a new achievement to some list, whatever.
	
	public static void GrenadeKill(){
		// Regular-mode counters ignore events while MenuProperties.nextMissionIsZombie is set. The
		// zombie counters below do the reverse.
		if(MenuProperties.nextMissionIsZombie) return;
		granadeKills ++;
		// The > 49 check unlocks on the 50th grenade kill. Later kills keep counting and call
		// SubmitAchievement again, which returns early.
		if(granadeKills > 49) {
			SubmitAchievement(AchievementType.GRENADIER);
		}
	}
	
	public static void BazookaKill(){
		if(MenuProperties.nextMissionIsZombie) return;
		bazookaKills ++;
		if(bazookaKills > 49) {
			SubmitAchievement(AchievementType.ROCKETMAN);
		}
	}
	
	public static void AirstrikeKill(){
		if(MenuProperties.nextMissionIsZombie) return;
		airstrikeKills ++;
		// The window is anchored to the kill that opened it, not sliding. Example: kills at 10.0,
		// 10.5 and 11.2 s give counts 1, 2 and 3, which unlocks DEATH_FROM_ABOVE. A kill at 11.6 s
		// is past 10.0 + 1.5, so it opens a new window at count 1.
		if(airstrikeKillTimerShort + 1.5f < Time.time){
			airstrikeKillTimerShort = Time.time;
			airstrikeKillCountShort = 1;
		} else {
			airstrikeKillCountShort ++;
			// Three or more airstrike kills inside one window are needed.
			if(airstrikeKillCountShort > 2) {
				SubmitAchievement(AchievementType.DEATH_FROM_ABOVE);
			}
		}
		
		if(airstrikeKills > 49) {
			SubmitAchievement(AchievementType.SPOTTER);
		}
	}
	
	public static void TowerDestroyed(){
		if(MenuProperties.nextMissionIsZombie) return;
		towersDestroyed ++;
		// The 10th tower unlocks MOBA_MASTER.
		if(towersDestroyed > 9) {
			SubmitAchievement(AchievementType.MOBA_MASTER);
		}
	}
	
	public static void TankDestroyed(){
		if(MenuProperties.nextMissionIsZombie) return;
		tanksDestroyed ++;
		if(tanksDestroyed > 9) {
			SubmitAchievement(AchievementType.TANK_HUNTER);
		}
	}
	
	public static void EnemyKilled(){
		if(MenuProperties.nextMissionIsZombie) return;
		enemiesKilled ++;
		// The 100th enemy kill unlocks MEDAL_OF_HONOR.
		if(enemiesKilled > 99) {
			SubmitAchievement(AchievementType.MEDAL_OF_HONOR);
		}
	}
	
	public static void TrooperLostToMine(){
		if(MenuProperties.nextMissionIsZombie) return;
		troopersLostToMines ++;
		// The fifth trooper lost to a mine unlocks WATCH_YOUR_STEP.
		if(troopersLostToMines > 4) {
			SubmitAchievement(AchievementType.WATCH_YOUR_STEP);
		}
	}
	
	public static void AirSupportOrdered(){
		if(MenuProperties.nextMissionIsZombie) return;
		airSupportsOrdered ++;
		if(airSupportsOrdered > 9) {
			SubmitAchievement(AchievementType.AIR_SUPPORT);
		}
	}
	
	public static void MachineGunnerKill(){
		if(MenuProperties.nextMissionIsZombie) return;
        machineGunnerKillCount ++;
		if(machineGunnerKillCount > 49) {
			SubmitAchievement(AchievementType.MOW_EM_DOWN);
		}
	}
	
	public static void DeltaForceKill(){
		if(MenuProperties.nextMissionIsZombie) return;
        deltaForceKillCount++;
		if(deltaForceKillCount > 49) {
			SubmitAchievement(AchievementType.SPEC_OPS);
		}
	}
	
	public static void DogTagsGot(int amount){
		if(MenuProperties.nextMissionIsZombie) return;
		// amount is added as given, so the total can jump past the threshold in one call. For
		// example, 10 + 15 reaches 25 and unlocks TAG_COLLECTOR.
		collectedDogTags += amount;
		if(collectedDogTags > 24) {
			SubmitAchievement(AchievementType.TAG_COLLECTOR);
		}
	}
	
	public static void ZombieChickenKill(){
		// Zombie counters only count while the next mission is a zombie mission.
		if(!MenuProperties.nextMissionIsZombie) return;
		zombieChickenKills ++;
		// The 100th chicken kill unlocks CHICKEN_KILLER.
		if(zombieChickenKills > 99) {
			SubmitAchievement(ZombieAchievementType.CHICKEN_KILLER);
		}
	}
	
	public static void ZombieMedicrate(){
		if(!MenuProperties.nextMissionIsZombie) return;
		zombieMedicrates ++;
		if(zombieMedicrates > 49) {
			SubmitAchievement(ZombieAchievementType.BF_TRIAGE);
		}
	}
	
	public static void ZombieLazarus(){
		if(!MenuProperties.nextMissionIsZombie) return;
		zombieRevives ++;
		// The 10th revive unlocks LAZARUS.
		if(zombieRevives > 9) {
			SubmitAchievement(ZombieAchievementType.LAZARUS);
		}
	}
}
