/*
 * Runs the in-game shop panel. Start caches the PauseMenu from "Features", disables the buy button
 * and fills the scroll list with six items. Tapping an item goes through SetSelected(string),
 * which maps the name to an id. SetSelected(int) then shows that item's texts and price and
 * enables buying only when command points and PauseMenu's availability flags allow it. BuySelected
 * sends the stored id to the matching PauseMenu purchase and closes the panel. ShowMenu and
 * HideMenu pause or resume through PauseMenu and move the HQ view through InGameMenuMove, while in
 * boot camp Update pulses the tutorial highlights that BootCamp's flags switch on.
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour
{
    float shopStripeWide = 0.8f;
    bool isIngameMenuMoved = false;
    /// <summary>
    /// Id chosen by SetSelected(int) and read by BuySelected; -1 falls to BuySelected's default
    /// branch, so nothing is bought.
    /// </summary>
    int selectedId = -1;
    public int selectedItemId = -1;
    public GameObject IngameMenuTree;
    public GameObject mapTree;
    public GameObject itemListGO;
    public GameObject topicTextGO;
    public GameObject descriptionTextGO;
    public GameObject buyButtonGO;
    public GameObject thePriceGO;
    bool isListPopulated = false;
    public GameObject AbortPrefab;
    private GameObject features;
    private PauseMenu pauseMenu;
    /// <summary>
    /// Counts skipped LateUpdate calls so the panel is moved only on the second one.
    /// </summary>
    int runStack = 0;

    /// <summary>
    /// Set once in Start from the loaded scene name and used to block most purchases in the
    /// tutorial.
    /// </summary>
    bool isBootCampLevel = false;

    private InGameMenuMove inGameMenuMove;
    private bool isMenuOpen = false;
    /// <summary>
    /// Realtime timestamp set by ShowMenu; the support hotkey cannot close the menu until half a
    /// second after it opened.
    /// </summary>
    private float keyHideDelay = 0f;

    public GameObject zombiePauseMenuPrefab;

    /// <summary>
    /// Makes BuySelected advance the boot camp tutorial only on the first grenade purchase.
    /// </summary>
    public bool isBootCampNextTaskDone = false;

    /// <summary>
    /// Restores the default title and description and disables buying; selectedId is left as it
    /// was.
    /// </summary>
    public void ResetSelection()
    {
        topicTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_ITEM_TOPIC_DEFAULT");
        descriptionTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_ITEM_DESCRIPTION_DEFAULT");
        DisableBuyButton();
    }

    public void UpdateButtons()
    {
    }

    /// <summary>
    /// Takes an integer amount, turns it into a string, passes it through
    /// Functions.GetSpaceToCPAmount and writes the result into the price text; Start and ShowMenu
    /// pass 0.
    /// </summary>
    void SetPrice(int amount)
    {
        thePriceGO.GetComponentInChildren<SpriteText>().Text = Functions.GetSpaceToCPAmount(amount.ToString());
    }

    void SetTextsBazooka()
    {
        topicTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("BAZOOKA");
        descriptionTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_BAZOOKA_DESCRIPTION");
        SetPrice(UseCommandPoints.getPrice("Bazooka"));
    }

    void SetTextsGrenade()
    {
        topicTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("GRENADE");
        descriptionTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_GRENADE_DESCRIPTION");
        SetPrice(UseCommandPoints.getPrice("Grenade"));
    }

    void SetTextsMedipack()
    {
        topicTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("MEDIPACK");
        descriptionTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_MEDIPACK_DESCRIPTION");
        SetPrice(UseCommandPoints.getPrice("Medipack"));
    }

    void SetTextsAirStrike()
    {
        topicTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("AIRSTRIKE");
        descriptionTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_AIRSTRIKE_DESCRIPTION");
        SetPrice(UseCommandPoints.getPrice("AirStrike"));
    }

    void SetTextsParatrooper()
    {
        topicTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("PARATROOPER");
        descriptionTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_PARATROOPER_DESCRIPTION");
        SetPrice(UseCommandPoints.getPrice("Paratrooper"));
    }

    void SetTextsIntel()
    {
        topicTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INTEL_PACK");
        descriptionTextGO.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_INTEL_PACK_DESCRIPTION");
        SetPrice(UseCommandPoints.getPrice("Intelpack"));
    }

    void DisableBuyButton()
    {
        buyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
    }

    void EnableBuyButton()
    {
        buyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
    }

    /// <summary>
    /// Each "Purchased" icon is matched by its parent's material name. Remove(IndexOf('(') - 1)
    /// drops everything from the character before the first '(', so "StoreIntelpack (Instance)"
    /// becomes "StoreIntelpack" and matches "Intelpack". A material name without '(' gives IndexOf
    /// -1, and Remove(-2) throws.
    /// </summary>
    void SetPurchasedIconOn(string name)
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("Purchased");
        foreach (GameObject g in go)
        {
            string itemName = g.transform.parent.renderer.material.name;
            itemName = itemName.Remove(itemName.IndexOf('(') - 1);
            if (itemName.EndsWith(name))
            {
                g.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// The boot camp block runs before the item is chosen. If the buy button is glowing and a
    /// non-grenade item is picked, the glow moves back to the grenade item and the buy button's
    /// alpha is set to 0. Picking the grenade while the grenade glows does the opposite swap. The
    /// name checks run in order, so a name containing two keys takes the first, and a name matching
    /// none leaves the selection unchanged. A "LevelEnd" object must exist even outside boot camp.
    /// </summary>
    public void SetSelected(string byName)
    {
        BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
        if (bootCamp != null && bootCamp.hilightShopBuy && !byName.Contains("Grenade"))
        {
            bootCamp.hilightShopBuy = false;
            bootCamp.hilightShopGrenade = true;
            buyButtonGO.transform.FindChild("Hilight").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
        }

        if (byName.Contains("Medipack"))
        {
            SetSelected(0);
        }
        else if (byName.Contains("Bazooka"))
        {
            SetSelected(1);
        }
        else if (byName.Contains("Grenade"))
        {
            SetSelected(2);
            if (bootCamp != null && bootCamp.hilightShopGrenade)
            {
                bootCamp.hilightShopGrenade = false;
                bootCamp.hilightShopBuy = true;
                GameObject[] go = GameObject.FindGameObjectsWithTag("Purchased");
                foreach (GameObject g in go)
                {
                    string itemName = g.transform.parent.renderer.material.name;
                    itemName = itemName.Remove(itemName.IndexOf('(') - 1);
                    if (itemName.EndsWith("Grenade"))
                    {
                        g.transform.parent.FindChild("Hilight").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
                        break;
                    }
                }
            }
        }
        else if (byName.Contains("AirStrike"))
        {
            SetSelected(3);
        }
        else if (byName.Contains("Paratrooper"))
        {
            SetSelected(4);
        }
        else if (byName.Contains("Intelpack"))
        {
            SetSelected(5);
        }
    }

    /// <summary>
    /// Always updates the texts and price, then sets the buy button's state. Each item needs enough
    /// command points, and most also need a PauseMenu flag refreshed by ShowPauseMenu. The medipack
    /// is also blocked once one has been used, grenades are the only item allowed in boot camp, and
    /// intel is blocked once the map already shows all enemies. Ids outside 0 to 5 only store
    /// selectedId. pauseMenu must have been cached by Start.
    /// </summary>
    public void SetSelected(int id)
    {
        selectedId = id;
        if (id == 0)
        {
            SetTextsMedipack();
            if (UseCommandPoints.enougCP("Medipack") && pauseMenu.airsupportUsable && !isBootCampLevel && !pauseMenu.isMediPackUsed)
            {
                EnableBuyButton();
            }
            else
            {
                DisableBuyButton();
            }
        }
        else if (id == 1)
        {
            SetTextsBazooka();
            if (UseCommandPoints.enougCP("Bazooka") && pauseMenu.airsupportUsable && !isBootCampLevel)
            {
                EnableBuyButton();
            }
            else
            {
                DisableBuyButton();
            }
        }
        else if (id == 2)
        {
            SetTextsGrenade();
            if (UseCommandPoints.enougCP("Grenade") && pauseMenu.airsupportUsable)
            {
                EnableBuyButton();
            }
            else
            {
                DisableBuyButton();
            }
        }
        else if (id == 3)
        {
            SetTextsAirStrike();
            if (UseCommandPoints.enougCP("AirStrike") && pauseMenu.airsupportUsable && !isBootCampLevel)
            {
                EnableBuyButton();
            }
            else {
                DisableBuyButton();
            }
        }
        else if (id == 4)
        {
            SetTextsParatrooper();
            if (UseCommandPoints.enougCP("Paratrooper") && pauseMenu.paratroopersUsable && !isBootCampLevel)
            {
                EnableBuyButton();
            }
            else
            {
                DisableBuyButton();
            }
        }
        else if (id == 5)
        {
            SetTextsIntel();
            if (UseCommandPoints.enougCP("Intelpack") && !GameObject.FindGameObjectWithTag("Features").transform.GetComponent<Map>().showAllEnemies && !isBootCampLevel)
            {
                EnableBuyButton();
            }
            else
            {
                DisableBuyButton();
            }
        }
    }

    /// <summary>
    /// Each case lets PauseMenu charge command points and deliver the item. The drop-style items
    /// then set every soldier's isMoving to false; paratroopers and intel do not. The achievement
    /// call and HideMenu run for every id, including the default and a purchase PauseMenu refused.
    /// </summary>
    public void BuySelected()
    {
        bool doShowIntelMap = false;
        switch (selectedId)
        {
            case 0:
                pauseMenu.BuyMedipack();
                StopSoldiers();
                break;
            case 1:
                pauseMenu.BuyBazooka();
                StopSoldiers();
                break;
            case 2:
                if (isBootCampLevel)
                {
                    BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
                    if (bootCamp != null)
                    {
                        if (bootCamp.hilightShopBuy)
                        {
                            bootCamp.hilightShopBuy = false;
                            buyButtonGO.transform.FindChild("Hilight").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
                        }
                        // Guards against calling BootCamp.NextTask again on later grenade
                        // purchases in the same level.
                        if (!isBootCampNextTaskDone)
                        {
                            isBootCampNextTaskDone = true;
                            bootCamp.NextTask();
                        }
                    }
                }
                pauseMenu.BuyGrenades();
                StopSoldiers();
                break;
            case 3:
                pauseMenu.BuyAirStrike();
                StopSoldiers();
                break;
            case 4:
                pauseMenu.BuyParatrooper();
                break;
            case 5:
                pauseMenu.BuyIntelpack();
                SetPurchasedIconOn("Intelpack");
                doShowIntelMap = true;
                break;
            default:
                break;
        }
        AchievementAgent.AirSupportOrdered();
        HideMenu();
        // Done after HideMenu, so the map request and the disabled "IntelButton" follow the HQ
        // being hidden.
        if (doShowIntelMap)
        {
            inGameMenuMove.ShowMapOnUpdate();
            GameObject.Find("IntelButton").GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
        }
    }

    void StopSoldiers()
    {
        GameObject[] go = GameObject.FindGameObjectsWithTag("Soldier");
        if (go != null)
        {
            for (int i = 0; i < go.Length; i++)
            {
                // Every "Soldier"-tagged object must carry a CharacterBase, or the next line
                // throws.
                CharacterBase character = go[i].transform.GetComponent<CharacterBase>();
                character.isMoving = false;
            }
        }
    }

    /// <summary>
    /// Maps an item name to its text key in the same order of checks as SetSelected(string); a name
    /// matching none gets a fixed fallback string.
    /// </summary>
    string GetLocalizationName(string name)
    {
        if (name.Contains("Medipack"))
        {
            return "MEDIPACK";
        }
        else if (name.Contains("Bazooka"))
        {
            return "BAZOOKA";
        }
        else if (name.Contains("Grenade"))
        {
            return "GRENADE";
        }
        else if (name.Contains("AirStrike"))
        {
            return "AIRSTRIKE";
        }
        else if (name.Contains("Paratrooper"))
        {
            return "PARATROOPER";
        }
        else if (name.Contains("Intelpack"))
        {
            return "INTEL_PACK";
        }
        return "THIS SHOULD NOT HAPPEN!!!";
    }

    /// <summary>
    /// pauseMenu stays null if no "Features" object exists, and later SetSelected and BuySelected
    /// calls depend on it.
    /// </summary>
    void Start()
    {
        if (Application.loadedLevelName == "boot_camp")
        {
            isBootCampLevel = true;
        }
        features = GameObject.FindGameObjectWithTag("Features");
        if (features != null)
        {
            pauseMenu = features.GetComponent<PauseMenu>();
        }
        DisableBuyButton();
        SetPrice(0);
        SetList();
        inGameMenuMove = transform.GetComponent<InGameMenuMove>();
    }

    /// <summary>
    /// The pulse alpha is sin(t*6)*0.5+0.5, which swings between 0 and 1 about once per 1.05
    /// seconds; at t = 0 it is 0.5. It uses realtimeSinceStartup, which keeps running while the
    /// game is paused. Only the first "Purchased" icon whose material ends in "Grenade" is lit.
    /// </summary>
    void Update()
    {
        if (isBootCampLevel)
        {
            BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
            if (bootCamp != null)
            {
                if (bootCamp.hilightShopBuy)
                {
                    buyButtonGO.transform.FindChild("Hilight").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, (Mathf.Sin(Time.realtimeSinceStartup * 6f) * 0.5f + 0.5f)));
                }
                if (bootCamp.hilightShopGrenade)
                {
                    GameObject[] go = GameObject.FindGameObjectsWithTag("Purchased");
                    foreach (GameObject g in go)
                    {
                        string itemName = g.transform.parent.renderer.material.name;
                        itemName = itemName.Remove(itemName.IndexOf('(') - 1);
                        if (itemName.EndsWith("Grenade"))
                        {
                            g.transform.parent.FindChild("Hilight").renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, (Mathf.Sin(Time.realtimeSinceStartup * 6f) * 0.5f + 0.5f)));
                            break;
                        }
                    }
                }
            }
        }
        // Closes the open menu on the support hotkey once keyHideDelay has passed.
        if (isMenuOpen)
        {
            if (Input.GetButtonDown(GameSettings.supportHotkey) && keyHideDelay < Time.realtimeSinceStartup)
            {
                HideMenu();
            }
        }
    }

    /// <summary>
    /// On the first LateUpdate runStack goes from 0 to 1 and returns. On the second, the parent is
    /// moved up 10000 units once, after the list has had a frame to build.
    /// </summary>
    void LateUpdate()
    {
        if (runStack < 1)
        {
            runStack++;
            return;
        }
        if (!isListPopulated)
        {
            isListPopulated = true;
            transform.parent.Translate(new Vector3(0f, 10000f, 0f));
        }
    }

    /// <summary>
    /// Clears the list, then adds the six items in id order with materials loaded from Resources,
    /// for example "InGameMaterials/StoreGrenade", passing the total count 6. The material names
    /// are what SetPurchasedIconOn and the grenade highlight later match by suffix.
    /// </summary>
    void SetList()
    {
        UIScrollList list = itemListGO.GetComponent<UIScrollList>();
        GetComponent<ListPopulatorInGame>().ClearList(list);
        string[] prefabNames = { "Medipack", "Bazooka", "Grenade", "AirStrike", "Paratrooper", "Intelpack" };
        for (int i = 0; i < prefabNames.Length; i++)
        {
            string tmpStr = prefabNames[i];
            GetComponent<ListPopulatorInGame>().AddNewItem(list, tmpStr, (Material)Resources.Load("InGameMaterials/Store" + tmpStr), prefabNames.Length);
        }
    }

    /// <summary>
    /// The zombie branch only spawns the zombie pause prefab at (0, -55, -5) from "InGameButtons"
    /// and hides the buttons. It neither calls PauseMenu nor sets isMenuOpen, so the hotkey close
    /// in Update does not apply. The normal branch uses a local pauseMenu looked up again here
    /// instead of the cached field.
    /// </summary>
    public void ShowMenu()
    {
        if (MenuProperties.nextMissionIsZombie)
        {
            Instantiate(zombiePauseMenuPrefab, GameObject.FindWithTag("InGameButtons").transform.position + new Vector3(0f, -55f, -5f), GameObject.FindWithTag("InGameButtons").transform.rotation);
            InGameButtons inGameButtons = IngameMenuTree.transform.parent.GetComponentInChildren<InGameButtons>();
            inGameButtons.HideAllButtons();
        }
        else
        {
            GameObject featuresObject = GameObject.FindGameObjectWithTag("Features");
            PauseMenu pauseMenu = featuresObject.GetComponent<PauseMenu>();
            InGameButtons inGameButtons = transform.parent.parent.GetComponentInChildren<InGameButtons>();
            selectedItemId = -1;
            if (isBootCampLevel)
            {
                GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().HideTextAndBackground();
            }
            pauseMenu.ShowPauseMenu();
            UpdateButtons();
            inGameButtons.HideAllButtons();
            inGameMenuMove.ShowHQ(0f);

            SetPrice(0);
            isMenuOpen = true;
            keyHideDelay = Time.realtimeSinceStartup + 0.5f;
        }
    }

    /// <summary>
    /// Clears the shown selection, hides the pause state and the HQ view, and stops the hotkey
    /// check in Update.
    /// </summary>
    public void HideMenu()
    {
        ResetSelection();
        GameObject featuresObject = GameObject.FindGameObjectWithTag("Features");
        PauseMenu pauseMenu = featuresObject.GetComponent<PauseMenu>();
        InGameButtons inGameButtons = transform.parent.parent.GetComponentInChildren<InGameButtons>();
        selectedItemId = -1;
        pauseMenu.HidePauseMenu();
        inGameMenuMove.HideHQ();
        isMenuOpen = false;
    }

    /// <summary>
    /// Spawns the abort dialog at the position and rotation of the "InGameButtons" object;
    /// AbortConfirmation handles its buttons.
    /// </summary>
    public void ShowAbortDialog()
    {
        Instantiate(AbortPrefab, GameObject.FindWithTag("InGameButtons").transform.position, GameObject.FindWithTag("InGameButtons").transform.rotation);
    }

    /// <summary>
    /// Unpauses before loading. Boot camp resets level statics, its command points and its dog tags
    /// and returns to "MenuMain". Other levels abandon the mission and load "Debrief".
    /// </summary>
    public void AbortMission()
    {
        PauseGame.Unpause();
        if (isBootCampLevel)
        {
            LevelStatics.ResetLevelStatics();
            CommandPoints.ResetBootCampCommandPoints();
            DogTags.ResetBootCampDogTags();
            GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("MenuMain", 0f);
        }
        else
        {
            GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>().AbandonMission();
            GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("Debrief", 0f);
        }
    }

    public void SetRealMoneyMenuGO(GameObject go)
    {
    }
}
