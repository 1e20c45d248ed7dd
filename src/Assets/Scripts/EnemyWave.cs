using UnityEngine;

public class EnemyWave : MonoBehaviour {

	public Transform[] spawnPoints;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Spawns once at every listed point. A null or empty array does nothing, and entries without
	/// an EnemySpawnPoint are skipped.
	/// </summary>
	public void TriggerSpawnPoints(){
		if(spawnPoints != null && spawnPoints.Length > 0){
			for(int i = 0; i < spawnPoints.Length; i++){
				EnemySpawnPoint spawnPoint = spawnPoints[i].GetComponent<EnemySpawnPoint>();
				if(spawnPoint != null){
					spawnPoint.SpawnEnemy();	
				}
			}
		}	
	}
}
