/*
 * Shows the squad's Toughness and FirePower as bars scaled to a maximum for the active soldier
 * count: a full Total bar, the current value, and the value after buying selectedItem. UpdateBars
 * does the work and returns early while there are no active soldiers.
 */
using UnityEngine;

public class Groupstats : MonoBehaviour {
  #region public members
  public Color totalColor;
  public Color currentColor;
  public Color potentialColor;

  private float maxStrength;
  private float maxFirePower;
  private float currentStrength;
  private float currentFirePower;
  private float potentialStength;
  private float potentialFirePower;
  private CalcMaxProperties calc;

  public PlayerPurchasedStuff.ItemType selectedItem;
  #endregion

  #region standard methods
  void Start() {
  }

  private void EditBarValue(Transform t, string name, Color c, float size) {
    var bar = t.FindChild(name).GetComponent<BarSize>();
    bar.SetColor(c);
    bar.size = size;
  }

  /// <summary>
  /// Potential is raised to at least current, so that bar never shows less than the current one.
  /// </summary>
  private void EditValues(Transform t, float current, float potential) {
    EditBarValue(t, "Total", totalColor, 1f);
    if (potential < current) {
      potential = current;
    }
    EditBarValue(t, "Potential", potentialColor, potential);
    EditBarValue(t, "Current", currentColor, current);
  }

  /// <summary>
  /// Updates bars according to current and potential.
  /// </summary>
  public void UpdateBars() {
    if (SoldierStorage.activeSoldiers == null) {

      return;
    }

    if (SoldierStorage.activeSoldiers.Length <= 0) {
      return;
    }

    // Maxima are computed with the soldier count at the first valid call and kept while positive;
    // the check below stops a zero maximum from dividing the bars.
    if (maxStrength <= 0)
      maxStrength = calc.GetMaxStrength(SoldierStorage.activeSoldiers.Length);
    if (maxFirePower <= 0)
      maxFirePower = calc.GetMaxFirePower(SoldierStorage.activeSoldiers.Length);


    if (maxStrength == 0 || maxFirePower == 0) {
      return;
    }

    // A specialist chosen while specialists are full is replaced by empty, so potential shows no
    // added specialist.
    if ((PlayerPurchasedStuff.GetItemClass(selectedItem) == PlayerPurchasedStuff.ItemClass.specialist) && PlayerPurchasedStuff.IsSpecialistsFull())
      selectedItem = PlayerPurchasedStuff.ItemType.empty;


    currentStrength = calc.GetCurrentStrength();
    potentialStength = calc.GetPontentialStength(selectedItem);

    currentFirePower = calc.GetCurrentFirePower();
    potentialFirePower = calc.GetPotentialFirePower(selectedItem);

    // Bars are fractions of the maximum: current strength 30 of 60 gives a Current bar of 0.5.
    EditValues(transform.FindChild("Toughness"), currentStrength / maxStrength, potentialStength / maxStrength);
    EditValues(transform.FindChild("FirePower"), currentFirePower / maxFirePower, potentialFirePower / maxFirePower);
  }

  void Update() {
  }
  #endregion
}
