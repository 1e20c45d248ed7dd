using UnityEngine;

/// <summary>
/// Direction inputs written by other scripts. NonSerialized keeps them out of saved data, so they
/// always start at zero.
/// </summary>
public class MovementMotor : MonoBehaviour {
	// The current global direction we want the character to move in.
	[System.NonSerializedAttribute]
	public Vector3 movementDirection  = Vector3.zero;
	
	public Vector3 movementTarget;
	
	// Where the character will be facing?
	// If this is Vector3.zero, the character will face moving direction.
	[System.NonSerializedAttribute]
	public Vector3 facingDirection  = Vector3.zero;
}
