/*
 * Handles the extras menu: opening credits, returning to the main menu, and an achievements panel
 * whose visibility is tracked by menuMode so the X button knows what to close.
 */
using UnityEngine;

public class ExtraButtons : MonoBehaviour {

    enum currentMode
    {
        TopSoldiers = 1,
        Achievements = 2
    };

    public GameObject TopSoldierGO, AchievementsGO;
    public GameObject CreditsButtonGO, AchievementsButtonGO;
    private UIActionBtn tempUIAB;

    private currentMode menuMode = currentMode.TopSoldiers;


    private void HideButtons()
    {
        CreditsButtonGO.SetActiveRecursively(false);
        AchievementsButtonGO.SetActiveRecursively(false);

    }

    private void ShowButtons()
    {
        CreditsButtonGO.SetActiveRecursively(true);
        AchievementsButtonGO.SetActiveRecursively(true);
    }



    public void OpenCredits()
    {
        MenuProperties.pushMenu();
        GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("Credits",-70f);
    }

    public void OpenAchievements()
    {
        AchievementsGO.SetActiveRecursively(true);
        menuMode = currentMode.Achievements;
        AchievementTextureChanger[] achievements = AchievementsGO.GetComponentsInChildren<AchievementTextureChanger>();
        // Tiles are filled in child order: the first count tiles take regular achievements by
        // index, later ones take zombie achievements from index 0, so with 20 types tile 23 shows
        // zombie achievement 3; locked uses texture 0, unlocked 1.
        int count = System.Enum.GetValues(typeof(AchievementAgent.AchievementType)).Length;
        for (int i = 0; i < achievements.Length; i++)
        {
            if (i < count)
            {
                achievements[i].UseTexture(AchievementAgent.IsAchievementLocked(i) ? 0 : 1);
                achievements[i].GetComponentInChildren<SpriteText>().Text = AchievementAgent.GetAchievementRelatedDecriptionString(i);
            }
            else
            {
                achievements[i].UseTexture(AchievementAgent.IsZombieAchievementLocked(i - count) ? 0 : 1);
                achievements[i].GetComponentInChildren<SpriteText>().Text = AchievementAgent.GetZombieAchievementRelatedDecriptionString(i - count);
            }
        }
    }

    public void GoBack()
    {
        GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("MenuMain",-70f);
    }

    public void XPressed()
    {
        // In TopSoldiers mode X does nothing; in Achievements it hides the panel and returns to
        // TopSoldiers.
        switch (menuMode)
        {
            case currentMode.TopSoldiers:
                break;
            case currentMode.Achievements:
                AchievementsGO.SetActiveRecursively(false);
                menuMode = currentMode.TopSoldiers;
                break;
        }
    }

    
}
