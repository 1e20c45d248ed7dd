using System.Collections;
using UnityEngine;

/// <summary>
/// Replaces the tank with its destroyed prefab after a delay, once the base class reports a hit
/// that returns true. Each such hit also reports a tank destruction to AchievementAgent.
/// </summary>
public class Tank : VehicleBase
{
	protected override void Start ()
	{
		base.Start();
	}
	
	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();
	}
	
	public override bool HitVehicle (float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType)
	{
		if (base.HitVehicle(hitForce, enemyTarget, damageType)) {
			StartCoroutine(WaitToSetBroken (this.destroyedPrefabAppearsTime));
			AchievementAgent.TankDestroyed();
			return true;
		}
		return false;
	}

	/// <summary>
	/// After destroyedPrefabAppearsTime, the wreck is made at the tank's position and rotation, its
	/// destroyed turret gets the live turret's rotation, and the tank object is destroyed. No wreck
	/// is made if destroyedPrefab is null.
	/// </summary>
	IEnumerator WaitToSetBroken (float seconds) {
        yield return new WaitForSeconds (seconds);
		
		if (this.destroyedPrefab != null) {
			Transform destroyedPrefab = (Transform)Instantiate(this.destroyedPrefab, myTransform.position, myTransform.rotation);
			
			// Tankin torni joka pitää lisää asentaa oikein turnin kanssa
			Transform tankTurret = myTransform.Find("tank_turret");
			Transform destroyedTankTurret = destroyedPrefab.transform.Find("tank_turret_destroyed");
			if (tankTurret != null && destroyedTankTurret != null) {
				destroyedTankTurret.rotation = tankTurret.rotation;
			}
		}
		
		Destroy(myTransform.gameObject);
    }
}
