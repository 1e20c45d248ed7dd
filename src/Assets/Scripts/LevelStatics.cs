/*
 * Holds one level's state as static fields: counters for kills, destroyed targets and pickups,
 * running point totals, the star count, special-weapon stock and soldier snapshots. Gameplay code
 * reports events through AddCommandPoints and AddZombiePoints, which bump the matching counter,
 * pass the amount on to the CommandPoints or ZombieScore totals and spawn floating text.
 * End-of-level screens read the counters back through the getters and the grouped Count and CP
 * sums. ResetLevelStatics zeroes all of it. SetScripts must run once the scene is loaded, as
 * LevelStart does in Start, so the cached components are found.
 */
using UnityEngine;

public static class LevelStatics {

    /// <summary>
    /// Starts as SingleTesting, and ResetLevelStatics leaves it unchanged, so a mode set for one
    /// level carries into the next until something assigns it again.
    /// </summary>
    public static GameSettings.GameMode gameMode = GameSettings.GameMode.SingleTesting;
    /// <summary>
    /// Lets callers write LevelStatics.GameMode.Freeplay as a constant; it resolves to
    /// GameSettings.GameMode.Mission, so comparing gameMode against Freeplay is the same test as
    /// comparing against Mission.
    /// </summary>
    public static class GameMode { public const GameSettings.GameMode Freeplay = GameSettings.GameMode.Mission; }
    /// <summary>
    /// Has a single member, Default, with the value 0.
    /// </summary>
    public enum LayerType { Default = 0 }

    /// <summary>
    /// Nothing in this class sets this to true; ResetLevelStatics only clears it.
    /// </summary>
    public static bool isLevelGameOn = false;       //level has ended or not, used to stop soldiers shooting.
    /// <summary>
    /// Like isLevelGameOn, this is set to true only by outside code and cleared here in
    /// ResetLevelStatics.
    /// </summary>
    public static bool isLevelStarted = false;       //Level has started or not, used for level fail, to stop various scripts before resetting the level.

    //command points that have been accumalated over the level so far
    static int tempCommandPoints = 0;
    /// <summary>
    /// Running total of co-op zombie points for this level. AddZombiePoints adds to it, and it is
    /// kept apart from tempCommandPoints.
    /// </summary>
    static int tempZombiePoints = 0;

    /// <summary>
    /// Only SetLevelStars writes it, so it stays 0 until the level result is decided.
    /// </summary>
    static int levelStars = 0;

    static int civilianKillCount = 0;                   //can only earn command points for one, collateral damage, but this number is still used to reference how many civilians we've killed
    static int soldierKillCount = 0;
    static int civilianBuildingsDestroyCount = 0;       //same as above. 
    static int animalKillCount = 0;                     //Same as above
    static int hostageKillCount = 0;                     //Same as above

    static int enemyRookieKillCount = 0;
    /// <summary>
    /// One counter per target type follows. AddCommandPoints raises exactly one of them per call,
    /// or none for bonus and BootCamp types, and the grouped GetXxxCount and GetXxxCP methods sum
    /// them back up.
    /// </summary>
    static int enemyKillCount = 0;       //this is the standard, giveCommandPoints function, other kill counts are added to this
    static int specialEnemyKillCount = 0;      //Guards.
    static int enemyGeneralKillCount = 0;
    static int enemySuicideKillCount = 0;
    static int enemySniperKillCount = 0;
    static int enemyJuggernautKillCount = 0;
    static int enemyLightVehicleDestroyedCount = 0;
    static int enemyHeavyVehicleDestroyedCount = 0;
    static int enemyBarrackDestroyedCount = 0;
    static int enemyTowerDestroyedCount = 0;
    static int enemyBunkerDestroyedCount = 0;
    static int enemyRadioTowerDestroyedCount = 0;
    static int enemyMissilesDestroyedCount = 0;

    /// <summary>
    /// Pickup counters, raised by AddCommandPoints for the Intelligence, SmallDogTags, Card, WMD,
    /// Snowman and DropIntelligence types.
    /// </summary>
    static int intelligenceGatheredCount = 0;
    static int smallDogTagsGatheredCount = 0;
    static int cardGatheredCount = 0;
    static int wmdGatheredCount = 0;
    static int snowmanGatheredCount = 0;
    static int dropIntelligenceGatheredCount = 0;   //Public drop intelligence that isnt part of a challenge or Co-op mode

