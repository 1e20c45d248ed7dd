// Stand-in for Unity's engine (UnityEngine): GUIElement, GUITexture, GUIText (screen rects and hit tests, no drawing).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		// Screen rect in pixels, y up from the bottom-left (Unity's screen coordinates).
		public Rect GetScreenRect() { return GetScreenRect(null); }
		public virtual Rect GetScreenRect(Camera camera) { return new Rect(0f, 0f, 0f, 0f); }

		public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }
		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			Rect r = GetScreenRect(camera);
			return screenPosition.x >= r.xMin && screenPosition.x < r.xMax && screenPosition.y >= r.yMin && screenPosition.y < r.yMax;
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// Unity: the transform's position (viewport units) is the centre, its scale times the screen size the size,
		// and pixelInset is added in pixels.
		public override Rect GetScreenRect(Camera camera)
		{
			float w = Screen.width, h = Screen.height;
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float x = p.x * w - s.x * w * 0.5f + pixelInset.x;
			float y = p.y * h - s.y * h * 0.5f + pixelInset.y;
			return new Rect(x, y, s.x * w + pixelInset.width, s.y * h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize = 16;
		public Vector2 pixelOffset;

		// No font metrics: each character is taken as 0.6 x fontSize wide, each line fontSize high.
		public override Rect GetScreenRect(Camera camera)
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			float size = fontSize > 0 ? fontSize : 16;
			float tw = longest * size * 0.6f, th = lines.Length * size;
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelOffset.x, y = p.y * Screen.height + pixelOffset.y;
			return new Rect(x, y - th, tw, th);   // anchored at its upper left
		}
	}
}
