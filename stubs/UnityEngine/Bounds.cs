// Stand-in for Unity's engine (UnityEngine): Bounds (axis-aligned box).
namespace UnityEngine
{
	/// <summary>
	/// Holds only a centre and extents, with none of Unity's Encapsulate, Expand, ClosestPoint or
	/// SqrDistance, so code calling them will not build against this stub.
	/// </summary>
	public struct Bounds
	{
		Vector3 m_center;
		Vector3 m_extents;

		public Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }

		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 extents { get { return m_extents; } set { m_extents = value; } }
		public Vector3 size { get { return m_extents * 2f; } set { m_extents = value * 0.5f; } }
		public Vector3 min { get { return m_center - m_extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_center + m_extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max) { m_extents = (max - min) * 0.5f; m_center = min + m_extents; }

		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}

		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}

		public bool IntersectRay(Ray ray) { float d; return IntersectRay(ray, out d); }

		// Slab test; distance is 0 when the origin is inside.
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 o = ray.origin, dir = ray.direction, bmin = min, bmax = max;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1E-12f)
				{
					if (o[i] < bmin[i] || o[i] > bmax[i]) return false;
				}
				else
				{
					float t1 = (bmin[i] - o[i]) / dir[i], t2 = (bmax[i] - o[i]) / dir[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) tmin = t1;
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) return false;
				}
			}
			if (tmax < 0f) return false;
			distance = tmin > 0f ? tmin : 0f;
			return true;
		}

		public static bool operator ==(Bounds a, Bounds b) { return a.m_center == b.m_center && a.m_extents == b.m_extents; }
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
		public override bool Equals(object other) { return other is Bounds b && this == b; }
		public override int GetHashCode() { return m_center.GetHashCode() ^ (m_extents.GetHashCode() << 2); }
		public override string ToString() { return "Center: " + m_center + ", Extents: " + m_extents; }
	}
}
