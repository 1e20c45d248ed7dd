// Stand-in for Unity's engine (UnityEngine): Physics (raycasts against collider bounds; per-frame bounds-overlap
// trigger/collision messages and rigidbody motion through HostSimulate) and Collision.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static bool Live(Component c)
		{
			return c != null && c.gameObject != null && c.gameObject.activeInHierarchy;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.enabled && Live(c)) list.Add(c);
			}
			return list;
		}

		internal static bool RaycastCollider(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = c.bounds;
			float d;
			if (!b.IntersectRay(ray, out d) || d > maxDistance) return false;
			// As in Unity, a ray that starts inside a collider does not hit it.
			if (d <= 0f && b.Contains(ray.origin)) return false;
			hit.collider = c;
			hit.distance = d;
			hit.point = ray.GetPoint(d);
			hit.normal = -ray.direction;
			if (d > 0f)
			{
				// Normal of the face hit: the axis where the point lies on the box surface.
				Vector3 local = hit.point - b.center, e = b.extents;
				float best = -1f;
				for (int i = 0; i < 3; i++)
				{
					float r = e[i] > 0f ? Mathf.Abs(local[i]) / e[i] : 1f;
					if (r > best) { best = r; Vector3 n = Vector3.zero; n[i] = Mathf.Sign(local[i]); hit.normal = n; }
				}
			}
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				RaycastHit h;
				if (RaycastCollider(c, ray, distance, out h) && (!found || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h;
			return Raycast(ray, out h, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h;
			return Raycast(new Ray(origin, direction), out h, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				RaycastHit h;
				if (((1 << c.gameObject.layer) & layerMask) != 0 && RaycastCollider(c, ray, distance, out h)) hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		// The project's collision matrix: the layers whose colliders never meet.
		static readonly bool[,] ignoredLayers = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignoredLayers[layer1, layer2] = true;
			ignoredLayers[layer2, layer1] = true;
		}

		// Overlapping pairs of the last step, keyed by the two colliders.
		struct Pair
		{
			public Collider a, b;
			public bool trigger;
		}
		static readonly Dictionary<(Collider, Collider), Pair> touching = new Dictionary<(Collider, Collider), Pair>();

		static bool Related(Transform a, Transform b)
		{
			for (Transform t = a; t != null; t = t.parent) if (t == b) return true;
			for (Transform t = b; t != null; t = t.parent) if (t == a) return true;
			return false;
		}

		// Called by the host once a frame, after FixedUpdate: moves rigidbodies by their velocity, then sends
		// OnTriggerEnter/OnTriggerExit (Collider) when one of a pair is a trigger, OnCollisionEnter (Collision)
		// otherwise, to both GameObjects, when the pair's bounds start (or, for triggers, stop) overlapping.
		// Colliders on the same GameObject or on a parent and its child never pair, nor those of layers kept apart.
		public static void HostSimulate()
		{
			float dt = Time.deltaTime;
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody r = o as Rigidbody;
				if (r != null && Live(r)) r.Integrate(dt);
			}

			List<Collider> cols = LiveColliders();
			Bounds[] bounds = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++) bounds[i] = cols[i].bounds;

			Dictionary<(Collider, Collider), Pair> now = new Dictionary<(Collider, Collider), Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (!bounds[i].Intersects(bounds[j])) continue;
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || Related(a.transform, b.transform) || ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
					var key = (a, b);
					if (touching.ContainsKey((b, a))) key = (b, a);
					Pair p = new Pair { a = key.Item1, b = key.Item2, trigger = a.isTrigger || b.isTrigger };
					now[key] = p;
					if (!touching.ContainsKey(key)) entered.Add(p);
				}

			List<Pair> exited = new List<Pair>();
			foreach (KeyValuePair<(Collider, Collider), Pair> kv in touching)
			{
				if (now.ContainsKey(kv.Key)) continue;
				Pair p = kv.Value;
				// A destroyed, disabled or deactivated collider leaves without a message, as in Unity.
				if (p.trigger && p.a != null && p.b != null && p.a.enabled && p.b.enabled && Live(p.a) && Live(p.b)) exited.Add(p);
			}
			touching.Clear();
			foreach (KeyValuePair<(Collider, Collider), Pair> kv in now) touching[kv.Key] = kv.Value;

			foreach (Pair p in entered)
			{
				if (p.trigger)
				{
					Send(p.a, "OnTriggerEnter", p.b);
					Send(p.b, "OnTriggerEnter", p.a);
				}
				else
				{
					Rigidbody ra = p.a.attachedRigidbody, rb = p.b.attachedRigidbody;
					Vector3 rel = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero);
					Send(p.a, "OnCollisionEnter", new Collision { collider = p.b, relativeVelocity = rel });
					Send(p.b, "OnCollisionEnter", new Collision { collider = p.a, relativeVelocity = -rel });
				}
			}
			foreach (Pair p in exited)
			{
				Send(p.a, "OnTriggerExit", p.b);
				Send(p.b, "OnTriggerExit", p.a);
			}
		}

		static void Send(Collider target, string message, object arg)
		{
			if (target != null && Live(target))
				target.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
