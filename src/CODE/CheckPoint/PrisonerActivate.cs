/*
 * Activate runs once. It starts every listed civilian following the soldiers, turns on the
 * civilian end point of the object tagged LevelEnd, and makes every listed spawn point spawn an
 * enemy.
 */
using UnityEngine;

public class PrisonerActivate : MonoBehaviour {
	
	public GameObject[] civilians; 
	public GameObject[] enemySpawnPoints; 
	
	private bool isActivated;
	
	public void Activate () {
		if (!isActivated) {
			isActivated = true;
			if (civilians != null && civilians.Length > 0) {
				for (int x = 0; x < civilians.Length; x++) {
					if (civilians[x] != null) {
						CharacterCivilianSoldier civilian = civilians[x].GetComponent<CharacterCivilianSoldier>();
						if (civilian != null) {
							civilian.StartFollowSoldiers();
						}
						// This runs for each non-null civilian entry, even one without the
						// civilian component. It expects an object tagged LevelEnd that carries a
						// LevelEndCheck.
						GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<LevelEndCheck>().ActivateCivilianSoldierEndPoint();
					}
				}
			}
			
			if (enemySpawnPoints != null && enemySpawnPoints.Length > 0) {
				for (int x = 0; x < enemySpawnPoints.Length; x++) {
					if (enemySpawnPoints[x] != null) {
						EnemySpawnPoint enemySpawnPoint = enemySpawnPoints[x].GetComponent<EnemySpawnPoint>();
						if (enemySpawnPoint != null) {
							enemySpawnPoint.SpawnEnemy();
						}
					}
				}
			}
		}
	}
}
