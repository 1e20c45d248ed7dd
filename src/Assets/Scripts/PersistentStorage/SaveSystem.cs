using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

#pragma warning disable SYSLIB0050, SYSLIB0051

// Saves under Application.persistentDataPath, one set per profile:
//   profiles.dat          the profile list (ProfileCore: names, levels, command points, current profile, language)
//   settings.dat          GameSettings (volume, hardware cursor), for all profiles
//   profile<n>.dat        the progress (with the achievements and the zombie high score) and wallet of profile n (SaveData)
//   profile<n>_soldiers.dat  the soldier lists of profile n (SaveData)
// SaveData is ISerializable; BinaryFormatter is gone from .NET, so the values SaveData gives to
// SerializationInfo are written here as a plain list of (name, value) entries and read back into one.
public static class SaveSystem {

	public static int FileVersion = 2;	// 2: the progress holds the achievements and the zombie high score

	private const string profilesFileName = "profiles.dat";
	private const string settingsFileName = "settings.dat";
	private const string soldiersPart = "soldiers";
	private const string progressPart = "progress";

	public static string GetSaveFolder() {
		string folder = Application.persistentDataPath;
		if (!Directory.Exists(folder))
			Directory.CreateDirectory(folder);
		return folder;
	}

	public static string GetBasicDataFileName(int profileNumber) {
		return "profile" + profileNumber + ".dat";
	}

	private static string GetSoldiersFileName(int profileNumber) {
		return "profile" + profileNumber + "_soldiers.dat";
	}

	private static string GetPath(string fileName) {
		return GetSaveFolder() + "/" + fileName;
	}

	public static bool DoesProfilesFileExist() {
		return File.Exists(GetPath(profilesFileName));
	}

	//-----------------------------------------------------------------------------------------
	// Progress and wallet of the current profile.

	public static void Save() {
		WriteSaveData(GetPath(GetBasicDataFileName(ProfileCore.GetProfile())), progressPart);

		// the profile screen shows each profile's levels and command points
		int profileIndex = ProfileCore.GetProfile() - 1;
		ProfileCore.getLevels()[profileIndex] = MenuProperties.levelProgress - 1;
		ProfileCore.getCPs()[profileIndex] = CommandPoints.GetCommandPoints();
		SaveProfiles();

		// the volume slider and the menus keep the settings through Save()
		SaveSettings();
	}

	public static void Load() {
		if (!ReadSaveData(GetPath(GetBasicDataFileName(ProfileCore.GetProfile())), progressPart)) {
			// nothing saved for this profile: a new game with an empty wallet
			ResetProgress();
			CommandPoints.SetPermanentCommandPoints(0);
			CommandPoints.SetCommandPoints(0);
			DogTags.SetPermanentDogTags(0);
			DogTags.SetDogTags(0);
			Dictionary<PlayerPurchasedStuff.ItemType, int> items = PlayerPurchasedStuff.GetPlayerPurchasedStuff();
			foreach (PlayerPurchasedStuff.ItemType item in new List<PlayerPurchasedStuff.ItemType>(items.Keys))
				items[item] = 0;
		}
	}

	// Starts the profile over. What was bought with real money (the permanent command points and
	// dog tags, the doublers, the specialist unlock) is kept, as the profile's file holds it.
	public static void Reset() {
		Load();
		ResetProgress();
		Save();
	}

	private static void ResetProgress() {
		MenuProperties.nextLevel = 1;
		MenuProperties.levelProgress = 1;
		MenuProperties.campaignProgress = 1;
		MenuProperties.ResetLevelStars();
		MenuProperties.isTutorialAccomplished = false;
		MenuProperties.ResetIsChapterIntroShown();
		MenuProperties.isNewGamePlus = false;
		MenuProperties.lastDifficultSelection = -1;
		MenuProperties.isSingleMission = false;

		CommandPoints.ResetCommandPointsToPermanentLevel();
		CommandPoints.ResetBootCampCommandPoints();
		DogTags.ResetDogTagsToPermanentLevel();
		DogTags.ResetBootCampDogTags();
		DogTags.ResetIsCollectedDogTag();

		PlayerPurchasedStuff.Start();
		PlayerPurchasedStuff.ClearAll();

		Intels.ResetIsCollectedIntel();
		WMDs.ResetIsCollectedWmd();
		Snowmans.ResetIsCollectedSnowman();
		Array.Clear(Cards.GetAllCards(), 0, Cards.GetAllCards().Length);

		PopupProperties.isNewGamePlusShown = false;
		PopupProperties.isDifficultyShown = false;
		PopupProperties.isAirborneShown = false;
		PopupProperties.isDeltaForceShown = false;
		PopupProperties.isGrenadierShown = false;
		PopupProperties.isMedicShown = false;
		PopupProperties.isMachinegunnerShown = false;

		AchievementAgent.ResetData();
		ZombieScore.SetHighScore(0);
	}

