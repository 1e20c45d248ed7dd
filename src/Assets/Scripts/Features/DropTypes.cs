/*
 * A component on the Features object that maps the four droppable types to the prefabs set in the
 * inspector. Its Start also builds DropManager's shuffle bag.
 */
using UnityEngine;

public class DropTypes : MonoBehaviour 
{
	// List of available drops
	// Put below drop types in order!
	// Set transform for each (instantiation by drop maker)
	
	public enum DropType
	{
		/// <summary>
		/// These numbers are stored as ints in DropManager's bag and cast back, so renumbering them
		/// changes what gets dropped.
		/// </summary>
		None = 0,
		HealthPack = 1,
		Grenade = 2,
		Bazooka = 3,
		Intel = 4,
		AirStrike = 5,
		ZombieDropNormal = 6,
		ZombieDropVomit = 7,
		ZombieDropExplosive = 8,
		ZombieDropGiant = 9,
		ZombieDropChicken = 10,
	};
	
	public Transform dropHealthPack;
	public Transform dropGrenade;
	public Transform dropBazooka;
	public Transform dropIntel;
	
	//=========================================================================================

	void Start () 
	{
		DropManager.Start();
	}

	//-----------------------------------------------------------------------------------------
	
	public Transform GetDropPrefab(DropType dropType)
	{
		switch (dropType)
		{
		  case DropType.HealthPack:
			return dropHealthPack;
		  case DropType.Grenade:
			return dropGrenade;
		  case DropType.Bazooka:
			return dropBazooka;
		  case DropType.Intel:
			return dropIntel;
		}
		
		// Every other type returns null, including None, AirStrike and the zombie types.
		return null;
	}
	
	//-----------------------------------------------------------------------------------------
}
