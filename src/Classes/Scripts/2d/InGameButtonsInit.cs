using UnityEngine;

public class InGameButtonsInit : MonoBehaviour {

	public GameObject buttons;
	
	// Use this for initialization
	void Start () {
		// Placed at 999 on every axis, keeping the prefab's own rotation.
		Instantiate(buttons, new Vector3(999, 999, 999), buttons.transform.rotation);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
