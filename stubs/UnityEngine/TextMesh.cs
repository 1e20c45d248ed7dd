// Stand-in for Unity's engine (UnityEngine): TextMesh (text state) and TextAnchor.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
	}
}
