using UnityEngine;

public class LevelStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Re-finds this scene's Features components, which LevelStatics caches in statics.
		LevelStatics.SetScripts();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
