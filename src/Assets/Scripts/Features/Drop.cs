/*
 * A collectable pickup that gives its reward once, when an object tagged "Soldier" enters its
 * trigger. On pickup it applies the reward chosen by dropType, plays a sound and an effect, and
 * destroys itself. The rewards are healing shown on living soldiers, grenade and bazooka counts,
 * command points, or zombie points. In zombie mode, AutoDestroyDrop starts a timer that blinks and
 * removes the drop if nobody collects it. SetZombieAirDropIndex stores the index that a purchased
 * health pack later passes to the level end script. The trigger and the timer both read
 * isCollected, so only one of them acts.
 */
using UnityEngine;
using System.Collections;

public class Drop : Blink 
{
	
	public DropTypes.DropType dropType;			// Set to your actual drop type.
	public Transform effect;					// Effect when drop collected.
	/// <summary>
	/// Set on the first soldier contact and also checked by the lifetime coroutine, so a collected
	/// drop is never blinked or destroyed a second time.
	/// </summary>
	private bool isCollected;					// For preventing additional actions after the first one.
	/// <summary>
	/// Vertical offset passed with the drop position to AddCommandPoints and AddZombiePoints.
	/// </summary>
	public float commandPointsYIncrement = 5f;

	// Sound when coin collected:
	public AudioClip collectedAudio;
	
	// Check if drop is health pack purchased before with real money
	public bool isPurchasedHealthPack = false;
	
	/// <summary>
	/// Cached in Start. When null, the notification calls are skipped but the reward itself is
	/// still applied.
	/// </summary>
	private GameObject features;
	/// <summary>
	/// Passed to SetAirDropFree when a purchased health pack is collected. It stays 0 unless
	/// SetZombieAirDropIndex is called first.
	/// </summary>
	private int zombieAirDropIndex = 0;
	/// <summary>
	/// Seconds before an uncollected zombie drop starts to vanish. The long lifetime is three times
	/// this, which is 18 seconds.
	/// </summary>
	private float zombieDropLifetime = 6f; // after this time drops and coins disappear
	
	//=========================================================================================

	protected override void Start()
	{
		// Looked up once here, before base.Start runs. A scene without a "Features" object leaves
		// this null.
		features = GameObject.FindGameObjectWithTag("Features");
		base.Start();
	}

	//-----------------------------------------------------------------------------------------
	
	private IEnumerator WaitToDestroyDropAfterLifetime(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Does nothing if the drop was collected while the coroutine waited.
		if(myTransform != null && !isCollected)
		{
			DropBlinkObject();
			// The object blinks for 3 seconds before it is removed.
			Destroy(myTransform.gameObject, 3f);
		}
    }
	
	//-----------------------------------------------------------------------------------------
	
