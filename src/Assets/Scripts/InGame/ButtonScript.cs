/*
 * A two-tap shop button: the first tap on a button shows the buy text on its "Price" child, and a
 * second tap on the same button buys the item through the PauseMenu on the "Features" object. The
 * armed button is kept in a static id shared by every instance, so tapping another button re-arms
 * instead of buying. After a purchase the id is cleared and the InGameMenu found five parents up
 * is hidden.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{

    public int idNum;
    /// <summary>
    /// -1 means no button is armed; shared by all instances, so arming one button disarms the
    /// others.
    /// </summary>
    static int lastId = -1;
    private bool isBootCampNextTaskDone = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void onClick()
    {
        if (lastId != idNum)
        {
            transform.FindChild("Price").GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_BUY");
            lastId = idNum;
        }
        else
        {
            BuyItem(idNum);
        }
    }

    void BuyItem(int id)
    {
        InGameMenu inGameMenu = transform.parent.parent.parent.parent.parent.GetComponentInChildren<InGameMenu>();
        GameObject features = GameObject.FindGameObjectWithTag("Features");
        // Returning here leaves lastId armed and the menu open.
        if (features == null)
        {
            return;
        }
        switch (id)
        {
            case 0:
                features.GetComponent<PauseMenu>().BuyMedipack();
                break;
            case 1:
                features.GetComponent<PauseMenu>().BuyBazooka();
                break;
            case 2:
                // Advances the boot camp tutorial at most once per button instance, and only while
                // its task is BuyGrenades.
                if (!isBootCampNextTaskDone && Application.loadedLevelName == "boot_camp")
                {
                    BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
                    if (bootCamp != null && bootCamp.GetTutorialTask() == BootCamp.TutorialTasks.BuyGrenades)
                    {
                        isBootCampNextTaskDone = true;
                        bootCamp.NextTask();
                    }
                }
                features.GetComponent<PauseMenu>().BuyGrenades();
                break;
            case 3:
                features.GetComponent<PauseMenu>().BuyParatrooper();
                break;
            case 5:
                features.GetComponent<PauseMenu>().BuyAirStrike();
                break;
        }
        // Ids without a case (4 or above 5) buy nothing but still disarm and hide the menu.
        lastId = -1;
        inGameMenu.HideMenu();
    }
}
