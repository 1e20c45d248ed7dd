/*
 * Applies the same check-and-charge pattern to training items paid in dog tags, with prices from a
 * static table that Start must build first. Every successful purchase is logged to Flurry.
 */
using System.Collections.Generic;

static public class UseDogTags
{
    static Dictionary<string, int> priceList;

    // Training
    public static void Start()
    {
        priceList = new Dictionary<string, int>();
        priceList.Add("BootCampTraining", 3);
        priceList.Add("InfantryTraining", 4);
        priceList.Add("MarineTraining", 5);
        priceList.Add("AirborneTraining", 6);
        priceList.Add("RangerTraining", 7);
        priceList.Add("SpecOpsTraining", 8);
        priceList.Add("DeltaForceTraining", 9);
    }

    public static int GetPrice(string item)
    {
        // Unknown items, and calls made before Start, give -1.
        if (priceList != null && priceList.ContainsKey(item))
        {
            return priceList[item];
        }
        return -1;
    }

    public static bool EnougDT(string item)
    {
        if (priceList != null && priceList.ContainsKey(item))
        {
            if (DogTags.GetDogTags() >= priceList[item])
                return true;
            return false;
        }
        return false;
    }
    
    public static bool BuyItem(string item)
    {
        if (EnougDT(item))
        {
            // An equal balance suffices: with 5 tags MarineTraining succeeds and leaves 0.
            DogTags.ReduceDogTags(priceList[item]);

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("TRAINING_PURCHASE", item);
            // The item name itself is used as a key, e.g. buying MarineTraining with nextLevel 3
            // logs MarineTraining: Level_3 beside TRAINING_PURCHASE.
            param.Add(item, "Level_" + MenuProperties.nextLevel);
            FlurryBinding.logEventWithParameters("Training_Purchases", param, false);

            return true;
        }
        return false;
    }
}
