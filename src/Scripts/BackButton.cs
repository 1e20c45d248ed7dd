/*
 * Routes back clicks from several menus. The handlers either call MenuProperties.popMenu or load a
 * scene through the LevelLoad on the LevelLoader-tagged object, and leaving the briefing also
 * restores soldier and purchase state before saving.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {


    void OnClick() {
        MenuProperties.popMenu();
    }

    void OnExitBriefing() {
        // Campaign exits move active soldiers back to the living pool. Single missions drop them,
        // reset face ids and the flag, then load ChapterSelect.
        if (MenuProperties.isSingleMission == false) {
            SoldierStorage.MoveActiveSoldiersToLiving();
            MenuProperties.popMenu(-115);
        }
        else {
            SingleMissionFaceIds.ResetSingleMissionFaceIds();
            SoldierStorage.EmptyActiveSoldiers();
            MenuProperties.isSingleMission = false;
            GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("ChapterSelect", -115);
        }

        // The null checks guard the walk up to the great-grandparent that holds
        // LevelSoldiersBriefing.
        if (transform.parent != null && transform.parent.parent != null && transform.parent.parent.parent != null) {
            GameObject briefing = transform.parent.parent.parent.gameObject;
            LevelSoldiersBriefing briefingns = briefing.GetComponentInChildren<LevelSoldiersBriefing>();
            if (briefingns != null) {
                briefingns.ClearFreeSpecialist();
            }
        }

        PlayerPurchasedStuff.RefundSpendablesPurchases();
        SaveSystem.Save();
        SaveSystem.SaveSoldiers();
    }

    void OnExitCredits() {
        MenuProperties.popMenu(30);
    }

    void OnExitExtras() {
        MenuProperties.popMenu(-70);
    }

    void OnExitChapterSelect() {
        GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("MenuMain", -115);
    }
}
