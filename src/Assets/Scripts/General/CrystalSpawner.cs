/*
 * Spawns CrystalGO once per run; the static flag blocks every later spawner, across scene loads.
 */
using UnityEngine;

public class CrystalSpawner : MonoBehaviour {

    public GameObject CrystalGO;
    private static bool isCrystalSpawned = false;

	// Use this for initialization
	void Start () {
	    if(!isCrystalSpawned){
            Instantiate(CrystalGO);
            isCrystalSpawned = true;
	    }
	}
}
