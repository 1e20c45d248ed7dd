using UnityEngine;

public class PCSettingsVolumeFakeSlider : MonoBehaviour {
	
	// Attach real volume slider. This one is only for graphical vomit.
	public GameObject realSlider;
	private UISlider controlSlider;
	
	
	// Use this for initialization
	void Start () {
		// realSlider must carry a UISlider; that slider's value is what a drag sets.
		controlSlider = realSlider.GetComponent<UISlider>();
	}
	

	private float CalculateVolume()
	{
		Vector3 mousePos = controlSlider.renderCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z));
		
		float left = transform.position.x - transform.localScale.x / 2;
		float right = transform.position.x + transform.localScale.x / 2;
		
		// Gives 0 at the left edge (position minus half the x scale), 0.5 at the centre and 1 at
		// the right edge; outside the object it leaves 0..1.
		return ((mousePos.x - left) / transform.localScale.x);
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseDrag()
	{
		// Sets the referenced volume slider to the correct value.
		Debug.Log("Dragging");
		controlSlider.Value = CalculateVolume();
	}
		
	void OnMouseUp()
	{
		Debug.Log ("Drag ended!");
	}
}
