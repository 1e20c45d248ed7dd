/*
 * Handles damage to a destructible building. Each hit blinks it while alive, lowers its Health hit
 * points and updates an optional health bar. The first hit that drops it to zero or below untags
 * it, awards command points and possibly XP. Then, after destroyedBuildingAppearsTime, it is
 * swapped for the destroyedBuilding prefab. Point and XP values are looked up from GameSettings
 * once, in Start.
 */
using UnityEngine;
using System.Collections;

public class BuildingState : Blink
{
	private bool isDestroyed;

	public Transform destroyedBuilding;

	private Health health;

	private int commandPointsValue;
	public CommandPoints.CommandPointsType commandPointsType;
	private float xpValue;
	public SoldierStorage.XPType xpType;
	public float destroyedBuildingAppearsTime=1;

	private HealthBar healthBar;

	public float commandPointsYIncrement=10.0f;

	protected override void Start ()
	{
		health=myTransform.GetComponent<Health>();
		commandPointsValue=GameSettings.GetCommandPointsValue(commandPointsType);
		xpValue=GameSettings.GetXPValue(xpType);


		// The health bar is optional and is found on a child named "HealthBarPosition".
		Transform healthBarPosition=myTransform.Find("HealthBarPosition");
		if(healthBarPosition!=null){
			healthBar=healthBarPosition.GetComponent<HealthBar>();
		}
		base.Start();
		SetHitBlinkRimPower(GameSettings.hitBlinkRimPowerBuilding);
	}
	
	public virtual void HitBuilding(float hitForce,Transform enemyTarget,CountAreaDamage.DamageType damageType)
	{
		if(health!=null){
			// Blinks only if the building was alive before this hit.
			if(health.hitPoints>0){
				HitBlink();
			}

			health.hitPoints-=hitForce;
			if(healthBar!=null){
				if(health.hitPoints<=0){
					healthBar.DeathHealthBar();
					// The fraction can go negative: 10 damage on 5 of 100 hit points passes -0.05.
					healthBar.UpdateHealthBar(health.hitPoints/health.GetOriginalHitPoints());
				}else{
					healthBar.ShowHealthBar();
					healthBar.UpdateHealthBar(health.hitPoints/health.GetOriginalHitPoints());
				}
			}
			if(health.hitPoints<=0 && !isDestroyed){
				// isDestroyed lets the reward and replacement run once, despite further hits
				// during the delay.
				isDestroyed=true;
				myTransform.tag="Untagged";
				LevelStatics.AddCommandPoints(commandPointsValue,myTransform.position,commandPointsYIncrement,commandPointsType);
				//if leveldependent xp, fetch all of your armies xps.
				if(xpType==SoldierStorage.XPType.LevelDependent){
					// Only LevelDependent XP is handed out here, to every soldier that has
					// SoldierStatics.
					GameObject[] soldiers=GameObject.FindGameObjectsWithTag("Soldier");
					if(soldiers.Length>0){
						for(int i=0;i<(soldiers.Length);i++){
							SoldierStatics soldierStatics=soldiers[i].GetComponent<SoldierStatics>();
							if(soldierStatics!=null){
								soldierStatics.AddXP(xpValue);
							}
						}
					}
				}

				StartCoroutine(WaitToSetBroken(destroyedBuildingAppearsTime));
			}
		}
	}
	
	IEnumerator WaitToSetBroken(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Instantiate(destroyedBuilding,myTransform.position,myTransform.rotation);
		Destroy(myTransform.gameObject);
	}
	
	public int GetCommandPointsValue()
	{
		return commandPointsValue;
	}
	
	public int GetXPValue()
	{
		// Truncates toward zero, e.g. 12.7 becomes 12.
		return (int)xpValue;
	}
}
