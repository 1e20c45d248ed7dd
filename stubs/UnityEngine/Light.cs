// Stand-in for Unity's engine (UnityEngine): Light and LightShadows (state only).
namespace UnityEngine
{
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
		public LightShadows shadows = LightShadows.None;
	}
}
