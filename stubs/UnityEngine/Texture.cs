// Stand-in for Unity's engine (UnityEngine): Texture, Texture2D and MovieTexture (sizes and pixels, no GPU).
namespace UnityEngine
{
	public class Texture : Object
	{
		int m_width = 64, m_height = 64;

		public Texture() { }

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public Color[] GetPixels()
		{
			int n = width * height;
			if (pixels == null || pixels.Length != n) pixels = new Color[n];
			return (Color[])pixels.Clone();
		}
	}

	// Play() starts it; isPlaying stays true until `duration` game seconds (Time.time) have passed.
	public class MovieTexture : Texture
	{
		public float duration = 2f;
		public bool loop;
		bool playing;
		float startTime;

		public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }
		public void Play() { if (!isPlaying) startTime = Time.time; playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}
}
