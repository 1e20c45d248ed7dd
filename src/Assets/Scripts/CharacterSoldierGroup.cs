/*
 * Static helpers that find every Soldier-tagged object and average their positions.
 */
using UnityEngine;

public static class CharacterSoldierGroup {
	
	public static GameObject[] FindSoldiers () {
		GameObject[] soldiersArray = GameObject.FindGameObjectsWithTag("Soldier");
		
		return soldiersArray;
	}
	
	/// <summary>
	/// Returns the mean soldier position, or the zero vector when there are no soldiers; soldiers
	/// at (0,0,0) and (2,0,4) give (1,0,2).
	/// </summary>
	public static Vector3 GetSoldiersCenterPosition () {
		Vector3 returnVector = new Vector3(0, 0, 0);
		
		GameObject[] soldiersArray = FindSoldiers();
		
		if (soldiersArray.Length > 0) {
			returnVector = soldiersArray[0].transform.position;
			
			for (int i = 1; i < soldiersArray.Length; i++) {
				returnVector += soldiersArray[i].transform.position;
			}
			
			returnVector /= soldiersArray.Length;
		}
		
		return returnVector;
	}
	
}
