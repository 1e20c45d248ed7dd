/*
 * Instantiates the enemy prefab at this object's position and rotation; with isLongObserve set, a
 * spawned CharacterEnemy gets observeShortRadius 1000 and isLongShortObserve true. The overload
 * first replaces the prefab.
 */
using UnityEngine;

public class EnemySpawnPoint : MonoBehaviour {
	public Transform enemy;
	public bool isLongObserve = false;

	public Transform SpawnEnemy(){
		Transform spawnedEnemy = (Transform)Instantiate(enemy, transform.position, transform.rotation);
		if(isLongObserve){
			CharacterEnemy enemy = spawnedEnemy.GetComponent<CharacterEnemy>();
			if(enemy != null){
				enemy.observeShortRadius = 1000;
				enemy.isLongShortObserve = true;
			}
		}
		return spawnedEnemy;
	}

	public Transform SpawnEnemy(Transform enemyTransform){
		enemy = enemyTransform;
		return SpawnEnemy();
	}
}
