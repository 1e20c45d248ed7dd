/*
 * Holds collected flags for WMDs, indexed by ID, with room for 512 by default. Collecting an item
 * sets its flag. The whole array can be read out with GetAll and replaced with SetAll, or cleared
 * with Reset.
 */
using UnityEngine;

public static class WMDs 
{
	// List of founded wmds on all levels.
	// Keys are defined in WMD script, and in level inspector, as wmd prefabs are singular for each level (wms always are templates).
	
	private static int maxCountInLevels = 512;
	private static bool[] isCollectedWmd = new bool[maxCountInLevels];
	
	//=========================================================================================
	
	public static void AddWmdToIsCollected(int wmdNumber)	
	{
		// IDs below 0 or past the array are ignored.
		if (wmdNumber >= 0 && wmdNumber < isCollectedWmd.Length)
		    isCollectedWmd[wmdNumber] = true;		
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static void SetAllIsCollectedWmd(bool[] isCollected)
	{
		// The new array takes the input's length, which may differ from 512. Later IDs beyond that
		// length are then never stored.
		isCollectedWmd = new bool[isCollected.Length];
		for (int i = 0; i < isCollectedWmd.Length; i++)
		   isCollectedWmd[i] = isCollected[i];
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static void ResetIsCollectedWmd()
	{
		isCollectedWmd = new bool[maxCountInLevels];
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static bool[] GetAllIsCollectedWmd()
	{
		// Returns the live array itself, so a caller that changes it changes the stored flags.
		return isCollectedWmd;	
	}	
	
	//-----------------------------------------------------------------------------------------	
	
	public static bool IsCollectedWmd(int wmdNumber)
	{
		// IDs at or past the array length count as not collected.
		if (wmdNumber < isCollectedWmd.Length)
		{
		   if (isCollectedWmd[wmdNumber])
			   return true;		
		}
		return false;
	}
	
	//-----------------------------------------------------------------------------------------
}
