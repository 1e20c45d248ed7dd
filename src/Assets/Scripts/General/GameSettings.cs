/*
 * Holds game-wide tuning values as public static fields: input names, difficulty factors, command
 * point and XP rewards, notification timings, training presets and GUI depth values, plus a few
 * lookup methods. Field initializers run once, top to bottom, when the class is first touched.
 * Fields derived from others, such as the armor upgrades and the screen-relative corner factors,
 * therefore take the values present at that moment. GetCommandPointsValue, GetXPValue and
 * GetZombiePointsValue map an enum from another class to one of these fields, and the first two
 * double it when a purchase flag reports the matching item bought. SetTrainingValues copies a
 * training preset into the current training fields.
 */
using UnityEngine;

//Changing these values is safe cause they are set before any gameobjects are created
public static class GameSettings {
	/// <summary>
	/// Set by MyDeviceOrientation.InitCursor and cleared by DeinitCursor, so the hardware cursor
	/// files are registered only once until the next reset.
	/// </summary>
	public static bool isCursorsInitialized = false;
	public static string terrainName = "Terrain";
	
	public enum GameMode {
		Mission,
		SingleTesting
	}

	public enum EnemyTypes {
		Charge,
		Stand,
		Suicide,
		Sniper,
		Elite,
		Grenadier,
		Tank,
		Technical,
	}

	public static string shootButtonName = "Fire1";
	public static string specialWeaponButtonName = "Fire2";
	public static string specialWeaponSelectionScrollButtonName = "SpecialWeaponSelectionScroll";
	public static string specialWeaponGrenadeSelectionButtonName = "GrenadeSelection";
	public static string specialWeaponBazookaSelectionButtonName = "BazookaSelection";
	public static string specialWeaponAirStrikeSelectionButtonName = "AirStrikeSelection";

	public static string mapHotkey = "Open Map";
	public static string supportHotkey = "Support Menu";
	public static string zoomInHotkey = "Zoom In";
	public static string zoomOutHotkey = "Zoom Out";
	public static string pauseHotkey = "Pause";

	public static bool emitBlood = true;

	public static bool useHardwareCursor = true;
	public static bool isCursorQuestionAsked = false;
	public static int layoutNumber = 1;

	public static float masterVolume = 1;

	public static float particleDefaultDestroyTime = 30;

	public static float shootingEffectLightTime = 0.05f;

	public static float characterGroundDistanceY = 0.15f;

	public static float enemyBulletHitForce = 6;

	public static int enemyMaxShootCountEasy = -1;
	public static int enemyMaxShootCountHard = 1;
	/// <summary>
	/// Easy and hard scale enemy bullet speed on opposite sides of 1, 0.9 against 1.1.
	/// </summary>
	public static float enemyShootingBulletSpeedFactorEasy = 0.9f;
	public static float enemyShootingBulletSpeedFactorHard = 1.1f;
	public static float enemyShootingRoundCooldownFactorHard = 0.4f;
	public static float enemyShootingDestroyBulletFactorHard = 1.25f;
	public static float enemyMaxShootingDistanceFactorHard = 1.25f;
	public static float enemyAstarSpeedFactorHard = 1.5f;

	public static float bulletBuildingHitForceFactor = 0.5f;
	public static float bulletVehicleHitForceFactor = 0.5f;

	public static float destroyTimeAfterDeathWaitMedi = 8;

	public static int faceIdMax = 31;
	public static int faceIdCurrent = 1;

	public static float bloodDecalTimeFromDestroyCharacterTime = 0.12f;

	public static float deathBlinkDurationTimeSoldierFactor = 0.75f;
	public static float deathBlinkDurationTimeWoundedFactor = 0.65f;
	public static float deathBlinkDurationFactor = 0.45f;

	public static float woundedDeadTime = 10;
	public static float woundedStopAudioAndEffectTimeFactor = 0.5f;
	public static float woundedEnableColliderTime = 1.3f;

	public static float clickHitAccuracy = 10000f;

	public static bool isJoystick = true;
	
	/// <summary>
	/// Computed from Screen.width once, at class initialization, and not updated by a later
	/// resolution change; on a 1280-wide screen 70f/1280 is about 0.0547 of the width.
	/// </summary>
	public static float cornerButtonWidthFactor = 70f/Screen.width; //cause androids showing info boxes onTouchDown
	/// <summary>
	/// Same one-time computation for height; on a 720-high screen 71f/720 is about 0.0986.
	/// </summary>
	public static float cornerButtonHeightFactor = 71f/Screen.height;

	public static float cameraShakeTime = 0.75f;
	public static float cameraShakeX = 2;
	public static float cameraShakeY = 2;
	public static float cameraShakeZ = 0;

