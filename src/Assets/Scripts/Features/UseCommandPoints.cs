/*
 * Keeps a static table of command-point prices keyed by item name and uses it to check, charge and
 * refund purchases against CommandPoints. Start must run first: until then getPrice gives -1 and
 * the checks return false. Purchases made outside a game are also reported as a Flurry event
 * tagged with the upcoming level.
 */
using System.Collections.Generic;

static public class UseCommandPoints
{
	static Dictionary<string,int> priceList;
	public static void Start ()
	{
		// Each call builds a fresh dictionary, so calling Start again rebuilds the table; a name
		// added twice within one build would throw.
		priceList = new Dictionary<string, int> ();

        //skills
		priceList.Add ("Magazine", 5000);
        priceList.Add("Scope", 3000);
        priceList.Add("HeavyBarrel", 6000);
        priceList.Add("LightArmor", 3000);
        priceList.Add("HeavyArmor", 6000);
        priceList.Add("PermanentMagazine", 100000);
        priceList.Add("PermanentScope", 150000);
        priceList.Add("PermanentHeavyBarrel", 200000);
        priceList.Add("PermanentLightArmor", 100000);
        priceList.Add("PermanentHeavyArmor", 200000);
        priceList.Add("MachineGunner", 30000);
        priceList.Add("Grenadier", 15000);
        priceList.Add("Medic", 25000);
        priceList.Add("DeltaForceSpecialist", 40000);
        priceList.Add("Paratrooper", 15000);
        priceList.Add("ExtraSoldier", 20000);
        priceList.Add("AirborneSpecialist", 20000);
        priceList.Add("MedEvac", 15000);
		//consumables
		priceList.Add ("Medipack", 10000);
		priceList.Add ("Grenade", 5000);
		priceList.Add ("Bazooka", 8000);
		priceList.Add ("AirStrike", 12000);

	    //other
	    priceList.Add("Intelpack", 2500);
	}
    /// <summary>
    /// price list 
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
	public static int getPrice(string item)
	{
		// -1 marks an unknown item or a table not yet built.
		if (priceList != null && priceList.ContainsKey(item)){
			return priceList[item];
		}
		return -1;
	}

	public static bool enougCP(string item)
	{
		if (priceList != null && priceList.ContainsKey(item)){
			// An equal balance is enough, e.g. 5000 points can buy Magazine.
			if (CommandPoints.GetCommandPoints() >= priceList[item])
				return true;
			return false;
		}
		return false;
	}

    /// <summary>
    /// Gives the item's price back as command points.
    /// </summary>
    /// <param name="item"></param>
    public static void refundItem(string item)
    {
        // Only items with a positive listed price are refunded, and at their full price.
        if (getPrice(item) > 0)
        {
            CommandPoints.AddCommandPoints(priceList[item]);
        }
    }
    /// <summary>
    /// If enough command points -return true
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
	public static bool buyItem(string item, bool isInGamePurchase)
	{
		if (enougCP (item)) {
			// Points are taken before any logging, and the result is true whether or not an event
			// is logged.
			CommandPoints.ReduceCommandPoints (priceList [item]);

			if (!isInGamePurchase) //before game
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("BEFORE_GAME_PURCHASE", item);
                // With nextLevel 7, for example, the event gets Level_7 plus the 6-10 bucket key;
                // levels outside 1-30 get no bucket key.
                param.Add("BEFORE_GAME_PURCHASE_COUNT_IN_LEVEL", "Level_" + MenuProperties.nextLevel);
				if(MenuProperties.nextLevel >= 1 && MenuProperties.nextLevel <= 5)
				{
					param.Add("BEFORE_GAME_PURCHASES_IN_LEVELS_1-5", item);
				}
				else if(MenuProperties.nextLevel >= 6 && MenuProperties.nextLevel <= 10)
				{
					param.Add("BEFORE_GAME_PURCHASES_IN_LEVELS_6-10", item);
				}
                else if (MenuProperties.nextLevel >= 11 && MenuProperties.nextLevel <= 15)
                {
                    param.Add("BEFORE_GAME_PURCHASES_IN_LEVELS_11-15", item);
                }
				else if(MenuProperties.nextLevel >= 16 && MenuProperties.nextLevel <= 20)
				{
					param.Add("BEFORE_GAME_PURCHASES_IN_LEVELS_16-20", item);
				}
				else if(MenuProperties.nextLevel >= 21 && MenuProperties.nextLevel <= 25)
				{
					param.Add("BEFORE_GAME_PURCHASES_IN_LEVELS_21-25", item);
				}
                else if (MenuProperties.nextLevel >= 26 && MenuProperties.nextLevel <= 30)
                {
                    param.Add("BEFORE_GAME_PURCHASES_IN_LEVELS_26-30", item);
                }
				FlurryBinding.logEventWithParameters("Before_Game_Purchases", param, false);
			}

			return true;
		}
		return false;
	}

}
