// Stand-in for Unity's engine (UnityEngine): EngineHost, the host's handle on the engine (frames, levels, reset).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameTime = 0.02f;           // game seconds a frame advances at timeScale 1
		public static Action<string> SceneBuilder;       // builds the named scene's objects when a level loads
		public static Func<int, string> LevelName;       // build index -> scene name
		public static Func<string, int> LevelIndex;      // scene name -> build index (Application.loadedLevel)
		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested;
		public static string DataPath;                   // Application.persistentDataPath and dataPath

		// Destroys every object (DontDestroyOnLoad ones too) and clears time, input, the random sequence and pending loads.
		public static void Reset()
		{
			Runtime.Clear();
			Time.Reset();
			Input.Reset();
			Random.seed = 12345;                         // the sequence a new run starts with
			QuitRequested = false;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
		}

		// Loads now: the current scene's objects (but DontDestroyOnLoad ones) go, then SceneBuilder makes the new ones.
		public static void LoadLevel(string name) { Runtime.LoadLevel(name); }

		// One frame, in Unity's order.
		public static void Step()
		{
			Time.BeginFrame();
			if (Runtime.PendingLevel != null) Runtime.LoadLevel(Runtime.PendingLevel);
			Runtime.AwakenAll();
			Runtime.StartAll();
			while (Time.fixedDeltaTime > 0 && Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					Runtime.Send("FixedUpdate");
					Physics.HostSimulate();
				}
				finally { Time.inFixedStep = false; }
			}
			Runtime.Send("Update");
			Runtime.TickCoroutines();
			Runtime.Send("LateUpdate");
			GUI.HostBeginFrame();
			Runtime.Send("OnGUI");
			Runtime.ProcessDestroys();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		// Frames for s seconds at timeScale 1 (so it ends while the game is paused too).
		public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / FrameTime - 1e-4)); }

		// Live scene objects, active or not (prefabs excluded).
		public static IEnumerable<GameObject> AllGameObjects() { return Runtime.Live.Where(g => !g.destroyed).ToList(); }
	}
}
