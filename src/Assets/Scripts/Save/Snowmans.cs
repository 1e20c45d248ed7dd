using UnityEngine;

/// <summary>
/// Collected flags indexed by global snowman id, shared across all levels.
/// </summary>
public static class Snowmans
{
	// List of founded snowman on all levels.
	// Keys are defined in snowman script, like Snowmen01...
	// On each snowmen script the key has a default value on level starting from 0, but in level end info key is globat unique key
	
	private static int maxCountInLevels = 512;
	private static bool[] isCollectedSnowman = new bool[maxCountInLevels];
	
	//=========================================================================================
	
	public static void AddSnowmanToIsCollected(int snowmanNumber)	
	{
		// Out-of-range ids are silently ignored; the default array covers 0 to 511.
		if (snowmanNumber >= 0 && snowmanNumber < isCollectedSnowman.Length)
		    isCollectedSnowman[snowmanNumber] = true;		
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static void SetAllIsCollectedSnowman(bool[] isCollected)
	{
		// Takes the loaded array's length. With fewer than 512 entries, higher ids are ignored by
		// Add and read as not collected.
		isCollectedSnowman = new bool[isCollected.Length];
		for (int i = 0; i < isCollectedSnowman.Length; i++)
		   isCollectedSnowman[i] = isCollected[i];
	}
		
	//-----------------------------------------------------------------------------------------
	
	public static void ResetIsCollectedSnowman()
	{
		// Restores 512 cleared slots.
		isCollectedSnowman = new bool[maxCountInLevels];
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static bool[] GetAllIsCollectedSnowman()
	{
		// Hands out the live array; callers writing to it alter the stored flags.
		return isCollectedSnowman;	
	}	
	
	//-----------------------------------------------------------------------------------------	
	
	public static bool IsCollectedSnowman(int snowmanNumber)
	{
		// Ids at or beyond the length report false.
		if (snowmanNumber < isCollectedSnowman.Length)
		{
		   if (isCollectedSnowman[snowmanNumber])
			   return true;		
		}
		return false;
	}
	
	//-----------------------------------------------------------------------------------------
}
