// Drives the Player as the program does: a fresh engine, the scene builders, typed commands, the screen.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly List<string> Log = new List<string>();

	// A fresh engine and data folder (or the given one, to start again on the same saves), then the scene.
	public static string Start(string scene, string data = null)
	{
		EngineHost.Reset();
		Log.Clear();
		EngineHost.Log = Log.Add;
		data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Program.Setup(data);
		Program.Begin(scene);
		return data;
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
