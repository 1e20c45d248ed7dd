// Stand-in for Unity's engine (UnityEngine): QualitySettings (Unity's default levels; the highest is current).
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static readonly int level = names.Length - 1;

		public static int GetQualityLevel() { return level; }
	}
}
