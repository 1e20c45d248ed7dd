// Stand-in for Unity's engine (UnityEngine): Input (set by the host), Touch, TouchPhase and KeyCode.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }   // the value the scripts use; Input.HostKey takes any key name

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// A press is stamped with the frame it goes down in and the frame it comes up in (-1: still held).
		sealed class Press { public int down, up = -1; }

		static readonly Dictionary<string, Press> keys = new Dictionary<string, Press>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<int, Press> mouse = new Dictionary<int, Press>();

		static int Next { get { return Time.frameCount + 1; } }
		static bool Held(Press p) { return p != null && Time.frameCount >= p.down && (p.up < 0 || Time.frameCount < p.up); }
		static bool Down(Press p) { return p != null && Time.frameCount == p.down; }
		static bool Up(Press p) { return p != null && Time.frameCount == p.up; }
		static Press Key(string name) { keys.TryGetValue(name, out Press p); return p; }
		static Press Mouse(int button) { mouse.TryGetValue(button, out Press p); return p; }

		// ---- host ----
		public static void HostMousePosition(Vector3 position) { mousePosition = position; }
		// A click: down (and held) the next frame, up the frame after.
		public static void HostMouseButton(int button) { mouse[button] = new Press { down = Next, up = Next + 1 }; }
		// Press and hold (pressed true) or release (pressed false), for drags.
		public static void HostMouseButton(int button, bool pressed)
		{
			if (pressed) mouse[button] = new Press { down = Next };
			else if (mouse.TryGetValue(button, out Press p) && p.up < 0) p.up = Math.Max(Next, p.down + 1);
		}
		// Lets go of the mouse buttons at once, with no release seen (a new scene starts with them up).
		public static void HostReleaseMouse() { mouse.Clear(); }
		// A key or button name ("Escape", "e", "Fire1", "Pause"): down the next frame, up the frame after.
		public static void HostKey(string name) { keys[name] = new Press { down = Next, up = Next + 1 }; }
		// Press and hold (pressed true) or release (pressed false) a key or button.
		public static void HostKey(string name, bool pressed)
		{
			if (pressed) keys[name] = new Press { down = Next };
			else if (keys.TryGetValue(name, out Press p) && p.up < 0) p.up = Math.Max(Next, p.down + 1);
		}
		internal static void Reset() { keys.Clear(); mouse.Clear(); mousePosition = Vector3.zero; }

		// ---- game ----
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return Held(Mouse(button)); }
		public static bool GetMouseButtonDown(int button) { return Down(Mouse(button)); }
		public static bool GetMouseButtonUp(int button) { return Up(Mouse(button)); }
		public static bool GetKey(string name) { return Held(Key(name)); }
		public static bool GetKeyDown(string name) { return Down(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return Down(Key(key.ToString())); }
		public static bool GetKeyUp(string name) { return Up(Key(name)); }
		// Buttons are key names of their own (Fire1, Fire2), no mouse buttons, as the game reads them.
		public static bool GetButton(string name) { return Held(Key(name)); }
		public static bool GetButtonDown(string name) { return Down(Key(name)); }
		public static bool GetButtonUp(string name) { return Up(Key(name)); }
		public static float GetAxis(string name) { return GetButton(name) ? 1f : 0f; }
		public static bool anyKey { get { return keys.Values.Any(Held) || mouse.Values.Any(Held); } }
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}
}
