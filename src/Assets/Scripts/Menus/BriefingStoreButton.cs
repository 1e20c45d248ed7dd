/*
 * Drives one store item button on the briefing screen; transform.parent is the button object,
 * placed in a grid of rows. The selection lives in a BriefingBuyStuff on the "BuyStuff" child of
 * the ancestor six levels up, so all buttons share it. Start clears it, a click writes this
 * button's id and material name into it, and LateUpdate re-highlights whichever button's id
 * matches. Every frame CheckPrices sets the labels and button tint back to white.
 */
using UnityEngine;

public class BriefingStoreButton : MonoBehaviour {
  #region public members
  public int id = -1;
  #endregion

  /// <summary>
  /// Reads the item's name, description and material name, then sets the Name and NameDG labels and
  /// the parent button to white; runs from Start and every Update.
  /// </summary>
  private void CheckPrices() {
    string itemName = transform.parent.FindChild("Name").GetComponent<SpriteText>().Text;
    itemName = itemName.Replace(" ", string.Empty);
    string descName = transform.parent.FindChild("NameDG").GetComponent<SpriteText>().Text;
    string itemType = transform.parent.renderer.sharedMaterial.name;


    Color defaultColor = Color.white;


    transform.parent.FindChild("Name").GetComponent<SpriteText>().SetColor(defaultColor);
    transform.parent.FindChild("NameDG").GetComponent<SpriteText>().SetColor(defaultColor);
    transform.parent.GetComponent<UIActionBtn>().SetColor(defaultColor);
  }

  #region standard methods
  void Start() {
    itemLinks[0] = new ItemLink("StoreMachineGunner", PlayerPurchasedStuff.ItemType.machineGunner);
    itemLinks[1] = new ItemLink("StoreDeltaForce", PlayerPurchasedStuff.ItemType.deltaForce);
    itemLinks[2] = new ItemLink("StoreMedic", PlayerPurchasedStuff.ItemType.medic);
    itemLinks[3] = new ItemLink("StoreAirborne", PlayerPurchasedStuff.ItemType.airborne);
    itemLinks[4] = new ItemLink("StoreGrenadier", PlayerPurchasedStuff.ItemType.grenadier);
    itemLinks[5] = new ItemLink("StoreBootCampTraining", PlayerPurchasedStuff.ItemType.bootCampTraining);
    itemLinks[6] = new ItemLink("StoreInfantryTraining", PlayerPurchasedStuff.ItemType.infantryTraining);
    itemLinks[7] = new ItemLink("StoreMarineTraining", PlayerPurchasedStuff.ItemType.marineTraining);
    itemLinks[8] = new ItemLink("StoreRangerTraining", PlayerPurchasedStuff.ItemType.rangerTraining);
    itemLinks[9] = new ItemLink("StoreSpecOpsTraining", PlayerPurchasedStuff.ItemType.specOpsTraining);
    itemLinks[10] = new ItemLink("StoreAirborneTraining", PlayerPurchasedStuff.ItemType.airborneTraining);
    itemLinks[11] = new ItemLink("StoreDeltaForceTraining", PlayerPurchasedStuff.ItemType.deltaForceTraining);

    CheckPrices();

    // A button with no great-grandparent isn't inside the grid, so it skips the six-level walk to
    // BuyStuff.
    if (transform.parent.parent.parent == null) {
      return;
    }

    transform.parent.parent.parent.parent.parent.parent.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().selectedItemId = -1;
  }

  void Update() {
    CheckPrices();
  }

  /// <summary>
  /// Runs after every Update this frame, so the highlight for the selected id is applied last;
  /// buttons with other ids are only set back to normal by OnClick.
  /// </summary>
  void LateUpdate() {
    if (transform.parent.parent.parent == null) {
      return;
    }

    if (transform.parent.parent.parent.parent.parent.parent.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().selectedItemId == id) {
      transform.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.HIGHLIGHTED);
    }
  }

  private void OnClick() {
    transform.parent.parent.parent.parent.parent.parent.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().selectedItemId = id;
    transform.parent.parent.parent.parent.parent.parent.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().SetSelectedItem(transform.parent.renderer.sharedMaterial.name);
    Transform pTransform = transform.parent.parent.parent;
    // The great-grandparent's children are rows and each row's children are cells; every cell
    // button whose id differs is reset to normal, so buttons sharing this id keep their state.
    for (int i = 0; i < pTransform.GetChildCount(); ++i) {
      Transform rowTransform = pTransform.GetChild(i);
      for (int j = 0; j < rowTransform.GetChildCount(); ++j) {
        if (rowTransform.GetChild(j).GetComponentInChildren<BriefingStoreButton>().id != id) {
          rowTransform.GetChild(j).GetComponentInChildren<BriefingStoreButton>().transform.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
      }
    }
  }
  #endregion
  #region private members
  /// <summary>
  /// Pairs a store object name with its item type; Start fills itemLinks with twelve of these.
  /// </summary>
  private struct ItemLink {
    public string name;
    public PlayerPurchasedStuff.ItemType type;

    public ItemLink(string n, PlayerPurchasedStuff.ItemType t) {
      this.name = n;
      this.type = t;
    }
  }
  private ItemLink[] itemLinks = new ItemLink[12];
  #endregion
}
