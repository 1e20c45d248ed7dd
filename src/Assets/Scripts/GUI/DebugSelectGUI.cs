using UnityEngine;

/// <summary>
/// All three Unity callbacks are empty, so this component has no effect.
/// </summary>
public class DebugSelectGUI : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI () {
	}
}
