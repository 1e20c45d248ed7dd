/*
 * Drives the briefing store pane. Selecting an item by name or by type fills the topic,
 * description and price texts, and the buy button is enabled only when PlayerPurchasedStuff
 * reports enough currency and availability; BuySelectedItem then buys it and refreshes icons and
 * soldiers. Start caches the SpriteText and UIActionBtn components the other methods use, so it
 * must run before them. Each frame, Update pulses the alpha of tab lights and of item highlights
 * for a specialist shown in a BriefingMenu popup or a flagged training package. Scene items are
 * matched through the material name on the parent of each object tagged Purchased.
 */
using UnityEngine;

public class BriefingBuyStuff : MonoBehaviour {
    const string strMachineGunner = "MachineGunner";
    const string strDeltaForce = "DeltaForceSpecialist";
    const string strMedic = "Medic";
    const string strExtraSoldier = "ExtraSoldier";
    const string strAirborne = "AirborneSpecialist";
    const string strGrenadier = "Grenadier";
    const string strMagazine = "Magazine";
    const string strScope = "Scope";
    const string strHeavyBarrel = "HeavyBarrel";
    const string strLightArmor = "LightArmor";
    const string strHeavyArmor = "HeavyArmor";
    const string strBootCampTraining = "BootCampTraining";
    const string strInfantryTraining = "InfantryTraining";
    const string strMarineTraining = "MarineTraining";
    const string strRangerTraining = "RangerTraining";
    const string strSpecOpsTraining = "SpecOpsTraining";
    const string strAirborneTraining = "AirborneTraining";
    const string strDeltaForceTraining = "DeltaForceTraining";

    /// <summary>
    /// Item currently shown in the detail pane and the one BuySelectedItem tries to buy.
    /// </summary>
    PlayerPurchasedStuff.ItemType selectedItem;

    //GameObjects
    public GameObject BuyButtonGO;
    /// <summary>
    /// Cached from BuyButtonGO in Start; Enable/DisableBuyButton switch its control state.
    /// </summary>
    UIActionBtn BuyButtonUIAB;

    public GameObject ItemTopicGO;
    SpriteText itemText;

    public GameObject ItemDescriptionGO;
    SpriteText itemDecription;

    public GameObject ItemPriceGO;
    SpriteText itemPrice;

    public GameObject DTPriceGO;
    SpriteText DTPrice;

    public GameObject TrainingTabLight, SoldiersTabLight;

    /// <summary>
    /// Set to -1 by ResetSelection, meaning nothing is selected.
    /// </summary>
    public int selectedItemId = -1;

    bool isMachineGunnerAvailable;
    bool isDeltaForceAvailable;
    bool isMedicAvailable;
    bool isExtraSoldierAvailable;
    bool isAirborneAvailable;
    bool isGrenadierAvailable;

    bool isMagazineAvailable;
    bool isScopeAvailable;
    bool isHeavyBarrelAvailable;
    bool isLightArmorAvailable;
    bool isHeavyArmorAvailable;

    bool isBootCampTrainingAvailable;
    bool isInfantryTrainingAvailable;
    bool isMarineTrainingAvailable;
    bool isRangerTrainingAvailable;
    bool isSpecOpsTrainingAvailable;
    bool isAirborneTrainingAvailable;
    bool isDeltaForceTrainingAvailable;

    /// <summary>
    /// Set on the first Update so CheckAvailibilityOfShopItems runs exactly once more there, after
    /// Start already ran it.
    /// </summary>
    bool isFirstUpdateDone;

    /// <summary>
    /// While true, Update pulses the training tab light; checkNewUpgrades sets and clears it, while
    /// isNewSoldiers below is only read here and drives the soldiers tab light.
    /// </summary>
    public bool isNewUpgrades;
    public bool isNewSoldiers;

