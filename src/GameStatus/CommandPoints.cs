/*
 * Keeps command points as static counters. There is a main total, a separate total that
 * GetCommandPoints, AddCommandPoints, ReduceCommandPoints and IsEnough use instead while the
 * "boot_camp" scene is loaded, and a permanent value that ResetCommandPointsToPermanentLevel
 * copies back into the main total. CommandPointsType labels the source of an award, as passed to
 * LevelStatics.AddCommandPoints.
 */
using UnityEngine;

public static class CommandPoints {

	public enum CommandPointsType{
		Civilian,
		Soldier,
		CivilianBuilding,
		Animal,
		Hostage,
		Enemy,
		SpecialEnemy,
		EnemyLightVehicle,
		EnemyHeavyVehicle,
		EnemyBarrack,
		EnemyTower,
		EnemyBunker,
		EnemyRadioTower,
		Intelligence,
		LevelEnd,
		Card,
		WMD,
		None,
		DropIntelligence,
		EnemyMissiles,
		EnemyRookie,
		Snowman,
		EnemyGeneral,
		EnemyJuggernaut,
		BootCamp,
		EnemySuicide,
		EnemySniper,
		DifficultyBonusEasy,
		DifficultyBonusMedium,
		DifficultyBonusHard,
		SmallDogTags,
		Zombie
	}

	static int commandPoints = 0;
	static int bootCampCommandPoints = 0;
	static int permanentCommandPoints = 0;
	
	public static int GetCommandPoints(){
		if(Application.loadedLevelName == "boot_camp")
			return bootCampCommandPoints;
		return commandPoints;
	}
	
	public static void AddCommandPoints(int amount){
		if(Application.loadedLevelName == "boot_camp")
			bootCampCommandPoints += amount;
		else
			commandPoints += amount;
		
		// The check reads the main total after every add and submits the WAR_BONDS achievement
		// whenever it is above 200000, so the call repeats on each later add.
		if(commandPoints > 200000){
			AchievementAgent.SubmitAchievement(AchievementAgent.AchievementType.WAR_BONDS);	
		}
	}
	
	public static void ReduceCommandPoints(int amount){
		if(Application.loadedLevelName == "boot_camp")
			bootCampCommandPoints -= amount;
		else
			commandPoints -= amount;
	}
	
	public static bool IsEnough(int amount){
		if(Application.loadedLevelName == "boot_camp"){
			if(bootCampCommandPoints >= amount)
				return true;
			return false;
		}
		
		if(commandPoints >= amount)
			return true;
		return false;
	}
	
	/// <summary>
	/// Only the main total is written here and in the reset, whatever scene is loaded.
	/// </summary>
	public static void SetCommandPoints(int amount){
		commandPoints = amount;
	}
	
	public static int GetPermanentCommandPoints(){
		return permanentCommandPoints;
	}

	public static void AddPermanentCommandPoints(int amount){
		permanentCommandPoints += amount;
	}
	
	public static void SetPermanentCommandPoints(int amount){
		permanentCommandPoints = amount;
	}
	
	public static void ResetCommandPointsToPermanentLevel(){
		commandPoints = permanentCommandPoints;
	}
	
	public static void ResetBootCampCommandPoints(){
		bootCampCommandPoints = 0;
	}
}
