using UnityEngine;

public class LevelSettings : MonoBehaviour {

	public enum LevelType { Sand, Snow }

	public int levelNumber;	//keep this in sync with arrays in GameSettings
	public LevelType levelType;

	// Use this for initialization
	void Awake () {
        // Only loads the profile language when TextManager has not started yet.
        if (!TextManager.isStarted)
        {
            TextManager.LoadLanguage(ProfileCore.getLanguage());
        }
    }
}
