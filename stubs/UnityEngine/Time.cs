// Stand-in for Unity's engine (UnityEngine): Time, advanced by EngineHost a fixed step a frame.
namespace UnityEngine
{
	/// <summary>
	/// Clock moved by BeginFrame a fixed EngineHost.FrameTime per frame, where Unity's Time follows
	/// real frame durations and wall-clock time.
	/// </summary>
	public static class Time
	{
		internal static double now, real, levelStart, fixedAccumulator;
		internal static bool inFixedStep;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : EngineHost.FrameTime * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)real; } }   // unscaled game time
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
		public static int frameCount { get; internal set; }

		internal static void BeginFrame()
		{
			frameCount++;
			now += EngineHost.FrameTime * timeScale;
			real += EngineHost.FrameTime;
			fixedAccumulator += EngineHost.FrameTime * timeScale;
		}

		internal static void Reset()
		{
			now = real = levelStart = fixedAccumulator = 0;
			inFixedStep = false;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
