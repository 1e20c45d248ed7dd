/*
 * Picks the type of each enemy death drop at random from a shuffle bag of DropType values stored
 * as ints. ResetShuffleBag rebuilds the bag, and GetRandomDrop casts the next value back. The bag
 * must be built before GetRandomDrop is called, or the call hits a null reference.
 */
using UnityEngine;
public static class DropManager
{
	// Shuffle bag for randomize chances for different drop.
	
	private static ShuffleBagInt shuffleBag;		// Randomizer for all drops
	/// <summary>
	/// Recomputed from noneOriginalValue on every reset, so the training bonus is never applied
	/// twice.
	/// </summary>
	private static int noneValue;		
	private static int noneOriginalValue = 1050;
	
	//=========================================================================================
	
	public static void Start () 
	{
		ResetShuffleBag();
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static DropTypes.DropType GetRandomDrop()
	{
		return (DropTypes.DropType)shuffleBag.Next();
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static void ResetShuffleBag()
	{
		if (shuffleBag != null) shuffleBag.Clear();
		
		noneValue = noneOriginalValue;
		shuffleBag = new ShuffleBagInt();
		
		// A training value of 0.2 gives a factor of 1.2, so the None count becomes 1260; the cast
		// truncates any fraction.
		float increaseBy = 1f;
		increaseBy += PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ItemDropRate);
		
		noneValue = (int)(noneValue * increaseBy);
		
		// Only None and the four item types go into the bag, so zombie drops and AirStrike are
		// never picked here.
		shuffleBag.Add((int)DropTypes.DropType.None, noneValue);
		shuffleBag.Add((int)DropTypes.DropType.HealthPack, 20);	   
		shuffleBag.Add((int)DropTypes.DropType.Grenade, 40);
		shuffleBag.Add((int)DropTypes.DropType.Bazooka, 20);
		shuffleBag.Add((int)DropTypes.DropType.Intel, 20);
	}
	
	//-----------------------------------------------------------------------------------------
}
