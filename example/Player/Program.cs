// The host: plays Unity's part for the game's scripts. It builds the scenes (Scenes.cs), runs the frames and reads
// commands from standard input, one a line (help lists them); Debug.Log lines and scene loads are printed as they come.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	// Frames run after each command, so the scripts react to it.
	public const int FramesAfterCommand = 2;

	const string Help = "commands: load <scene> | frames <n> | wait <seconds> | click <object name> | click <x> <y> | rclick <object name> | rclick <x> <y> | mclick <object name> | mclick <x> <y>"
		+ " | drag <x1> <y1> <x2> <y2> | key <KeyCode or button> | hold <KeyCode or button> | release <KeyCode or button>"
		+ " | type <text> | slide <object name> <value> | screen | quit";

	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static int Main(string[] args)
	{
		string scene = null;
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
			{
				data = Path.GetFullPath(args[++i]);
			}
			else
			{
				scene = args[i];
			}
		}
		Setup(data);
		Begin(scene);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
			}
			if (!Execute(line))
			{
				break;
			}
		}
		return 0;
	}

	// Points the engine at the scene builders and the save folder.
	public static void Setup(string dataPath)
	{
		Directory.CreateDirectory(dataPath);
		EngineHost.DataPath = dataPath;
		// a click that loads a scene was taken by the old one: the new scene does not see its press or release
		EngineHost.SceneBuilder = name => { Input.HostReleaseMouse(); Scenes.Build(name); };
		EngineHost.LevelName = Scenes.LevelName;
		EngineHost.LevelIndex = Scenes.LevelIndex;
	}

	// Loads the named scene (the game's first scene when null) and runs its first frames.
	public static void Begin(string scene)
	{
		EngineHost.LoadLevel(scene ?? Scenes.First);
		EngineHost.RunFrames(FramesAfterCommand);
	}

	// Runs one command line; false when the Player should stop (quit, or the game called Application.Quit).
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string rest = line.Trim().Substring(words[0].Length).Trim();
		float x, y;
		switch (words[0].ToLowerInvariant())
		{
			case "quit":
			case "exit":
				return false;
			case "help":
				Console.WriteLine(Help);
				return true;
			case "screen":
				Console.Write(ScreenText());
				return true;
			case "frames":
				int n;
				if (!int.TryParse(rest, NumberStyles.Integer, Inv, out n))
				{
					return Usage("frames <n>");
				}
				EngineHost.RunFrames(n);
				return !EngineHost.QuitRequested;
			case "wait":
				if (!float.TryParse(rest, NumberStyles.Float, Inv, out x))
				{
					return Usage("wait <seconds>");
				}
				EngineHost.RunSeconds(x);
				return !EngineHost.QuitRequested;
			case "load":
				if (rest.Length == 0)
				{
					return Usage("load <scene>");
				}
				EngineHost.LoadLevel(rest);
				break;
			case "click":
				if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, Inv, out x) && float.TryParse(words[2], NumberStyles.Float, Inv, out y))
				{
					ClickAt(new Vector3(x, y, 0f));
				}
				else if (rest.Length > 0)
				{
					GameObject go = Find(rest);
					if (go != null && !go.activeInHierarchy)
					{
						Console.WriteLine("(" + go.name + " is not active)");
					}
					else if (go != null)
					{
						Click(go, ScreenPoint(go));
					}
				}
				else
				{
					return Usage("click <object name> | click <x> <y>");
				}
				break;
			case "rclick":
			case "mclick":
				// the right (shoot) or middle (special weapon) mouse button: clicked at a point or on an object's screen point
				if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, Inv, out x) && float.TryParse(words[2], NumberStyles.Float, Inv, out y))
				{
					Input.HostMousePosition(new Vector3(x, y, 0f));
				}
				else if (rest.Length > 0)
				{
					GameObject target = Find(rest);
					if (target == null)
					{
						return true;
					}
					Input.HostMousePosition(ScreenPoint(target));
				}
				else
				{
					return Usage(words[0] + " <object name> | " + words[0] + " <x> <y>");
				}
				Input.HostMouseButton(words[0].ToLowerInvariant() == "rclick" ? 1 : 2);
				break;
			case "drag":
				float x2, y2;
				if (words.Length != 5 || !float.TryParse(words[1], NumberStyles.Float, Inv, out x) || !float.TryParse(words[2], NumberStyles.Float, Inv, out y)
					|| !float.TryParse(words[3], NumberStyles.Float, Inv, out x2) || !float.TryParse(words[4], NumberStyles.Float, Inv, out y2))
				{
					return Usage("drag <x1> <y1> <x2> <y2>");
				}
				Drag(new Vector3(x, y, 0f), new Vector3(x2, y2, 0f));
				break;
			case "key":
				if (rest.Length == 0)
				{
					return Usage("key <KeyCode or button name>");
				}
				Input.HostKey(rest);
				break;
			case "hold":
			case "release":
				if (rest.Length == 0)
				{
					return Usage(words[0] + " <KeyCode or button name>");
				}
				Input.HostKey(rest, words[0].ToLowerInvariant() == "hold");
				break;
			case "type":
				TypeText(rest);
				break;
			case "slide":
				int cut = rest.LastIndexOf(' ');
				if (cut < 0 || !float.TryParse(rest.Substring(cut + 1), NumberStyles.Float, Inv, out x))
				{
					return Usage("slide <object name> <value>");
				}
				Slide(rest.Substring(0, cut).Trim(), x);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0] + " (" + Help + ")");
				return true;
		}
		EngineHost.RunFrames(FramesAfterCommand);
		return !EngineHost.QuitRequested;
	}

	static bool Usage(string usage)
	{
		Console.WriteLine("usage: " + usage);
		return true;
	}

	// ---- finding objects and where they are on the screen ----

	// A live object with that name, an active one first (case is ignored when no name matches exactly).
	public static GameObject Find(string name)
	{
		List<GameObject> all = EngineHost.AllGameObjects().Where(g => g != null).ToList();
		GameObject go = all.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault()
			?? all.Where(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase)).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (go == null)
		{
			Console.WriteLine("no object named \"" + name + "\"");
		}
		return go;
	}

	static IEnumerable<Camera> Cameras()
	{
		return EngineHost.AllGameObjects().Where(g => g != null && g.activeInHierarchy).Select(g => g.GetComponent<Camera>())
			.Where(c => c != null && c.enabled).OrderByDescending(c => c.depth);
	}

	// The camera that draws the object: an EZ GUI object's render camera, else the main camera or another one whose culling mask holds its layer.
	static Camera CameraFor(GameObject go)
	{
		SpriteRoot root = go.GetComponent<SpriteRoot>();
		if (root != null && root.renderCamera != null)
		{
			return root.renderCamera;
		}
		SpriteText text = go.GetComponent<SpriteText>();
		if (text != null && text.renderCamera != null)
		{
			return text.renderCamera;
		}
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & (1 << go.layer)) != 0)
		{
			return main;
		}
		return Cameras().FirstOrDefault(c => (c.cullingMask & (1 << go.layer)) != 0) ?? main;
	}

	// The object's point on the screen in Input coordinates (pixels, y from the bottom).
	public static Vector3 ScreenPoint(GameObject go)
	{
		GUIElement element = go.GetComponent<GUIElement>();
		if (element != null)
		{
			Rect r = element.GetScreenRect();
			return new Vector3(r.center.x, r.center.y, 0f);
		}
		Camera cam = CameraFor(go);
		Vector3 world = go.collider != null ? go.collider.bounds.center : go.transform.position;
		return cam != null ? cam.WorldToScreenPoint(world) : new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f);
	}

	// ---- input ----

	// A mouse click on the object: the mouse moves to its screen point and button 0 goes down and up (GUI.Button, Input);
	// an EZ GUI control gets its click (PRESS, TAP, RELEASE), any other object OnMouseDown, OnMouseUp and OnMouseUpAsButton.
	public static void Click(GameObject go, Vector3 screenPoint)
	{
		Input.HostMousePosition(screenPoint);
		Input.HostMouseButton(0);
		IUIObject control = (IUIObject)go.GetComponent(typeof(IUIObject));
		if (control != null)
		{
			if (!control.HostClick())
			{
				Console.WriteLine("(" + go.name + " is disabled or hidden)");
			}
			return;
		}
		go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
	}

	// A click at a screen point (y from the bottom): the topmost GUITexture/GUIText there, else the first collider
	// that a camera's ray hits (cameras by depth); OnGUI buttons see the mouse in any case.
	public static void ClickAt(Vector3 point)
	{
		GameObject hit = HitAt(point);
		if (hit != null)
		{
			Click(hit, point);
		}
		else
		{
			Input.HostMousePosition(point);
			Input.HostMouseButton(0);
		}
	}

	// Presses the left button at one point, moves to the other over ten frames (OnMouseDrag to the object pressed), releases.
	public static void Drag(Vector3 from, Vector3 to)
	{
		GameObject hit = HitAt(from);
		Input.HostMousePosition(from);
		Input.HostMouseButton(0, true);
		if (hit != null)
		{
			hit.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		}
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.Step();
			Input.HostMousePosition(Vector3.Lerp(from, to, i / 10f));
			if (hit != null)
			{
				hit.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			}
		}
		Input.HostMouseButton(0, false);
		if (hit != null)
		{
			hit.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		}
	}

	// The GUITexture/GUIText on top at a screen point, else the first collider a camera's ray hits there.
	static GameObject HitAt(Vector3 point)
	{
		GameObject hit = EngineHost.AllGameObjects().Where(g => g != null && g.activeInHierarchy)
			.Select(g => g.GetComponent<GUIElement>()).Where(e => e != null && e.enabled && e.HitTest(point))
			.OrderByDescending(e => e.transform.position.z).Select(e => e.gameObject).FirstOrDefault();
		foreach (Camera cam in Cameras())
		{
			RaycastHit info;
			if (hit == null && Physics.Raycast(cam.ScreenPointToRay(point), out info, cam.farClipPlane, cam.cullingMask))
			{
				hit = info.collider.gameObject;
			}
		}
		return hit;
	}

	// Types into the focused EZ GUI text field (the first one on the screen when none has the focus).
	static void TypeText(string text)
	{
		UITextField field = UITextField.Focused ?? EngineHost.AllGameObjects().Where(g => g != null && g.activeInHierarchy)
			.Select(g => g.GetComponent<UITextField>()).FirstOrDefault(f => f != null);
		if (field == null)
		{
			Console.WriteLine("no text field on the screen");
			return;
		}
		field.HostType(text);
	}

	static void Slide(string name, float value)
	{
		GameObject go = Find(name);
		if (go == null)
		{
			return;
		}
		UISlider slider = go.GetComponent<UISlider>();
		if (slider == null)
		{
			Console.WriteLine(name + " is not a slider");
			return;
		}
		slider.Value = value;
	}

	// ---- the screen ----

	// What the screen shows: the last frame's OnGUI draws, GUITextures, GUITexts, TextMeshes, EZ GUI texts and controls, movies;
	// top to bottom, then left to right. "at x,y" is the point that `click x y` hits (y from the bottom).
	public static string ScreenText()
	{
		int h = UnityEngine.Screen.height;
		List<KeyValuePair<Vector2, string>> items = new List<KeyValuePair<Vector2, string>>();
		foreach (GUI.Draw d in GUI.HostDraws)
		{
			Rect r = d.Rect;
			items.Add(Item(r.x, r.y, string.Format(Inv, "gui {0} {1} rect ({2:0},{3:0} {4:0}x{5:0}) at {6:0},{7:0}", d.Kind, Quote(d.Text), r.x, r.y, r.width, r.height, r.center.x, h - r.center.y)));
		}
		List<GameObject> shown = EngineHost.AllGameObjects().Where(g => g != null && g.activeInHierarchy).ToList();
		HashSet<SpriteText> labels = new HashSet<SpriteText>();
		foreach (GameObject go in shown)
		{
			AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
			if (control != null)
			{
				SpriteText label = LabelOf(control);
				if (label != null)
				{
					labels.Add(label);
				}
			}
		}
		foreach (GameObject go in shown)
		{
			string what = Describe(go, labels);
			if (what != null)
			{
				Vector3 p = ScreenPoint(go);
				if (p.z >= 0f && p.x >= 0f && p.x <= UnityEngine.Screen.width && p.y >= 0f && p.y <= h)
				{
					items.Add(Item(p.x, h - p.y, what + string.Format(Inv, " at {0:0},{1:0}", p.x, p.y)));
				}
				else
				{
					items.Add(Item(0f, float.MaxValue, what + " (off the screen)"));
				}
			}
		}
		string head = "[screen] " + Application.loadedLevelName + string.Format(Inv, " ({0}x{1}, t={2:0.00}s)", UnityEngine.Screen.width, h, Time.time) + "\n";
		if (items.Count == 0)
		{
			return head + "  (nothing on the screen)\n";
		}
		return head + string.Concat(items.OrderBy(i => Math.Round(i.Key.y, 0)).ThenBy(i => i.Key.x).Select(i => "  " + i.Value + "\n"));
	}

	static KeyValuePair<Vector2, string> Item(float x, float top, string text)
	{
		return new KeyValuePair<Vector2, string>(new Vector2(x, top), text);
	}

	// One screen line for a visible object, or null when it shows nothing.
	static string Describe(GameObject go, HashSet<SpriteText> labels)
	{
		Renderer renderer = go.GetComponent<Renderer>();
		bool drawn = renderer == null || renderer.enabled;
		GUITexture texture = go.GetComponent<GUITexture>();
		if (texture != null && texture.enabled)
		{
			return "texture " + go.name + " [" + (texture.texture != null ? texture.texture.name : "none") + "]";
		}
		GUIText guiText = go.GetComponent<GUIText>();
		if (guiText != null && guiText.enabled)
		{
			return "guitext " + go.name + " " + Quote(guiText.text);
		}
		TextMesh mesh = go.GetComponent<TextMesh>();
		if (mesh != null && drawn)
		{
			return "textmesh " + go.name + " " + Quote(mesh.text);
		}
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.IsHidden())
		{
			return "button " + go.name + " " + Quote(LabelOf(button) != null ? LabelOf(button).Text : button.Text) + " " + button.StateName;
		}
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null && !slider.IsHidden())
		{
			return "slider " + go.name + string.Format(Inv, " {0:0.00}", slider.Value);
		}
		UITextField field = go.GetComponent<UITextField>();
		if (field != null && !field.IsHidden())
		{
			return "textfield " + go.name + " " + Quote(field.Text) + (UITextField.Focused == field ? " (focused)" : "");
		}
		UIScrollList list = go.GetComponent<UIScrollList>();
		if (list != null)
		{
			return "list " + go.name + " (" + list.Count + " items)" + string.Format(Inv, " scrolled {0:0.00}", list.ScrollPosition);
		}
		SpriteText text = go.GetComponent<SpriteText>();
		if (text != null && drawn && !text.IsHidden() && !labels.Contains(text) && text.Text.Trim().Length > 0)
		{
			return "text " + go.name + " " + Quote(text.Text);
		}
		if (renderer != null && drawn && renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture is MovieTexture)
		{
			MovieTexture movie = (MovieTexture)renderer.sharedMaterial.mainTexture;
			return "movie " + go.name + " [" + movie.name + "] " + (movie.isPlaying ? "playing" : "stopped");
		}
		if (renderer != null && drawn && renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture != null)
		{
			return "image " + go.name + " [" + renderer.sharedMaterial.mainTexture.name + "]";
		}
		return null;
	}

	// The SpriteText that shows a control's text: its own, else the first one in its children.
	static SpriteText LabelOf(AutoSpriteControlBase control)
	{
		return control.spriteText != null ? control.spriteText : control.GetComponentInChildren<SpriteText>();
	}

	static string Quote(string text)
	{
		return "\"" + (text ?? "").Replace("\n", "\\n") + "\"";
	}
}