    /// <summary>
    /// Mirrors the buy button. It is true only after EnableBuyButton, and BuySelectedItem returns
    /// at once while it is false.
    /// </summary>
    bool isEnoughPoints;

    /// <summary>
    /// Training package flagged by checkNewUpgrades, or empty. Update blinks its highlight until
    /// SetSelectedItem selects it and resets this to empty.
    /// </summary>
    PlayerPurchasedStuff.ItemType newUpgrade;

    readonly Vector3 nearScreen = new Vector3(0, 0, 1);
    readonly Vector3 awayFromScreen = new Vector3(10000, 0, 1);

    /// <summary>
    /// Walks itemTypes in order and stops at the first training package that is both affordable
    /// with dog tags and still available. Only one package is flagged even when several qualify; if
    /// none is found, both fields are cleared.
    /// </summary>
    public void checkNewUpgrades() {
        int i = 0;

        for (i = 0; i < PlayerPurchasedStuff.itemTypes.Count; i++) {
            PlayerPurchasedStuff.ItemType type = (PlayerPurchasedStuff.ItemType)PlayerPurchasedStuff.itemTypes[i];

            if (PlayerPurchasedStuff.GetItemClass(type) == PlayerPurchasedStuff.ItemClass.trainingPackage) {
                if (UseDogTags.EnougDT(PlayerPurchasedStuff.GetItemName(type))) {
                    if (PlayerPurchasedStuff.isUpgradeAvailable(type)) {
                        isNewUpgrades = true;
                        newUpgrade = type;
                        return;
                    }
                }
            }
        }

        newUpgrade = PlayerPurchasedStuff.ItemType.empty;
        isNewUpgrades = false;
        return;
    }

	// Use this for initialization
	void Start () {
        // Availability is read before the component lookups; the button then starts disabled,
        // scaled to zero, and with both prices hidden.
        CheckAvailibilityOfShopItems();

        // Must be cached before DisableBuyButton, which sets this component's control state.
        BuyButtonUIAB = BuyButtonGO.GetComponent<UIActionBtn>();
        // DTPrice and itemPrice are still null here, so DisableBuyButton's null check skips
        // recoloring them on this call.
        DisableBuyButton();
        HideBuyButton();

        itemText = ItemTopicGO.GetComponent<SpriteText>();
        itemDecription = ItemDescriptionGO.GetComponent<SpriteText>();
        // The price texts sit on child objects, hence GetComponentInChildren.
        itemPrice = ItemPriceGO.GetComponentInChildren<SpriteText>();

        DTPrice = DTPriceGO.GetComponentInChildren<SpriteText>();

        HideBothCPandDT();

        checkNewUpgrades();
	}

    /// <summary>
    /// Returns the Hilight child's material for the first Purchased object whose parent material
    /// name, cut before " (", ends with itemName, or null if none matches. Because of EndsWith,
    /// "StoreMedic" matches "Medic".
    /// </summary>
    Material GetMaterialToItem(string itemName) {
        GameObject[] items;
        items = GameObject.FindGameObjectsWithTag("Purchased");

        foreach (GameObject item in items) {
            string itemMaterialName = item.transform.parent.renderer.material.name;
            // Expects every such material name to contain '('. For "StoreMedic (Instance)", '(' is
            // at 11, so Remove(10) keeps "StoreMedic".
            itemMaterialName = itemMaterialName.Remove(itemMaterialName.IndexOf('(') - 1);

            if (itemMaterialName.EndsWith(itemName)) {
                return item.transform.parent.FindChild("Hilight").renderer.material;
            }
        }

        return null;
    }

    /// <summary>
    /// The highlight is looked up only when current equals selected. Its alpha then follows
    /// sin(6t)·0.5 + 0.5, swinging between 0 and 1 with a period of 2π/6 ≈ 1.05 s.
    /// </summary>
    void BlinkNewItem(PlayerPurchasedStuff.ItemType selected, PlayerPurchasedStuff.ItemType current) {
        Material material = null;

        if (current == selected) {
            material = GetMaterialToItem(PlayerPurchasedStuff.GetItemName(selected));
        }
        if (material != null) {
            material.SetColor("_Color", new Color(1, 1, 1, Mathf.Sin(Time.time * 6) * 0.5f + 0.5f));
        }
    }

