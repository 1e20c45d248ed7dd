/*
 * Moves game progress between static game state and a SerializationInfo using the ISerializable
 * pattern. GetObjectData writes the values on save, and the special constructor reads them back
 * into the static classes on load. The streaming context picks the payload: the string "soldiers"
 * selects the living and dead soldier lists, and any other context selects the profile data.
 * Soldier lists are flattened into parallel arrays keyed by the list name plus a field name, so
 * both directions must use the same keys and types. A fileVersion entry is written in both modes,
 * and the profile loader reads it to skip achievement data absent from version 1 files.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

[Serializable()]
public class SaveData : ISerializable {
	
	public SaveData() {
	}

	/// <summary>
	/// Called by the formatter during deserialization; it yields no data of its own but overwrites
	/// static state, so loading a file replaces the current profile or soldier lists as a side
	/// effect.
	/// </summary>
	public SaveData(SerializationInfo info, StreamingContext ctxt) // Load
	{
		if ("soldiers".Equals(ctxt.Context)) {
			// The 256 is only an initial capacity; the lists grow to whatever count the file
			// holds.
			List<SoldierStorage.SoldierData> living = new List<SoldierStorage.SoldierData>(256), dead = new List<SoldierStorage.SoldierData>(256);
			LoadSoldierData(info, living, "living");
			LoadSoldierData(info, dead, "dead");
			SoldierStorage.SetLivingSoldierList(living);
			SoldierStorage.SetDeadSoldierList(dead);
			return;
		}
		MenuProperties.nextLevel 				= info.GetInt32("nextLevel");
		MenuProperties.levelProgress 			= info.GetInt32("levelProgress");
		MenuProperties.campaignProgress 		= info.GetInt32("campaignProgress");
		MenuProperties.levelStars 				= (int[])info.GetValue("levelStars", typeof(int[]));
		MenuProperties.isTutorialAccomplished 	= info.GetBoolean("isTutorialAccomplished");
		MenuProperties.isChapterIntroShown 		= (bool[])info.GetValue("isChapterIntroShown", typeof(bool[]));
		MenuProperties.isNewGamePlus 			= info.GetBoolean("isNewGamePlus");
		MenuProperties.lastDifficultSelection 	= info.GetInt32("lastDifficultSelection");
		CommandPoints.SetCommandPoints(info.GetInt32("commandPoints"));
		CommandPoints.SetPermanentCommandPoints(info.GetInt32("permanentCommandPoints"));
		DogTags.SetDogTags(info.GetInt32("dogTags"));
		DogTags.SetPermanentDogTags(info.GetInt32("permanentDogTags"));
		DogTags.SetAllIsCollectedDogTag((bool[,])info.GetValue("isCollectedDogTag", typeof(bool[,])));
		Intels.SetAllIsCollectedIntel((bool[])info.GetValue("isCollectedIntel", typeof(bool[])));
		WMDs.SetAllIsCollectedWmd((bool[])info.GetValue("isCollectedWmd", typeof(bool[])));
		Snowmans.SetAllIsCollectedSnowman((bool[])info.GetValue("isCollectedSnowman", typeof(bool[])));
		// Copies into the array that GetAllCards returns instead of replacing it, using the
		// destination's length, so the stored array must be at least that long or Array.Copy
		// throws.
		Array.Copy((bool[])info.GetValue("cards", typeof(bool[])), Cards.GetAllCards(), Cards.GetAllCards().Length);
		PopupProperties.isNewGamePlusShown 		= info.GetBoolean("isNewGamePlusShown");
		PopupProperties.isDifficultyShown 		= info.GetBoolean("isDifficultyShown");
		PopupProperties.isAirborneShown 		= info.GetBoolean("isAirborneShown");
		PopupProperties.isDeltaForceShown 		= info.GetBoolean("isDeltaForceShown");
		PopupProperties.isGrenadierShown 		= info.GetBoolean("isGrenadierShown");
		PopupProperties.isMedicShown 			= info.GetBoolean("isMedicShown");
		PopupProperties.isMachinegunnerShown 	= info.GetBoolean("isMachinegunnerShown");
		// Items in enum order, so the highest training package is applied last.
		int[] items = (int[])info.GetValue("items", typeof(int[]));
		// The purchases are cleared, then each item gets AddItem with the stored count minus what
		// GetItemCount reports; for example, a stored 3 against a reported 0 adds 3. The stored
		// array is indexed by the enum's integer value, so every value must lie within its length.
		PlayerPurchasedStuff.Start();
		PlayerPurchasedStuff.ClearAll();
		foreach (PlayerPurchasedStuff.ItemType item in Enum.GetValues(typeof(PlayerPurchasedStuff.ItemType)))
			PlayerPurchasedStuff.AddItem(item, items[(int)item] - PlayerPurchasedStuff.GetItemCount(item));
		// A file of version 1 holds no achievements nor zombie high score: the profile has none yet.
		if (info.GetInt32("fileVersion") < 2) {
			// Returns before the achievement keys are read, since GetValue on a name the file
			// lacks throws.
			AchievementAgent.ResetData();
			ZombieScore.SetHighScore(0);
			return;
		}
		AchievementAgent.SetData((int[])info.GetValue("achievements", typeof(int[])));
		AchievementAgent.SetZombieData((int[])info.GetValue("zombieAchievements", typeof(int[])));
		ZombieScore.SetHighScore(info.GetInt32("zombieHighScore"));
	}

	/// <summary>
	/// Rebuilds one soldier list from the parallel arrays written by SaveSoldierData under the same
	/// listName prefix. The id array sets the count, so every other array must hold at least that
	/// many entries. Entry i of each array makes soldier i, and soldiers are appended in stored
	/// order.
	/// </summary>
	private void LoadSoldierData(SerializationInfo info, List<SoldierStorage.SoldierData> data, string listName) {
		int[] id 						= (int[])info.GetValue(listName+"Id", typeof(int[]));
		bool[] isDead 					= (bool[])info.GetValue(listName+"IsDead", typeof(bool[]));
		string[] name 					= (string[])info.GetValue(listName+"Name", typeof(string[]));
		float[] xp 						= (float[])info.GetValue(listName+"Xp", typeof(float[]));             
		int[] shootingRound 			= (int[])info.GetValue(listName+"ShootingRound", typeof(int[]));
		float[] shootingCooldown 		= (float[])info.GetValue(listName+"ShootingCooldown", typeof(float[]));
		float[] hp 						= (float[])info.GetValue(listName+"Hp", typeof(float[]));
		int[] killCount 				= (int[])info.GetValue(listName+"KillCount", typeof(int[]));
		int[] faceId 					= (int[])info.GetValue(listName+"FaceId", typeof(int[]));
	
		for(int i=0; i<id.Length; i+=1) {
			// Declared without new, so every field of the struct must be assigned below before it
			// can be added.
			SoldierStorage.SoldierData currentData;
			currentData.id 					= id[i];
			currentData.isDead 				= isDead[i];
			currentData.name 				= name[i];
			currentData.xp 					= xp[i];
			currentData.shootingRound 		= shootingRound[i];
			currentData.shootingCooldown 	= shootingCooldown[i];
			currentData.hp 					= hp[i];
			currentData.killCount 			= killCount[i];
			currentData.faceId 				= faceId[i];
		
		

			data.Add(currentData);
		}
	}
	
	/// <summary>
	/// Flattens the list into one array per field, each as long as the list, and stores each array
	/// under listName plus the field name; an empty list gives empty arrays, which load back as an
	/// empty list.
	/// </summary>
	private void SaveSoldierData(SerializationInfo info, List<SoldierStorage.SoldierData> data, string listName) {
		int[] id 						= new int[data.Count];
		bool[] isDead 					= new bool[data.Count];
		string[] name 					= new string[data.Count];
		float[] xp 						= new float[data.Count];
		int[] shootingRound 			= new int[data.Count];
		float[] shootingCooldown 		= new float[data.Count];
		float[] hp 						= new float[data.Count];
		int[] killCount 				= new int[data.Count];
		int[] faceId 					= new int[data.Count];
		
		for(int i=0; i<data.Count; i+=1) {
			id[i] = data[i].id;
			isDead[i] = data[i].isDead;
			name[i] = data[i].name;
			xp[i] = data[i].xp;
			shootingRound[i] = data[i].shootingRound;
			shootingCooldown[i] = data[i].shootingCooldown;
			hp[i] = data[i].hp;
			killCount[i] = data[i].killCount;
			faceId[i] = data[i].faceId;
		}		
		
		info.AddValue(listName+"Id", 				id); 
		info.AddValue(listName+"IsDead", 			isDead);
		info.AddValue(listName+"Name", 				name);
		info.AddValue(listName+"Xp", 				xp);
		info.AddValue(listName+"ShootingRound", 	shootingRound);
		info.AddValue(listName+"ShootingCooldown", 	shootingCooldown);
		info.AddValue(listName+"Hp", 				hp);
		info.AddValue(listName+"KillCount", 		killCount);
		info.AddValue(listName+"FaceId", 			faceId);
	}
	
	/// <summary>
	/// Writes fileVersion first in both modes; the soldier context writes only the two lists, under
	/// the "living" and "dead" prefixes that the loading constructor reads.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt) // Save
	{
		//Use the AddValue method to specify serialized values.
		info.AddValue("fileVersion", SaveSystem.FileVersion);
		if ("soldiers".Equals(ctxt.Context)) {
			SaveSoldierData(info, SoldierStorage.GetLivingSoldierList(), "living");
			SaveSoldierData(info, SoldierStorage.GetDeadSoldierList(), "dead");
			return;
		}
		info.AddValue("nextLevel", 				MenuProperties.nextLevel);
		info.AddValue("levelProgress", 			MenuProperties.levelProgress);
		info.AddValue("campaignProgress", 		MenuProperties.campaignProgress);
		info.AddValue("levelStars", 			MenuProperties.levelStars);
		info.AddValue("isTutorialAccomplished", MenuProperties.isTutorialAccomplished);
		info.AddValue("isChapterIntroShown", 	MenuProperties.isChapterIntroShown);
		info.AddValue("isNewGamePlus", 			MenuProperties.isNewGamePlus);
		info.AddValue("lastDifficultSelection", MenuProperties.lastDifficultSelection);
		info.AddValue("commandPoints", 			CommandPoints.GetCommandPoints());
		info.AddValue("permanentCommandPoints", CommandPoints.GetPermanentCommandPoints());
		info.AddValue("dogTags", 				DogTags.GetDogTags());
		info.AddValue("permanentDogTags", 		DogTags.GetPermanentDogTags());
		info.AddValue("isCollectedDogTag", 		DogTags.GetAllIsCollectedDogTag());
		info.AddValue("isCollectedIntel", 		Intels.GetAllIsCollectedIntel());
		info.AddValue("isCollectedWmd", 		WMDs.GetAllIsCollectedWmd());
		info.AddValue("isCollectedSnowman", 	Snowmans.GetAllIsCollectedSnowman());
		info.AddValue("cards", 					Cards.GetAllCards());
		info.AddValue("isNewGamePlusShown", 	PopupProperties.isNewGamePlusShown);
		info.AddValue("isDifficultyShown", 		PopupProperties.isDifficultyShown);
		info.AddValue("isAirborneShown", 		PopupProperties.isAirborneShown);
		info.AddValue("isDeltaForceShown", 		PopupProperties.isDeltaForceShown);
		info.AddValue("isGrenadierShown", 		PopupProperties.isGrenadierShown);
		info.AddValue("isMedicShown", 			PopupProperties.isMedicShown);
		info.AddValue("isMachinegunnerShown", 	PopupProperties.isMachinegunnerShown);
		// Sized by the number of enum values and filled by casting each key to int, so items
		// missing from the purchased collection are saved as 0.
		int[] items = new int[Enum.GetValues(typeof(PlayerPurchasedStuff.ItemType)).Length];
		foreach (KeyValuePair<PlayerPurchasedStuff.ItemType, int> item in PlayerPurchasedStuff.GetPlayerPurchasedStuff())
			items[(int)item.Key] = item.Value;
		info.AddValue("items", items);
		// Written unconditionally, so the achievement and high score keys are present whatever
		// version number was written above.
		info.AddValue("achievements", 			AchievementAgent.GetData());
		info.AddValue("zombieAchievements", 	AchievementAgent.GetZombieData());
		info.AddValue("zombieHighScore", 		ZombieScore.GetHighScore());
	}
}
