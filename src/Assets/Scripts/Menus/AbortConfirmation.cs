/*
 * Handles the abort dialog's buttons. Abort unpauses and returns to the main menu in zombie
 * missions; otherwise it calls InGameMenu.AbortMission on "StoreLogic". Replay unpauses before
 * replaying and closing the dialog.
 */
using UnityEngine;

public class AbortConfirmation : MonoBehaviour
{
    public void RealAbort()
    {
        if (MenuProperties.nextMissionIsZombie)
        {
            PauseGame.Unpause();
            Application.LoadLevel("MenuMain");
        }
        else
        {
            GameObject.Find("StoreLogic").GetComponent<InGameMenu>().AbortMission();
        }
    }
    public void RealReplay()
    {
        PauseGame.Unpause();
        GameObject.Find("UpdateScores").GetComponent<ZombieDebrief>().Replay();
        Destroy(gameObject);
    }
    public void RealExit()
    {
        GameObject.Find("Logic").GetComponent<MainMenu>().RealQuit();
    }
    public void RemoveDialog()
    {
        Destroy(gameObject);
    }
}