    // Update is called once per frame
	void Update () {
        if (!isFirstUpdateDone) {
            isFirstUpdateDone = true;
            CheckAvailibilityOfShopItems();
        }

        if (isNewUpgrades) {
            // Same pulse formula as BlinkNewItem, applied to the tab light rather than an item
            // highlight.
            TrainingTabLight.transform.renderer.material.SetColor("_Color", new Color(1, 1, 1, Mathf.Sin(Time.time * 6) * 0.5f + 0.5f));
        }

        if (isNewSoldiers) {
            SoldiersTabLight.transform.renderer.material.SetColor("_Color", new Color(1, 1, 1, Mathf.Sin(Time.time * 6) * 0.5f + 0.5f));
        }

        // Looked up every frame from the grandparent's BriefingInit child. Its showedPopup names
        // the specialist the popup advertised, or empty.
        GameObject chatbox = transform.parent.parent.FindChild("BriefingInit").gameObject;
        PlayerPurchasedStuff.ItemType showedPopup = chatbox.GetComponent<BriefingMenu>().showedPopup;
        
        // Each call blinks only when its type equals showedPopup, so just the advertised
        // specialist's highlight pulses.
        BlinkNewItem(PlayerPurchasedStuff.ItemType.grenadier, showedPopup);
        BlinkNewItem(PlayerPurchasedStuff.ItemType.airborne, showedPopup);
        BlinkNewItem(PlayerPurchasedStuff.ItemType.deltaForce, showedPopup);
        BlinkNewItem(PlayerPurchasedStuff.ItemType.machineGunner, showedPopup);
        BlinkNewItem(PlayerPurchasedStuff.ItemType.medic, showedPopup);

        // Passing newUpgrade as current makes only the matching training package blink among all
        // training packages.
        if (newUpgrade != PlayerPurchasedStuff.ItemType.empty) {
            int i = 0;

            for (i = 0; i < PlayerPurchasedStuff.itemTypes.Count; i++) {
                PlayerPurchasedStuff.ItemType type = (PlayerPurchasedStuff.ItemType)PlayerPurchasedStuff.itemTypes[i];

                if (PlayerPurchasedStuff.GetItemClass(type) == PlayerPurchasedStuff.ItemClass.trainingPackage) {
                    BlinkNewItem(type, newUpgrade);
                }
            }
        }
	}
    
    /// <summary>
    /// The button is hidden and shown by scaling between zero and one rather than deactivating the
    /// object.
    /// </summary>
    void HideBuyButton() {
        BuyButtonGO.transform.localScale = Vector3.zero;
    }

    void ShowBuyButton() {
        BuyButtonGO.transform.localScale = Vector3.one;
    }

    void EnableBuyButton() {
        BuyButtonUIAB.SetControlState(UIButton.CONTROL_STATE.NORMAL);

        if (DTPrice != null && itemPrice != null) {
            DTPrice.SetColor(Color.white);
            itemPrice.SetColor(Color.white);
        }
        isEnoughPoints = true;
    }

    void DisableBuyButton() {
        // The null check lets this run from Start before the price texts are cached.
        if (DTPrice != null && itemPrice != null) {
            DTPrice.SetColor(Color.grey);
            itemPrice.SetColor(Color.grey);
        }
        isEnoughPoints = false;
        BuyButtonUIAB.SetControlState(UIButton.CONTROL_STATE.DISABLED);
    }