	/// <summary>
	/// Negative entries are penalties and positive ones rewards; GetCommandPointsValue doubles only
	/// values that are zero or more.
	/// </summary>
	public static int civilianCommandPoints = -250;
	public static int soldierCommandPoints = -300; // if changed also change in .CommandPoints.cs refundCommandPoints_HardcodedStuff value of 25000
	public static int civilianBuildingsCommandPoints = -500;
	public static int animalCommandPoints = -50;
	public static int hostageCommandPoints = -500;
	public static int enemyRookieCommandPoints = 250;
	public static int enemyCommandPoints = 500;
	public static int specialEnemyCommandPoints = 750;
	public static int enemyGeneralCommandPoints = 1000;
	public static int enemySuiciedCommandPoints = 750;
	public static int enemySniperCommandPoints = 1000;
	public static int enemyJuggernautCommandPoints = 1500;
	public static int enemyLightVehicleCommandPoints = 1500;
	public static int enemyHeavyVehicleCommandPoints = 2000;
	public static int enemyBarrackCommandPoints = 1000;
	public static int enemyTowerCommandPoints = 1200;
	public static int enemyBunkerCommandPoints = 2000;
	public static int enemyRadioTowerCommandPoints = 750;
	public static int enemyMissilesCommandPoints = 1200;
	public static int intelligenceCommandPoints = 2500;
	public static int smallDogTagsIntelligenceCommandPoints = 250;
	public static int levelEndCommandPoints = 8000;
	public static int cardCommandPoints = 500;
	public static int wmdCommandPoints = 5000;
	public static int snowmanCommandPoints = 5000;
	public static int dropIntelligenceCommandPoints = 500;
	public static int bootCampCommandPoints = 25000;
	public static int difficultyBonusEasyCommandPoints = 1000;
	public static int difficultyBonusMediumCommandPoints = 2000;
	public static int difficultyBonusHardCommandPoints = 3000;
 	/// <summary>
 	/// Read through GetZombiePointsValue, which applies no purchase multiplier.
 	/// </summary>
 	public static int zombiePointsChicken = 250;
 	public static int zombiePointsNormal = 500;
 	public static int zombiePointsVomit = 2500;
 	public static int zombiePointsExplosive = 2500;
 	public static int zombiePointsGiant = 7500;

	/// <summary>
	/// Returned through GetXPValue, which doubles every entry when the xp2 item is bought.
	/// </summary>
	public static int enemyRookieXP = 50;
	public static int enemyXP = 100;
	public static int specialEnemyXP = 150;
	public static int enemyGeneralXP = 200;
	public static int enemySuicideXP = 150;
	public static int enemySniperXP = 200;
	public static int enemyJuggernautXP = 250;
	public static int barrackXP = 250;
	public static int towerXP = 350;
	public static int bunkerXP = 500;
	public static int radioTowerXP = 500;
	public static int missilesXP = 500;
	public static int enemyLightVehicleXP = 300;
	public static int enemyHeavyVehicleXP = 500;
	public static int levelEndXP = 2000;
	
	public static float notificationMissionStartVisibleTime = 6;
	public static float notificationMissionFailOrSuccessTime = 1;
	public static float notificationGoToExtractionTime = 2;
	public static float notificationJournalistsKilledTime = 3;
	public static float notificationHostagesKilledTime = 3;
	public static float notificationObjectiveMetTime = 2.5f;
	public static float notificationCommandPointsVisibleTime = 0.55f;
	public static float notificationCollectableVisibleTime = 1;
	public static float notificationCommandPointsWithExtraTextVisibleFactor = 1.80f;
	public static float notificationLifeTimeVisibleTime = 0.6f;
	public static float notificationSlideLeftToRightDelayTime = 0.8f;

	public static float hpFromDrops = 0.5f;
	public static float hpFromMedic = 0.2f;
	public static float hpFromPack = 1;

	public static float waitTimeForSoldierSpawnToLevel = 7;

	public static Color blinkColor = new Color(2,0.4f,0.4f,0.3f);

	public static string language = "en";
	
	public static float hitBlinkRimPowerCharacter = 0.8f;
	public static float hitBlinkRimPowerBuilding = 2.5f;

	//Weapon upgrades.
	public static float upgradeMagazine = -0.25f;
	public static float upgradeScope = 0.25f;
	public static float upgradeHeavyBarrel = 0.25f;
	/// <summary>
	/// Static initializers run in textual order, so enemyBulletHitForce is already 6 here, giving 6
	/// for light armor and 12 for heavy armor; changing enemyBulletHitForce at run time does not
	/// update these copies.
	/// </summary>
	public static float upgradeLightArmor = enemyBulletHitForce; //if this value is changed also change enemyBulletHitForceValueForStarsRelatedHPToSoldier
	public static float upgradeHeavyArmor = enemyBulletHitForce*2;
	
