using System.Runtime.Serialization;
using UnityEngine;

// The player profiles: one slot each (MenuProfile shows a button per slot), with the name, the levels
// and the command points shown on the profile screen, the current profile and the language.
// Kept in the profiles file through SaveSystem; the profile's own saves are SaveSystem's files.
public static class ProfileCore
{
	private const int maxNumberOfProfiles = 6;

	private static string[] profileNames = new string[maxNumberOfProfiles];

	private static int[] levels = new int[maxNumberOfProfiles];

	private static int[] cps = new int[maxNumberOfProfiles];

	private static int profile = 1;

	private static string language;

	private static bool inited = false;

	private static bool resetProfile = false;

	private static bool needReload = false;

	private static bool loadedViaMainMenu = false;

	// Reads the profiles file (names, levels, command points, current profile, language).
	public static void InitNames()
	{
		SerializationInfo info = SaveSystem.LoadProfiles();
		if (info != null)
		{
			// The stored arrays replace the fixed-size ones, so their length comes from the file.
			// The loop below indexes up to maxNumberOfProfiles - 1.
			profileNames = (string[])info.GetValue("names", typeof(string[]));
			levels = (int[])info.GetValue("levels", typeof(int[]));
			cps = (int[])info.GetValue("cps", typeof(int[]));
			profile = info.GetInt32("profile");
			language = info.GetString("language");
		}
		for (int i = 0; i < maxNumberOfProfiles; i++)
		{
			// Empty slots read as "" instead of null.
			if (profileNames[i] == null)
			{
				profileNames[i] = "";
			}
		}
		if (string.IsNullOrEmpty(language))
		{
			language = LanguageDetect.getLanguageFileFromAutoDetect();
		}
		inited = true;
	}

	// True once the profiles file has been read, so that saving it keeps the profiles.
	public static bool hasBeenInited()
	{
		return inited;
	}

	private static void InitIfNeeded()
	{
		if (!inited)
		{
			InitNames();
		}
	}

	public static int GetMaxNumberOfProfiles()
	{
		return maxNumberOfProfiles;
	}

	public static int GetProfile()
	{
		InitIfNeeded();
		return profile;
	}

	// Selecting another profile than the one in memory makes the main menu load its saves.
	public static void SetProfile(int number)
	{
		InitIfNeeded();
		if (number != profile)
		{
			needReload = true;
		}
		profile = number;
		// Writes the profiles file on every call, even when the number is unchanged.
		SaveSystem.SaveProfiles();
	}

	public static string getNameOfProfile()
	{
		InitIfNeeded();
		// Profile numbers are 1-based: profile 1 is index 0.
		return profileNames[profile - 1];
	}

	public static string[] getProfileNames()
	{
		InitIfNeeded();
		return profileNames;
	}

	public static void setProfileNames(string[] names)
	{
		InitIfNeeded();
		// Stores the caller's array itself, so later changes to it change the profiles. The same
		// holds for levels and cps.
		profileNames = names;
	}

	public static int[] getLevels()
	{
		InitIfNeeded();
		return levels;
	}

	public static void setLevels(int[] newLevels)
	{
		InitIfNeeded();
		levels = newLevels;
	}

	public static int[] getCPs()
	{
		InitIfNeeded();
		return cps;
	}

	public static void setCPs(int[] newCPs)
	{
		InitIfNeeded();
		cps = newCPs;
	}

	public static string getLanguage()
	{
		InitIfNeeded();
		return language;
	}

	public static void setLanguage(string newLanguage)
	{
		InitIfNeeded();
		language = newLanguage;
	}

	// A new profile was made: the main menu starts it over.
	public static void ForceProfileReset()
	{
		resetProfile = true;
	}

	/// <summary>
	/// Read-once flag. A reset also clears a pending reload, since the profile starts over anyway.
	/// </summary>
	public static bool DoWeResetProfile()
	{
		bool reset = resetProfile;
		resetProfile = false;
		if (reset)
		{
			needReload = false;
		}
		return reset;
	}

	/// <summary>
	/// Read-once flag: returns it and clears it.
	/// </summary>
	public static bool DoWeNeedReload()
	{
		bool reload = needReload;
		needReload = false;
		return reload;
	}

	// The profile screen was opened from the main menu (or reopened by itself): show the profiles
	// instead of loading the last one.
	public static void LoadedViaMainMenu()
	{
		loadedViaMainMenu = true;
	}

	public static bool ReturnAndResetLoadedViaMainMenu()
	{
		bool viaMainMenu = loadedViaMainMenu;
		loadedViaMainMenu = false;
		return viaMainMenu;
	}
}
