/*
 * Spawns FriendCodeCheckerGO once per run; the static flag blocks every later spawner, across
 * scene loads.
 */
using UnityEngine;

public class FriendCodeCheckerSpawner : MonoBehaviour {

    public GameObject FriendCodeCheckerGO;
    private static bool isFriendCodeCheckerSpawned = false;

	void Start () {
	    if(!isFriendCodeCheckerSpawned){
            Instantiate(FriendCodeCheckerGO);
            isFriendCodeCheckerSpawned = true;
	    }
	}
}
