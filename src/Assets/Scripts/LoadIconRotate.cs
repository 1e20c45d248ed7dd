using UnityEngine;

public class LoadIconRotate : MonoBehaviour {

	public float rotateSpeed = 1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Rotates by rotateSpeed degrees per second about z, frame-rate independent. The sign is
		// inverted.
		transform.Rotate(
            Vector3.forward * (Time.deltaTime * -rotateSpeed)
        );
	}
}
