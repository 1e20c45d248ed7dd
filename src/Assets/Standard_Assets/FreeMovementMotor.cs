/*
 * Turns the movementDirection and facingDirection set on MovementMotor into rigidbody forces on
 * each physics step, and mirrors whether the character is moving into CharacterSoldier.isMoving.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class FreeMovementMotor : MovementMotor {
	private CharacterSoldier characterSoldier;
	
	public float walkingSpeed = 22.0f;
	public float walkingSnappyness = 5.0f;
	public float turningSmoothing = 0.6f;
	
	void Start () {
		characterSoldier = transform.GetComponent<CharacterSoldier>();
	}
	
	void FixedUpdate () {
		if (characterSoldier != null) {
			// This overwrites isMoving on every step, including values set by CharacterSoldier's
			// StartMoving and StopMoving.
			if (movementDirection == Vector3.zero) {
				characterSoldier.isMoving = false;
			}
			else {
				characterSoldier.isMoving = true;
			}
		}
		
		
		Vector3 velocity = movementDirection * walkingSpeed;
		// Acceleration is proportional to the velocity gap. From rest, moving along x with speed
		// 22 and snappyness 5 gives 110; vertical velocity is left to gravity.
		Vector3 deltaVelocity = velocity - rigidbody.velocity;
		if (rigidbody.useGravity)
			deltaVelocity.y = 0.0f;
		rigidbody.AddForce(deltaVelocity * walkingSnappyness, ForceMode.Acceleration);
		
			
		Vector3 facing = facingDirection;
		if (facing == Vector3.zero)
			facing = movementDirection;
		if (facing == Vector3.zero) {
			rigidbody.angularVelocity = Vector3.zero;
		}
		else {
			// Rotate the character to desired direction
			float rotateAmount = AngleAroundAxis (transform.forward, facing, Vector3.up);
			
			// Spin speed is proportional to the signed angle still to turn, so rotation slows as
			// the character nears its facing.
			rigidbody.angularVelocity = Vector3.up * rotateAmount * turningSmoothing;
		}
	}
	
	/// <summary>
	/// Example: from forward (0,0,1) to (1,0,0) about the up axis gives +90; the reverse direction
	/// gives -90.
	/// </summary>
	public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
		// Project A and B onto the plane orthogonal target axis
		dirA = dirA - Vector3.Project (dirA, axis);
		dirB = dirB - Vector3.Project (dirB, axis);
		
		// Find (positive) angle between A and B
		float angle = Vector3.Angle (dirA, dirB);
		
		// Return angle multiplied with 1 or -1
		return angle * (Vector3.Dot (axis, Vector3.Cross (dirA, dirB)) < 0.0f ? -1.0f : 1.0f);
	}
}
