// Stand-in for Unity's engine (UnityEngine): CharacterController (moves its transform, no collision response) and CollisionFlags.
namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		Vector3 m_velocity;

		public Vector3 velocity { get { return m_velocity; } }

		public override Bounds bounds { get { return BoxBounds(center, CapsuleCollider.CapsuleSize(radius, height, 1)); } }

		// Speed in units per second; y is ignored (gravity keeps it grounded).
		public bool SimpleMove(Vector3 speed)
		{
			Vector3 motion = new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
			transform.position = transform.position + motion;
			m_velocity = new Vector3(speed.x, 0f, speed.z);
			return true;
		}

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			m_velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.Below;
		}
	}
}
