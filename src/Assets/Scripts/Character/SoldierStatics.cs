/*
 * Holds one soldier's identity and progress (id, name, rank and accumulated XP) behind plain
 * getters and setters; its Unity callbacks do nothing.
 */
using UnityEngine;

public class SoldierStatics : MonoBehaviour
{
	private int id;
	private string soldierName = string.Empty;
	public SoldierStorage.SoldierRanks soldierRank;
	private float soldierXP;
	private Transform rankPlane;
	
	
	void Awake ()
	{
		
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetName(string nam)
	{
		soldierName = nam;
	}
	
	public string GetName()
	{
		return soldierName;
	}
	
	public void SetID(int newID)
	{
		id = newID;
	}
	
	public int GetID()
	{
		return id;
	}
	
	
	/// <summary>
	/// Moves the rank up one enum step and returns true; at General it leaves the rank unchanged
	/// and returns false.
	/// </summary>
	private bool IncreaseRank()
	{
		if (soldierRank != SoldierStorage.SoldierRanks.General)
		{
			soldierRank = (SoldierStorage.SoldierRanks)((int)soldierRank + 1);
			return true;
		}
		return false;
	}

	public SoldierStorage.SoldierRanks GetRank()
	{
		return soldierRank;	
	}
	
	public void SetRank(SoldierStorage.SoldierRanks soldierRankSet)
	{
		soldierRank = soldierRankSet;
	}
	
	/// <summary>
	/// Adds to the running total with no cap or rank change; SetXP overwrites it instead.
	/// </summary>
	public void AddXP(float xpAdd)
	{
		soldierXP += xpAdd;
	}
	
	public float GetXP()
	{
		return soldierXP;
	}
	
	public void SetXP(float xpSet)
	{
		soldierXP = xpSet;
	}
}
