// Stand-in for Unity's engine (UnityEngine): Resources (host-registered assets, text files under <repo>/Resources, blank art) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<string, Type>> folders = new List<KeyValuePair<string, Type>>();
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
		static string root;

		// A host asset; a GameObject registered here is a prefab: out of the scene, its scripts get no messages
		// (register it before adding components, and parent its children to it as they are made).
		public static void HostRegister(string path, Object asset)
		{
			if (asset is GameObject go) Runtime.MakeAsset(go);
			registered[path] = asset;
		}
		// An untyped Load of a path under this folder hands back a blank asset of that type.
		public static void HostRegisterFolder(string prefix, Type type) { folders.Add(new KeyValuePair<string, Type>(prefix, type)); }

		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			if (registered.TryGetValue(path, out Object asset) && asset != null)
				return type == null || type.IsInstanceOfType(asset) ? asset : null;
			if (type == null || type == typeof(TextAsset) || type == typeof(Object))
			{
				TextAsset text = LoadText(path);
				if (text != null) return text;
			}
			if (type == null) type = folders.Where(f => path.StartsWith(f.Key, StringComparison.Ordinal)).Select(f => f.Value).FirstOrDefault();
			if (type != null && (typeof(Texture).IsAssignableFrom(type) || type == typeof(Material) || type == typeof(AudioClip)))
			{
				var blank = (Object)Activator.CreateInstance(type);
				blank.name = path.Substring(path.LastIndexOf('/') + 1);
				return blank;
			}
			return null;
		}

		static TextAsset LoadText(string path)
		{
			if (texts.TryGetValue(path, out TextAsset cached)) return cached;
			string dir = ResourcesFolder();
			if (dir == null) return null;
			string file = Path.Combine(dir, path);
			if (!File.Exists(file)) file += ".txt";
			if (!File.Exists(file)) return null;
			var asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
			return texts[path] = asset;
		}

		// The Resources folder copied beside the program, else the one beside Game.csproj, looked for above the program's
		// folder and the working directory.
		static string ResourcesFolder()
		{
			if (root != null) return root;
			if (Directory.Exists(Path.Combine(AppContext.BaseDirectory, "Resources"))) return root = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && File.Exists(Path.Combine(d.FullName, "Game.csproj")))
						return root = Path.Combine(d.FullName, "Resources");
			return null;
		}
	}
}
