// Stand-in for Unity's engine (UnityEngine): immediate-mode GUI and GUIUtility; draws are recorded for the host, buttons hit-tested.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		// One recorded draw: Kind is "Box", "Button", "Label", "TextArea" or "DrawTexture"; Rect is in screen pixels
		// (GUI coordinates, y down) after GUI.matrix; Text is the text, or the texture's name for textures.
		public class Draw
		{
			public string Kind;
			public Rect Rect;
			public string Text;
			public override string ToString() { return Kind + " " + Rect + " \"" + Text + "\""; }
		}

		public static readonly List<Draw> HostDraws = new List<Draw>();
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static bool enabled = true;

		// Called by the host before the OnGUI calls of a frame.
		public static void HostBeginFrame()
		{
			HostDraws.Clear();
			matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
		}

		internal static Rect ToScreen(Rect r)
		{
			Matrix4x4 m = matrix;
			Vector3 a = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0f)), b = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMin, 0f));
			Vector3 c = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMax, 0f)), d = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0f));
			float x0 = Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x)), x1 = Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x));
			float y0 = Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y)), y1 = Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y));
			return Rect.MinMaxRect(x0, y0, x1, y1);
		}

		static Rect Record(string kind, Rect position, string text)
		{
			Rect screen = ToScreen(position);
			HostDraws.Add(new Draw { Kind = kind, Rect = screen, Text = text });
			return screen;
		}

		static string NameOf(Texture t) { return t != null ? t.name : null; }

		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void Label(Rect position, Texture image) { Record("Label", position, NameOf(image)); }
		public static void Box(Rect position, string text) { Record("Box", position, text); }
		public static void Box(Rect position, Texture image) { Record("Box", position, NameOf(image)); }
		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, NameOf(image)); }
		public static string TextArea(Rect position, string text) { Record("TextArea", position, text); return text; }

		// True when the left mouse button went up this frame over the button (mouse y flipped to GUI coordinates).
		public static bool Button(Rect position, string text) { return Click(Record("Button", position, text)); }
		public static bool Button(Rect position, Texture image) { return Click(Record("Button", position, NameOf(image))); }

		static bool Click(Rect screen)
		{
			if (!enabled || !Input.GetMouseButtonUp(0)) return false;
			Vector3 m = Input.mousePosition;
			return screen.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}

	public static class GUIUtility
	{
		// Rotates the GUI by angle degrees (clockwise on screen) around pivot, as Unity does.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
