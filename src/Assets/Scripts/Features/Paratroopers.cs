using UnityEngine;
using System.Collections;

public class Paratroopers : MonoBehaviour
{
	// On the Features object. The paratrooper bought in the HQ support shop (PauseMenu) jumps from the
	// supply plane over the squad, comes down on a parachute from GameSettings.airDropYValue (tagged
	// "SoldierParatrooper" while in the air, so that LevelEndCheck does not end the level) and joins the
	// squad when he lands. The squad can be reinforced up to the size it had when the level started.
	
	public Transform paratrooperPrefab;		// soldier prefab, as SpawnSoldiersToStart's levelStartSoldier
	public Transform parachutePrefab;		// Parachute hung over the paratrooper
	public float fallTime = 8f;				// seconds from the plane to the ground
	
	/// <summary>
	/// 0 means not yet taken. It is set once, and keeps being retried while the count found is
	/// still 0.
	/// </summary>
	private int maxSoldierCount = 0;
	
	//=========================================================================================
	
	void Update()
	{
		// Polled every frame so the size is taken on the first frame the game is on, before any
		// paratrooper can add to it.
		GetMaxSoldierCount();
	}
	
	//-----------------------------------------------------------------------------------------
	
	// Living soldiers and paratroopers still in the air.
	public int GetSoldierCount()
	{
		// Paratroopers still falling count towards the squad size.
		int count = GameObject.FindGameObjectsWithTag("SoldierParatrooper").Length;
		
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiers.Length; i++)
		{
			CharacterBase soldier = soldiers[i].GetComponent<CharacterBase>();
			// As in GetSquadPosition, a soldier without CharacterBase counts as living.
			if (soldier == null || !soldier.isDead)
			{
				count++;
			}
		}
		
		return count;
	}
	
	//-----------------------------------------------------------------------------------------
	
	// The squad size when the soldiers were spawned (SpawnSoldiersToStart turns LevelStatics.isLevelGameOn on).
	public int GetMaxSoldierCount()
	{
		if (maxSoldierCount == 0 && LevelStatics.isLevelGameOn)
		{
			maxSoldierCount = GetSoldierCount();
		}
		
		return maxSoldierCount;
	}
	
	//-----------------------------------------------------------------------------------------
	
	public void CallParatrooper()
	{
		Vector3 squadPosition;
		// No prefab or no living soldier: nothing is spawned.
		if (paratrooperPrefab == null || !Airsupport.GetSquadPosition(out squadPosition))
		{
			return;
		}
		
		Vector3 groundPoint = Airsupport.GetGroundPoint(squadPosition);
		
		PlaneShadow planeShadow = GetComponent<PlaneShadow>();
		if (planeShadow != null && planeShadow.planeShadowPrefab != null)
		{
			planeShadow.DoPlaneShadow(groundPoint);
		}
		
		Transform paratrooper = (Transform)Instantiate(paratrooperPrefab, groundPoint + new Vector3(0f, GameSettings.airDropYValue, 0f), paratrooperPrefab.rotation);
		// Retagged at once, so while falling he is left out of GetSquadPosition and
		// FindGameObjectsWithTag("Soldier") but still counted by GetSoldierCount.
		paratrooper.tag = "SoldierParatrooper";
		
		// Set up as SpawnSoldiersToStart sets up its soldiers.
		CharacterSoldier characterSoldier = paratrooper.GetComponent<CharacterSoldier>();
		if (characterSoldier != null)
		{
			characterSoldier.SetLevelSpecificsComponents();
			characterSoldier.ResetCharacter();
		}
		
		Health health = paratrooper.GetComponent<Health>();
		if (health != null)
		{
			// Star bonus from the "paratrooper" row {2, 0, -2}: 1 star adds 2 × the GameSettings
			// factor, 2 adds 0, 3 subtracts 2 × it, and any other value adds 0.
			health.SetHitPoints(health.hitPoints + SoldierStorage.GetHpIncreaseRelatedToStars("paratrooper", LevelStatics.GetLevelStars()));
		}
		
		Transform parachute = null;
		if (parachutePrefab != null)
		{
			parachute = (Transform)Instantiate(parachutePrefab, paratrooper.position, parachutePrefab.rotation);
			parachute.parent = paratrooper;
		}
		
		iTween.MoveTo(paratrooper.gameObject, groundPoint, fallTime);
		StartCoroutine(WaitToLand(fallTime, paratrooper, parachute, groundPoint));
	}
	
	//-----------------------------------------------------------------------------------------
	
	private IEnumerator WaitToLand(float seconds, Transform paratrooper, Transform parachute, Vector3 groundPoint)
	{
		yield return new WaitForSeconds(seconds);
		
		// The parachute is released even when the paratrooper was destroyed in the air.
		Airsupport.LandParachute(parachute);
		
		if (paratrooper != null)
		{
			paratrooper.position = groundPoint;
			// Tagged "Soldier" again before JoinSquad, so FindSoldiers finds him.
			paratrooper.tag = "Soldier";
			JoinSquad(paratrooper.gameObject);
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	// The new soldier is shot with by SoldierShoot and becomes a target, as SwapPoint does for a freed soldier.
	private void JoinSquad(GameObject soldier)
	{
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null && features.GetComponent<SoldierShoot>() != null)
		{
			features.GetComponent<SoldierShoot>().FindSoldiers();
		}
		
		GameObject[] waters = GameObject.FindGameObjectsWithTag("Water");
		for (int i = 0; i < waters.Length; i++)
		{
			ColliderTriggerMovementSpeed slowdown = waters[i].GetComponent<ColliderTriggerMovementSpeed>();
			if (slowdown != null)
			{
				slowdown.AddSoldierToFollowArray(soldier);
			}
		}
		
		string[] enemyTags = { "Enemy", "Eliminate" };
		for (int t = 0; t < enemyTags.Length; t++)
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag(enemyTags[t]);
			for (int i = 0; i < enemies.Length; i++)
			{
				CharacterEnemy enemy = enemies[i].GetComponent<CharacterEnemy>();
				// Only characters whose observe targets are already searched get him added.
				if (enemy != null && enemy.isObserveTargetSearched())
				{
					enemy.AddObserveTarget(soldier);
				}
			}
		}
		
		GameObject[] enemyGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
		for (int i = 0; i < enemyGuards.Length; i++)
		{
			CharacterEnemyGuard guard = enemyGuards[i].GetComponent<CharacterEnemyGuard>();
			if (guard != null && guard.isObserveTargetSearched())
			{
				guard.AddObserveTarget(soldier);
			}
		}
		
		string[] turretTags = { "TankTurret", "TechnicalTurret" };
		for (int t = 0; t < turretTags.Length; t++)
		{
			GameObject[] turrets = GameObject.FindGameObjectsWithTag(turretTags[t]);
			for (int i = 0; i < turrets.Length; i++)
			{
				TurretBase turret = turrets[i].GetComponent<TurretBase>();
				if (turret != null && turret.isObserveTargetSearched())
				{
					turret.AddObserveTarget(soldier);
				}
			}
		}
		
		GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
		for (int i = 0; i < civilians.Length; i++)
		{
			CharacterCivilian civilian = civilians[i].GetComponent<CharacterCivilian>();
			if (civilian != null && civilian.isObserveTargetSearched())
			{
				civilian.AddObserveTarget(soldier);
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
}
