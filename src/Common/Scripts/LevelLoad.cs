/*
 * Spawns the levelLoader prefab at depth z, then starts loading the named scene asynchronously.
 */
using UnityEngine;

public class LevelLoad : MonoBehaviour {
	
	public Transform levelLoader;

	public void Load(string name, float z = 0f)
	{
		Instantiate(levelLoader, new Vector3(0.0f, 0.0f, z), levelLoader.rotation);
		
		Application.LoadLevelAsync(name);
	}
}