    /// <summary>
    /// Per-type zombie kill counts, raised only by AddZombiePoints.
    /// </summary>
    static int zombieChickenKillCount = 0;
    static int zombieNormalKillCount = 0;
    static int zombieVomitKillCount = 0;
    static int zombieExplosiveKillCount = 0;
    static int zombieGiantKillCount = 0;

    /// <summary>
    /// Special-weapon stock. AddGrenades, AddBazookas and AddAirStrikes raise these counts, and the
    /// Use methods lower them by one per shot, never below zero.
    /// </summary>
    static int grenadeCount = 0;
    static int bazookaCount = 0;
    static int airStrikeCount = 0;

    /// <summary>
    /// Cached by SetScripts from the object tagged "Features". They stay null until SetScripts
    /// finds that object, and every method that uses soldierShoot or showCommandPoints checks for
    /// null first, so a missing object means no HUD updates rather than an exception.
    /// </summary>
    static GameObject features;
    static SoldierShoot soldierShoot;
    static ShowCommandPoints showCommandPoints;

    /// <summary>
    /// Cleared by ResetLevelStatics. Nothing in this class sets it to true.
    /// </summary>
    public static bool isMissionPlayedSuccessfully = false;

    /// <summary>
    /// Index i holds the rank of SoldierStorage.activeSoldiers[i] at the time
    /// SetSoldierRanksInLevelStart ran.
    /// </summary>
    static SoldierStorage.SoldierRanks[] soldierRanksInLevelStart;     //to make sure ranks only go up one

    /// <summary>
    /// Starts unassigned. ResetLevelStatics or SetSavedSoldierIds must run before IsSoldierSaved,
    /// which loops over it.
    /// </summary>
    static int[] savedSoldierIds;

    /// <summary>
    /// Returns every per-level counter and flag to its starting value. gameMode and the cached
    /// component references are not touched here.
    /// </summary>
    public static void ResetLevelStatics()
    {
        isLevelGameOn = false;
        isLevelStarted = false;

        tempCommandPoints = 0;
        tempZombiePoints = 0;

        levelStars = 0;

        civilianKillCount = 0;                   
        soldierKillCount = 0;
        civilianBuildingsDestroyCount = 0;
        animalKillCount = 0;
        hostageKillCount = 0;

        enemyRookieKillCount = 0;
        enemyKillCount = 0;
        specialEnemyKillCount = 0;
        enemyGeneralKillCount = 0;
        enemySuicideKillCount = 0;
        enemySniperKillCount = 0;
        enemyJuggernautKillCount = 0;
        enemyLightVehicleDestroyedCount = 0;
        enemyHeavyVehicleDestroyedCount = 0;
        enemyBarrackDestroyedCount = 0;
        enemyTowerDestroyedCount = 0;
        enemyBunkerDestroyedCount = 0;
        enemyRadioTowerDestroyedCount = 0;
        enemyMissilesDestroyedCount = 0;

        intelligenceGatheredCount = 0;
        smallDogTagsGatheredCount = 0;
        cardGatheredCount = 0;
        wmdGatheredCount = 0;
        snowmanGatheredCount = 0;
        dropIntelligenceGatheredCount = 0;

        zombieChickenKillCount = 0;
        zombieNormalKillCount = 0;
        zombieVomitKillCount = 0;
        zombieExplosiveKillCount = 0;
        zombieGiantKillCount = 0;

        grenadeCount = 0;
        bazookaCount = 0;
        airStrikeCount = 0;

        isMissionPlayedSuccessfully = false;

        // Empty arrays rather than null, so GetSoldierRanksInLevelStart returns a zero-length
        // array and IsSoldierSaved returns false until new data is stored.
        soldierRanksInLevelStart = new SoldierStorage.SoldierRanks[0];

        savedSoldierIds = new int[0];
    }

    /// <summary>
    /// Must run after the level scene is loaded, because it looks the object up by tag in the
    /// current scene. LevelStart calls it from Start.
    /// </summary>
    public static void SetScripts()
    {
        features = GameObject.FindGameObjectWithTag("Features");
        // When no object is tagged "Features", the two cached components keep whatever they held
        // before this call.
        if (features != null)
        {
            soldierShoot = features.GetComponent<SoldierShoot>();           
            showCommandPoints = features.GetComponent<ShowCommandPoints>();
        }
    }

