// Stand-in for Unity's engine (UnityEngine): Collider, BoxCollider, SphereCollider, CapsuleCollider (world bounds from the transform).
namespace UnityEngine
{
	public class Collider : Component
	{
		/// <summary>
		/// A plain field in this stub, while Unity's Collider.enabled is a property, so setting it
		/// runs no code here.
		/// </summary>
		public bool enabled = true;
		public bool isTrigger;

		// World AABB of a local box (center, size) under this transform.
		protected Bounds BoxBounds(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Quaternion rot = t.rotation;
			Vector3 pos = t.position;
			Vector3 e = Vector3.Scale(size * 0.5f, scale);
			Vector3 c = pos + rot * Vector3.Scale(center, scale);
			Vector3 ax = rot * new Vector3(e.x, 0f, 0f), ay = rot * new Vector3(0f, e.y, 0f), az = rot * new Vector3(0f, 0f, e.z);
			Vector3 ext = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(c, ext * 2f);
		}

		// A plain Collider (e.g. a mesh) is taken as the unit cube around its transform.
		public virtual Bounds bounds { get { return BoxBounds(Vector3.zero, Vector3.one); } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Physics.RaycastCollider(this, ray, distance, out hitInfo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return BoxBounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				Vector3 c = transform.position + transform.rotation * Vector3.Scale(center, s);
				return new Bounds(c, new Vector3(r, r, r) * 2f);
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;   // 0 = X, 1 = Y, 2 = Z

		internal static Vector3 CapsuleSize(float radius, float height, int direction)
		{
			Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
			size[direction] = Mathf.Max(height, radius * 2f);
			return size;
		}

		public override Bounds bounds { get { return BoxBounds(center, CapsuleSize(radius, height, direction)); } }
	}
}
