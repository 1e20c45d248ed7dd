/*
 * Runs the store's detail panel: it tracks which item is selected, shows its title and
 * description, enables or disables the Buy button, and grants the purchase. Item ids are encoded
 * as follows: even ids below 10 are CP packs, odd ids below 10 are dog-tag packs, 10 is the CP
 * doubler, 11 the XP doubler, 12 the starter pack and 13 the specialist unlock.
 * SetSelected(string) turns list item names into these ids, and SetSelected(int) updates the
 * display for the chosen id. BuySelected then grants the item and saves through SaveSystem. Pack
 * amounts are copied from GameSettings in Start, so the settings must be loaded before this
 * component starts.
 */
using System;
using UnityEngine;

public class MenuRealMoneyStoreHide : MonoBehaviour
{
	public GameObject BuyButtonGO;

	public GameObject RealMoneyTopicGO;

	public GameObject RealMoneyDescriptionGO;

	/// <summary>
	/// Defaults to 0, which is the first command-points pack, until SetSelected is called.
	/// </summary>
	private int buyItemSelected;

	private GameObject buyCommandPoints;

	private GameObject itemTopicText;

	private GameObject itemDescriptionText;

	/// <summary>
	/// These initial values are overwritten from GameSettings by LoadDefaultCPandDT in Start.
	/// </summary>
	private int smallCPPack = 1;

	private int mediumCPPack = 2;

	private int largeCPPack = 3;

	private int xtralargeCPPack = 4;

	private int uberCPPack = 5;

	private int smalldogtagPack = 1;

	private int mediumdogtagPack = 2;

	private int largedogtagPack = 3;

	private int xtralargedogtagPack = 4;

	private int uberdogtagPack = 5;

