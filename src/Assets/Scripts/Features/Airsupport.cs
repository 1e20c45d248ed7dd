using UnityEngine;
using System.Collections;

public class Airsupport : MonoBehaviour
{
	// On the Features object. Delivers what the HQ support shop bought (PauseMenu) and, in zombie mode,
	// the air drops of ZombieEndCheck: a supply comes down on a parachute from GameSettings.airDropYValue
	// above the drop point and is then picked up as any Drop; a bought air strike is added to the
	// special weapons at once.
	// Call...Drop(isZombieAirDrop, position, zombieAirDropIndex): the shop's purchases (false) land on the
	// squad, zombie air drops (true) land at the given position and keep their air-drop index.
	
	public Transform parachutePrefab;		// Parachute hung over the falling supply
	public float fallTime = 8f;				// seconds from the plane to the ground
	
	//=========================================================================================
	
	// Air support needs someone on the ground to deliver to; a level without it disables this component.
	public bool IsAirsupportAvailable()
	{
		Vector3 squadPosition;
		// False also while no soldier is alive, because GetSquadPosition then has no point to
		// deliver to.
		return enabled && GetSquadPosition(out squadPosition);
	}
	
	//-----------------------------------------------------------------------------------------
	
	public void CallMedpackDrop(bool isZombieAirDrop, Vector3 position, int zombieAirDropIndex)
	{
		Drop drop = DeliverDrop(GetDropPrefab(DropTypes.DropType.HealthPack), isZombieAirDrop, position);
		if (drop != null)
		{
			// Bought health pack: heals by GameSettings.hpFromPack.
			drop.isPurchasedHealthPack = true;
			if (isZombieAirDrop)
			{
				// Stays until picked up: its air-drop slot is taken until then (ZombieEndCheck).
				drop.SetZombieAirDropIndex(zombieAirDropIndex);
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	public void CallGranadeDrop(bool isZombieAirDrop, Vector3 position, int zombieAirDropIndex)
	{
		Drop drop = DeliverDrop(GetDropPrefab(DropTypes.DropType.Grenade), isZombieAirDrop, position);
		SetZombieDrop(drop, isZombieAirDrop, zombieAirDropIndex);
	}
	
	//-----------------------------------------------------------------------------------------
	
	public void CallBazookaDrop(bool isZombieAirDrop, Vector3 position, int zombieAirDropIndex)
	{
		Drop drop = DeliverDrop(GetDropPrefab(DropTypes.DropType.Bazooka), isZombieAirDrop, position);
		SetZombieDrop(drop, isZombieAirDrop, zombieAirDropIndex);
	}
	
	//-----------------------------------------------------------------------------------------
	
	// An air strike is not a crate (DropTypes has no prefab for it, Drop no case): it is added to the
	// special weapons, to be aimed with SoldierShoot.
	public void CallAirStrikeDrop(bool isZombieAirDrop, Vector3 position, int zombieAirDropIndex)
	{
		if (!isZombieAirDrop)
		{
			// A bought air strike ignores the given position and is announced over the squad. With
			// no living soldier, GetSquadPosition leaves position at Vector3.zero.
			GetSquadPosition(out position);
		}
		
		// The strike is counted first and regardless of the lookup below, which only shows the
		// message.
		LevelStatics.AddAirStrikes(1);
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null && features.GetComponent<NotificationManagerEZ>() != null)
		{
			features.GetComponent<NotificationManagerEZ>().ShowNotificationCollectables(NotificationManagerEZ.NotificationTypeEZ.AirStrike,
			                                                                            GameSettings.notificationCollectableVisibleTime,
			                                                                            position);
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	private void SetZombieDrop(Drop drop, bool isZombieAirDrop, int zombieAirDropIndex)
	{
		// Only zombie air drops get the index and AutoDestroyDrop(true). A zombie health pack gets
		// the index in CallMedpackDrop but no AutoDestroyDrop.
		if (drop != null && isZombieAirDrop)
		{
			drop.SetZombieAirDropIndex(zombieAirDropIndex);
			drop.AutoDestroyDrop(true);
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	private Transform GetDropPrefab(DropTypes.DropType dropType)
	{
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null && features.GetComponent<DropTypes>() != null)
		{
			return features.GetComponent<DropTypes>().GetDropPrefab(dropType);
		}
		
		return null;
	}
	
	//-----------------------------------------------------------------------------------------
	
	// The plane flies over the drop point and the supply comes down on its parachute.
	private Drop DeliverDrop(Transform dropPrefab, bool isZombieAirDrop, Vector3 position)
	{
		// Null when Features has no DropTypes or no prefab for the type; every caller checks the
		// returned Drop for null.
		if (dropPrefab == null)
		{
			return null;
		}
		
		// Shop purchases always land on the squad's centre. With no living soldier nothing is
		// spawned and null comes back.
		if (!isZombieAirDrop && !GetSquadPosition(out position))
		{
			return null;
		}
		
		Vector3 groundPoint = GetGroundPoint(position);
		
		PlaneShadow planeShadow = GetComponent<PlaneShadow>();
		if (planeShadow != null && planeShadow.planeShadowPrefab != null)
		{
			planeShadow.DoPlaneShadow(groundPoint);
		}
		
		// Spawned straight above the ground point; e.g. ground at y = 2 and airDropYValue 50 start
		// it at y = 52.
		Transform supply = (Transform)Instantiate(dropPrefab, groundPoint + new Vector3(0f, GameSettings.airDropYValue, 0f), dropPrefab.rotation);
		
		Transform parachute = null;
		if (parachutePrefab != null)
		{
			parachute = (Transform)Instantiate(parachutePrefab, supply.position, parachutePrefab.rotation);
			// Parented so the parachute falls with the supply.
			parachute.parent = supply;
		}
		
		// The tween and the coroutine use the same fallTime, so the landing code runs when the
		// tween should end.
		iTween.MoveTo(supply.gameObject, groundPoint, fallTime);
		StartCoroutine(WaitToLand(fallTime, supply, parachute, groundPoint));
		
		// Returned while still in the air, so callers set the air-drop index before it lands.
		return supply.GetComponent<Drop>();
	}
	
	//-----------------------------------------------------------------------------------------
	
	private IEnumerator WaitToLand(float seconds, Transform supply, Transform parachute, Vector3 groundPoint)
	{
		yield return new WaitForSeconds(seconds);
		
		if (supply != null)
		{
			// The supply may be gone by now. When it is not, snapping makes the final position
			// exact whatever the tween left.
			supply.position = groundPoint;
		}
		
		LandParachute(parachute);
	}
	
	//-----------------------------------------------------------------------------------------
	
	// The parachute lets go of what it carried and plays its landing (or goes when it has none).
	public static void LandParachute(Transform parachute)
	{
		if (parachute != null)
		{
			// Detached first, so the landing plays where it came down and the parachute no longer
			// follows the supply or goes when the supply is destroyed.
			parachute.parent = null;
			Parachute parachuteScript = parachute.GetComponent<Parachute>();
			// Needs a Parachute script, an Animation and a "parachute_land" clip; without any of
			// them it is destroyed at once.
			if (parachuteScript != null && parachute.animation != null && parachute.animation["parachute_land"] != null)
			{
				parachuteScript.StartAnimation();
			}
			else
			{
				Destroy(parachute.gameObject);
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	// Centre of the living soldiers (as LevelEndCheck finds the squad's centre); false when there are none.
	public static bool GetSquadPosition(out Vector3 position)
	{
		position = Vector3.zero;
		int count = 0;
		
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiers.Length; i++)
		{
			CharacterBase soldier = soldiers[i].GetComponent<CharacterBase>();
			// A soldier without CharacterBase counts as living.
			if (soldier == null || !soldier.isDead)
			{
				position += soldiers[i].transform.position;
				count++;
			}
		}
		
		if (count == 0)
		{
			return false;
		}
		
		// Plain average; e.g. soldiers at x = 0 and x = 4 give x = 2.
		position /= count;
		return true;
	}
	
	//-----------------------------------------------------------------------------------------
	
	public static Vector3 GetGroundPoint(Vector3 position)
	{
		// Only the Ground layer is hit. The ray starts 100 above and reaches 1000, so it finds
		// ground up to 900 below the point; with no hit the point comes back unchanged.
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		RaycastHit hit;
		if (Physics.Raycast(position + new Vector3(0f, 100f, 0f), Vector3.down, out hit, 1000f, layerMask))
		{
			return hit.point;
		}
		
		return position;
	}
	
	//-----------------------------------------------------------------------------------------
}
