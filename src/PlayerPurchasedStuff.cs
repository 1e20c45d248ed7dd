/*
 * Keeps the player's purchases as per-item counts in static dictionaries, keyed by the ItemType
 * enum and reachable by display name through a reverse map. Start must register the items before
 * the name lookups, class lookups or UseItem are used, since those index the dictionaries directly
 * and throw on a missing key. Availability checks combine counts with level progress and the
 * training-package chain, while AddItem and UseItem keep specialistCount in step with specialist
 * purchases. Buying goes through dog tags for training packages and command points for everything
 * else, and training purchases push new values into GameSettings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class PlayerPurchasedStuff {

	/// <summary>
	/// Number of specialist purchases held; it rises by one on each positive AddItem of a
	/// specialist, whatever the count passed, and falls by one on each UseItem of one.
	/// </summary>
	private static int specialistCount;
	public enum ItemClass { empty, specialist, weaponUpgrade, armorUpgrade, extraSoldier, trainingPackage, pointsFactor, unlock };
	public enum ItemType { empty, deltaForce, grenadier, medic, machineGunner, extraSoldier, 
							magazine, scope, heavyBarrel, lightArmor, heavyArmor, 
							bootCampTraining, infantryTraining, marineTraining, airborneTraining, rangerTraining, specOpsTraining, deltaForceTraining,
							cp2, xp2, airborne, unlockSpecialists
	};

	/// <summary>
	/// Every registered ItemType in registration order, stored as boxed enum values; AddNewItem
	/// skips types already present.
	/// </summary>
	public static ArrayList itemTypes = new ArrayList();

	/// <summary>
	/// Owned count per type; AddNewItem seeds each registered type at zero.
	/// </summary>
	private static Dictionary<ItemType, int> itemList = new Dictionary<ItemType, int>();
	private static Dictionary<ItemType, ItemClass> itemClasses = new Dictionary<ItemType, ItemClass>();
	private static Dictionary<ItemType, string> itemNames = new Dictionary<ItemType, string>();
	/// <summary>
	/// Reverse of itemNames; the string overloads below index it directly, so an unregistered name
	/// throws KeyNotFoundException.
	/// </summary>
	private static Dictionary<string, ItemType> itemNamesInvert = new Dictionary<string, ItemType>();

	private static bool isStarted = false;

	/// <summary>
	/// Each map is guarded separately, so registering a type again keeps its first class, name and
	/// count in place instead of throwing.
	/// </summary>
	private static void AddNewItem(ItemType type, ItemClass cls, string name) {
		if(!itemClasses.ContainsKey(type))
			itemClasses.Add(type, cls);
		if(!itemNames.ContainsKey(type))
			itemNames.Add(type, name);
		if(!itemNamesInvert.ContainsKey(name))
			itemNamesInvert.Add(name, type);
		if(!itemList.ContainsKey(type))
		itemList.Add(type, 0);
		if(!itemTypes.Contains(type))
			itemTypes.Add(type);
	}

	public static void Start() {
		// The flag makes later calls a no-op, so counts bought after the first call are not reset
		// to zero.
		if(!isStarted) {
			isStarted = true;

			AddNewItem(ItemType.empty, ItemClass.empty, "empty");

			AddNewItem(ItemType.deltaForce, ItemClass.specialist, "DeltaForceSpecialist");
			AddNewItem(ItemType.grenadier, ItemClass.specialist, "Grenadier");
			AddNewItem(ItemType.medic, ItemClass.specialist, "Medic");
			AddNewItem(ItemType.airborne, ItemClass.specialist, "AirborneSpecialist");
			AddNewItem(ItemType.machineGunner, ItemClass.specialist, "MachineGunner");
			AddNewItem(ItemType.extraSoldier, ItemClass.specialist, "ExtraSoldier");

			AddNewItem(ItemType.magazine, ItemClass.weaponUpgrade, "Magazine");
			AddNewItem(ItemType.scope, ItemClass.weaponUpgrade, "Scope");
			AddNewItem(ItemType.heavyBarrel, ItemClass.weaponUpgrade, "HeavyBarrel");

			AddNewItem(ItemType.lightArmor, ItemClass.armorUpgrade, "LightArmor");
			AddNewItem(ItemType.heavyArmor, ItemClass.armorUpgrade, "HeavyArmor");

			AddNewItem(ItemType.bootCampTraining, ItemClass.trainingPackage, "BootCampTraining");
			AddNewItem(ItemType.infantryTraining, ItemClass.trainingPackage, "InfantryTraining");
			AddNewItem(ItemType.marineTraining, ItemClass.trainingPackage, "MarineTraining");
			AddNewItem(ItemType.rangerTraining, ItemClass.trainingPackage, "RangerTraining");
			AddNewItem(ItemType.specOpsTraining, ItemClass.trainingPackage, "SpecOpsTraining");
			AddNewItem(ItemType.airborneTraining, ItemClass.trainingPackage, "AirborneTraining");
			AddNewItem(ItemType.deltaForceTraining, ItemClass.trainingPackage, "DeltaForceTraining");

			AddNewItem(ItemType.cp2, ItemClass.pointsFactor, "CP2");
			AddNewItem(ItemType.xp2, ItemClass.pointsFactor, "XP2");

			AddNewItem(ItemType.unlockSpecialists, ItemClass.unlock, "unlockSpecialist");
			specialistCount = 0; 
		}
	}

	/// <summary>
	/// Zeroes each specialist count together with specialistCount, so IsSpecialistsFull reports
	/// false afterwards.
	/// </summary>
	private static void clearSpecialsts() {
		itemList[ItemType.deltaForce] = 0;
		itemList[ItemType.grenadier] = 0;
		itemList[ItemType.medic] = 0;
		itemList[ItemType.machineGunner] = 0;
		itemList[ItemType.extraSoldier] = 0;
		itemList[ItemType.airborne] = 0;
		specialistCount = 0;
	}

	private static void clearUpgrades() {
		itemList[ItemType.magazine] = 0;
		itemList[ItemType.scope] = 0;
		itemList[ItemType.heavyBarrel] = 0;
		itemList[ItemType.lightArmor] = 0;
		itemList[ItemType.heavyArmor] = 0;
	}

	/// <summary>
	/// Besides zeroing every training count, restores the default training values, undoing what
	/// AddItem applied on purchase.
	/// </summary>
	private static void clearPermanents() {
		itemList[ItemType.bootCampTraining] = 0;
		itemList[ItemType.infantryTraining ] = 0;
		itemList[ItemType.marineTraining] = 0;
		itemList[ItemType.airborneTraining] = 0;
		itemList[ItemType.rangerTraining] = 0;
		itemList[ItemType.specOpsTraining] = 0;
		itemList[ItemType.deltaForceTraining] = 0;
        GameSettings.SetTrainingValues(GameSettings.trainingDefaultValues);
    }

	public static void clearSpendables() {
		clearSpecialsts();
		clearUpgrades();
	}

	/// <summary>
	/// Zeroes specialists, upgrades and training packages; the points factors and the unlock item
	/// keep their counts.
	/// </summary>
	public static void ClearAll() {
		clearSpendables();
		clearPermanents();
	}

	/// <summary>
	/// The ContainsKey guard makes an unregistered type report false instead of throwing;
	/// IsSpecialistBought, IsUpgradeBought and IsPointsFactorBought apply the same test.
	/// </summary>
	public static bool IsItemBought(ItemType item) {
		if(itemList.ContainsKey(item) && itemList[item]>0)
			return true;
		return false;
	}

	public static bool IsSpecialistBought(ItemType item) {
		if(itemList.ContainsKey(item) && itemList[item]>0)
			return true;
		return false;
	}

	public static bool IsUpgradeBought(ItemType item) {
		if(itemList.ContainsKey(item) && itemList[item]>0)
			return true;
		return false;
	}

	public static bool IsUpgradeBought(string item) {
		return(IsUpgradeBought(itemNamesInvert[item]));
	}

	public static bool IsPointsFactorBought(ItemType item) {
		if(itemList.ContainsKey(item) && itemList[item]>0)
			return true;
		return false;
	}

	public static ItemType GetItemTypeByName(string name) {
		return(itemNamesInvert[name]);
	}

	/// <summary>
	/// Owning unlockSpecialists skips every level gate. Otherwise each specialist needs a minimum
	/// levelProgress, e.g. at progress 10 grenadier (3) and airborne (7) pass but medic (11) does
	/// not; extraSoldier and any non-specialist type have no gate and pass.
	/// </summary>
	private static bool isSpecialistUnlockLevelPassed(ItemType item) {
		if(IsUpgradeBought(ItemType.unlockSpecialists))
			return true;
		if(item == ItemType.grenadier && MenuProperties.levelProgress < 3) return false;
		if(item == ItemType.airborne && MenuProperties.levelProgress < 7) return false;
		if(item == ItemType.medic && MenuProperties.levelProgress < 11) return false;
		if(item == ItemType.machineGunner && MenuProperties.levelProgress < 16)	return false;
		if(item == ItemType.deltaForce && MenuProperties.levelProgress < 21) return false;

		return true;
	}

	public static bool isSpecialistUnlocked(string item) {
		return(isSpecialistUnlocked(itemNamesInvert[item]));
	}

	public static bool isSpecialistUnlocked(ItemType item) {
		return(isSpecialistUnlockLevelPassed(item));
	}

	public static bool isSpecialistAvailable(string item) {
		return(isSpecialistAvailable(itemNamesInvert[item]));
	}

	/// <summary>
	/// Beyond the level gate, a specialist is offered only when that type has no count and no
	/// specialist of any type is held, since IsSpecialistsFull trips at one.
	/// </summary>
	public static bool isSpecialistAvailable(ItemType item) {
		if(!isSpecialistUnlockLevelPassed(item))
			return false;

		if(IsSpecialistBought(item) || IsSpecialistsFull())
			return false;

		return true;
	}

	public static bool isUpgradeAvailable(string item) {
        return (isUpgradeAvailable(itemNamesInvert[item]));
    }

	/// <summary>
	/// Training packages form a chain: boot camp, infantry, marine, airborne, ranger, spec ops,
	/// delta force. Each later step is available only once the previous one is bought and it is not
	/// yet owned; boot camp and all non-training types fall to the default and only need to be
	/// unowned. Example: with boot camp and infantry bought, marine is available but airborne is
	/// not.
	/// </summary>
	public static bool isUpgradeAvailable(ItemType item) {
        bool isAvailable = false;
        switch (item) {
            case ItemType.infantryTraining:
                if (IsUpgradeBought(ItemType.bootCampTraining)) {
                    isAvailable = !IsUpgradeBought(item);
                }
                break;

            case ItemType.marineTraining:
                if (IsUpgradeBought(ItemType.infantryTraining)) {
                    isAvailable = !IsUpgradeBought(item);
                }
                break;

            case ItemType.airborneTraining:
                if (IsUpgradeBought(ItemType.marineTraining)) {
                    isAvailable = !IsUpgradeBought(item);
                }
                break;

            case ItemType.rangerTraining:
                if (IsUpgradeBought(ItemType.airborneTraining)) {
                    isAvailable = !IsUpgradeBought(item);
                }
                break;

            case ItemType.specOpsTraining:
                if (IsUpgradeBought(ItemType.rangerTraining)) {
                    isAvailable = !IsUpgradeBought(item);
                }
                break;

            case ItemType.deltaForceTraining:
                if (IsUpgradeBought(ItemType.specOpsTraining)) {
                    isAvailable = !IsUpgradeBought(item);
                }
                break;

            default:
                isAvailable = !IsUpgradeBought(item);
                break;
        }
        return (isAvailable);
    }

	public static bool isPointsFactorAvailable(ItemType item) {
		return (!IsPointsFactorBought(item));
	}

    /// <summary>
    /// Any held specialist counts as full, so at most one specialist is offered at a time through
    /// isSpecialistAvailable.
    /// </summary>
    public static bool IsSpecialistsFull ()
	{
        if (specialistCount > 0) {
            return (true);
        }
        return (false);
    }

	public static bool IsCPx2Bought ()
	{
        if (itemList.ContainsKey(ItemType.cp2) && itemList[ItemType.cp2]>0) {
            return (true);
        }
        return (false);
	}

    public static bool IsXPx2Bought()
	{
        if (itemList.ContainsKey(ItemType.xp2) && itemList[ItemType.xp2]>0) {
            return (true);
        }
        return (false);
    }

	public static bool IsUnlockSpecialistsBought()
	{
		if(itemList.ContainsKey(ItemType.unlockSpecialists) && itemList[ItemType.unlockSpecialists]>0) {
			return (true);
		}
		return (false);
	}

	/// <summary>
	/// Uses the class indexer, so an unregistered type throws rather than returning false.
	/// </summary>
	public static bool IsItemSpecialist(ItemType type) {
		return(itemClasses[type] == ItemClass.specialist);
	}

	public static int GetSpecialistCount() {
		return(specialistCount);
	}

	public static ItemClass GetItemClass(ItemType item) {
		return(itemClasses[item]);
	}
	public static string GetItemName(ItemType item) {
		return(itemNames[item]);
	}

	public static bool isUnlocked(string item) {
		return(isUnlocked(itemNamesInvert[item]));
	}

	/// <summary>
	/// Differs from isAvailable only for specialists, where this checks the level gate alone;
	/// training packages use the chain rule and other classes count as unlocked while unowned.
	/// </summary>
	public static bool isUnlocked(ItemType item) {
		ItemClass cls = GetItemClass(item);
		if(cls == ItemClass.specialist)
			return(isSpecialistUnlocked(item));
		else if(cls == ItemClass.trainingPackage)
			return(isUpgradeAvailable(item));
		return(!IsItemBought(item));
	}

	public static bool isAvailable(string item) {
		return(isAvailable(itemNamesInvert[item]));
	}

	/// <summary>
	/// Specialists must pass the level gate and the one-specialist limit, training packages the
	/// chain rule, and every other class is available until its count is above zero.
	/// </summary>
	public static bool isAvailable(ItemType item) {
		ItemClass cls = GetItemClass(item);
		if(cls == ItemClass.specialist)
			return(isSpecialistAvailable(item));
		else if(cls == ItemClass.trainingPackage)
			return(isUpgradeAvailable(item));
		return(!IsItemBought(item));
	}

	/// <summary>
	/// Adds count to the item's total when registered, but the class lookups below still index
	/// itemClasses directly and throw for an unregistered type. A positive count of a specialist
	/// adds one to specialistCount whatever its size.
	/// </summary>
	public static void AddItem(ItemType item, int count) {
		if(itemList.ContainsKey(item))
			itemList[item]+=count;
		if(count>0 && itemClasses[item] == ItemClass.specialist)
				specialistCount++;
		
		// Any nonzero change to a training package re-runs promotions first, then loads that
		// package's preset values into GameSettings, then resets the drop shuffle bag; only the
		// delta force step in the Briefing scene also submits an achievement.
		if (itemClasses [item] == ItemClass.trainingPackage && count != 0) {
			SoldierStorage.SetPromotionsIfNeeded();
			switch (item) {
			case ItemType.bootCampTraining:
				GameSettings.SetTrainingValues(GameSettings.trainingBootCampValues);
				break;
			case ItemType.infantryTraining:
				GameSettings.SetTrainingValues(GameSettings.trainingInfantryValues);
				break;
			case ItemType.marineTraining:
				GameSettings.SetTrainingValues(GameSettings.trainingMarineValues);
				break;
			case ItemType.airborneTraining:
				GameSettings.SetTrainingValues(GameSettings.trainingAirborneValues);
				break;
			case ItemType.rangerTraining:
				GameSettings.SetTrainingValues(GameSettings.trainingRangerValues);
				break;
			case ItemType.specOpsTraining:
				GameSettings.SetTrainingValues(GameSettings.trainingSpecOpsValues);
				break;
			case ItemType.deltaForceTraining:
				GameSettings.SetTrainingValues(GameSettings.trainingDeltaForceValues);
				if (Application.loadedLevelName == "Briefing")
				{
					AchievementAgent.SubmitAchievement(AchievementAgent.AchievementType.DECKED_OUT);
				}
				break;
			}
            DropManager.ResetShuffleBag();
		}
	}

	public static void AddItem(ItemType item) {
		AddItem(item, 1);
	}

	// Special cases like upgrades
	public static bool EnoughCurrency(ItemType type) {
		// Training packages are checked against dog tags and every other class against command
		// points, both by the registered display name.
		if(itemClasses[type]==ItemClass.trainingPackage)
			return (UseDogTags.EnougDT(itemNames[type]));
		return (UseCommandPoints.enougCP(itemNames[type]));
	}

	/// <summary>
	/// Picks the currency through IsCPItem, matching the split EnoughCurrency uses; inGameMenu is
	/// passed only to the command point purchase.
	/// </summary>
	public static bool BuyWithCurrency(ItemType type, bool inGameMenu) {
		if(IsCPItem(type))
			return(UseCommandPoints.buyItem(itemNames[type], inGameMenu));
		return (UseDogTags.BuyItem(itemNames[type]));
	}

	// Special cases like upgrades
	public static bool IsCPItem(ItemType type) {
		if(itemClasses[type]==ItemClass.trainingPackage)
			return(false);
		return(true);
	}

	/// <summary>
	/// Indexes itemList directly, so the item must be registered; a count of zero leaves state
	/// unchanged and returns false. Consuming a specialist frees the slot IsSpecialistsFull checks.
	/// </summary>
	public static bool UseItem(ItemType item) {
		if(itemList[item]>0){
			itemList[item]--;
			if(itemClasses[item] == ItemClass.specialist)
				specialistCount--;
			return true;
		}
		return false;
	}

	public static int GetItemCount(ItemType item) {
		if(itemList.ContainsKey(item))
			return itemList[item];
		return 0;
	}

	/// <summary>
	/// Refunds each owned specialist and upgrade once by name, whatever its count, then zeroes
	/// them; training packages, points factors and the unlock item are neither refunded nor
	/// cleared.
	/// </summary>
	public static void RefundSpendablesPurchases() {
		if(IsSpecialistBought(ItemType.deltaForce))
			UseCommandPoints.refundItem("DeltaForceSpecialist");
		if(IsSpecialistBought(ItemType.grenadier))
			UseCommandPoints.refundItem("Grenadier");
		if(IsSpecialistBought(ItemType.medic))
			UseCommandPoints.refundItem("Medic");
		if(IsSpecialistBought(ItemType.machineGunner))
			UseCommandPoints.refundItem("MachineGunner");
		if(IsSpecialistBought(ItemType.extraSoldier))
			UseCommandPoints.refundItem("ExtraSoldier");
		if(IsSpecialistBought(ItemType.airborne))
			UseCommandPoints.refundItem("AirborneSpecialist");

		if(IsUpgradeBought(ItemType.magazine))
			UseCommandPoints.refundItem("Magazine");
		if(IsUpgradeBought(ItemType.scope))
			UseCommandPoints.refundItem("Scope");
		if(IsUpgradeBought(ItemType.heavyBarrel))
			UseCommandPoints.refundItem("HeavyBarrel");
		if(IsUpgradeBought(ItemType.lightArmor))
			UseCommandPoints.refundItem("LightArmor");
		if(IsUpgradeBought(ItemType.heavyArmor))
			UseCommandPoints.refundItem("HeavyArmor");

		clearSpendables();
	}

	/// <summary>
	/// Returns the live dictionary rather than a copy, so changes made through it bypass
	/// specialistCount and the training side effects of AddItem.
	/// </summary>
	public static Dictionary<ItemType, int> GetPlayerPurchasedStuff() {
		return itemList;
	}

	public enum UpgradeType {HitPoints, RateOfFire, ShootingRange, ItemDropRate, ShootingDamage, DamageReduction};
	
	/// <summary>
	/// Reads the training values currently stored in GameSettings, which AddItem sets per package;
	/// DamageReduction has no case and yields 0.
	/// </summary>
	public static float GetTrainingValue(UpgradeType upgradeType)
	{
		float ret = 0f;

		switch (upgradeType) { 
		case UpgradeType.HitPoints: 
			ret += GameSettings.trainingHitPoints;
			break;
		case UpgradeType.ItemDropRate: 
			ret += GameSettings.trainingItemDropRate;
			break;
		case UpgradeType.RateOfFire: 
			ret += GameSettings.trainingRateOfFire;
			break;
		case UpgradeType.ShootingDamage: 
			ret += GameSettings.trainingShootingHitDamage;
			break;
		case UpgradeType.ShootingRange: 
			ret += GameSettings.trainingShootingRange;
			break;
		}
		return (ret);
	}
	/// <summary>
	/// Adds a bonus only for bought upgrades; DamageReduction sums both armors, so owning light and
	/// heavy armor returns upgradeLightArmor plus upgradeHeavyArmor. HitPoints and ItemDropRate
	/// have no case and yield 0.
	/// </summary>
	public static float GetUpgradeValue(UpgradeType upgradeType)
	{
		float ret = 0f;

		switch (upgradeType) { 
		case UpgradeType.RateOfFire: 
			if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.magazine)) { 
				ret += GameSettings.upgradeMagazine;
			}
			break;
		case UpgradeType.ShootingDamage: 
			if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.heavyBarrel)) { 
				ret += GameSettings.upgradeHeavyBarrel;
			}
			break;
		case UpgradeType.ShootingRange: 
			if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.scope)) { 
				ret += GameSettings.upgradeScope;
			}
			break;
		case UpgradeType.DamageReduction: 
			if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.lightArmor)) { 
				ret += GameSettings.upgradeLightArmor;
			}
			if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.heavyArmor)) { 
				ret += GameSettings.upgradeHeavyArmor;
			}
			break;
		}
		return (ret);
		
	}

	/// <summary>
	/// Tests the chain from its top down and returns on the first owned package, so the highest
	/// step decides; steps map to ranks in pairs, e.g. airborne or marine gives Corporal, and
	/// owning none gives Rookie.
	/// </summary>
	public static SoldierStorage.SoldierRanks GetRecruitLevel() {
		if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.deltaForceTraining)) { 
			return(SoldierStorage.SoldierRanks.Lieutenant);
		}
		else if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.specOpsTraining)) { 
			return(SoldierStorage.SoldierRanks.Sergeant);
		}
		else if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.rangerTraining)) { 
			return(SoldierStorage.SoldierRanks.Sergeant);
		}
		else if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.airborneTraining)) { 
			return(SoldierStorage.SoldierRanks.Corporal);
		}
		else if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.marineTraining)) { 
			return(SoldierStorage.SoldierRanks.Corporal);
		}
		else if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.infantryTraining)) { 
			return(SoldierStorage.SoldierRanks.Private);
		}
		else if (PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.bootCampTraining)) { 
			return(SoldierStorage.SoldierRanks.Private);
		}

		return(SoldierStorage.SoldierRanks.Rookie);
	}
}