    //Level stars, used to display stars at the end of a level.
    public static int GetLevelStars()
    {
        return levelStars;
    }

    /// <summary>
    /// The value is stored as given, with no range check.
    /// </summary>
    public static void SetLevelStars(int stars)
    {
        levelStars = stars;
    }

    //Command points, used to show number at the end of a level.
    public static int GetCommandPoints()
    {
        // This is the sum of every amount passed to AddCommandPoints since the last reset, bonuses
        // and BootCamp included. It can therefore differ from GetAllSummedCP, which rebuilds
        // points from counters.
        return tempCommandPoints;
    }

    //All kill counts, all used to display end of level results
    public static void AddCommandPoints(int amount, Vector3 position, float yIncrement, CommandPoints.CommandPointsType commandPointsType)
    {
        // The switch picks which counter to raise and whether a floating number is shown. Kill,
        // destruction and pickup types raise one counter and show text. LevelEnd and the three
        // difficulty bonuses raise nothing and hide text. BootCamp raises nothing but shows text.
        // Any other type raises nothing and hides text.
        bool showCPFloatingText = true;

        switch (commandPointsType)
        {
            case CommandPoints.CommandPointsType.Civilian:
                civilianKillCount++;
                break;
            case CommandPoints.CommandPointsType.Soldier:
                soldierKillCount++;
                break;
            case CommandPoints.CommandPointsType.CivilianBuilding:
                civilianBuildingsDestroyCount++;
                break;
            case CommandPoints.CommandPointsType.Animal:
                animalKillCount++;
                break;
            case CommandPoints.CommandPointsType.Hostage:
                hostageKillCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyRookie:
                enemyRookieKillCount++;
                break;
            case CommandPoints.CommandPointsType.Enemy:
                enemyKillCount++;
                break;
            case CommandPoints.CommandPointsType.SpecialEnemy:
                specialEnemyKillCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyGeneral:
                enemyGeneralKillCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyJuggernaut:
                enemyJuggernautKillCount++;
                break;
            case CommandPoints.CommandPointsType.EnemySuicide:
                enemySuicideKillCount++;
                break;
            case CommandPoints.CommandPointsType.EnemySniper:
                enemySniperKillCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyLightVehicle:
                enemyLightVehicleDestroyedCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyHeavyVehicle:
                enemyHeavyVehicleDestroyedCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyBarrack:
                enemyBarrackDestroyedCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyTower:
                enemyTowerDestroyedCount++;
                // Tower kills are the only type in this switch that also notifies
                // AchievementAgent.
                AchievementAgent.TowerDestroyed();
                break;
            case CommandPoints.CommandPointsType.EnemyBunker:
                enemyBunkerDestroyedCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyRadioTower:
                enemyRadioTowerDestroyedCount++;
                break;
            case CommandPoints.CommandPointsType.EnemyMissiles:
                enemyMissilesDestroyedCount++;
                break;
            case CommandPoints.CommandPointsType.Intelligence:
                intelligenceGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.SmallDogTags:
                smallDogTagsGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.LevelEnd:
            case CommandPoints.CommandPointsType.DifficultyBonusEasy:
            case CommandPoints.CommandPointsType.DifficultyBonusMedium:
            case CommandPoints.CommandPointsType.DifficultyBonusHard:
                showCPFloatingText = false;
                break;
            case CommandPoints.CommandPointsType.Card:
                cardGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.WMD:
                wmdGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.Snowman:
                snowmanGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.DropIntelligence:
                dropIntelligenceGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.BootCamp:
                break;
            default:
                showCPFloatingText = false;
                break;
        }

        // The amount is always added to this level's tally and to the CommandPoints total,
        // whatever branch the switch took. Only the counter and the floating text depend on the
        // type.
        tempCommandPoints += amount;
        CommandPoints.AddCommandPoints(amount);

        // The floating text also needs showCommandPoints, so without a prior successful SetScripts
        // the points still count but nothing is shown.
        if (showCPFloatingText && showCommandPoints != null)
        {
            showCommandPoints.InstantiateCommandPointsText(amount, position, yIncrement, commandPointsType);
        }
    }

