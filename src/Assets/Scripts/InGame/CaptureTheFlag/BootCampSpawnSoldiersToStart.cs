/*
 * Spawns the level's starting soldier at the pose of this object's first child when the scene
 * starts, refreshes shooting and camera targets, marks the level running, then destroys this
 * spawner.
 */
using UnityEngine;
using System.Collections;

public class BootCampSpawnSoldiersToStart : MonoBehaviour {

	private Transform myTransform;
	public Transform levelStartSoldier;
	
	void Awake(){
		myTransform = transform;
	}
	
	void Start () {
		StartLevel ();
	}
	
	IEnumerator WaitToStart(float seconds){
		
		yield return new WaitForSeconds(seconds);
		StartLevel ();
	}
	
	private void StartLevel(){
		
		Transform spawnedSoldier = (Transform) Instantiate (levelStartSoldier, levelStartSoldier.position, levelStartSoldier.rotation);
		spawnedSoldier.position = myTransform.GetChild (0).position;
		spawnedSoldier.rotation = myTransform.GetChild (0).rotation;
		
		// Called after the spawn so the new soldier is already in the scene when these lookups
		// run.
		GameObject.FindGameObjectWithTag ("Features").transform.GetComponent<SoldierShoot> ().FindSoldiers ();
		LevelStatics.isLevelGameOn = true;
		Camera.mainCamera.transform.GetComponent<CameraFollowTarget> ().GetNewTarget ();
		Destroy (myTransform.gameObject);
	}
	
}
