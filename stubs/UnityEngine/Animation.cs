// Stand-in for Unity's engine (UnityEngine): legacy Animation, AnimationState, AnimationClip, TrackedReference and their enums (state only).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	// A reference that is "null" (false) when it is a C# null, as Unity's TrackedReference.
	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) { return !ReferenceEquals(r, null); }
		public static bool operator ==(TrackedReference a, TrackedReference b) { return ReferenceEquals(a, b); }
		public static bool operator !=(TrackedReference a, TrackedReference b) { return !ReferenceEquals(a, b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
	}

	public class AnimationState : TrackedReference
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
		public readonly List<Transform> mixingTransforms = new List<Transform>();
		float startTime;
		float fixedTime;  // time while not enabled

		public float length { get { return clip != null ? clip.length : 1f; } }

		WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
				return clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : WrapMode.Once;
			}
		}

		public float time
		{
			get { return enabled ? (Time.time - startTime) * speed : fixedTime; }
			set { fixedTime = value; startTime = speed != 0f ? Time.time - value / speed : Time.time; }
		}

		// Looping (Loop, PingPong, ClampForever) states play until stopped; Once/Clamp ones until their length passes.
		public bool isPlaying
		{
			get
			{
				if (!enabled) return false;
				WrapMode w = EffectiveWrap;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				return speed == 0f || Mathf.Abs(time) < length;
			}
		}

		internal void Start() { enabled = true; weight = 1f; fixedTime = 0f; startTime = Time.time; }
		internal void Stop() { enabled = false; weight = 0f; fixedTime = 0f; }

		public void AddMixingTransform(Transform mix) { AddMixingTransform(mix, true); }
		/// <summary>
		/// recursive is ignored: only the given transform is listed, while Unity with recursive
		/// also mixes in its children.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive) { mixingTransforms.Add(mix); }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		List<AnimationState> states = new List<AnimationState>();

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states) if (s.name == name) return s;
			return null;
		}

		// Never null: an unknown name gets a state on demand.
		public AnimationState this[string name]
		{
			// Unity returns null for a name with no clip; this stub makes and keeps an empty state
			// instead, so that name then counts in Play, Stop and enumeration.
			get
			{
				AnimationState s = Find(name);
				if (s == null)
				{
					s = new AnimationState { owner = this, name = name };
					if (clip != null && clip.name == name) s.clip = clip;
					states.Add(s);
				}
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			s.clip = clip;
		}

		public bool isPlaying
		{
			get { foreach (AnimationState s in states) if (s.isPlaying) return true; return false; }
		}

		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.isPlaying; }

		string DefaultName { get { return clip != null ? clip.name : (states.Count > 0 ? states[0].name : null); } }

		public bool Play() { return Play(DefaultName, PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return Play(DefaultName, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			if (animation == null) return false;
			AnimationState target = this[animation];
			foreach (AnimationState s in states)
				if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer)) s.Stop();
			target.Start();
			// True even when the state has no clip, unlike Unity, which returns false when the
			// animation cannot be played.
			return true;
		}

		// No blending here: the target plays at once and the others of its layer stop.
		public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { Play(animation, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			// The weight jumps to targetWeight and fadeLength is ignored, while Unity fades the
			// weight over fadeLength seconds.
			AnimationState s = this[animation];
			if (!s.enabled) s.Start();
			s.weight = targetWeight;
		}

		public void Stop() { foreach (AnimationState s in states) s.Stop(); }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) s.Stop(); }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }
	}
}
