/*
 * Keeps up to eight soldier face ids between scenes. Save fills them, and Get hands them out once,
 * then reports nothing until the next save.
 */
using UnityEngine;

public static class SingleMissionFaceIds {

	private static int[] tempFaceIds = new int[8];
	
	private static bool isSaved = false;
	
	public static void SaveSingleMissionFaceIds(SoldierStorage.SoldierData[] activeSoldiers)
	{
		isSaved = true; 
		// Soldiers after the eighth are dropped, and slots past a shorter list keep older values.
		for (int i = 0; i < activeSoldiers.Length && i < tempFaceIds.Length; i++)
		{
			tempFaceIds[i] = activeSoldiers[i].faceId;
		}
	}
	
	public static void ResetSingleMissionFaceIds()
	{
		isSaved = false;
		for (int i = 0; i < tempFaceIds.Length; i++)
		{
			tempFaceIds[i] = 0;
		}
	}
	
	public static int[] GetSingleMissionFaceIds()
	{
		if (isSaved) {
			isSaved = false;
			// The shared array is returned, not a copy, so a later save or reset changes it.
			return tempFaceIds;
		}
		return null;
	}
}
