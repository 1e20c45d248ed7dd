/*
 * Becomes active when a collider tagged Soldier enters, then sends spawn waves until enemyCount is
 * used up. Each wave plays the parent's animation and, after delayToSpawn, spawns one enemy per
 * valid spawn point. Charging enemies are then sent to the waypoints in turn. DeactivateBarracks
 * stops new waves, but spawns already scheduled still run.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawnTrigger : MonoBehaviour {
	
	private bool isActive = false;
	
	public Transform[] spawnPoints;
	public float delayToSpawn = 0.5f;
	public float spawnCooldown = 5.0f;
	private float spawnCooldownCounter;
	
	public int enemyCount = 5;
	
	public Transform[] enemyWaypoints;
	private int enemyWaypointIndex = 0;
	
	public bool showGizmo = true;
	
	void Start () {
	
	}
	
	void Update () {
		if (isActive && enemyCount > 0) {
			// The counter starts at zero, so the first wave comes in the first frame after
			// activation, and later waves come every spawnCooldown seconds.
			if (spawnCooldownCounter <= 0 ) {
				spawnCooldownCounter = spawnCooldown;
				for (int x = 0; x < spawnPoints.Length; x++) {
					if (spawnPoints[x] != null) {
						EnemySpawnPoint spawnPoint = spawnPoints[x].GetComponent<EnemySpawnPoint>();
						if (spawnPoint != null) {
							transform.parent.animation.Play();
							StartCoroutine(WaitToSpawn(delayToSpawn, spawnPoint));
						}
					}
				}
			} else {
				SpawnCooldownCounter();
			}
		}
	}
	
	IEnumerator WaitToSpawn(float seconds, EnemySpawnPoint enemySpawnPoint)
	{
		yield return new WaitForSeconds(seconds);
		// Several spawns are scheduled per wave, so the count is checked again here. With
		// enemyCount 5 and three spawn points, the first wave spawns 3 and the second spawns only
		// 2.
		if (enemyCount <= 0) {
			yield break;
		}
		
		Transform enemy = enemySpawnPoint.SpawnEnemy();
		enemyCount--;
		
		// Kasken startpoint
		if (enemyWaypoints.Length > enemyWaypointIndex && enemy != null) {
			CharacterEnemyCharge characterEnemy = enemy.GetComponent<CharacterEnemyCharge>();
			if (characterEnemy != null) {
				StartCoroutine(WaitToGoPoint(0.7f, characterEnemy, enemyWaypoints[enemyWaypointIndex].position));
				enemyWaypointIndex++;
			}
		}
	}
	
	IEnumerator WaitToGoPoint (float seconds, CharacterEnemyCharge characterEnemyCharge, Vector3 pointPosition) 
	{
		yield return new WaitForSeconds(seconds);
		if (characterEnemyCharge != null) {
			characterEnemyCharge.GoToPoint(pointPosition);
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (!isActive && other.transform.tag == "Soldier") {
			isActive = true;
		}
	}
	
	void SpawnCooldownCounter ()
	{
		spawnCooldownCounter -= Time.deltaTime;
	}
	
	public void DeactivateBarracks ()
	{
		isActive = false;
	}
}