    /// <summary>
    /// Loops over ItemPriceGO's child count and uses the same index on DTPriceGO, so DTPriceGO
    /// needs at least as many children.
    /// </summary>
    void HideBothCPandDT() {
        for (int i = 0; i < ItemPriceGO.transform.GetChildCount(); i++) {
            ItemPriceGO.transform.GetChild(i).renderer.enabled = false;
            DTPriceGO.transform.GetChild(i).renderer.enabled = false;
        }
    }

    /// <summary>
    /// ShowCPPrice and ShowDTPrice enable one price display's renderers and disable the other's,
    /// child by child, with the same child-count precondition.
    /// </summary>
    void ShowCPPrice() {
        for (int i = 0; i < ItemPriceGO.transform.GetChildCount(); i++) {
            DTPriceGO.transform.GetChild(i).renderer.enabled = false;
            ItemPriceGO.transform.GetChild(i).renderer.enabled = true;
        }
    }

    void ShowDTPrice() {
        for (int i = 0; i < ItemPriceGO.transform.GetChildCount(); i++) {
            ItemPriceGO.transform.GetChild(i).renderer.enabled = false;
            DTPriceGO.transform.GetChild(i).renderer.enabled = true;
        }
    }

    /// <summary>
    /// Refreshes the cached flags: specialists through isSpecialistAvailable, and weapon, armor and
    /// training items through isUpgradeAvailable.
    /// </summary>
    void CheckAvailibilityOfShopItems() {
        isMachineGunnerAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.machineGunner);
        isDeltaForceAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.deltaForce);
        isMedicAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.medic);
        isExtraSoldierAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.extraSoldier);
        isAirborneAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.airborne);
        isGrenadierAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.grenadier);

        isMagazineAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.magazine);
        isScopeAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.scope);
        isHeavyBarrelAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.heavyBarrel);
        isLightArmorAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.lightArmor);
        isHeavyArmorAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.heavyArmor);

        isBootCampTrainingAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.bootCampTraining);
        isInfantryTrainingAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.infantryTraining);
        isMarineTrainingAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.marineTraining);
        isRangerTrainingAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.rangerTraining);
        isSpecOpsTrainingAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.specOpsTraining);
        isAirborneTrainingAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.airborneTraining);
        isDeltaForceTrainingAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.deltaForceTraining);
    }

    /// <summary>
    /// Marks an item as purchased by scaling every matching Purchased object to one. All objects
    /// whose parent material name ends with the name are affected, not just the first.
    /// </summary>
    void SetPurchasedIconOn (string name){
                GameObject[] items;
                items = GameObject.FindGameObjectsWithTag("Purchased");

                foreach (GameObject item in items)
                {
                    
                    string itemMaterialName = item.transform.parent.renderer.material.name;
                    itemMaterialName = itemMaterialName.Remove(itemMaterialName.IndexOf('(') - 1);
                    if (itemMaterialName.EndsWith(name)) {

                        item.transform.localScale = Vector3.one;
                    }
                }
    }

    /// <summary>
    /// Lock icons follow unlock state. "Store" is stripped before the unlock check, so "StoreMedic
    /// (Instance)" becomes "Medic" (Remove(5) drops " (Instance)").
    /// </summary>
    void UpdateLockIcons()
    {
        GameObject[] items;
        items = GameObject.FindGameObjectsWithTag("Purchased");

        foreach (GameObject item in items)
        {
            string itemMaterialName = item.transform.parent.renderer.material.name;
            string itemMaterialName2 = itemMaterialName.Replace("Store",string.Empty);
            itemMaterialName2 = itemMaterialName2.Remove(itemMaterialName2.IndexOf('(') - 1);

            // A Purchased marker scaled above 0.5, as SetPurchasedIconOn leaves it, also hides the
            // lock. Otherwise the lock shows at (0.65, 1, 1).
            if(PlayerPurchasedStuff.isUnlocked(itemMaterialName2) || item.transform.localScale.x > 0.5f) {
                item.transform.parent.transform.FindChild("Lock").transform.localScale = Vector3.zero;
            }
            else {
                item.transform.parent.transform.FindChild("Lock").transform.localScale = new Vector3(0.65f, 1, 1);
            }
        }
    }

    public void BuySelectedItem()
    {
        // Nothing happens unless the last selection enabled the buy button.
        if (isEnoughPoints == false) {
            return;
        }
        // start renumber           
        GameObject chatbox = transform.parent.parent.FindChild("BriefingInit").gameObject;
        // BriefingMenu.SetOldRanks is called before anything is bought, and UpdateSoldiers(false)
        // is called at the end, bracketing the purchase.
        chatbox.GetComponent<BriefingMenu>().SetOldRanks();
        // end renumber

        string selectedItemName = PlayerPurchasedStuff.GetItemName(selectedItem);

        // Currency and availability are checked again at buy time. If either fails, nothing is
        // bought, but the refresh below still runs.
        if (PlayerPurchasedStuff.EnoughCurrency(selectedItem) && PlayerPurchasedStuff.isAvailable(selectedItem))
        {

            PlayerPurchasedStuff.BuyWithCurrency(selectedItem, false);
            PlayerPurchasedStuff.AddItem(selectedItem);
            SetPurchasedIconOn(selectedItemName);
        }

        // Re-selecting the same item recomputes the button state and price for the new balance and
        // availability.
        CheckAvailibilityOfShopItems();
        UpdateLockIcons();
        SetSelectedItem(selectedItem);

        // Campaign briefings move active soldiers to the living pool. Single missions save their
        // face ids and empty the list before the soldiers are rebuilt.
        if (MenuProperties.isSingleMission == false) {
            SoldierStorage.MoveActiveSoldiersToLiving();

        }
        else {
            //singleMision
            SingleMissionFaceIds.SaveSingleMissionFaceIds(SoldierStorage.activeSoldiers);
            SoldierStorage.EmptyActiveSoldiers();
        }

        chatbox.GetComponent<BriefingMenu>().UpdateSoldiers(false);
    }

    /// <summary>
    /// Returns the pane to the no-selection state: button disabled and hidden, prices hidden, and
    /// default texts. The platform newline is passed as {0} to the description format.
    /// </summary>
    public void ResetSelection()
    {
        selectedItemId = -1;
        DisableBuyButton();
        HideBuyButton();
        HideBothCPandDT();

        itemText.Text = TextManager.GetText("BRIEFING_STORE_ITEM_TOPIC_DEFAULT_ITEMS");
        CheckAvailibilityOfShopItems();
        // Availability is refreshed before the default description is formatted.
        itemDecription.Text = string.Format(TextManager.GetText("BRIEFING_STORE_ITEM_DESCRIPTION_DEFAULT_ITEMS"), System.Environment.NewLine);
    }

    /// <summary>
    /// An id of 1 or 2 replaces the defaults with specialist or training texts; any other id keeps
    /// the item defaults.
    /// </summary>
    public void ResetSelection(int id){
        ResetSelection();

        if (id == 1) {
            itemText.Text = TextManager.GetText("BRIEFING_STORE_ITEM_TOPIC_DEFAULT_SPECIALIST");
            itemDecription.Text = string.Format(TextManager.GetText("BRIEFING_STORE_ITEM_DESCRIPTION_DEFAULT_SPECIALIST"), System.Environment.NewLine);
        }

        if (id == 2) {
            itemText.Text = TextManager.GetText("BRIEFING_STORE_ITEM_TOPIC_DEFAULT_TRAINING");
            itemDecription.Text = string.Format(TextManager.GetText("BRIEFING_STORE_ITEM_DESCRIPTION_DEFAULT_TRAINING"), System.Environment.NewLine);
        }
    }

    /// <summary>
    /// Normalizes a store object name before selecting. "Store" is removed and, when '(' sits at
    /// index 2 or later, everything from the character before it is cut, so "StoreMedic (Instance)"
    /// becomes "Medic".
    /// </summary>
    public void SetSelectedItem(string byName)
    {
        ShowBuyButton();
        byName = byName.Replace("Store",string.Empty);
        // we need to delete "(Instance)" suffix from android build
        int index = byName.IndexOf('(') - 1;
        // A name with no '(' gives index −2 and is left whole.
        if (index > 0) {
            byName = byName.Remove(index);
        }

        SetSelectedItem(PlayerPurchasedStuff.GetItemTypeByName(byName));

        // Selecting the item a popup advertised, or the flagged training package, sets its
        // highlight alpha to 0 and resets the marker to empty so Update stops blinking it.
        if (PlayerPurchasedStuff.GetItemTypeByName(byName) == transform.parent.parent.FindChild("BriefingInit").GetComponent<BriefingMenu>().showedPopup) {
            GetMaterialToItem(byName).SetColor("_Color", new Color(1, 1, 1, 0));
            transform.parent.parent.FindChild("BriefingInit").GetComponent<BriefingMenu>().showedPopup = PlayerPurchasedStuff.ItemType.empty;
        }

            if (PlayerPurchasedStuff.GetItemTypeByName(byName) == newUpgrade) {
                GetMaterialToItem(byName).SetColor("_Color", new Color(1, 1, 1, 0));
                newUpgrade = PlayerPurchasedStuff.ItemType.empty;
            }
    }

    /// <summary>
    /// Builds a text key from an item name. The first character is kept as is; each later character
    /// is upper-cased, and any character that is not lowercase (capitals, digits) gets "_" before
    /// it. For example, "MachineGunner" with topic true gives
    /// "BRIEFING_STORE_ITEM_TOPIC_MACHINE_GUNNER".
    /// </summary>
    string GetLocalizationName(string name, bool topic)
    {
        // The name must be non-empty, since index 0 is read directly.
        string locname = name[0].ToString();
        for (int i = 1; i < name.Length; i++)
        {
            char c = name[i];
            if (char.IsLower(c) == false)
                locname += "_" + char.ToUpper(c);
            else
                locname += char.ToUpper(c);
        }

        if (topic)
            return "BRIEFING_STORE_ITEM_TOPIC_" + locname;
        else
            return "BRIEFING_STORE_ITEM_DESCRIPTION_" + locname;
    }

    /// <summary>
    /// Shared selection path for the string overload and BuySelectedItem. It refreshes
    /// availability, enables the button only if currency suffices and the item is available, fills
    /// the localized topic and description, then shows one price kind.
    /// </summary>
    public void SetSelectedItem(PlayerPurchasedStuff.ItemType newSelection)
    {
        selectedItem = newSelection;

        CheckAvailibilityOfShopItems();

        if (PlayerPurchasedStuff.EnoughCurrency(selectedItem) && PlayerPurchasedStuff.isAvailable(selectedItem))
        {
            EnableBuyButton();
        }
        else
        {
            DisableBuyButton();
        }

        itemText.Text = TextManager.GetText(GetLocalizationName(PlayerPurchasedStuff.GetItemName(selectedItem), true));
        itemDecription.Text = string.Format(TextManager.GetText(GetLocalizationName(PlayerPurchasedStuff.GetItemName(selectedItem), false)), System.Environment.NewLine);
        // Command-point items show their price through Functions.GetSpaceToCPAmount; other items
        // show the UseDogTags price as a plain number.
        if (PlayerPurchasedStuff.IsCPItem(selectedItem) == true)
        {
            ShowCPPrice();
            itemPrice.Text = Functions.GetSpaceToCPAmount(UseCommandPoints.getPrice(PlayerPurchasedStuff.GetItemName(selectedItem)).ToString());
        }
        else
        {
            ShowDTPrice();
            DTPrice.Text = UseDogTags.GetPrice(PlayerPurchasedStuff.GetItemName(selectedItem)).ToString();
        }
    }
}
