/*
 * Runs the upgrades shop as immediate-mode GUI. Every OnGUI call finds two child text objects,
 * shows the command point and dog tag totals, then draws a fixed grid of purchase buttons.
 * Specialists and equipment are priced and charged through UseCommandPoints, and trainings through
 * UseDogTags. PlayerPurchasedStuff decides whether each button is offered and records each
 * purchase through AddItem. Each priced purchase charges the currency first and then adds the
 * item. While MenuProperties.showBuyCP is set, only the blanked totals are left; Buy Points pushes
 * the menu and loads MenuRealMoney.
 */
using UnityEngine;

public class MenuUpgrades : MonoBehaviour
{
	void Start () {
		
	}
	
	void Update () {
	
	}
	 void OnGUI()
	{
		// Both children are looked up by name on every call, so this object needs children named
		// MoneyAmount and DogTagsAmount that carry GUIText, or the text access throws. Clearing
		// them first keeps the totals blank on calls that return early below.
		Transform command = transform.Find("MoneyAmount");
		command.gameObject.guiText.text = "";
		Transform dogTag = transform.Find("DogTagsAmount");
		dogTag.gameObject.guiText.text = "";
		
		
		// While the buy-points flag is set, return before any button is drawn, which leaves both
		// totals empty.
		if (MenuProperties.showBuyCP)
			return;
		
		// Totals are read fresh on each call, so a purchase made further down shows on the next
		// OnGUI call.
		command.gameObject.guiText.text = "Command Points: " + CommandPoints.GetCommandPoints();
		dogTag.gameObject.guiText.text = "Dog Tags: " + DogTags.GetDogTags();
		
		//MANUAL BUTTON CREATION
		
		//First row
		#region First row
		
		//start-----------------------  THIS IS FOR SPECIALISTS-----------------------
		string stringToShow;
		// itemIsAvailable and stringToShow are reused by every button below, and each block sets
		// both before it draws its button.
		bool itemIsAvailable;
		// isSpecialistAvailable decides both the label and whether a press can buy; when it is
		// false the label reads "full".
		itemIsAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.machineGunner);
		if(itemIsAvailable)
			stringToShow = "Machine Gunner (" +  UseCommandPoints.getPrice("MachineGunner") +"CP)";
		else
			stringToShow = "full";
		// GUI.Button is evaluated first, so the button is drawn every time. The && chain then lets
		// a press through only if enougCP reports enough command points and the item is available.
		// When the item is not available, a "full" button still shows but its press does nothing.
		if( GUI.Button(new Rect(0.025f * Screen.width, 0.05f * Screen.height, 
			0.3f * Screen.width, 0.1f* Screen.height ), stringToShow) && UseCommandPoints.enougCP("MachineGunner") && itemIsAvailable)
		{
			// Charge first, then record the purchase. The key string here has to match the one
			// passed to getPrice and enougCP for this item.
			UseCommandPoints.buyItem("MachineGunner", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.machineGunner);
		}
		
		itemIsAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.deltaForce);
		if(itemIsAvailable)
			stringToShow = "Delta Force (" +  UseCommandPoints.getPrice("DeltaForceSpecialist") +"CP)";
		else
			stringToShow = "full";
		if( GUI.Button(new Rect(0.025f * Screen.width, 0.2f * Screen.height, 
			0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)&& UseCommandPoints.enougCP("DeltaForceSpecialist") && itemIsAvailable)
		{
			UseCommandPoints.buyItem("DeltaForceSpecialist", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.deltaForce);
		}
		
		itemIsAvailable = PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.medic);
		if(itemIsAvailable)
			stringToShow = "Medic (" +  UseCommandPoints.getPrice("Medic") +"CP)";
		else
			stringToShow = "full";
		if( GUI.Button(new Rect(0.025f * Screen.width, 0.35f * Screen.height, 
			0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)&& UseCommandPoints.enougCP("Medic") && itemIsAvailable)
		{
			UseCommandPoints.buyItem("Medic", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.medic);
		}
		
		
		//EXTRA SOLDIERS
		itemIsAvailable = ! PlayerPurchasedStuff.IsSpecialistBought(PlayerPurchasedStuff.ItemType.extraSoldier);
		if(itemIsAvailable)
			stringToShow = "Extra soldier (" + UseCommandPoints.getPrice("ExtraSoldier") + "CP)";
		else
			stringToShow = "full";
		
		if( GUI.Button(new Rect(0.025f * Screen.width, 0.5f * Screen.height, 
			0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)&& UseCommandPoints.enougCP("ExtraSoldier") && itemIsAvailable)
		{
			UseCommandPoints.buyItem("ExtraSoldier", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.extraSoldier);
		}
		
		//end-----------------------  THIS IS FOR SPECIALISTS-----------------------
		
		//start-----------------------  THIS IS FOR UPGRADES-----------------------
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.cp2);
		
		// CP2 and XP2 show no price; availability only chooses between the label and "full".
		if(itemIsAvailable)
			stringToShow = "CP2";
		else
			stringToShow = "full";
		
		// This press calls AddItem directly, with no command point check, no charge and no
		// availability check.
		if( GUI.Button(new Rect(0.025f * Screen.width, 0.65f * Screen.height, 
			0.13f * Screen.width, 0.1f* Screen.height ), stringToShow))
		{
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.cp2);
		}
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.xp2);
		
		if(itemIsAvailable)
			stringToShow = "XP2";
		else
			stringToShow = "full";
		if( GUI.Button(new Rect(0.195f * Screen.width, 0.65f * Screen.height, 
			0.13f * Screen.width, 0.1f* Screen.height ), stringToShow))
		{
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.xp2);
		}
		
		// Equipment rows use isUpgradeAvailable instead of isSpecialistAvailable but otherwise
		// follow the same check, charge and add pattern.
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.magazine);
		
		if(itemIsAvailable)
			stringToShow = "Magazine (" + UseCommandPoints.getPrice("Magazine") + "CP)";
		else
			stringToShow = "full";
		
		// Layout puts specialists at x=0.025, equipment at x=0.35 and trainings at x=0.675. Rows
		// start at y=0.05 and step by 0.15, so the fifth row sits at 0.65.
		if( GUI.Button(new Rect(0.35f * Screen.width, 0.05f * Screen.height, 
			0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)&& UseCommandPoints.enougCP("Magazine") && itemIsAvailable)
		{
			UseCommandPoints.buyItem("Magazine", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.magazine);
		}
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.scope);
		
		if(itemIsAvailable)
			stringToShow = "Scope (" + UseCommandPoints.getPrice("Scope") + "CP)";
		else
			stringToShow = "full";
		
		if( GUI.Button(new Rect(0.35f * Screen.width, 0.2f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)&& UseCommandPoints.enougCP("Scope") && itemIsAvailable)
		{
			UseCommandPoints.buyItem("Scope", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.scope);
		}
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.heavyBarrel);
		
		if(itemIsAvailable)
			stringToShow = "Heavy Barrel (" +  UseCommandPoints.getPrice("HeavyBarrel") +"CP)";
		else
			stringToShow = "full";
		
		if( GUI.Button(new Rect(0.35f * Screen.width, 0.35f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)&& UseCommandPoints.enougCP("HeavyBarrel") && itemIsAvailable)
		{
			UseCommandPoints.buyItem("HeavyBarrel", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.heavyBarrel);
		}
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.lightArmor);
		
		if(itemIsAvailable)
			stringToShow = "Light Armor (" +  UseCommandPoints.getPrice("LightArmor") +"CP)";
		else
			stringToShow = "full";
		
		if( GUI.Button(new Rect(0.35f * Screen.width, 0.5f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)&& UseCommandPoints.enougCP("LightArmor") && itemIsAvailable)
		{
			UseCommandPoints.buyItem("LightArmor", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.lightArmor);
		}
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.heavyArmor);
		
		if(itemIsAvailable)
			stringToShow = "Heavy Armor (" +  UseCommandPoints.getPrice("HeavyArmor") +"CP)";
		else
			stringToShow = "full";
		
		if( GUI.Button(new Rect(0.35f * Screen.width, 0.65f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)&& UseCommandPoints.enougCP("HeavyArmor") && itemIsAvailable)
		{
			UseCommandPoints.buyItem("HeavyArmor", false);
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.heavyArmor);
		}
		
		
		//start-----------------------  THIS IS FOR TRAININGS-----------------------
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.bootCampTraining);
		
		// Trainings use a three-way label. If available, the label shows the dog tag price. If not
		// available but already bought, it shows "full". In every other case it shows "not
		// available".
		if(itemIsAvailable)
			stringToShow = "BootCampTraining (" +  UseDogTags.GetPrice("BootCampTraining") +"DT)";
		else if(!itemIsAvailable &&  PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.bootCampTraining))
			stringToShow = "full";
		else 
			stringToShow = "not available";
		
		// Trainings are paid in dog tags: EnougDT gates the press and BuyItem charges it, using
		// the same key as GetPrice.
		if( GUI.Button(new Rect(0.675f * Screen.width, 0.05f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)
			&& UseDogTags.EnougDT("BootCampTraining") && itemIsAvailable)
		{
			// Charge the dog tags, then record the training with AddItem.
			UseDogTags.BuyItem("BootCampTraining");
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.bootCampTraining);
		}
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.infantryTraining);
		
		if(itemIsAvailable)
			stringToShow = "InfantryTraining (" +  UseDogTags.GetPrice("InfantryTraining") +"DT)";
		else if(!itemIsAvailable &&  PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.infantryTraining))
			stringToShow = "full";
		else 
			stringToShow = "not available";
		
		if( GUI.Button(new Rect(0.675f * Screen.width, 0.2f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)
			&& UseDogTags.EnougDT("InfantryTraining") && itemIsAvailable)
		{
			UseDogTags.BuyItem("InfantryTraining");
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.infantryTraining);
		}

		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.marineTraining);
		
		if(itemIsAvailable)
			stringToShow = "MarineTraining (" +  UseDogTags.GetPrice("MarineTraining") +"DT)";
		else if(!itemIsAvailable &&  PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.marineTraining))
			stringToShow = "full";
		else 
			stringToShow = "not available";
		
		if( GUI.Button(new Rect(0.675f * Screen.width, 0.35f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)
			&& UseDogTags.EnougDT("MarineTraining") && itemIsAvailable)
		{
			UseDogTags.BuyItem("MarineTraining");
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.marineTraining);
		}
		
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.rangerTraining);
		
		if(itemIsAvailable)
			stringToShow = "RangerTraining (" +  UseDogTags.GetPrice("RangerTraining") +"DT)";
		else if(!itemIsAvailable &&  PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.rangerTraining))
			stringToShow = "full";
		else 
			stringToShow = "not available";
		
		if( GUI.Button(new Rect(0.675f * Screen.width, 0.5f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)
			&& UseDogTags.EnougDT("RangerTraining") && itemIsAvailable)
		{
			UseDogTags.BuyItem("RangerTraining");
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.rangerTraining);
		}
		
		
		itemIsAvailable = PlayerPurchasedStuff.isUpgradeAvailable(PlayerPurchasedStuff.ItemType.specOpsTraining);
		
		if(itemIsAvailable)
			stringToShow = "SpecOpsTraining (" +  UseDogTags.GetPrice("SpecOpsTraining") +"DT)";
		else if(!itemIsAvailable &&  PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.specOpsTraining))
			stringToShow = "full";
		else 
			stringToShow = "not available";
		
		if( GUI.Button(new Rect(0.675f * Screen.width, 0.65f * Screen.height, 
					0.3f * Screen.width, 0.1f* Screen.height ), stringToShow)
			&& UseDogTags.EnougDT("SpecOpsTraining") && itemIsAvailable)
		{
			UseDogTags.BuyItem("SpecOpsTraining");
			PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.specOpsTraining);
		}
				
		
		//end-----------------------  THIS IS FOR TRAININGS-----------------------
		
		
		
		//end-----------------------  THIS IS FOR UPGRADES-----------------------
		
		
		
		//end-----------------------  THIS IS THE FIRST ROW OF UPGRADES-----------------------
		#endregion First row
		
		if(GUI.Button(new Rect(0.2f * Screen.width, Screen.height - (0.2f * Screen.height), 
			0.15f * Screen.width, 0.1f* Screen.height ), "Buy Points"))
		{
			// pushMenu runs before the scene load, the same order MenuStartMission uses when it
			// opens a sub-screen.
			MenuProperties.pushMenu();
			Application.LoadLevel("MenuRealMoney");
		}
		
		if(GUI.Button(new Rect(Screen.width - (0.2f * Screen.width), Screen.height - (0.2f * Screen.height), 
			0.1f * Screen.width, 0.1f* Screen.height ), "Back"))
		{
			MenuProperties.popMenu();
		}
	}
	
	
}
