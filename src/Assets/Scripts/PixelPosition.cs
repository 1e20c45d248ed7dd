/*
 * Once, on the first LateUpdate, places the object at translation given in orthoCamera screen
 * pixels, keeping its z.
 */
using UnityEngine;

public class PixelPosition : MonoBehaviour {
	public Camera orthoCamera;
	public Vector2 translation = new Vector2();

	// Use this for initialization
	void Start () {
	}

	private bool isMoved = false;

	void LateUpdate()
	{
		if(isMoved == false)
		{
			// These are world units per pixel: orthographicSize 5 on a 500-pixel-high view gives
			// 0.02, so translation (100, 50) lands at (2, 1).
			float x = orthoCamera.orthographicSize / orthoCamera.pixelHeight * 2f;
			float y = orthoCamera.aspect * orthoCamera.orthographicSize / orthoCamera.pixelWidth * 2f; 
			float z = transform.localPosition.z;

			transform.localPosition = new Vector3(translation.x * x, translation.y * y, z);
			isMoved = true;
		}
	}
}
