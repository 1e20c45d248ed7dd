// Stand-in for Unity's engine (UnityEngine): ParticleSystem (Shuriken) and the legacy ParticleEmitter/ParticleAnimator (state only).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		bool playing = true;
		float startTime = Time.time;

		// A non-looping system stops by itself once its duration and the last particles' lifetime have passed.
		public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration + startLifetime); } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			if (!isPlaying) startTime = Time.time;
			playing = true;
			if (withChildren) foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			playing = false;
			if (withChildren) foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
		}

		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct;
	}
}
