/*
 * Picks the briefing's starting difficulty from MenuProperties in Start. LateUpdate then shows
 * either the Briefing or the Store child by moving the other one to y 100000.
 */
using UnityEngine;

public class BriefingManager : MonoBehaviour {
    public int activeMenu; //0 is briefing, 1 is store
    /// <summary>
    /// Counts early LateUpdate calls. The first call only increments it, and the second forces the
    /// Briefing layout once before activeMenu takes over.
    /// </summary>
    public int runStack;
    public int lastMenu;
    
    // Use this for initialization
	void Start () {

        // For campaign levels after the first, an unset (negative) choice defaults to
        // GetLevelStars(nextLevel − 2) − 1, so 3 stars gives level 2. Both branches below assign
        // the same value, and the failure flag is simply cleared.
        if (MenuProperties.nextLevel > 1 && !MenuProperties.isSingleMission) {
            if (MenuProperties.lastDifficultSelection < 0) {
                MenuProperties.lastDifficultSelection = (MenuProperties.GetLevelStars(MenuProperties.nextLevel-2)) - 1;
            }
            if (MenuProperties.didLastMissionFail) {
                MenuProperties.didLastMissionFail = false;
                transform.FindChild("BriefingInit").GetComponent<BriefingMenu>().selectedDifficultyLevel = MenuProperties.lastDifficultSelection;
            }
            else {
                transform.FindChild("BriefingInit").GetComponent<BriefingMenu>().selectedDifficultyLevel = MenuProperties.lastDifficultSelection;
            }
        }

        // Level 1 defaults an unset choice to 0. This branch does not check isSingleMission, but
        // the single-mission block below overrides it.
        if (MenuProperties.nextLevel == 1) {
            if (MenuProperties.lastDifficultSelection < 0) {
                MenuProperties.lastDifficultSelection = 0;
            }
            transform.FindChild("BriefingInit").GetComponent<BriefingMenu>().selectedDifficultyLevel = MenuProperties.lastDifficultSelection;
        }

        

        // For single missions, the star count is clamped to 1..3 and shifted to 0..2, so 0 stars
        // gives 0 and 5 stars gives 2.
        if (MenuProperties.isSingleMission) {
            int setDifficult = MenuProperties.GetLevelStars(MenuProperties.nextLevel - 1);

            

            if (setDifficult > 3) {
                setDifficult = 3;
            }

            if (setDifficult <= 1) {
                setDifficult = 1;
            }

            transform.FindChild("BriefingInit").GetComponent<BriefingMenu>().selectedDifficultyLevel = setDifficult-1;
        }

        activeMenu = MenuProperties.briefingState;
        MenuProperties.lastBriefingSingleMission = MenuProperties.isSingleMission;
	}
    void OnGUI()
    {
    }
	// Update is called once per frame
	void LateUpdate () {
        // On the first call this only increments runStack and returns, so neither panel is moved.
        if (runStack < 1)
        {
            runStack++;
            return;
        }

        if (runStack < 2)
        {
            transform.FindChild("Briefing").position = new Vector3(0, 0, 0);
            transform.FindChild("Store").position = new Vector3(0, 100000, 0);
            runStack++;
        }

        if (activeMenu == 0)
        {
            transform.FindChild("Briefing").position = new Vector3(0, 0, 0);
            transform.FindChild("Store").position = new Vector3(0, 100000, 0);
        }
        else
        {
            transform.FindChild("Briefing").position = new Vector3(0, 100000, 0);
            transform.FindChild("Store").position = new Vector3(0, 0, 0);

        }
	}

    /// <summary>
    /// Switching back also resets the store selection on the object named BuyStuff; LateUpdate then
    /// moves the panels.
    /// </summary>
    void ChangeToBriefing()
    {
        activeMenu = 0;
        MenuProperties.briefingState = MenuProperties.BriefingState.BRIEFING;
        GameObject.Find("BuyStuff").GetComponent<BriefingBuyStuff>().ResetSelection();
    }
}
