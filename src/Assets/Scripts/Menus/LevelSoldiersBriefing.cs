using UnityEngine;

public class LevelSoldiersBriefing : MonoBehaviour {
  public Transform baseSoldier;
  private bool isFreeExtrasoldier = false;
  private bool isFreeSpecialist = false;
  private PlayerPurchasedStuff.ItemType freeSpecialistType = PlayerPurchasedStuff.ItemType.deltaForce;


  #region standard methods

  /// <summary>
  /// Campaign briefings always aim at the campaign's progress level; a single mission keeps the
  /// nextLevel set before this runs.
  /// </summary>
  void Awake() {
    if (!MenuProperties.isSingleMission) {
      MenuProperties.nextLevel = MenuProperties.campaignProgress;
    }
  }
  #endregion
  #region public methods

  public void UpdateSoldierDataOnRun() {
    if (!MenuProperties.lastBriefingSingleMission) {
      // this ensures that soldiers are allways where they should be.
      SoldierStorage.MoveActiveSoldiersToLiving();
    }
  }
  /// <summary>
  /// This method sets the soldiers data up for the new
  /// Level. This method will:
  /// 
  /// 1) randomize the soldierData (faceID, name etc) or set it in case of campaign mode.
  /// 2) Move the new soldiers (in campaign mode) to the quick-reserve which will replace
  ///    the dead ones.
  /// 
  /// </summary>
  public void UpdateSoldierData(bool start) {
    // Level 4 hands out a grenadier if none was bought. isFreeSpecialist lets ClearFreeSpecialist
    // use up that one item again, and it stays false when the grenadier was already bought.
    if (MenuProperties.nextLevel == 4) {
      freeSpecialistType = PlayerPurchasedStuff.ItemType.grenadier;
      if (!PlayerPurchasedStuff.IsSpecialistBought(freeSpecialistType)) {
        PlayerPurchasedStuff.AddItem(freeSpecialistType);
        isFreeSpecialist = true;
        SoldierStorage.ResetSpecialists();
      }
    }

    int livingSoldierCount = SoldierStorage.GetLivingSoldierCount();
    // soldierCountInLevel counts levels from 1, so nextLevel must be 1 or more. For example, level
    // 3 with 2 extraSoldier items gives soldierCountInLevel[2] + 2.
    int levelSoldierCountSetting = SoldiersGlobalData.soldierCountInLevel[MenuProperties.nextLevel - 1] + PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.extraSoldier); // determine the amount of soldiers in this level.
    int soldierCount = levelSoldierCountSetting; // case where soldier count is false (i.e. won mission with few soldiers last time playing campaign and came to levels that had a sollier count is more...)
    int soldierId = SoldierStorage.GetRectruitedSoldierCount() + 1; // when this method runs in start, remember that the deadsoldier list in the storage contains soldiers.
    SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[soldierCount];

    if (MenuProperties.isSingleMission) {
      bool levelFacesUntouched = true;
      int[] levelFaceIds = SingleMissionFaceIds.GetSingleMissionFaceIds();
      if (levelFaceIds != null) {
        levelFacesUntouched = false;
      }
      int faceId = 1;

      for (int i = 0; i < soldierCount; ++i) {
        SoldierStorage.SoldierData tSoldier = new SoldierStorage.SoldierData();
        tSoldier.name = RankPool.getRank((int)PlayerPurchasedStuff.GetRecruitLevel()); // soldiers
        tSoldier.xp = SoldierStorage.GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel()); // soldiers
        // Negative ids stay apart from campaign recruit ids, which start at the recruited count +
        // 1, while there are fewer than 666 soldiers.
        tSoldier.id = -666 + i; // assuming that soldiers in a single mission never dies and last more than 66.6 million missions.
        // When levelFaceIds is given it needs an entry for every soldier; a 0 entry draws a random
        // face.
        if (levelFacesUntouched || levelFaceIds[i] == 0) {
          faceId = Random.Range(1, GameSettings.faceIdMax);

          // Setting j = -1 restarts the scan, so a redrawn face is checked against every earlier
          // soldier again. Random.Range excludes faceIdMax, so this ends only while faceIdMax - 1
          // is more than i.
          for (int j = 0; j < i; ++j) {
            if (SoldierStorage.activeSoldiers[j].faceId == faceId) {
              faceId = Random.Range(1, GameSettings.faceIdMax);
              j = -1;
            }
          }
        } else {
          faceId = levelFaceIds[i];
        }
        tSoldier.faceId = faceId;
        SoldierStorage.SetDataValuesRelatedToRank(ref tSoldier);
        SoldierStorage.activeSoldiers[i] = tSoldier;
      }
    } else {
      // Living veterans fill the slots first; only the slots left over get new recruits.
      if (soldierCount <= livingSoldierCount) {
        for (int i = 0; i < soldierCount; ++i) {
          SoldierStorage.activeSoldiers[i] = SoldierStorage.GetLivingSoldier();
        }
      } else { // in campaign where the needed amount of soldiers are more than the living.
        int i = 0;
        for (; i < livingSoldierCount; ++i) {
          SoldierStorage.activeSoldiers[i] = SoldierStorage.GetLivingSoldier();
        }

        for (; i < soldierCount; ++i) {
          SoldierStorage.SoldierData tSoldier = new SoldierStorage.SoldierData();
          tSoldier.xp = SoldierStorage.GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
          tSoldier.name = NamePool.getName();
          tSoldier.id = soldierId;
          // Campaign faces cycle through 1..faceIdMax inclusive. With a faceIdMax of 20, a current
          // value of 21 wraps back to 1.
          if (GameSettings.faceIdCurrent > GameSettings.faceIdMax) {
            GameSettings.faceIdCurrent = 1;
          }
          tSoldier.faceId = GameSettings.faceIdCurrent;
          ++GameSettings.faceIdCurrent;
          ++soldierId;
          SoldierStorage.SetDataValuesRelatedToRank(ref tSoldier);
          SoldierStorage.activeSoldiers[i] = tSoldier;
        }
      }
    }

    // Campaign stuff...
    LevelStatics.ResetLevelStatics();
    // Ranks are read only after activeSoldiers is filled and the statics are reset.
    LevelStatics.SetSoldierRanksInLevelStart();
  }

  public void ClearFreeSpecialist() {
    if (isFreeSpecialist) {
      PlayerPurchasedStuff.UseItem(freeSpecialistType);
    }
  }
  #endregion
}