	// For dropping and coins from zombies
	private void OnTriggerEnter(Collider other) 
	{
		// isCollected stops a second soldier, or a repeated contact, from collecting the same drop
		// twice.
		if (!isCollected && other.transform.tag == "Soldier")
		{
			isCollected = true;
			// Disabling the collider stops further trigger callbacks before the object is
			// destroyed.
			collider.enabled = false;
		
			// The reward is applied before Destroy, while transform.position is still valid for
			// notifications and point popups.
			SaveDrop();
			
			// Matches on the object's name, so an instantiated copy with a "(Clone)" suffix still
			// counts.
			if (name.Contains("MedkitBig"))
				AchievementAgent.ZombieMedicrate();
	
			// The clip plays at the world origin, not at the drop position.
			AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero);
			Instantiate(effect, transform.position, transform.rotation);	
			Destroy(myTransform.gameObject);
		}
	}

	//-----------------------------------------------------------------------------------------
	
	private void SaveDrop()
	{
		switch (dropType)
		{
		  case DropTypes.DropType.HealthPack:
			if (features != null)
			    features.GetComponent<NotificationManagerEZ>().ShowNotificationCollectables(NotificationManagerEZ.NotificationTypeEZ.Health,
				                                                                            GameSettings.notificationCollectableVisibleTime,
				                                                                            transform.position);
			
			// Every living soldier gets the health particle, not only the one who touched the
			// drop. The amount is original hit points times the pack or drop factor; for example,
			// 200 hit points times 0.5 passes 100.
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
			for (int i = 0; i < soldiers.Length; i++)
			{
				CharacterSoldier soldierScr = soldiers[i].GetComponent<CharacterSoldier>();
				if(!soldierScr.isDead)
				{
					Health healthScr = soldiers[i].GetComponent<Health>();
					soldierScr.healthParticle.ShowHealthParticle(healthScr.GetOriginalHitPoints() * 
						                                         (isPurchasedHealthPack?GameSettings.hpFromPack:GameSettings.hpFromDrops));
				}
			}
			
			// if next mission is zombie - free extra health packs
			if (MenuProperties.nextMissionIsZombie && isPurchasedHealthPack)
			{
				// Only purchased packs do this, and only when the next mission is zombie. A
				// missing LevelEnd object or ZombieEndCheck script skips it.
				GameObject endpoint = GameObject.FindGameObjectWithTag("LevelEnd");
				if (endpoint != null)
				{
					ZombieEndCheck endScript = endpoint.transform.GetComponent<ZombieEndCheck>();
					if (endScript != null) endScript.SetAirDropFree(zombieAirDropIndex);
				}
			}
			
			break;
		  case DropTypes.DropType.Grenade:
			if (features != null)
			   features.GetComponent<NotificationManagerEZ>().ShowNotificationCollectables(NotificationManagerEZ.NotificationTypeEZ.Grenade,
				                                                                           GameSettings.notificationCollectableVisibleTime,
				                                                                           transform.position);
			// Each pickup adds exactly one grenade.
			LevelStatics.AddGrenades(1);
			// Advances the boot camp tutorial only when the current task is CollectGrenades.
			// Setting isBootCampNextTaskDone stops later grenades from advancing it again.
			if (!Ammunition.isBootCampNextTaskDone && Application.loadedLevelName == "boot_camp")
			{
				BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
				if (bootCamp != null && bootCamp.GetTutorialTask() == BootCamp.TutorialTasks.CollectGrenades)
				{
					Ammunition.isBootCampNextTaskDone = true;
					bootCamp.NextTask();
				}
			}
			break;
		  case DropTypes.DropType.Bazooka:
			if (features != null)
			   features.GetComponent<NotificationManagerEZ>().ShowNotificationCollectables(NotificationManagerEZ.NotificationTypeEZ.Bazooka,
				                                                                           GameSettings.notificationCollectableVisibleTime,
				                                                                           transform.position);
			LevelStatics.AddBazookas(1);
			break;
		  case DropTypes.DropType.Intel:
			
			// Intel shows no collectable notification; it only awards DropIntelligence command
			// points at the drop position.
			LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DropIntelligence),
			                              transform.position, commandPointsYIncrement, 
			                              CommandPoints.CommandPointsType.DropIntelligence);
			break;
		  // Zombie cash
		  case DropTypes.DropType.ZombieDropChicken:
		    // Each zombie drop type awards the points of its matching ZombiePointsType. None and
		    // AirStrike have no case here, so collecting them gives nothing.
		    LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Chicken),
			                             transform.position, commandPointsYIncrement, 
			                             ZombiePoints.ZombiePointsType.Chicken);
			break;
		  case DropTypes.DropType.ZombieDropNormal:
		    LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Normal),
			                             transform.position, commandPointsYIncrement, 
			                             ZombiePoints.ZombiePointsType.Normal);
		    break;
		  case DropTypes.DropType.ZombieDropVomit:
		    LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Vomit),
			                             transform.position,commandPointsYIncrement, 
			                             ZombiePoints.ZombiePointsType.Vomit);
		    break;
		  case DropTypes.DropType.ZombieDropExplosive:
		    LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Explosive),
			                             transform.position, commandPointsYIncrement, 
			                             ZombiePoints.ZombiePointsType.Explosive);
		    break;
		  case DropTypes.DropType.ZombieDropGiant:
		    LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Giant),
			                             transform.position, commandPointsYIncrement, 
			                             ZombiePoints.ZombiePointsType.Giant);
			break;
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	// Set zombie airdrop index for FREE health packs and call this method if you are zombie
	
	public void SetZombieAirDropIndex(int index)
	{
		// Must be set before the pack is collected, because SaveDrop reads it. A purchased pack
		// also activates an air drop on the level end script right away.
		zombieAirDropIndex = index;
		
		// add one free purchased health pack, if free, then you cant get purchased health pack from drop
		if (isPurchasedHealthPack)
		{
			GameObject endpoint = GameObject.FindGameObjectWithTag("LevelEnd");
			if (endpoint != null)
			{
				ZombieEndCheck endScript = endpoint.transform.GetComponent<ZombieEndCheck>();
				if (endScript != null) endScript.ActivateAirDrop();
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	// Call this for drops in zombie mode
	public void AutoDestroyDrop(bool isLongLifeTime)
	{
		// Uses 18 seconds when isLongLifeTime is true and 6 seconds otherwise.
		StartCoroutine(WaitToDestroyDropAfterLifetime(isLongLifeTime?zombieDropLifetime*3f:zombieDropLifetime));
	}
	
	//-----------------------------------------------------------------------------------------
}
