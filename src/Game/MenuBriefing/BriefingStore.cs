/*
 * Drives the briefing store panel, which switches a scroll list between upgrades, extra soldiers
 * and trainings. Each Select method clears the matching new-item highlight where there is one, and
 * rebuilds the list only if the category changes. SetList empties the list and refills it through
 * ListPopulator with fixed item names and their store materials. selectedTab is shared with the
 * BriefingShopTab buttons, which read it to light the active tab and write it when tapped.
 * currentList starts at the enum's first value, so Start shows upgrades first.
 */
using UnityEngine;
using System.Collections.Generic;

public class BriefingStore : MonoBehaviour {
	
	/// <summary>
	/// UPGRADES is 0, so a fresh currentList selects the upgrades list.
	/// </summary>
	enum ListTypes {UPGRADES=0,EXTRA_SOLDIERS,TRAININGS};
	

	// save which list is needed at the moment
	private ListTypes currentList;
	/// <summary>
	/// Set by BriefingShopTab when a tab is tapped; each tab whose id matches stays in the active
	/// state.
	/// </summary>
	public int selectedTab = 1;

	// Use this for initialization
	void Awake () {
		float scrollListUnitWidth = .448f;
		
	 	float a = Mathf.Abs((Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)) - 
    		Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0))).x);

	 	float b = Mathf.Abs((Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)) - 
    		Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height,0))).y);

        // calculate height
        float startHeight = -a/2f ;
        float startGap = a*0.03f;
        float startWidth = b*0.12f;
	}
	
	/// <summary>
	/// Turns a camel-case item name into a text key: lowercase letters are uppercased, and any
	/// other character gets an underscore before it. For example "HeavyBarrel" becomes
	/// "BRIEFING_STORE_ITEM_TOPIC_HEAVY_BARREL". The first character is copied unchanged, and an
	/// empty name throws.
	/// </summary>
	string GetLocalizationName(string name) {
		// convert camel case to upper case words separated by underscores
		string localization = name[0].ToString();
		
		for (int i = 1; i < name.Length; i++) {
			char current = name[i];
			if (char.IsLower(current)) {
				localization += char.ToUpper(current).ToString();
			} else {
				localization += "_" + char.ToUpper(current).ToString();
			}
		}

		
		return "BRIEFING_STORE_ITEM_TOPIC_" + localization;
	}
	
	public void SelectExtraSoldiers() {
		// Clears the new-soldiers mark set by BriefingMenu and fades the tab highlight to zero
		// alpha.
		this.transform.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().isNewSoldiers = false;
		this.transform.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().SoldiersTabLight.transform.renderer.material.SetColor("_Color", new Color(1f,1f,1f,0f));

		// The list is rebuilt only when the category actually changes, so tapping the open tab
		// keeps its scroll position and items.
		if (currentList != ListTypes.EXTRA_SOLDIERS) {
			SetList(ListTypes.EXTRA_SOLDIERS);
		}
		currentList = ListTypes.EXTRA_SOLDIERS;
	}
	
	public void SelectTrainings() {
		this.transform.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().isNewUpgrades = false;
		this.transform.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().TrainingTabLight.transform.renderer.material.SetColor("_Color", new Color(1f,1f,1f,0f));
		if (currentList != ListTypes.TRAININGS) {
			SetList(ListTypes.TRAININGS);
		}
		currentList = ListTypes.TRAININGS;
	}
	
	public void SelectUpgrades() {
		if (currentList != ListTypes.UPGRADES) {
			SetList(ListTypes.UPGRADES);
		}
		currentList = ListTypes.UPGRADES;
	}
	
	void SetList(ListTypes type) {
		UIScrollList list = GetComponentInChildren<UIScrollList>();
		
		// add all items to the list
		string[] upgDefaultItemList = {
		"Scope","HeavyBarrel","LightArmor","HeavyArmor","Magazine"
			};
		string[] soldierDefaultItemList = {
			"Grenadier","MachineGunner","AirborneSpecialist","DeltaForceSpecialist","Medic"
			};
		string[] trainingDefaultItemList = {
			"BootCampTraining","RangerTraining","InfantryTraining","SpecOpsTraining","MarineTraining","DeltaForceTraining","AirborneTraining"
			};

		
		// Upgrades is the fallback, so any type without its own case shows the upgrade items.
		string[] defaultItemList = upgDefaultItemList;
		
		switch (type) {
				case ListTypes.EXTRA_SOLDIERS:
					defaultItemList = soldierDefaultItemList;
					break;
				case ListTypes.TRAININGS:
					defaultItemList = trainingDefaultItemList;
					break;
		}
		
		// Empty current list
		GetComponent<ListPopulator>().ClearList(list);

		// Create new list
		for (int i = 0; i < defaultItemList.Length; i++) {
			string name = defaultItemList[i];
			// Each item loads the material "StoreMaterials/Store" plus its name and receives the
			// total item count for the list.
			GetComponent<ListPopulator>().AddNewItem(list,
				name,			
				(Material)Resources.Load("StoreMaterials/Store"+name),
				defaultItemList.Length);
		}
			
	}
	
	void Start() {
		// when starting, show the currently selected list
		SetList(currentList);
		
		if (!MenuProperties.isSingleMission) {
			Dictionary<string, string> dict = new Dictionary<string, string>();
			
			
			// collect the amount of command points
			
			if (CommandPoints.GetCommandPoints() == 0){
				dict.Add("CP_AMOUNT_BEFORE_LEVEL", "0");
			} else if (CommandPoints.GetCommandPoints() > 0 && CommandPoints.GetCommandPoints() <= 10000) {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","1 - 10000");
			} else if (CommandPoints.GetCommandPoints() > 10000 && CommandPoints.GetCommandPoints() <= 20000) {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","10001 - 20000");
			} else if (CommandPoints.GetCommandPoints() > 20000 && CommandPoints.GetCommandPoints() <= 40000) {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","20001 - 40000");
			} else if (CommandPoints.GetCommandPoints() > 40000 && CommandPoints.GetCommandPoints() <= 75000) {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","40001 - 75000");
			} else if (CommandPoints.GetCommandPoints() > 75000 && CommandPoints.GetCommandPoints() <= 100000) {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","75001 - 100000");
			} else if (CommandPoints.GetCommandPoints() > 100000 && CommandPoints.GetCommandPoints() <= 150000) {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","100001 - 150000");
			} else if (CommandPoints.GetCommandPoints() > 150000 && CommandPoints.GetCommandPoints() <= 250000) {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","150001 - 250000");
			} else if (CommandPoints.GetCommandPoints() > 250000 && CommandPoints.GetCommandPoints() <= 400000) {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","250001 - 400000");
			} else {
				dict.Add("CP_AMOUNT_BEFORE_LEVEL","400001 - xxx");
			}
	
		}
	}
	
	

	
}
