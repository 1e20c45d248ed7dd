using System.Collections;
using UnityEngine;

/// <summary>
/// Replaces this vehicle with its destroyed prefab after a delay, once the base class reports a hit
/// that returns true.
/// </summary>
public class Technical : VehicleBase
{
	protected override void Start ()
	{
		base.Start();
	}
	
	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
	}
	
	public override bool HitVehicle (float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType)
	{
		if (base.HitVehicle(hitForce, enemyTarget, damageType)) {
			StartCoroutine(WaitToSetBroken (this.destroyedPrefabAppearsTime));
			return true;
		}
		return false;
	}

	/// <summary>
	/// The wreck appears at the vehicle's position and rotation after destroyedPrefabAppearsTime.
	/// The burned turret copies the live turret's rotation so the turret still points the same way,
	/// then the original object is removed. If destroyedPrefab is null, the vehicle is removed with
	/// no wreck.
	/// </summary>
	IEnumerator WaitToSetBroken (float seconds) {
        yield return new WaitForSeconds (seconds);
		
		if (this.destroyedPrefab != null) {
			Transform destroyedPrefab = (Transform)Instantiate(this.destroyedPrefab, myTransform.position, myTransform.rotation);
			
			// Technican torni joka pitää lisää asentaa oikein turnin kanssa
			Transform technicalTurret = myTransform.Find("technical_turret");
			Transform destroyedTechnicalTurret = destroyedPrefab.transform.Find("technical_turret_burned");
			if (technicalTurret != null && destroyedTechnicalTurret != null) {
				destroyedTechnicalTurret.rotation = technicalTurret.rotation;
			}
		}
		
		Destroy(myTransform.gameObject);
    }
}
