/*
 * When a collider tagged Soldier enters, this trigger wakes every listed civilian and makes every
 * listed spawn point spawn an enemy. Null entries and objects without the expected component are
 * skipped.
 */
using UnityEngine;

public class CivilianActivateTrigger : MonoBehaviour
{
	public GameObject[] civilians;
	public GameObject[] enemySpawnPoints;
	
	public bool showGizmo = true;
	
	private void OnTriggerEnter (Collider other)
	{
		if (other.transform.tag == "Soldier") {
			// Removing its own collider makes the trigger fire only once.
			Destroy(this.collider);
			
			if (civilians != null && civilians.Length > 0) {
				for (int x = 0; x < civilians.Length; x++) {
					if (civilians[x] != null) {
						CharacterCivilian civilian = civilians[x].GetComponent<CharacterCivilian>();
						if (civilian != null) {
							civilian.TriggerCharacter();
						}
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