	private void Awake()
	{
		// Without a camera tagged "UICamera" the children keep their current camera bindings.
		if (GameObject.FindGameObjectWithTag("UICamera") == null)
		{
			return;
		}
		UIActionBtn[] componentsInChildren = base.transform.GetComponentsInChildren<UIActionBtn>();
		SpriteText[] componentsInChildren2 = base.transform.GetComponentsInChildren<SpriteText>();
		EZScreenPlacement[] componentsInChildren3 = base.transform.GetComponentsInChildren<EZScreenPlacement>();
		Camera component = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		// Each button, text and screen-placement child is rebound to the UI camera and refreshed
		// so that it lays out and takes input against that camera.
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].SetCamera(component);
			componentsInChildren[i].UpdateCamera();
		}
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			componentsInChildren2[j].SetCamera(component);
			componentsInChildren2[j].UpdateCamera();
		}
		for (int k = 0; k < componentsInChildren3.Length; k++)
		{
			componentsInChildren3[k].SetCamera(component);
			componentsInChildren3[k].UpdateDependents();
		}
	}

	private void Start()
	{
		// Buy stays disabled until an item is selected.
		this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		this.LoadDefaultCPandDT();
		this.buyCommandPoints = GameObject.Find("BuyCommandPoints");
		this.itemTopicText = this.RealMoneyTopicGO;
		this.itemDescriptionText = this.RealMoneyDescriptionGO;
	}

	public void Hide()
	{
		// Destroy takes effect at the end of the frame, so the map lookup below still runs.
		UnityEngine.Object.Destroy(base.transform.gameObject);
		GameObject gameObject = GameObject.FindGameObjectWithTag("Features");
		if (gameObject != null)
		{
			gameObject.transform.GetComponent<Map>().SetMapActive();
		}
	}

	private void LoadDefaultCPandDT()
	{
		this.smallCPPack = GameSettings.realMoneyMenuCommandPoints1;
		this.mediumCPPack = GameSettings.realMoneyMenuCommandPoints2;
		this.largeCPPack = GameSettings.realMoneyMenuCommandPoints3;
		this.xtralargeCPPack = GameSettings.realMoneyMenuCommandPoints4;
		this.uberCPPack = GameSettings.realMoneyMenuCommandPoints5;
		this.smalldogtagPack = GameSettings.realMoneyMenuDogTags1;
		this.mediumdogtagPack = GameSettings.realMoneyMenuDogTags2;
		this.largedogtagPack = GameSettings.realMoneyMenuDogTags3;
		this.xtralargedogtagPack = GameSettings.realMoneyMenuDogTags4;
		this.uberdogtagPack = GameSettings.realMoneyMenuDogTags5;
	}

	private void UpdateShownDogTags(int amount)
	{
		this.itemTopicText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_TOPIC_DOG_TAGS");
		this.itemDescriptionText.GetComponent<SpriteText>().Text = string.Format(TextManager.GetText("REAL_MONEY_MENU_DESCRIPTION_DOG_TAGS"), amount);
	}

	private void UpdateShownCommandPoints(int amount)
	{
		this.itemTopicText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_TOPIC_COMMAND_POINTS");
		// The amount is first turned into a string and formatted by Functions.GetSpaceToCPAmount
		// before it is inserted into the localized text.
		this.itemDescriptionText.GetComponent<SpriteText>().Text = string.Format(TextManager.GetText("REAL_MONEY_MENU_DESCRIPTION_COMMAND_POINTS"), Functions.GetSpaceToCPAmount(amount.ToString()));
	}

	private void UpdateShownExpX2()
	{
		this.itemTopicText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_TOPIC_EXP_DOUBLER");
		this.itemDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_DESCRIPTION_EXP_DOUBLER");
	}

	private void UpdateShownCPx2()
	{
		this.itemTopicText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_TOPIC_CP_DOUBLER");
		this.itemDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_DESCRIPTION_CP_DOUBLER");
	}

	private void UpdateShownStarterPack(int cpAmount, int dtAmount)
	{
		this.itemTopicText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_TOPIC_STARTER_PACK");
		this.itemDescriptionText.GetComponent<SpriteText>().Text = string.Format(TextManager.GetText("REAL_MONEY_MENU_DESCRIPTION_STARTER_PACK"), cpAmount, dtAmount);
	}

	private void UpdateShownUnlock()
	{
		this.itemTopicText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_TOPIC_UNLOCK");
		this.itemDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MENU_DESCRIPTION_UNLOCK");
	}

	private int GetPriceBasedOnId(int id)
	{
		int result = 0;
		// Ids 1 to 5 are the CP pack tiers and 6 to 10 the dog-tag tiers, and any other id returns
		// 0.
		switch (id)
		{
		case 1:
			result = this.smallCPPack;
			break;
		case 2:
			result = this.mediumCPPack;
			break;
		case 3:
			result = this.largeCPPack;
			break;
		case 4:
			result = this.xtralargeCPPack;
			break;
		case 5:
			result = this.uberCPPack;
			break;
		case 6:
			result = this.smalldogtagPack;
			break;
		case 7:
			result = this.mediumdogtagPack;
			break;
		case 8:
			result = this.largedogtagPack;
			break;
		case 9:
			result = this.xtralargedogtagPack;
			break;
		case 10:
			result = this.uberdogtagPack;
			break;
		}
		return result;
	}

	private void BuyCommandPoints(int amount)
	{
		// Both the spendable and the permanent totals grow by the same amount before saving.
		CommandPoints.AddCommandPoints(amount);
		CommandPoints.AddPermanentCommandPoints(amount);
		SaveSystem.Save();
	}

	private void BuyDogTags(int amount)
	{
		DogTags.AddDogTags(amount);
		DogTags.AddPermanentDogTags(amount);
		SaveSystem.Save();
	}

	private void SetPurchasedIconOn(string name)
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag("Purchased");
		GameObject[] array2 = array;
		int i = 0;
		while (i < array2.Length)
		{
			GameObject gameObject = array2[i];
			string text = gameObject.transform.parent.renderer.material.name;
			// Unity names material instances like "StoreXPx2 (Instance)", so cutting from one
			// character before '(' leaves "StoreXPx2", which is then matched on its suffix.
			text = text.Remove(text.IndexOf('(') - 1);
			if (text.EndsWith(name))
			{
				// Scaling the matching "Purchased" marker to one makes it visible.
				gameObject.transform.localScale = Vector3.one;
			}
			i++;
		}
	}

	private void BuyExpDoubler()
	{
		PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.xp2);
		SaveSystem.Save();
	}

	private void BuyCPDoubler()
	{
		PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.cp2);
		SaveSystem.Save();
	}

	private void BuyStarterPack()
	{
		// The starter pack grants the medium CP pack and the small dog-tag pack, the same pair
		// shown by SetSelected(12).
		CommandPoints.AddCommandPoints(this.mediumCPPack);
		CommandPoints.AddPermanentCommandPoints(this.mediumCPPack);
		DogTags.AddDogTags(this.smalldogtagPack);
		DogTags.AddPermanentDogTags(this.smalldogtagPack);
		SaveSystem.Save();
	}

	private void BuyUnlock()
	{
		PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.unlockSpecialists);
		SaveSystem.Save();
	}

	public void SelectStarterPack()
	{
		this.SetSelected(12);
	}

	public void SetSelected(string byName)
	{
		// Checks run in order and stop at the first substring found.
		if (byName.Contains("Command1"))
		{
			this.SetSelected(0);
		}
		else if (byName.Contains("Command2"))
		{
			this.SetSelected(2);
		}
		else if (byName.Contains("Command3"))
		{
			this.SetSelected(4);
		}
		else if (byName.Contains("Command4"))
		{
			this.SetSelected(6);
		}
		else if (byName.Contains("Command5"))
		{
			this.SetSelected(8);
		}
		else if (byName.Contains("Dogtags1"))
		{
			this.SetSelected(1);
		}
		else if (byName.Contains("Dogtags2"))
		{
			this.SetSelected(3);
		}
		else if (byName.Contains("Dogtags3"))
		{
			this.SetSelected(5);
		}
		else if (byName.Contains("Dogtags4"))
		{
			this.SetSelected(7);
		}
		else if (byName.Contains("Dogtags5"))
		{
			this.SetSelected(9);
		}
		else if (byName.Contains("XPx2"))
		{
			this.SetSelected(11);
		}
		else if (byName.Contains("CPx2"))
		{
			this.SetSelected(10);
		}
		else if (byName.Contains("Unlock"))
		{
			this.SetSelected(13);
		}
	}

	public void SetSelected(int id)
	{
		this.buyItemSelected = id;
		if (id < 10)
		{
			// Pairs of ids share a tier: id 4 gives 1 + 4/2 = 3, the large CP pack, and id 5 gives
			// 6 + 5/2 = 8, the large dog-tag pack.
			if (id % 2 == 0)
			{
				this.UpdateShownCommandPoints(this.GetPriceBasedOnId(1 + id / 2));
			}
			else
			{
				this.UpdateShownDogTags(this.GetPriceBasedOnId(6 + id / 2));
			}
		}
		else if (id == 12)
		{
			this.UpdateShownStarterPack(this.GetPriceBasedOnId(2), this.GetPriceBasedOnId(6));
		}
		// This chain runs separately from the display chain above, so ids 0 to 9 and 12 reach the
		// final else and enable Buy.
		if (id == 11)
		{
			this.UpdateShownExpX2();
			// One-time purchases keep Buy disabled once they are owned.
			if (PlayerPurchasedStuff.IsXPx2Bought())
			{
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			else
			{
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		}
		else if (id == 10)
		{
			this.UpdateShownCPx2();
			if (PlayerPurchasedStuff.IsCPx2Bought())
			{
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			else
			{
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		}
		else if (id == 13)
		{
			this.UpdateShownUnlock();
			if (PlayerPurchasedStuff.IsUnlockSpecialistsBought())
			{
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			else
			{
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		}
		else
		{
			this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}

	public void StarterPackBuyButton()
	{
		this.BuyStarterPack();
	}

	public void BuySelected()
	{
		// Consumables can be bought again, while one-time items also turn on their purchased
		// marker and disable Buy.
		if (this.buyItemSelected > -1)
		{
			if (this.buyItemSelected < 10)
			{
				if (this.buyItemSelected % 2 == 0)
				{
					this.BuyCommandPoints(this.GetPriceBasedOnId(1 + this.buyItemSelected / 2));
				}
				else
				{
					this.BuyDogTags(this.GetPriceBasedOnId(6 + this.buyItemSelected / 2));
				}
			}
			else if (this.buyItemSelected == 11)
			{
				this.BuyExpDoubler();
				this.SetPurchasedIconOn("XPx2");
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			else if (this.buyItemSelected == 10)
			{
				this.BuyCPDoubler();
				this.SetPurchasedIconOn("CPx2");
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
			else if (this.buyItemSelected == 12)
			{
				this.BuyStarterPack();
			}
			else if (this.buyItemSelected == 13)
			{
				this.BuyUnlock();
				this.SetPurchasedIconOn("Unlock");
				this.BuyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			}
		}
	}
}
