/*
 * Holds the dog tag currency as static state. There is a main counter, a separate counter that
 * GetDogTags and AddDogTags use while the "boot_camp" scene is loaded, and a permanent value that
 * ResetDogTagsToPermanentLevel copies back into the main counter. It also records which
 * collectible tags were picked up in each level, in a grid of MAXLEVELCOUNT rows by three slots
 * addressed by 1-based level numbers.
 */
using UnityEngine;

public static class DogTags {

	static int dogTags = 0;	
	static int bootCampDogTags = 0;
	static int permanentDogTags = 0;
	
	static int maxCountInLevels = 3;
	/// <summary>
	/// Per-level tag totals indexed by levelNumber - 1; GetRemainingDogTagsInLevel caps each total
	/// at maxCountInLevels.
	/// </summary>
	static int[] dogTagsCountInLevel = {1, 1, 1, 0, 
										2, 2, 2, 1,
										1, 2, 2, 2,
										0, 1, 1, 2,
										2, 2, 3, 1,
										3, 1, 1, 3,
										3, 2, 1, 0,
										2, 2};
	static bool[,] isCollectedDogTag = new bool[MenuProperties.MAXLEVELCOUNT, maxCountInLevels];
	
	
	public static void AddDogTagToIsCollected(int levelNumber, int dogTagNumber){
		if(levelNumber > 0 && levelNumber <= isCollectedDogTag.GetLength(0)){
			if(dogTagNumber >= 0 && dogTagNumber < maxCountInLevels){
				isCollectedDogTag[levelNumber - 1, dogTagNumber] = true;
			}
		}
	}
	
	/// <summary>
	/// Copies into a fresh array rather than keeping the caller's, so later edits to the argument
	/// leave the state alone. The argument needs at least MAXLEVELCOUNT rows and three columns, or
	/// the indexing throws.
	/// </summary>
	public static void SetAllIsCollectedDogTag(bool[,] isCollected){
		isCollectedDogTag = new bool[MenuProperties.MAXLEVELCOUNT, maxCountInLevels];
		for(int i = 0; i < MenuProperties.MAXLEVELCOUNT; i++){
			for(int j = 0; j < maxCountInLevels; j++){
				isCollectedDogTag[i,j] = isCollected[i, j];
			}
		}
	}
	
	public static void ResetIsCollectedDogTag(){
		isCollectedDogTag = new bool[MenuProperties.MAXLEVELCOUNT, maxCountInLevels];
	}
	
	/// <summary>
	/// Returns the live array itself, so writes through it change the collected state.
	/// </summary>
	public static bool[,] GetAllIsCollectedDogTag(){
		return isCollectedDogTag;
	}
	
	public static bool IsCollectedDogTag(int levelNumber, int dogTagNumber){
		if(levelNumber > 0 && levelNumber <= isCollectedDogTag.GetLength(0)){
			if(dogTagNumber >= 0 && dogTagNumber < maxCountInLevels){ 
				if(isCollectedDogTag[levelNumber - 1, dogTagNumber]){
					return true;
				}
			}
		}
		return false;
	}
	
	public static int GetRemainingDogTagsInLevel(int levelNumber){
		int count = 0;
		if(levelNumber > 0 && levelNumber <= isCollectedDogTag.GetLength(0)){
			// Counts uncollected slots among the level's first min(total, 3) entries; e.g. a total
			// of 2 with slot 0 collected returns 1.
			for(int i = 0; i < dogTagsCountInLevel[levelNumber - 1] && i < maxCountInLevels; i++){
				if(!isCollectedDogTag[levelNumber - 1, i])
					count += 1;
			}		
		}
		return count;
	}
	
	public static int GetDogTagsOriginalCountInLevel(int levelNumber){
		if(levelNumber > 0 && levelNumber <= isCollectedDogTag.GetLength(0)){
			return dogTagsCountInLevel[levelNumber - 1];
		}
		return 0;
	}
	
	public static int GetDogTags(){
		if(Application.loadedLevelName == "boot_camp")
			return bootCampDogTags;
		return dogTags;
	}
	
	public static void AddDogTags(int amount){
		if(Application.loadedLevelName == "boot_camp")
			bootCampDogTags += amount;
		else
			dogTags += amount;
	}
	
	public static void ReduceDogTags(int amount){
		dogTags -= amount;
	}
	
	public static bool IsEnough(int amount){
		if(dogTags >= amount)
			return true;
		return false;
	}
	
	public static void SetDogTags(int amount){
		dogTags = amount;
	}
	
	public static int GetPermanentDogTags(){
		return permanentDogTags;
	}

	public static void AddPermanentDogTags(int amount){
		permanentDogTags += amount;
	}
	
	public static void SetPermanentDogTags(int amount){
		permanentDogTags = amount;
	}
	
	public static void ResetDogTagsToPermanentLevel(){
		dogTags = permanentDogTags;
	}
	
	public static void ResetBootCampDogTags(){
		bootCampDogTags = 0;
	}
}
