// Stand-in for Unity's engine (UnityEngine): Random, deterministic and seedable through Random.seed.
namespace UnityEngine
{
	public static class Random
	{
		static int _seed = 12345;
		static System.Random rng = new System.Random(_seed);

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; rng = new System.Random(value); }
		}

		// [0,1], both ends included as in Unity.
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		// Float range: max inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Int range: max exclusive (returns min when max <= min).
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return rng.Next(min, max);
		}
	}
}