    //Zombie points, used to show number at the end of co-op mode
    public static void AddZombiePoints(int amount, Vector3 position, float yIncrement, ZombiePoints.ZombiePointsType zombiePointsType)
    {
        // Same pattern as AddCommandPoints. Each known zombie type raises its own counter, and an
        // unlisted type still adds its points but shows no text.
        bool showCPFloatingText = true;

        switch (zombiePointsType)
        {
            case ZombiePoints.ZombiePointsType.Chicken:
                zombieChickenKillCount++;
                break;
            case ZombiePoints.ZombiePointsType.Normal:
                zombieNormalKillCount++;
                break;
            case ZombiePoints.ZombiePointsType.Vomit:
                zombieVomitKillCount++;
                break;
            case ZombiePoints.ZombiePointsType.Explosive:
                zombieExplosiveKillCount++;
                break;
            case ZombiePoints.ZombiePointsType.Giant:
                zombieGiantKillCount++;
                break;
            default:
                showCPFloatingText = false;
                break;
        }

        // The amount goes both to this level's zombie tally and to ZombieScore, regardless of the
        // type.
        tempZombiePoints += amount;
        ZombieScore.AddScore(amount);

        if (showCPFloatingText && showCommandPoints != null)
        {
            // Every zombie type is shown using the CommandPoints Zombie style, not a style per
            // zombie type.
            showCommandPoints.InstantiateCommandPointsText(amount, position, yIncrement, CommandPoints.CommandPointsType.Zombie);
        }
    }

    //called once the success pie chart is up, for continute, replay. 
    public static void AddCommandPointsToPlayerWallet()
    {
    }

    //this will be added to the players wallet, if the level is restated, the dog tags will not be lost.
    public static void AddDogTag(Vector3 position, float yIncrement)
    {
        // Adds exactly one dog tag through DogTags, whatever the caller's position.
        DogTags.AddDogTags(1);
        // Looks the "Features" object up again instead of using the cached reference, with no null
        // check. An object with that tag and a NotificationManagerEZ component must therefore
        // exist when a dog tag is picked up. The notification appears at the given position for
        // GameSettings.notificationCollectableVisibleTime.
        GameObject.FindGameObjectWithTag("Features").GetComponent<NotificationManagerEZ>().ShowNotificationCollectables(NotificationManagerEZ.NotificationTypeEZ.DogTags, GameSettings.notificationCollectableVisibleTime, position);
    }

    //kill counts and command points...
    public static int GetEnemyInfantryKillCount()
    {
        // Infantry is the sum of seven types: rookie, standard enemy, special enemy, general,
        // juggernaut, suicide and sniper. For example, 2 rookies, 5 standard enemies and 1 sniper
        // give 8.
        return enemyRookieKillCount + enemyKillCount + specialEnemyKillCount + enemyGeneralKillCount + enemyJuggernautKillCount + enemySuicideKillCount + enemySniperKillCount;
    }

