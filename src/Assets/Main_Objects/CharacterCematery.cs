/*
 * Handles a character's death, branching on its tag. Kill sends the target to a routine for its
 * type. Every routine awards command points when a scoring component is present, and most remove
 * the dead object from other characters' observe lists and move it to layer 24. Kill then usually
 * starts a death blink and destroys the object after destroyTime. Start fills static fields that
 * the routines read, so an instance must have started in the scene before Kill is called. Soldiers
 * get the most handling: an analytics event, soldier storage, rescue followers, medevac and camera
 * retargeting.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterCematery : MonoBehaviour 
{
	/// <summary>
	/// Shared by all instances; each instance's Start overwrites them with the same lookups.
	/// </summary>
	private static GameObject features;
	private static LevelEndCheck levelEndCheck;
	
	void Start() 
	{
		features = GameObject.FindGameObjectWithTag("Features");
		
		GameObject levelEndObject = GameObject.FindGameObjectWithTag("LevelEnd");
		// Without a LevelEnd object levelEndCheck stays null, and the rescue-mission follower
		// handling in the kill routines is then skipped.
		if(levelEndObject != null)
			levelEndCheck = levelEndObject.transform.GetComponent<LevelEndCheck>();
	}
	
	public static void Kill(GameObject target, float destroyTime, bool isSuicide, CommandPoints.CommandPointsType commandPointsType)
	{
		// The tag is read once when the branch is chosen, so KillSoldier can retag the target to
		// WoundedSoldier without changing which branch runs; a target whose tag matches no branch
		// is left untouched.
		if (target.transform.tag == "Soldier") 
		{
			KillSoldier(target, commandPointsType);

			// Character blink
			Blink b = target.transform.GetComponent<Blink>();
			if (b != null)
				b.DeathBlinkObject(destroyTime, "Soldier", false);
			
			// Destruction is deferred by destroyTime, the same span given to the blink, so the
			// body stays in the scene while it blinks.
			GameObject.Destroy(target, destroyTime);
		}
		
		else if (target.transform.tag == "Enemy" || target.transform.tag == "Eliminate") 
		{
			KillEnemy(target, commandPointsType);
			
			// Character blink
			Blink b = target.transform.GetComponent<Blink>();
			if (b != null)
				b.DeathBlinkObject(destroyTime, "Soldier", false);
			
			CharacterEnemySuicide suicide = target.transform.GetComponent<CharacterEnemySuicide>();
			// An unexploded suicide enemy is not destroyed in this branch; its explosion is
			// started after half the delay instead, so destroyTime 2 gives 1 s.
			if (suicide != null)
			{
				if (!suicide.isExploded)
				{
					suicide.LateSuicideExplosion(false, destroyTime*0.5f);
				}
				else
					GameObject.Destroy(target, destroyTime);
			}
			else
				GameObject.Destroy(target, destroyTime);
		}
		
		else if (target.transform.tag == "Civilian") 
		{
			KillCivilian(target, commandPointsType);
			
			// Character blink
			Blink b = target.transform.GetComponent<Blink>();
			if (b != null)
				b.DeathBlinkObject(destroyTime, "Soldier", false);
			
			GameObject.Destroy(target, destroyTime);
		}
		
		else if (target.transform.tag == "CivilianSoldier") 
		{
			KillCivilianSoldier(target, commandPointsType);
			
			// Character blink
			Blink b = target.transform.GetComponent<Blink>();
			if (b != null)
				b.DeathBlinkObject(destroyTime, "Soldier", false);
			
			GameObject.Destroy(target, destroyTime);
		}
		
		else if (target.transform.tag == "Animal")
		{
			// Animals get no blink and keep their layer; only points and the collider adjustment
			// apply.
			KillAnimal(target, commandPointsType);
			GameObject.Destroy(target, destroyTime);
		}
	}
	
	private static void KillAnimal(GameObject target, CommandPoints.CommandPointsType commandPointsType)
	{
		AnimalBase animal = target.transform.GetComponent<AnimalBase>();
		// Zombie animals award nothing; the value comes from GameSettings by points type rather
		// than from the character.
		if (animal != null && !animal.isZombie)
		{
			LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(commandPointsType), target.transform.position, 5f, commandPointsType);
		}
		
		// Coorect collider position to ground
		GameObject.Destroy(target.transform.GetComponent<CharacterController>());
		
		Transform touchRaycastCollider = target.transform.Find("TouchRaycastCollider");
		if (touchRaycastCollider != null)
		{
			Vector3 colliderPos = touchRaycastCollider.position;
            // Lowers the touch collider by 1.5 units; a collider at y 2.0 ends at y 0.5.
            colliderPos.y -= 1.5f;
            touchRaycastCollider.position = colliderPos;
		}
	}
	
	private static void KillCivilian(GameObject target, CommandPoints.CommandPointsType commandPointsType)
	{
		CharacterBase civilian = target.transform.GetComponent<CharacterBase>();
		if (civilian != null)
		{
			LevelStatics.AddCommandPoints(civilian.GetCommandPointsValue(), target.transform.position, 5f, commandPointsType);
		}
		
		Transform touchRaycastCollider = target.transform.Find("TouchRaycastCollider");
		if (touchRaycastCollider != null)
		{
			// Do not show touch control if civilian is dead
			if (civilian != null && !civilian.isWounded)
				GameObject.Destroy(touchRaycastCollider.gameObject);
			else
			{
				// Coorect collider position to ground
				Vector3 colliderPos = touchRaycastCollider.position;
	            colliderPos.y -= 1.5f;
	            touchRaycastCollider.position = colliderPos;
			}
		}
		
		if (target.transform.collider != null)
		{
			// The layer change is made only when the object has a collider.
			target.transform.gameObject.layer = 24;
		}
	}
	
	private static void KillCivilianSoldier(GameObject target, CommandPoints.CommandPointsType commandPointsType)
	{
		CharacterBase civilian = target.transform.GetComponent<CharacterBase>();
		if (civilian != null)
		{
			LevelStatics.AddCommandPoints(civilian.GetCommandPointsValue(), target.transform.position, 5f, commandPointsType);
		}
			
		// Remove civilian from all targets
		GameObject[] targets	= GameObject.FindGameObjectsWithTag("Enemy");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			CharacterEnemy enemy = targets[i].GetComponent<CharacterEnemy>();
			if (enemy != null)
			{
				enemy.RemoveObserveTarget(target);
			}
		}
		
		targets					= GameObject.FindGameObjectsWithTag("Eliminate");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			CharacterEnemy enemy = targets[i].GetComponent<CharacterEnemy>();
			if (enemy != null)
			{
				enemy.RemoveObserveTarget(target);
			}
		}
		
		// Stop guard from searching
		targets					= GameObject.FindGameObjectsWithTag("EnemyGuard");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			CharacterEnemy guard = targets[i].GetComponent<CharacterEnemy>();
			if (guard != null)
			{
				guard.RemoveObserveTarget(target);
			}
		}
		
		// Stop tank turret from attacking
		targets					= GameObject.FindGameObjectsWithTag("TankTurret");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			TankTurret tankTurret = targets[i].GetComponent<TankTurret>();
			if (tankTurret != null)
			{
				tankTurret.RemoveObserveTarget(target);
			}
		}
		
		// Stop technical turret from attacking
		targets					= GameObject.FindGameObjectsWithTag("TechnicalTurret");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			TechnicalTurret technicalTurret = targets[i].GetComponent<TechnicalTurret>();
			if (technicalTurret != null)
			{
				technicalTurret.RemoveObserveTarget(target);
			}
		}
		
		
		// In rescue missions, followers of the dead civilian are redirected. If it was following
		// another civilian, they take over its target, so when C follows B follows A and B dies, C
		// follows A; otherwise they look for a new soldier.
		if (levelEndCheck != null && levelEndCheck.IsResqueMission())
		{
			// New Solider should be searched
			GameObject[] civilians	= GameObject.FindGameObjectsWithTag("CivilianSoldier");
			for (int i=0; i<civilians.Length; i++)
			{
				CharacterCivilianSoldier civilian0 = civilians[i].transform.GetComponent<CharacterCivilianSoldier>();
				if (civilian0.targetToFollow == target)
				{
					CharacterCivilianSoldier civilianKilled = target.transform.GetComponent<CharacterCivilianSoldier>();
					if (civilianKilled != null && civilianKilled.isFollowOtherCivilian)
					{
						civilian0.SetNewCivilianToFollow(civilianKilled.targetToFollow);
					}
					else
						civilian0.FindNewSoldierToFollow();
				}
			}
		}
		
		// Coorect collider position to ground
		Transform touchRaycastCollider = target.transform.Find("TouchRaycastCollider");
		if (touchRaycastCollider != null)
		{
			Vector3 colliderPos = touchRaycastCollider.position;
            colliderPos.y -= 1.5f;
            touchRaycastCollider.position = colliderPos;
		}
		
		if (target.transform.collider != null)
		{
			target.transform.gameObject.layer = 24;
		}
	}
	
	private static void KillEnemy(GameObject target, CommandPoints.CommandPointsType commandPointsType)
	{
		CharacterBase enemy = target.transform.GetComponent<CharacterBase>();
		if (enemy != null)
		{
			// Zombies award no command points but are still retagged and lose their collider here.
			if (!enemy.isZombie)
				LevelStatics.AddCommandPoints(enemy.GetCommandPointsValue(), target.transform.position, 5f, commandPointsType);
			
			// A fully dead enemy is retagged, so later scans for the Enemy tag, such as those in
			// KillSoldier, no longer return it; a wounded enemy keeps its tag.
			if (!enemy.isWounded)
				target.tag = "DeadEnemy";
			
			Transform touchRaycastCollider = target.transform.Find("TouchRaycastCollider");
		    if (touchRaycastCollider != null)
		    {
		       // If enemy is totally dead, destroy collider
		       if (!enemy.isWounded)
		          GameObject.Destroy(touchRaycastCollider.gameObject);
			   else
			   {
                  // Coorect collider position to ground
                  Vector3 colliderPos = touchRaycastCollider.position;
                  colliderPos.y -= 1.5f;
                  touchRaycastCollider.position = colliderPos;
			   }
		    }
		}
		
		CharacterEnemy enemyScript = target.transform.GetComponent<CharacterEnemy>();
		// XP comes from the CharacterEnemy component, which is looked up apart from the
		// CharacterBase above.
		if (enemyScript != null && !enemyScript.isZombie)
			SoldierStorage.AddXPToActiveSoldiers(enemyScript.GetXPValue());
		
		// Only civilians drop the dead enemy from their lists; soldiers and turrets are not
		// updated here.
		GameObject[] targets	= GameObject.FindGameObjectsWithTag("Civilian");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			CharacterCivilian civilian0 = targets[i].GetComponent<CharacterCivilian>();
			if (civilian0 != null)
			{
				civilian0.RemoveObserveTarget(target);
			}
		}
		
		if (target.transform.collider != null)
		{
			target.transform.gameObject.layer = 24;
		}
	}
	
	private static void KillSoldier(GameObject target, CommandPoints.CommandPointsType commandPointsType)
	{
		// In zombie missions the soldier is queued for respawn by object name; this needs a
		// LevelEnd object carrying ZombieEndCheck.
		if (MenuProperties.nextMissionIsZombie)
			GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<ZombieEndCheck>().SetCharacterToRespawning(target.transform.name);
		
		GameObject gameObject = GameObject.FindGameObjectWithTag("Features");
		Map map = gameObject.GetComponent<Map>();

		// The death position is logged as a grid string under an event named per level, so level 3
		// logs "Level_3_Deads".
		string soldierPosition = map.PositionToGridString(target.transform.position);
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("SOLDIER_DIE_POSITION", soldierPosition);
		FlurryBinding.logEventWithParameters("Level_" + GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelNumber + "_Deads",dict,false);

		// Score Counter
		CharacterBase soldier = target.transform.GetComponent<CharacterBase>();
		// No command points are awarded for soldiers in zombie missions.
		if (soldier != null && !MenuProperties.nextMissionIsZombie)
			LevelStatics.AddCommandPoints(soldier.GetCommandPointsValue(), target.transform.position, 5f, commandPointsType);
		
		SoldierStatics soldierStatics = target.transform.GetComponent<SoldierStatics>();
		if (soldierStatics != null)
		{
			SoldierStorage.KillActiveSoldier(soldierStatics.GetID());
		}
		
       	// The death soldier shouldn't attack it
		GameObject[] targets	= GameObject.FindGameObjectsWithTag("Enemy");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			CharacterEnemy enemy = targets[i].GetComponent<CharacterEnemy>();
			if (enemy != null)
			{
				enemy.RemoveObserveTarget(target);
			}
		}
		
		targets					= GameObject.FindGameObjectsWithTag("Eliminate");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			CharacterEnemy enemy = targets[i].GetComponent<CharacterEnemy>();
			if (enemy != null)
			{
				enemy.RemoveObserveTarget(target);
			}
		}
		
		targets					= GameObject.FindGameObjectsWithTag("Civilian");
		for (int o=0; o<targets.Length; o++)
		{
			if (targets[o] == target)
				continue;
			
			CharacterCivilian civilian0 = targets[o].GetComponent<CharacterCivilian>();
			if (civilian0 != null)
			{
				civilian0.RemoveObserveTarget(target);
			}
		}
		
		targets					= GameObject.FindGameObjectsWithTag("EnemyGuard");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			CharacterEnemyGuard guard = targets[i].GetComponent<CharacterEnemyGuard>();
			if (guard != null)
			{
				guard.RemoveObserveTarget(target);
			}
		}
		
		targets					= GameObject.FindGameObjectsWithTag("TankTurret");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			TankTurret tankTurret = targets[i].GetComponent<TankTurret>();
			if (tankTurret != null)
			{
				tankTurret.RemoveObserveTarget(target);
			}
		}
		
		targets					= GameObject.FindGameObjectsWithTag("TechnicalTurret");
		for (int i=0; i<targets.Length; i++)
		{
			if (targets[i] == target)
				continue;
			
			TechnicalTurret technicalTurret = targets[i].GetComponent<TechnicalTurret>();
			if (technicalTurret != null)
			{
				technicalTurret.RemoveObserveTarget(target);
			}
		}
		
		// Unlike the civilian-soldier case, followers of a dead soldier always search for a new
		// soldier.
		if (levelEndCheck != null && levelEndCheck.IsResqueMission())
		{
			// New Soldier should be searched
			GameObject[] civilians	= GameObject.FindGameObjectsWithTag("CivilianSoldier");
			for (int i=0; i<civilians.Length; i++)
			{
				CharacterCivilianSoldier civilian0 = civilians[i].transform.GetComponent<CharacterCivilianSoldier>();
				if (civilian0.targetToFollow == target)
				{
					civilian0.FindNewSoldierToFollow();
				}
			}
		}
		
		if (features != null)
		{
			Medievac medievac = features.GetComponent<Medievac>();
			// With a medevac present, the soldier is retagged, so later scans for the Soldier tag,
			// including the camera search below, no longer return it.
			if (medievac != null && soldier != null)
			{
				medievac.YellMedic(target);
				
				// Tag of soldier should be wounded soldier
				target.transform.tag = "WoundedSoldier";
			}
		}
		
		// is main soldier the killed soldier?
		CameraFollowTarget cameraFollowTarget = Camera.main.GetComponent("CameraFollowTarget") as CameraFollowTarget;
		// If the camera was following the dead soldier, it switches to the first other soldier, in
		// the order FindGameObjectsWithTag returns them, whose isDead is false; if there is none,
		// the camera keeps its old target.
		if (cameraFollowTarget != null && cameraFollowTarget.target != null && cameraFollowTarget.target.gameObject == target)
		{
			// find new soldier who should be followed by the Camera
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
			for (int j=0; j<soldiers.Length; j++)
			{
				if (soldiers[j] != target && !soldiers[j].GetComponent<CharacterSoldier>().isDead)
				{
					cameraFollowTarget.SetTarget(soldiers[j].transform);
					break;
				}
			}
		}

		if (target.transform.collider != null)
		{
			target.transform.gameObject.layer = 24;
		}
	}
}