	//Training
	public struct TrainingUpgradeValues {
    	public float hitPoints;
    	public float shootingHitDamage;
    	public float shootingRange;
    	public float rateOfFire;
    	public float itemDropRate;
    	
    	/// <summary>
    	/// Arguments are positional in the order hit points, hit damage, range, rate of fire, item
    	/// drop rate, so swapping two of them in a preset below changes that preset without any
    	/// error.
    	/// </summary>
    	public TrainingUpgradeValues(float hitPoints, float shootingHitDamage, float shootingRange, float rateOfFire, float itemDropRate) {
    		this.hitPoints = hitPoints;
    		this.shootingHitDamage = shootingHitDamage;
    		this.shootingRange = shootingRange;
    		this.rateOfFire = rateOfFire;
    		this.itemDropRate = itemDropRate;
    	}
    }

    /// <summary>
    /// The presets grow from the all-zero default up to Delta Force, which gives 0.2 to hit points,
    /// damage and range, -0.2 to rate of fire and -0.15 to item drop rate; a preset takes effect
    /// only when passed to SetTrainingValues.
    /// </summary>
    public static TrainingUpgradeValues trainingDefaultValues = new TrainingUpgradeValues(0, 0, 0, 0, 0);
    public static TrainingUpgradeValues trainingBootCampValues = new TrainingUpgradeValues(0.05f, 0, 0, -0.05f, 0);
	public static TrainingUpgradeValues trainingInfantryValues = new TrainingUpgradeValues(0.05f, 0, 0.05f, -0.05f, -0.05f);
	public static TrainingUpgradeValues trainingMarineValues = new TrainingUpgradeValues(0.1f, 0.05f, 0.05f, -0.05f, -0.05f);
	public static TrainingUpgradeValues trainingAirborneValues = new TrainingUpgradeValues(0.1f, 0.05f, 0.1f, -0.1f, -0.05f);
	public static TrainingUpgradeValues trainingRangerValues = new TrainingUpgradeValues(0.1f, 0.1f, 0.1f, -0.1f, -0.1f);
	public static TrainingUpgradeValues trainingSpecOpsValues = new TrainingUpgradeValues(0.15f, 0.1f, 0.1f, -0.15f, -0.15f);
	public static TrainingUpgradeValues trainingDeltaForceValues = new TrainingUpgradeValues(0.2f, 0.2f, 0.2f, -0.2f, -0.15f);

	//must be equal to enemyBulletHitForce var
	public static float enemyBulletHitForceValueForStarsRelatedHPToSoldier = enemyBulletHitForce;

	//Game difficulty
	public static float trainingHitPoints = 0;
	/// <summary>
	/// These training fields start at zero, the same as trainingDefaultValues, until
	/// SetTrainingValues overwrites all five together.
	/// </summary>
	public static float trainingShootingHitDamage = 0;
	public static float trainingShootingRange = 0;
	public static float trainingRateOfFire = 0;
	public static float trainingItemDropRate = 0;

	public static float newGamePlusEnemyHitPointsIncrease = 30;
	public static int newGamePlusEnemyShootingCountIncrease = 1;
	public static float newGamePlusEnemyShootingRoundCooldownFactor = 0.8f;

	//zValue
	public static float zValueForMap = 15000;
	/// <summary>
	/// Depth values descend from the map at 15000 through the command points bar, notification
	/// layers and health bar down to rank at 1000; a new GUI element needs a value between its
	/// neighbours to keep that order.
	/// </summary>
	public static float zValueForCommandPointsBar = 10000;
	public static float zValueForNotificationMissionsText = 9500;
	public static float zValueForNotificationCommandPoints = 9100;
	public static float zValueForNotificationText = 9000;
	public static float zValueForNotificationLifeTime = 8500;
	public static float zValueForHealthBar = 2000;
	public static float zValueForRank = 1000;

	public static float learningDelayTriggered = 0;
	public static float learningDelayTimed = 3;
	public static float learningDelayCollectable = 2;
	public static float learningDelayParatrooper = 2;
	public static float learningDelayMedevac = 4;
	public static float learningDelayExtraction = 2;

	//extra
	private static Rect specialWeaponsZone = new Rect(0,0,0,0);
	/// <summary>
	/// These zones start as empty rectangles at the origin until the matching Set...CancelZone
	/// method stores a real one.
	/// </summary>
	private static Rect mapButtonZone = new Rect(0,0,0,0);
	private static Rect hqButtonZone = new Rect(0,0,0,0);

