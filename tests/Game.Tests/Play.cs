// Drives the Player as the program does: a fresh engine, the scene builders, typed commands, the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly List<string> Log = new List<string>();

	// A fresh engine and data folder (or the given one, to start again on the same saves), then the scene.
	public static string Start(string scene, string data = null)
	{
		// The engine is reset before the log is cleared and hooked, so nothing from the previous
		// run is logged.
		EngineHost.Reset();
		FreshPause();
		Log.Clear();
		EngineHost.Log = Log.Add;
		// The N format gives 32 hex digits without dashes, so every run gets a folder of its own.
		data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Program.Setup(data);
		Program.Begin(scene);
		return data;
	}

	// The game's pause (PauseGame's statics) as a new run has it: not paused, the level audio's volume not yet taken.
	static void FreshPause()
	{
		foreach (string name in new[] { "gamePaused", "isNormalLevelAudioSet" })
		{
			// These private statics outlive the engine reset. A field name that does not match
			// makes GetField return null, and SetValue then throws.
			typeof(PauseGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		}
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Execute(line);
		}
	}

	public static string Screen { get { return Program.ScreenText(); } }

	public static string Scene { get { return Application.loadedLevelName; } }
}
