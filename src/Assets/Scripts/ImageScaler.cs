/*
 * Runs in edit mode as well as play mode. At start it sets the scale from the main texture's
 * aspect ratio: a positive scaleX fixes the width, and a positive scaleY fixes the height. When
 * both are positive, scaleY wins because it is assigned last.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ImageScaler : MonoBehaviour {
	
	public float scaleX = -1.0f;
	public float scaleY = -1.0f;
	private float width = 1.0f;
	private float height = 1.0f;

	// Use this for initialization
	void Start () {
		float width = transform.renderer.sharedMaterial.GetTexture("_MainTex").width;
		float height = transform.renderer.sharedMaterial.GetTexture("_MainTex").height;

		Debug.Log(width + "x" + height);
		if(scaleX > 0)
		{
			// For example, a 200x100 texture with scaleX 2 gives scale (2, 1).
			transform.localScale = new Vector3(scaleX, scaleX * (height / width)); 
		}
		if(scaleY > 0)
		{
			transform.localScale = new Vector3(scaleY * (width/height), scaleY);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	} 
} 
