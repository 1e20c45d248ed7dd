// The host's scene builders. Unity loads a scene file; here each scene the game loads is built in code by a static
// method marked [Scene("name")] in a file under Scenes/ (a part of this partial class), which creates the GameObjects
// that the scene's scripts look up and adds the game's components with their inspector values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
public class SceneAttribute : Attribute
{
	public readonly string Name;
	public readonly int BuildIndex;

	// buildIndex: the scene's place in the build settings (Application.LoadLevel(int)), -1 for none.
	public SceneAttribute(string name, int buildIndex = -1)
	{
		Name = name;
		BuildIndex = buildIndex;
	}
}

public static partial class Scenes
{
	static Dictionary<string, MethodInfo> builders;
	static Dictionary<string, int> indices;

	static void Index()
	{
		if (builders != null)
		{
			return;
		}
		builders = new Dictionary<string, MethodInfo>();
		indices = new Dictionary<string, int>();
		// on the class: a build index whose scene has no builder here (loading it says that it is not built yet)
		foreach (SceneAttribute a in typeof(Scenes).GetCustomAttributes<SceneAttribute>())
		{
			indices[a.Name] = a.BuildIndex;
		}
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			SceneAttribute a = m.GetCustomAttribute<SceneAttribute>();
			if (a != null)
			{
				builders[a.Name] = m;
				indices[a.Name] = a.BuildIndex;
			}
		}
	}

	// The scene the game starts with (build index 0).
	public static string First
	{
		get { return LevelName(0); }
	}

	// EngineHost.SceneBuilder: builds the named scene, or says that it is not built yet.
	public static void Build(string name)
	{
		Index();
		MethodInfo m;
		if (!builders.TryGetValue(name, out m))
		{
			EngineHost.Log("[scene] " + name + " (not built yet)");
			return;
		}
		EngineHost.Log("[scene] " + name);
		m.Invoke(null, null);
	}

	// EngineHost.LevelName: build index -> scene name (null when no scene has that index).
	public static string LevelName(int index)
	{
		Index();
		return indices.Where(p => p.Value == index).OrderBy(p => builders.ContainsKey(p.Key) ? 0 : 1).Select(p => p.Key).FirstOrDefault();
	}

	// EngineHost.LevelIndex: scene name -> build index (-1 when it has none).
	public static int LevelIndex(string name)
	{
		Index();
		int index;
		return indices.TryGetValue(name, out index) ? index : -1;
	}

	// ---- helpers for the builders ----

	// A new GameObject, under parent when given, with the tag when given.
	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		if (tag != null)
		{
			go.tag = tag;
		}
		return go;
	}

	// Adds a component and sets its inspector fields (Awake runs after the builder returns, as in a loaded scene).
	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null)
		{
			set(c);
		}
		return c;
	}

	// A camera (tagged MainCamera unless another tag is given) with an AudioListener when it is the main one.
	public static Camera Cam(string name = "Main Camera", string tag = "MainCamera", GameObject parent = null)
	{
		GameObject go = Obj(name, parent, tag);
		if (tag == "MainCamera")
		{
			go.AddComponent<AudioListener>();
		}
		return go.AddComponent<Camera>();
	}

	// An EZ GUI text (SpriteText with its MeshRenderer).
	public static SpriteText Text(string name, GameObject parent, string text)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		SpriteText t = go.AddComponent<SpriteText>();
		t.Text = text;
		return t;
	}

	// An EZ GUI button (UIActionBtn with a collider and a "text" child for its label) that calls method on script when clicked.
	public static UIActionBtn Button(string name, GameObject parent, string text, MonoBehaviour script = null, string method = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>();
		UIActionBtn b = go.AddComponent<UIActionBtn>();
		b.spriteText = Text("text", go, text);
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method ?? "";
		return b;
	}
}
