// Stand-in for Unity's engine (UnityEngine): Rigidbody (integrated by Physics.HostSimulate: forces, gravity, drag, velocity) and ForceMode.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;   // radians per second
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		bool sleeping;
		Vector3 pendingAcceleration;          // units/s², applied over the next step
		Vector3 pendingAngularAcceleration;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			pendingAcceleration += mode == ForceMode.Acceleration ? force : force / Mass();
		}

		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }

		public void AddTorque(Vector3 torque)
		{
			sleeping = false;
			// Torque is divided by mass here, so the body's shape plays no part; Unity divides it
			// by the body's inertia tensor instead.
			pendingAngularAcceleration += torque / Mass();
		}

		float Mass() { return mass > 0f ? mass : 1f; }

		public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }

		// One physics step of dt seconds.
		internal void Integrate(float dt)
		{
			Vector3 acc = pendingAcceleration, angAcc = pendingAngularAcceleration;
			pendingAcceleration = Vector3.zero;
			pendingAngularAcceleration = Vector3.zero;
			if (isKinematic || sleeping || dt <= 0f) return;
			if (useGravity) acc += Physics.gravity;
			velocity += acc * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			transform.position = transform.position + velocity * dt;
			if (freezeRotation) { angularVelocity = Vector3.zero; return; }
			angularVelocity += angAcc * dt;
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			float w = angularVelocity.magnitude;
			if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}
}
