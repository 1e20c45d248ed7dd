using UnityEngine;

public class CommandPointsText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilds the string every frame, even when the value is unchanged.
		guiText.text = "" + LevelStatics.GetCommandPoints();
	}
}
