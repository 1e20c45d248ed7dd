// Stand-in for Unity's engine (UnityEngine): Application (level loading through the host), Screen and SystemLanguage.
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Spanish = 34, Unknown = 42 }

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static bool showCursor { get; set; } = true;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		// The level loads at the start of the next frame (EngineHost.Step), its objects replacing the current scene's.
		public static void LoadLevel(string name) { Runtime.PendingLevel = name; }
		public static void LoadLevel(int index) { string name = Name(index); if (name != null) LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Runtime.PendingOps.Add(op);
			LoadLevel(name);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Name(index)); }
		static string Name(int index)
		{
			string name = EngineHost.LevelName?.Invoke(index);
			if (name == null) Debug.LogError("Level " + index + " is not in the build.");
			return name;
		}

		public static string persistentDataPath { get { return DataFolder(); } }
		public static string dataPath { get { return DataFolder(); } }
		static string DataFolder()
		{
			string path = EngineHost.DataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin-data");
			Directory.CreateDirectory(path);
			return path;
		}

		public static void Quit() { EngineHost.QuitRequested = true; }
		/// <summary>
		/// Always English in this stub, while Unity reports the operating system's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Writes no file here, unlike Unity, which saves a screenshot under that name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
	}
}