	public static float airDropYValue = 40;
	
	public static int realMoneyMenuCommandPoints1 = 100000;
	public static int realMoneyMenuCommandPoints2 = 250000;
	public static int realMoneyMenuCommandPoints3 = 500000;
	public static int realMoneyMenuCommandPoints4 = 1000000;
	public static int realMoneyMenuCommandPoints5 = 5000000;
	
	public static int realMoneyMenuDogTags1 = 7;
	public static int realMoneyMenuDogTags2 = 15;
	public static int realMoneyMenuDogTags3 = 24;
	public static int realMoneyMenuDogTags4 = 50;
	public static int realMoneyMenuDogTags5 = 150;
	
	public static int refererCommandPoints = 50000;

	/// <summary>
	/// Copies all five fields in one call, so the current training values always come from a single
	/// preset; the struct arrives by value, so later edits to the caller's copy do not reach these
	/// fields.
	/// </summary>
	public static void SetTrainingValues(TrainingUpgradeValues trainingValues) {
		trainingHitPoints = trainingValues.hitPoints;
		trainingShootingHitDamage = trainingValues.shootingHitDamage;
		trainingShootingRange = trainingValues.shootingRange;
		trainingRateOfFire = trainingValues.rateOfFire;
		trainingItemDropRate = trainingValues.itemDropRate;
	}

