// Stand-in for Unity's engine (UnityEngine): AudioSource, AudioClip, AudioListener (state only, no sound).
namespace UnityEngine
{
	/// <summary>
	/// Every clip lasts one second unless length is set, while Unity reads the length from the
	/// audio data and does not let it be set.
	/// </summary>
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float maxDistance = 500f;

		bool playing;
		float startTime;   // Time.time when the current play started, minus the offset already played
		float pausedAt = -1f;

		float Elapsed { get { return pausedAt >= 0f ? pausedAt : Time.time - startTime; } }

		public bool isPlaying
		{
			get { return playing && pausedAt < 0f && clip != null && (loop || Elapsed < clip.length); }
		}

		public float time
		{
			get
			{
				if (!playing || clip == null) return 0f;
				float e = Elapsed;
				if (loop && clip.length > 0f) e %= clip.length;
				return Mathf.Min(e, clip.length);
			}
			set
			{
				if (pausedAt >= 0f) pausedAt = value;
				else startTime = Time.time - value;
			}
		}

		public void Play()
		{
			if (pausedAt >= 0f && playing) { startTime = Time.time - pausedAt; pausedAt = -1f; return; }
			playing = true;
			pausedAt = -1f;
			startTime = Time.time;
		}

		public void Pause() { if (playing && pausedAt < 0f) pausedAt = Elapsed; }
		public void Stop() { playing = false; pausedAt = -1f; }

		// No sound here.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}
}
