using UnityEngine;

/// <summary>
/// Collected flags indexed by global intel id, kept in one shared array for all levels.
/// </summary>
public static class Intels 
{
	// List of founded intel on all levels.
	// Keys are defined in Intel script and in level inspector.
	// On each intel script the key has a default value on level starting from 0, but in level end info key is globat unique key.
	
	private static int maxCountInLevels = 512;
	private static bool[] isCollectedIntel = new bool[maxCountInLevels];
	
	//=========================================================================================
	
	public static void AddIntelToIsCollected(int intelNumber)	
	{
		// Ids outside the array are ignored without error; the default size allows 0 to 511.
		if (intelNumber >= 0 && intelNumber < isCollectedIntel.Length)
			isCollectedIntel[intelNumber] = true;		
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static void SetAllIsCollectedIntel(bool[] isCollected)
	{
		// The size follows the loaded data, not 512. Ids past a shorter array are then dropped by
		// Add and reported as not collected.
		isCollectedIntel = new bool[isCollected.Length];
		for (int i = 0; i < isCollectedIntel.Length; i++)
		   isCollectedIntel[i] = isCollected[i];
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static void ResetIsCollectedIntel()
	{
		// Back to 512 slots, all false.
		isCollectedIntel = new bool[maxCountInLevels];
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static bool[] GetAllIsCollectedIntel()
	{
		// Returns the live array, so changes made by the caller change the stored flags.
		return isCollectedIntel;	
	}	
	
	//-----------------------------------------------------------------------------------------	
	
	public static bool IsCollectedIntel(int intelNumber)
	{
		// Ids past the end count as not collected.
		if (intelNumber < isCollectedIntel.Length)
		{
		   if (isCollectedIntel[intelNumber])
			   return true;		
		}
		return false;
	}
	
	//-----------------------------------------------------------------------------------------
}