	/// <summary>
	/// Types without a case return 0, so a new ZombiePointsType member scores nothing until a case
	/// is added here.
	/// </summary>
	public static int GetZombiePointsValue(ZombiePoints.ZombiePointsType zombiePointsType) {
		switch(zombiePointsType) {
		case(ZombiePoints.ZombiePointsType.Chicken):
			return zombiePointsChicken;
		case(ZombiePoints.ZombiePointsType.Normal):
			return zombiePointsNormal;
		case(ZombiePoints.ZombiePointsType.Vomit):
			return zombiePointsVomit;
		case(ZombiePoints.ZombiePointsType.Explosive):
			return zombiePointsExplosive;
		case(ZombiePoints.ZombiePointsType.Giant):
			return zombiePointsGiant;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Looks up the base value through GetPoints and doubles it only when the cp2 item is bought
	/// and the value is not negative, so penalties keep their size. With cp2 bought, Enemy gives
	/// 500*2 = 1000 while Civilian stays -250; without cp2 the factor stays 1.
	/// </summary>
	public static int GetCommandPointsValue(CommandPoints.CommandPointsType commandPointsType) {
		int factor = 1;
		if(PlayerPurchasedStuff.IsPointsFactorBought(PlayerPurchasedStuff.ItemType.cp2) && (GetPoints(commandPointsType) >= 0)) {
			factor = 2;
		}
		return (GetPoints(commandPointsType)*factor);
	}

	/// <summary>
	/// Maps each CommandPointsType to its field; a type without a case, including a newly added
	/// enum member, yields 0.
	/// </summary>
	private static int GetPoints(CommandPoints.CommandPointsType commandPointsType) {
		switch(commandPointsType) {
		case(CommandPoints.CommandPointsType.Civilian):
			return civilianCommandPoints;
		case(CommandPoints.CommandPointsType.Soldier):
			return soldierCommandPoints;
		case(CommandPoints.CommandPointsType.CivilianBuilding):
			return civilianBuildingsCommandPoints;
		case(CommandPoints.CommandPointsType.Animal):
			return animalCommandPoints;
		case(CommandPoints.CommandPointsType.Hostage):
			return hostageCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyRookie):
			return enemyRookieCommandPoints;
		case(CommandPoints.CommandPointsType.Enemy):
			return enemyCommandPoints;
		case(CommandPoints.CommandPointsType.SpecialEnemy):
			return specialEnemyCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyGeneral):
			return enemyGeneralCommandPoints;
		case(CommandPoints.CommandPointsType.EnemySuicide):
			return enemySuiciedCommandPoints;
		case(CommandPoints.CommandPointsType.EnemySniper):
			return enemySniperCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyJuggernaut):
			return enemyJuggernautCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyLightVehicle):
			return enemyLightVehicleCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyHeavyVehicle):
			return enemyHeavyVehicleCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyBarrack):
			return enemyBarrackCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyTower):
			return enemyTowerCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyBunker):
			return enemyBunkerCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyRadioTower):
			return enemyRadioTowerCommandPoints;
		case(CommandPoints.CommandPointsType.EnemyMissiles):
			return enemyMissilesCommandPoints;
		case(CommandPoints.CommandPointsType.Intelligence):
			return intelligenceCommandPoints;
		case(CommandPoints.CommandPointsType.SmallDogTags):
			return smallDogTagsIntelligenceCommandPoints;
		case(CommandPoints.CommandPointsType.LevelEnd):
			return levelEndCommandPoints;
		case(CommandPoints.CommandPointsType.Card):
			return cardCommandPoints;
		case(CommandPoints.CommandPointsType.WMD):
			return wmdCommandPoints;
		case(CommandPoints.CommandPointsType.Snowman):
			return snowmanCommandPoints;
		case(CommandPoints.CommandPointsType.DropIntelligence):
			return dropIntelligenceCommandPoints;
		case(CommandPoints.CommandPointsType.BootCamp):
			return bootCampCommandPoints;
		case(CommandPoints.CommandPointsType.DifficultyBonusEasy):
			return difficultyBonusEasyCommandPoints;
		case(CommandPoints.CommandPointsType.DifficultyBonusMedium):
			return difficultyBonusMediumCommandPoints;
		case(CommandPoints.CommandPointsType.DifficultyBonusHard):
			return difficultyBonusHardCommandPoints;
		default:
			return 0;
		}
	}

	/// <summary>
	/// With xp2 bought every listed value is doubled, e.g. Tower gives 350*2 = 700; types without a
	/// case return 0 whatever the factor.
	/// </summary>
	public static int GetXPValue(SoldierStorage.XPType xpType) {
		int factor = 1;
		if(PlayerPurchasedStuff.IsPointsFactorBought(PlayerPurchasedStuff.ItemType.xp2)) {
			factor = 2;
		}
		switch(xpType) {
		case(SoldierStorage.XPType.EnemyRookie):
			return enemyRookieXP*factor;
		case(SoldierStorage.XPType.Enemy):
			return enemyXP*factor;
		case(SoldierStorage.XPType.SpecialEnemy):
			return specialEnemyXP*factor;
		case(SoldierStorage.XPType.EnemyGeneral):
			return enemyGeneralXP*factor;
		case(SoldierStorage.XPType.EnemySuicide):
			return enemySuicideXP*factor;
		case(SoldierStorage.XPType.EnemySniper):
			return enemySniperXP*factor;
		case(SoldierStorage.XPType.EnemyJuggernaut):
			return enemyJuggernautXP*factor;
		case(SoldierStorage.XPType.Barrack):
			return barrackXP*factor;
		case(SoldierStorage.XPType.Tower):
			return towerXP*factor;
		case(SoldierStorage.XPType.Bunker):
			return bunkerXP*factor;
		case(SoldierStorage.XPType.RadioTower):
			return radioTowerXP*factor;
		case(SoldierStorage.XPType.Missiles):
			return missilesXP*factor;
		case(SoldierStorage.XPType.LightVehicle):
			return enemyLightVehicleXP*factor;
		case(SoldierStorage.XPType.HeavyVehicle):
			return enemyHeavyVehicleXP*factor;
		case(SoldierStorage.XPType.LevelEnd):
			return levelEndXP*factor;
		default:
			return 0;
		}
	}

	public static void SetMapButtonCancelZone(Rect cancelZone) {
		mapButtonZone = cancelZone;
	}

	public static void SetHQButtonCancelZone(Rect cancelZone) {
		hqButtonZone = cancelZone;
	}
	
	public static bool IsSpecialWeaponShootCancelPosition(float x, float y) {
		return false;
	}
	
	/// <summary>
	/// Casts a ray from the camera tagged UICamera through the screen point, against the GUI layer
	/// only. A miss means the point is over the game world and is allowed. A hit is allowed only on
	/// the object named CommandPointsBG, so every other GUI element blocks the touch. Needs an
	/// object tagged UICamera with a camera in the scene.
	/// </summary>
	public static bool IsAllowableTouchPosition(float x, float y) {
		Ray ray = GameObject.FindGameObjectWithTag("UICamera").camera.ScreenPointToRay(new Vector2(x,y));
		RaycastHit hit;
		// Sets only the GUI layer's bit so the raycast ignores every other layer; if GUI were
		// layer 8 the mask would be 1 << 8 = 256.
		int layerMask = (1 << LayerMask.NameToLayer("GUI"));
		// An infinite distance means a GUI collider at any depth in front of the UI camera counts
		// as a hit.
		if(Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask)) {
			if(hit.transform.name == "CommandPointsBG") {
				return true;
			}
			return false;
		}
		return true;
	}
	
	public static bool IsLowiPhoneGeneration() {
		return false;
	}
}