	//-----------------------------------------------------------------------------------------
	// Soldier lists of the current profile.

	public static void SaveSoldiers() {
		WriteSaveData(GetPath(GetSoldiersFileName(ProfileCore.GetProfile())), soldiersPart);
	}

	public static void LoadSoldiers() {
		SoldierStorage.EmptyActiveSoldiers();
		if (!ReadSaveData(GetPath(GetSoldiersFileName(ProfileCore.GetProfile())), soldiersPart)) {
			SoldierStorage.SetLivingSoldierList(new List<SoldierStorage.SoldierData>(256));
			SoldierStorage.SetDeadSoldierList(new List<SoldierStorage.SoldierData>(256));
		}
	}

	public static void ResetSoldiers() {
		SoldierStorage.EmptyActiveSoldiers();
		SoldierStorage.SetLivingSoldierList(new List<SoldierStorage.SoldierData>(256));
		SoldierStorage.SetDeadSoldierList(new List<SoldierStorage.SoldierData>(256));
		SaveSoldiers();
	}

	public static void DeleteSavesOfProfileNumber(int profileNumber) {
		File.Delete(GetPath(GetBasicDataFileName(profileNumber)));
		File.Delete(GetPath(GetSoldiersFileName(profileNumber)));

		ProfileCore.getProfileNames()[profileNumber - 1] = "";
		ProfileCore.getLevels()[profileNumber - 1] = 0;
		ProfileCore.getCPs()[profileNumber - 1] = 0;

		// the game starts with the current profile: make it one that is left
		if (ProfileCore.GetProfile() == profileNumber) {
			for (int i = 1; i <= ProfileCore.GetMaxNumberOfProfiles(); i++) {
				if (File.Exists(GetPath(GetBasicDataFileName(i)))) {
					ProfileCore.SetProfile(i);
					break;
				}
			}
		}
		SaveProfiles();
	}

	//-----------------------------------------------------------------------------------------
	// Settings, shared by the profiles.

	public static void SaveSettings() {
		SerializationInfo info = NewInfo();
		info.AddValue("fileVersion", FileVersion);
		info.AddValue("masterVolume", GameSettings.masterVolume);
		info.AddValue("useHardwareCursor", GameSettings.useHardwareCursor);
		info.AddValue("isCursorQuestionAsked", GameSettings.isCursorQuestionAsked);
		WriteFile(GetPath(settingsFileName), info);
	}

	public static void LoadSettings() {
		SerializationInfo info = ReadFile(GetPath(settingsFileName));
		if (info == null)
			return;
		GameSettings.masterVolume = info.GetSingle("masterVolume");
		GameSettings.useHardwareCursor = info.GetBoolean("useHardwareCursor");
		GameSettings.isCursorQuestionAsked = info.GetBoolean("isCursorQuestionAsked");
	}

	//-----------------------------------------------------------------------------------------
	// Profile list.

	public static void SaveProfiles() {
		SerializationInfo info = NewInfo();
		info.AddValue("fileVersion", FileVersion);
		info.AddValue("names", ProfileCore.getProfileNames());
		info.AddValue("levels", ProfileCore.getLevels());
		info.AddValue("cps", ProfileCore.getCPs());
		info.AddValue("profile", ProfileCore.GetProfile());
		info.AddValue("language", ProfileCore.getLanguage());
		WriteFile(GetPath(profilesFileName), info);
	}

	// Read by ProfileCore.InitNames; null when there is no profile list yet.
	internal static SerializationInfo LoadProfiles() {
		return ReadFile(GetPath(profilesFileName));
	}

	//-----------------------------------------------------------------------------------------
	// Files: a SerializationInfo written as its entries.

