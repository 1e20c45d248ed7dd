/*
 * Wakes every listed enemy whenever a collider carrying a CharacterSoldier enters. There is no
 * once-only guard, so each entry triggers the enemies again.
 */
using UnityEngine;

public class EnemyActivateTrigger : MonoBehaviour {
	
	public Transform[] enemies;
	
	public bool showGizmo = true;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider other)
	{
		CharacterSoldier soldier = other.transform.GetComponent<CharacterSoldier>();
		if (soldier != null && enemies != null && enemies.Length > 0) {
			for (int x = 0; x < enemies.Length; x++) {
				if (enemies[x] != null) {
					CharacterEnemy enemy = enemies[x].GetComponent<CharacterEnemy>();
					if (enemy != null) {
						enemy.TriggerCharacter();
					}
				}
			}
		}
	}
}
