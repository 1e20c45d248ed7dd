// Stand-in for Unity's engine (UnityEngine): TextMesh (text state).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
	}
}