    /// <summary>
    /// Points are rebuilt as count times the per-type value from GameSettings, not taken from the
    /// amounts actually passed to AddCommandPoints. If GameSettings gave a rookie 10 and a sniper
    /// 50, then 2 rookies and 1 sniper would contribute 20 + 50 = 70.
    /// </summary>
    public static int GetEnemyInfantryKillCP()
    {
        return (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyRookie) * enemyRookieKillCount) + (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Enemy) * enemyKillCount) +
                (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SpecialEnemy) * specialEnemyKillCount) + (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyGeneral) * enemyGeneralKillCount) +
                (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyJuggernaut) * enemyJuggernautKillCount) + (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemySuicide) * enemySuicideKillCount) +
                 (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemySniper) * enemySniperKillCount);
    }

    /// <summary>
    /// Counts light and heavy vehicles together.
    /// </summary>
    public static int GetEnemyVechileDestroyedCount()
    {
        return enemyLightVehicleDestroyedCount + enemyHeavyVehicleDestroyedCount;
    }

    /// <summary>
    /// Uses the same count-times-value method as GetEnemyInfantryKillCP, for the two vehicle types.
    /// </summary>
    public static int GetEnemyVechileDestroyedCP()
    {
        return (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyLightVehicle) * enemyLightVehicleDestroyedCount) +
                (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyHeavyVehicle) * enemyHeavyVehicleDestroyedCount);
    }

    /// <summary>
    /// Counts the five enemy structure types: barrack, tower, bunker, radio tower and missiles.
    /// </summary>
    public static int GetEnemyBuildingDestroyedCount()
    {
        return enemyBarrackDestroyedCount + enemyTowerDestroyedCount + enemyBunkerDestroyedCount + enemyRadioTowerDestroyedCount + enemyMissilesDestroyedCount;
    }

    /// <summary>
    /// Count times the GameSettings value for each of the five structure types, summed.
    /// </summary>
    public static int GetEnemyBuildingDestroyedCP()
    {
        return (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyBarrack) * enemyBarrackDestroyedCount) + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyTower) * enemyTowerDestroyedCount +
                (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyBunker) * enemyBunkerDestroyedCount) + (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyRadioTower) * enemyRadioTowerDestroyedCount) +
                 (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyMissiles) * enemyMissilesDestroyedCount);
    }

    /// <summary>
    /// Collateral damage covers civilians, hostages, animals and civilian buildings. Soldier kills
    /// are not part of it.
    /// </summary>
    public static int GetCollateralDamageCount()
    {
        return civilianKillCount + hostageKillCount + animalKillCount + civilianBuildingsDestroyCount;
    }

    /// <summary>
    /// Adds each collateral type's GameSettings value times its count. Whether this lowers the
    /// total depends entirely on the values GameSettings returns.
    /// </summary>
    public static int GetCollateralDamageCP()
    {
        return (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Civilian) * civilianKillCount) + (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Hostage) * hostageKillCount) +
                (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Animal) * animalKillCount) + (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.CivilianBuilding) * civilianBuildingsDestroyCount);
    }

    /// <summary>
    /// Counts intelligence, drop intelligence, WMD and small dog tags. Card and snowman pickups are
    /// not included.
    /// </summary>
    public static int GetCollectedCount()
    {
        return intelligenceGatheredCount + dropIntelligenceGatheredCount + wmdGatheredCount + smallDogTagsGatheredCount;
    }

    /// <summary>
    /// Uses the same four pickup types as GetCollectedCount, each multiplied by its GameSettings
    /// value.
    /// </summary>
    public static int GetCollectedIntelligenceCP()
    {
        return (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Intelligence) * intelligenceGatheredCount) + (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DropIntelligence) * dropIntelligenceGatheredCount) +
                (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.WMD) * wmdGatheredCount) + (GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SmallDogTags) * smallDogTagsGatheredCount);
    }

    /// <summary>
    /// Adds the five grouped CP sums. Soldier kills, cards, snowmen, LevelEnd, difficulty bonuses
    /// and BootCamp points are outside all five, so this can differ from GetCommandPoints.
    /// </summary>
    public static int GetAllSummedCP()
    {
        return GetEnemyInfantryKillCP() + GetEnemyVechileDestroyedCP() + GetEnemyBuildingDestroyedCP() + GetCollateralDamageCP() + GetCollectedIntelligenceCP();
    }

    public static int GetCivilianKillCount()
    {
        return civilianKillCount;
    }

    public static int GetSoldierKillCount()
    {
        return soldierKillCount;
    }

    public static int GetCivilianBuildingDestroyedCount()
    {
        return civilianBuildingsDestroyCount;
    }

    public static int GetAnimalKillCount()
    {
        return animalKillCount;
    }

    public static int GetHostageKillCount()
    {
        return hostageKillCount;
    }

    public static int GetEnemyRookieKillCount()
    {
        return enemyRookieKillCount;
    }

    public static int GetEnemyKillCount()
    {
        return enemyKillCount;
    }

    public static int GetSpecialEnemyKillCount()
    {
        return specialEnemyKillCount;
    }

    public static int GetEnemyGeneralKillCount()
    {
        return enemyGeneralKillCount;
    }

    public static int GetEnemySuicideKillCount()
    {
        return enemySuicideKillCount;
    }

    public static int GetEnemySniperKillCount()
    {
        return enemySniperKillCount;
    }

    public static int GetEnemyJuggernautKillCount()
    {
        return enemyJuggernautKillCount;
    }

    public static int GetEnemyLightVehicleDestroyedCount()
    {
        return enemyLightVehicleDestroyedCount;
    }

    public static int GetEnemyHeavyVehicleDestroyedCount()
    {
        return enemyHeavyVehicleDestroyedCount;
    }

    public static int GetEnemyBarrackDestroyedCount()
    {
        return enemyBarrackDestroyedCount;
    }

    public static int GetEnemyTowerDestroyedCount()
    {
        return enemyTowerDestroyedCount;
    }

    public static int GetEnemyBunkerDestroyedCount()
    {
        return enemyBunkerDestroyedCount;
    }

    public static int GetEnemyRadioTowerCount()
    {
        return enemyRadioTowerDestroyedCount;
    }

    public static int GetEnemyMissilesCount()
    {
        return enemyMissilesDestroyedCount;
    }

    public static int GetIntelligenceGatheredCount()
    {
        return intelligenceGatheredCount;
    }

    public static int GetSmallDogDagsIntelligenceGatheredCount()
    {
        return smallDogTagsGatheredCount;
    }

    public static int GetCardGatheredCount()
    {
        return cardGatheredCount;
    }

    public static int GetWMDGatheredCount()
    {
        return wmdGatheredCount;
    }

    public static int GetSnowmanGatheredCount()
    {
        return snowmanGatheredCount;
    }

    public static int GetDropIntelligenceGatheredCount()
    {
        return dropIntelligenceGatheredCount;
    }

    #region Special Weapons

    //ADD SPECIAL WEAPONS
    public static void AddGrenades(int count)
    {
        // After adding stock, the HUD selection changes only in two cases. If nothing is selected,
        // grenades become the active ammunition. If grenades are already active, their label is
        // refreshed. For example, with 2 grenades already held, adding 1 while grenades are active
        // sets the label to grenadeString followed by "(3)". Any other active weapon stays
        // selected.
        grenadeCount += count;

            if (soldierShoot != null)
            {
                if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.None)
                {
                    soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
                    soldierShoot.activeAmmunitionString = soldierShoot.grenadeString + "(" + GetGrendeCount() + ")";
                }
                else if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.Grenade)
                {
                    soldierShoot.activeAmmunitionString = soldierShoot.grenadeString + "(" + GetGrendeCount() + ")";
                }
            }
    }

    public static void AddBazookas(int count)
    {
        // Same selection rule as AddGrenades, applied to bazookas and bazookaString.
        bazookaCount += count;

            if (soldierShoot != null)
            {
                if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.None)
                {
                    soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                    soldierShoot.activeAmmunitionString = soldierShoot.bazookaString + "(" + GetBazookaCount() + ")";
                }
                else if(soldierShoot.activeAmmunition == Ammunition.AmmunitionType.Bazooka)
                {
                    soldierShoot.activeAmmunitionString = soldierShoot.bazookaString + "(" + GetBazookaCount() + ")";
                }
            }
    }

    public static void AddAirStrikes(int count)
    {
        // Same selection rule as AddGrenades, applied to air strikes and airStrikeString.
        airStrikeCount += count;

            if (soldierShoot != null)
            {
                if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.None)
                {
                    soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                    soldierShoot.activeAmmunitionString = soldierShoot.airStrikeString + "(" + GetAirStrikeCount() + ")";
                }
                else if (soldierShoot.activeAmmunition == Ammunition.AmmunitionType.AirStrike)
                {
                    soldierShoot.activeAmmunitionString = soldierShoot.airStrikeString + "(" + GetAirStrikeCount() + ")";
                }
            }
    }

    //GET COUNTS
    public static int GetGrendeCount()
    {
        return grenadeCount;
    }

    public static int GetBazookaCount()
    {
        return bazookaCount;
    }

    public static int GetAirStrikeCount()
    {
        return airStrikeCount;
    }

    //CHECK IF WE HAVE IT, USED FOR THINGS LIKE HUD AND INFORMATION
    public static bool IsGrenades()
    {
        if (grenadeCount > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool IsBazookas()
    {
        if (bazookaCount > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool IsAirStrikes()
    {
        if (airStrikeCount > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when at least two of the three weapon counts are above zero. For example, 2 grenades, 0
    /// bazookas and 1 air strike gives true, while 3 grenades alone gives false.
    /// </summary>
    public static bool IsMultipleSpecialWeapons()
    {
        if ((IsGrenades() && (IsBazookas() || IsAirStrikes())) || (IsBazookas() && (IsGrenades() || IsAirStrikes())) || (IsAirStrikes() && (IsGrenades() || IsBazookas())))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //USE AMMO, IF WE HAVE IT, USE ONE OFF THE AMOUNT
    public static bool UseGrenade()
    {
        // Returns false and changes nothing when no grenades are left. Otherwise it uses one and
        // returns true.
        if (grenadeCount > 0)
        {
            grenadeCount -= 1;

            // The SoldierShoot selection and label are only rewritten here, when the last grenade
            // is used. Bazookas are tried first, then air strikes, and if neither remains the
            // selection falls back to None with noneString.
            if (grenadeCount <= 0)
            {
                if (soldierShoot != null)
                {
                    if (IsBazookas())
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                        soldierShoot.activeAmmunitionString = soldierShoot.bazookaString + "(" + GetBazookaCount() + ")";
                    }
                    else if(IsAirStrikes())
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                        soldierShoot.activeAmmunitionString = soldierShoot.airStrikeString + "(" + GetAirStrikeCount() + ")";
                    }
                    else
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.None;
                        soldierShoot.activeAmmunitionString = soldierShoot.noneString;
                    }
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool UseBazooka()
    {
        if (bazookaCount > 0)
        {
            // Uses one bazooka only if any remain. When the last is used, air strikes are tried
            // first, then grenades, and if neither remains the selection falls back to None.
            bazookaCount -= 1;

            if (bazookaCount <= 0)
            {
                if (soldierShoot != null)
                {
                    if (IsAirStrikes())
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.AirStrike;
                        soldierShoot.activeAmmunitionString = soldierShoot.airStrikeString + "(" + GetAirStrikeCount() + ")";
                    }
                    else if (IsGrenades())
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
                        soldierShoot.activeAmmunitionString = soldierShoot.grenadeString + "(" + GetGrendeCount() + ")";
                    }
                    else
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.None;
                        soldierShoot.activeAmmunitionString = soldierShoot.noneString;
                    }
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool UseAirStrike()
    {
        if (airStrikeCount > 0)
        {
            // Uses one air strike only if any remain. When the last is used, grenades are tried
            // first, then bazookas, and if neither remains the selection falls back to None.
            airStrikeCount -= 1;

            if (airStrikeCount <= 0)
            {
                if (soldierShoot != null)
                {
                    if (IsGrenades())
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Grenade;
                        soldierShoot.activeAmmunitionString = soldierShoot.grenadeString + "(" + GetGrendeCount() + ")";
                    }
                    else if (IsBazookas())
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.Bazooka;
                        soldierShoot.activeAmmunitionString = soldierShoot.bazookaString + "(" + GetBazookaCount() + ")";
                    }
                    else
                    {
                        soldierShoot.activeAmmunition = Ammunition.AmmunitionType.None;
                        soldierShoot.activeAmmunitionString = soldierShoot.noneString;
                    }
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion Special Weapons

    //ranks and levels. 
    public static void SetSoldierRanksInLevelStart()
    {
        // Takes a snapshot of each active soldier's rank, worked out from their XP at this moment.
        // It needs SoldierStorage.activeSoldiers to be filled, and later rank comparisons depend
        // on the array order staying the same.
        soldierRanksInLevelStart = new SoldierStorage.SoldierRanks[SoldierStorage.activeSoldiers.Length];

        for (int i = 0; i < soldierRanksInLevelStart.Length; i++)
        {
            soldierRanksInLevelStart[i] = SoldierStorage.GetRank(SoldierStorage.activeSoldiers[i].xp);
        }
    }

    public static SoldierStorage.SoldierRanks[] GetSoldierRanksInLevelStart()
    {
        // Returns the stored array itself, so a caller that changes its elements changes the
        // snapshot.
        return soldierRanksInLevelStart;
    }

    public static void SetSavedSoldierIds(int[] ids)
    {
        // Keeps a reference to the caller's array, so later changes to that array show up in
        // IsSoldierSaved.
        savedSoldierIds = ids;
    }

    /// <summary>
    /// A linear search over savedSoldierIds. Duplicate ids make no difference, and an empty array
    /// always gives false.
    /// </summary>
    public static bool IsSoldierSaved(int id)
    {
        for (int i = 0; i < savedSoldierIds.Length; i++)
        {
            if (id == savedSoldierIds[i])
            {
                return true;
            }
        }

        return false;
    }
}
