using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

[Serializable()]
public class SaveData : ISerializable {
	
	public SaveData() {
	}

	public SaveData(SerializationInfo info, StreamingContext ctxt) // Load
	{
	}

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
	
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt) // Save
	{
		//Use the AddValue method to specify serialized values.
		info.AddValue("fileVersion", SaveSystem.FileVersion);
	}
}
