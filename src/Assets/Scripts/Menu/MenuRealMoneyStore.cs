/*
 * Fills the real-money store's scroll list with twelve fixed items, each using a material loaded
 * from Resources under "RealMoneyMaterials/Store" plus the item name. It also maps item names to
 * localization keys and pack tiers to the CP and dog-tag amounts held in GameSettings.
 */
using System;
using UnityEngine;

public class MenuRealMoneyStore : MonoBehaviour
{
	public GameObject callGO;

	public GameObject itemListGO;

	private const int objectCount = 12;

	private bool isListPopulated;

	private int GetCPFromSettings(int level)
	{
		int result = 0;
		// Tiers 1 to 5 map to the five settings values, and any other tier returns 0.
		switch (level)
		{
		case 1:
			result = GameSettings.realMoneyMenuCommandPoints1;
			break;
		case 2:
			result = GameSettings.realMoneyMenuCommandPoints2;
			break;
		case 3:
			result = GameSettings.realMoneyMenuCommandPoints3;
			break;
		case 4:
			result = GameSettings.realMoneyMenuCommandPoints4;
			break;
		case 5:
			result = GameSettings.realMoneyMenuCommandPoints5;
			break;
		}
		return result;
	}

	private int GetDTFromSettings(int level)
	{
		int result = 0;
		switch (level)
		{
		case 1:
			result = GameSettings.realMoneyMenuDogTags1;
			break;
		case 2:
			result = GameSettings.realMoneyMenuDogTags2;
			break;
		case 3:
			result = GameSettings.realMoneyMenuDogTags3;
			break;
		case 4:
			result = GameSettings.realMoneyMenuDogTags4;
			break;
		case 5:
			result = GameSettings.realMoneyMenuDogTags5;
			break;
		}
		return result;
	}

	private void Awake()
	{
	}

	private string GetLocalizationName(string name)
	{
		// Substring tests run in order, so the first match wins, for example "Command3" gives the
		// command points key.
		if (name.Contains("Command"))
		{
			return "REAL_MONEY_MENU_TOPIC_COMMAND_POINTS";
		}
		if (name.Contains("Dogtags"))
		{
			return "REAL_MONEY_MENU_TOPIC_DOG_TAGS";
		}
		if (name.Contains("CPx2"))
		{
			return "REAL_MONEY_MENU_TOPIC_CP_DOUBLER";
		}
		if (name.Contains("XPx2"))
		{
			return "REAL_MONEY_MENU_TOPIC_EXP_DOUBLER";
		}
		if (name.Contains("Unlock"))
		{
			return "REAL_MONEY_MENU_TOPIC_UNLOCK";
		}
		return "THIS SHOULD NOT HAPPEN!!!";
	}

	private void ListFiller()
	{
		UIScrollList itemList = GameObject.Find("ItemListRealMoney").GetComponent<UIScrollList>();
		// The list is cleared before filling, so running ListFiller again does not duplicate
		// entries.
		base.GetComponent<ListPopulatorRealMoney>().ClearList(itemList);
		string[] itemNames = new string[]
		{
			"CPx2",
			"XPx2",
			"Command1",
			"Unlock",
			"Command2",
			"Dogtags1",
			"Command3",
			"Dogtags2",
			"Command4",
			"Dogtags3",
			"Command5",
			"Dogtags4"
		};
		for (int i = 0; i < itemNames.Length; i++)
		{
			string itemName = itemNames[i];
			// The total count is passed with every item, and the material path for "XPx2" becomes
			// "RealMoneyMaterials/StoreXPx2".
			base.GetComponent<ListPopulatorRealMoney>().AddNewItem(itemList, itemName, (Material)Resources.Load("RealMoneyMaterials/Store" + itemName), itemNames.Length);
		}
	}

	private void Start()
	{
		this.ListFiller();
	}

	private void SetRendererEnabledRecursively(Transform t)
	{
		if (t.renderer != null)
		{
			t.renderer.enabled = true;
		}
		int childCount = t.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			this.SetRendererEnabledRecursively(t.GetChild(i));
		}
	}

	private void Update()
	{
		if (!this.isListPopulated)
		{
			this.isListPopulated = true;
		}
	}

	public void ShowRealMoneyMenu()
	{
	}

	public void HideRealMoneyMenu()
	{
		// Deactivates the parent object, hiding the whole store panel with all its children.
		base.transform.parent.gameObject.SetActiveRecursively(false);
	}
}