	private static SerializationInfo NewInfo() {
		return new SerializationInfo(typeof(SaveData), new FormatterConverter());
	}

	private static void WriteSaveData(string path, string part) {
		SerializationInfo info = NewInfo();
		new SaveData().GetObjectData(info, new StreamingContext(StreamingContextStates.File, part));
		WriteFile(path, info);
	}

	private static bool ReadSaveData(string path, string part) {
		SerializationInfo info = ReadFile(path);
		if (info == null)
			return false;
		new SaveData(info, new StreamingContext(StreamingContextStates.File, part));
		return true;
	}

	private enum ValueKind : byte { Null, Int, Bool, Float, String, Array }

	private static void WriteFile(string path, SerializationInfo info) {
		using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
			writer.Write(info.MemberCount);
			foreach (SerializationEntry entry in info) {
				writer.Write(entry.Name);
				WriteValue(writer, entry.Value);
			}
		}
	}

	private static SerializationInfo ReadFile(string path) {
		if (!File.Exists(path))
			return null;
		SerializationInfo info = NewInfo();
		using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++) {
				string name = reader.ReadString();
				object value = ReadValue(reader);
				info.AddValue(name, value, value != null ? value.GetType() : typeof(object));
			}
		}
		return info;
	}

	private static void WriteValue(BinaryWriter writer, object value) {
		if (value == null) {
			writer.Write((byte)ValueKind.Null);
		}
		else if (value is int) {
			writer.Write((byte)ValueKind.Int);
			writer.Write((int)value);
		}
		else if (value is bool) {
			writer.Write((byte)ValueKind.Bool);
			writer.Write((bool)value);
		}
		else if (value is float) {
			writer.Write((byte)ValueKind.Float);
			writer.Write((float)value);
		}
		else if (value is string) {
			writer.Write((byte)ValueKind.String);
			writer.Write((string)value);
		}
		else if (value is Array) {
			// element kind, rank, lengths, then the elements in order (any rank, e.g. DogTags' bool[,])
			Array array = (Array)value;
			writer.Write((byte)ValueKind.Array);
			writer.Write((byte)KindOf(array.GetType().GetElementType()));
			writer.Write(array.Rank);
			for (int d = 0; d < array.Rank; d++)
				writer.Write(array.GetLength(d));
			foreach (object element in array)
				WriteValue(writer, element);
		}
		else {
			throw new SerializationException("SaveSystem cannot write a " + value.GetType());
		}
	}

	private static object ReadValue(BinaryReader reader) {
		switch ((ValueKind)reader.ReadByte()) {
		case ValueKind.Null: return null;
		case ValueKind.Int: return reader.ReadInt32();
		case ValueKind.Bool: return reader.ReadBoolean();
		case ValueKind.Float: return reader.ReadSingle();
		case ValueKind.String: return reader.ReadString();
		case ValueKind.Array:
			Type elementType = TypeOf((ValueKind)reader.ReadByte());
			int[] lengths = new int[reader.ReadInt32()];
			for (int d = 0; d < lengths.Length; d++)
				lengths[d] = reader.ReadInt32();
			Array array = Array.CreateInstance(elementType, lengths);
			int[] index = new int[lengths.Length];
			for (int n = 0; n < array.Length; n++) {
				// row-major order, as the array was enumerated when written
				int rest = n;
				for (int d = lengths.Length - 1; d >= 0; d--) {
					index[d] = rest % lengths[d];
					rest /= lengths[d];
				}
				array.SetValue(ReadValue(reader), index);
			}
			return array;
		}
		throw new SerializationException("SaveSystem: unknown value in file");
	}

	private static ValueKind KindOf(Type type) {
		if (type == typeof(int)) return ValueKind.Int;
		if (type == typeof(bool)) return ValueKind.Bool;
		if (type == typeof(float)) return ValueKind.Float;
		if (type == typeof(string)) return ValueKind.String;
		throw new SerializationException("SaveSystem cannot write arrays of " + type);
	}

	private static Type TypeOf(ValueKind kind) {
		switch (kind) {
		case ValueKind.Int: return typeof(int);
		case ValueKind.Bool: return typeof(bool);
		case ValueKind.Float: return typeof(float);
		case ValueKind.String: return typeof(string);
		}
		throw new SerializationException("SaveSystem: unknown array in file");
	}
}
