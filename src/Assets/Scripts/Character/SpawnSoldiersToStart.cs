/*
 * Spawns the player's squad at level start, optionally after
 * GameSettings.waitTimeForSoldierSpawnToLevel seconds. StartLevel reports the command-point price
 * of each bought item to LevelEndCheck, then instantiates purchased specialists and up to five
 * stored soldiers, applying stats through the Set helpers. The local counter childCounter gives
 * each spawned soldier the next child transform of this object as its pose, so the object needs at
 * least as many children as soldiers. Afterwards enemies, turrets and civilians find observe
 * targets, soldier shooting and the camera are refreshed, the level is flagged as on, and the
 * spawner destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SpawnSoldiersToStart : MonoBehaviour {
	
	
	/// <summary>
	/// Cached in Awake; its children serve as spawn slots, read by index through GetChild.
	/// </summary>
	private Transform myTransform;
	
	/// <summary>
	/// Prefab cloned for each stored soldier and for each test soldier in SingleTesting mode; the
	/// specialist prefabs below are cloned once per purchased unit.
	/// </summary>
	public Transform levelStartSoldier;
	public Transform deltaForce;
	public Transform machineGunner;
	public Transform medic;
	public Transform airborne;
	public Transform grenadier;
	
	/// <summary>
	/// When true, Start delays StartLevel through the WaitToStart coroutine; when false, the squad
	/// spawns during Start itself.
	/// </summary>
	public bool useGameSettingsWaitTimeToStart = true;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	
	// Use this for initialization
	void Start () {
		
		if( useGameSettingsWaitTimeToStart )
		{
			StartCoroutine( WaitToStart( GameSettings.waitTimeForSoldierSpawnToLevel ) );
		}
		else
		{
			StartLevel();
		}
	}
	
	
	/// <summary>
	/// Prepares a cloned specialist: re-initializes its CharacterSoldier, slows its move animation,
	/// and moves it to child slot childCounter, which must be below this object's child count.
	/// Positioning happens even when the clone has no CharacterSoldier.
	/// </summary>
	void SetSpecialistSoldierData( Transform soldier , int childCounter )
	{
		CharacterSoldier characterSoldier = soldier.transform.GetComponent<CharacterSoldier>();
		
		if( characterSoldier != null )
		{
			characterSoldier.SetLevelSpecificsComponents();
			characterSoldier.ResetCharacter();
			
			// A missing move clip gives a null state, so the speed change is skipped; otherwise a
			// speed of 1 becomes 0.86.
			if( characterSoldier.animation[ "move" ] != null )
			{
				characterSoldier.animation[ "move" ].speed += -0.14f;
			}
			
		}
		
		soldier.transform.position = myTransform.GetChild( childCounter ).position;
		soldier.transform.rotation = myTransform.GetChild( childCounter ).rotation;
		
	}
	
	
	/// <summary>
	/// Applies purchased training: shootingCooldown, shootingDestroyBullet and hit points are each
	/// multiplied by 1 plus the matching training value, so a value of 0.2 turns 100 hit points
	/// into 120. Either component may be missing; its part is then skipped.
	/// </summary>
	void SetTrainingsToSoldier( Transform soldier )
	{
		CharacterSoldier characterSoldier = soldier.transform.GetComponent<CharacterSoldier>();
		
		if( characterSoldier != null )
		{
			float modifier = 1;
			
			modifier += PlayerPurchasedStuff.GetTrainingValue( PlayerPurchasedStuff.UpgradeType.RateOfFire );
			
			//shooting cooldown is much higher on soldiers, so use this modifier only on this value
			characterSoldier.shootingCooldown *= modifier;
			
			
			// Reset to 1 so the range factor does not compound with the rate-of-fire factor.
			modifier = 1;
			//ShootingRange
			modifier += PlayerPurchasedStuff.GetTrainingValue( PlayerPurchasedStuff.UpgradeType.ShootingRange );
			
			characterSoldier.shootingDestroyBullet *= modifier;
		}
		
		
		Health health = soldier.transform.GetComponent<Health>();
		
		if( health != null)
		{
			float addHp = 1;
			
			addHp += PlayerPurchasedStuff.GetTrainingValue( PlayerPurchasedStuff.UpgradeType.HitPoints );
			
			health.SetHitPoints( health.hitPoints * addHp );
		}
	}
	
	/// <summary>
	/// Same multipliers as SetTrainingsToSoldier but from upgrade values; hit points instead get
	/// the DamageReduction upgrade value added, so 120 hit points with a value of 5 become 125.
	/// </summary>
	void SetUpgradesToSoldier( Transform soldier )
	{
		CharacterSoldier characterSoldier = soldier.transform.GetComponent<CharacterSoldier>();
		
		if( characterSoldier != null )
		{
			float modifier = 1;
			
			modifier += PlayerPurchasedStuff.GetUpgradeValue( PlayerPurchasedStuff.UpgradeType.RateOfFire );
			
			//shooting cooldown is much higher on soldiers, so use this modifier only on this value
			characterSoldier.shootingCooldown *= modifier;
			
			
			modifier = 1;
			//ShootingRange
			modifier += PlayerPurchasedStuff.GetUpgradeValue( PlayerPurchasedStuff.UpgradeType.ShootingRange );
			
			characterSoldier.shootingDestroyBullet *= modifier;
		}
		
		
		Health health = soldier.transform.GetComponent<Health>();
		
		if( health != null)
		{
			// Starts at 0, not 1, because this value is added rather than multiplied.
			float addHp = 0;
			
			addHp += PlayerPurchasedStuff.GetUpgradeValue( PlayerPurchasedStuff.UpgradeType.DamageReduction );
			
			health.SetHitPoints( health.hitPoints + addHp );
		}
		
		
		
	}
	
	
	
	
	/// <summary>
	/// Adds a flat hit-point bonus that SoldierStorage derives from the rank or specialist key and
	/// the level's star count; soldiers without Health are unchanged.
	/// </summary>
	void SetStarsRelatedSettingsToSoldier( Transform soldier , string rankOrSpecialist )
	{
		Health soldierHealth = soldier.GetComponent<Health>();
		
		if( soldierHealth != null)
		{
			soldierHealth.SetHitPoints( soldierHealth.hitPoints + SoldierStorage.GetHpIncreaseRelatedToStars( rankOrSpecialist , LevelStatics.GetLevelStars() ) );
		}
	}
	
	
	
	IEnumerator WaitToStart( float seconds )
	{	
		yield return new WaitForSeconds( seconds );

		
		StartLevel();
		
	}
	
	
	void StartLevel()
	{

		int childCounter = 0;
		
		// FindGameObjectWithTag returns null when no object has the LevelEnd tag, so this line
		// needs one in the scene; only a missing LevelEndCheck component is tolerated.
		LevelEndCheck levelEndCheck= GameObject.FindGameObjectWithTag( "LevelEnd" ).GetComponent<LevelEndCheck>();
		
		
		
		// Each bought item, including equipment such as Magazine or the armors, reports its price
		// under the same CP_USED_BEFORE_LEVEL key.
		if( levelEndCheck != null)
		{
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.machineGunner ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "MachineGunner" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.deltaForce ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "DeltaForceSpecialist" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.medic ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "Medic" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.extraSoldier ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "ExtraSoldier" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.airborne ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "AirborneSpecialist" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.grenadier ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "Grenadier" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.magazine ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "Magazine" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.scope ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "Scope" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.heavyBarrel ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "HeavyBarrel" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.lightArmor ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "LightArmor" ) );
			}
			
			if( PlayerPurchasedStuff.IsSpecialistBought( PlayerPurchasedStuff.ItemType.heavyArmor ) )
			{
				levelEndCheck.AddCPUseToFlurry( "CP_USED_BEFORE_LEVEL" , UseCommandPoints.getPrice( "HeavyArmor" ) );
			}
			
		}
		
			// Specialists are cloned in a fixed order, machine gunners, delta force, medics,
			// airborne, grenadiers, each taking the next slot; a count of 0 skips that type.
			int machineGunnerCount = PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.machineGunner );

			if( machineGunnerCount > 0)
			{
				
				for( int i = 0 ; i < machineGunnerCount ; i++ )
				{
					Transform specialistSoldier = (Transform)Instantiate( machineGunner , machineGunner.position , machineGunner.rotation );
				
					SetSpecialistSoldierData( specialistSoldier , childCounter );
					SetStarsRelatedSettingsToSoldier( specialistSoldier , "machine_gunner" );
					
					
					childCounter++;
				}
			}
			
			
			// Each delta force unit also grants three air strikes, so two purchased units add six.
			int deltaForceCount = PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.deltaForce );
			
			if( deltaForceCount > 0 )
			{
				
				for( int i = 0 ; i < deltaForceCount ; i++ )
				{
					Transform specialistSoldier = (Transform)Instantiate( deltaForce , deltaForce.position , deltaForce.rotation );
					
					SetSpecialistSoldierData( specialistSoldier , childCounter );
					SetStarsRelatedSettingsToSoldier( specialistSoldier , "delta_force" );
					
					
					childCounter++;
					
					// +3 AirStrikes
					LevelStatics.AddAirStrikes(3);
				}
			}
			
			
			
			int medicCount = PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.medic );
			
			if( medicCount > 0)
			{
				
				for( int i = 0 ; i < medicCount ; i++ )
				{
					Transform soldier = (Transform)Instantiate( medic , medic.position , medic.rotation );
					
					SetSpecialistSoldierData( soldier , childCounter );
					SetStarsRelatedSettingsToSoldier( soldier , "medic" );
					
					childCounter++;
				}
			}
			
			
			
			int airborneCount = PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.airborne );
			
			if( airborneCount > 0)
			{
				
				for( int i = 0 ; i < airborneCount ; i++ )
				{
					Transform specialistSoldier = (Transform)Instantiate( airborne , airborne.position , airborne.rotation );
					
					// Instantiate names the clone after the prefab with a (Clone) suffix;
					// _Airborne is appended to that name.
					specialistSoldier.name += "_Airborne";
					
					SetSpecialistSoldierData( specialistSoldier , childCounter );
					SetStarsRelatedSettingsToSoldier( specialistSoldier , "airborne" );
					
					childCounter++;
			
					// +3 Bazookas
					LevelStatics.AddBazookas(3);
				}
			}
			
			
			
			// Each grenadier adds three grenades to the level stock, just as each airborne unit
			// adds three bazookas.
			int grenadierCount = PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.grenadier );
			
			if( grenadierCount > 0)
			{
				
				for( int i = 0 ; i < grenadierCount ; i++ )
				{
					Transform specialistSoldier = (Transform)Instantiate( grenadier , grenadier.position , grenadier.rotation );
					
					SetSpecialistSoldierData( specialistSoldier , childCounter );
					SetStarsRelatedSettingsToSoldier( specialistSoldier , "grenadier" );
					
					childCounter++;
					
					// +3 Grenades
					LevelStatics.AddGrenades(3);
				}
			}
		
		
		
		// Stored soldiers take the slots after the specialists; with two specialists and five
		// stored soldiers, children 0 to 6 are used. Specialists get only the star bonus, while
		// these soldiers also get rank, training and upgrade values.
		SoldierStorage.SoldierData[] soldiers = SoldierStorage.activeSoldiers;
		
		if( soldiers != null && soldiers.Length > 0 )
		{
			// At most the first five stored soldiers are spawned, regardless of array length.
			for( int i = 0 ; i < soldiers.Length && i < 5; i ++ )
			{
				Transform soldier = null;
				
				soldier = (Transform)Instantiate( levelStartSoldier , levelStartSoldier.position , levelStartSoldier.rotation );
				
				
				CharacterSoldier _characterSoldier = soldier.transform.GetComponent<CharacterSoldier>();
				
				if( _characterSoldier != null )
				{
					_characterSoldier.SetLevelSpecificsComponents();
					_characterSoldier.SetRankSpecificsValues( soldiers[i].shootingRound , soldiers[i].shootingCooldown );
					_characterSoldier.ResetCharacter();
					
					
					if( _characterSoldier.animation[ "move" ] != null )
					{
						float speedMod = 0;
						
						// Staggers walking pace: the second soldier's move speed drops by 0.07,
						// the third's rises by 0.07, and the others keep the default.
						switch( i )
						{
							case 1:
								speedMod = -0.07f;
							break;
							
							
							case 2:
								speedMod = 0.07f;
							break;
						}
						
						_characterSoldier.animation[ "move" ].speed += speedMod;
					}
				}
				
				// Materials on the Cylinder002 child whose names contain soldier_face get the face
				// texture for faceId, e.g. faceId 3 loads SoldierFace/soldier_face3 from
				// Resources. The child must exist, since Find returns null otherwise.
				Material[] soldierRenderers = soldier.Find("Cylinder002").renderer.materials;
				for( int rendererCounter = 0 ; rendererCounter < soldierRenderers.Length ; rendererCounter++ )
				{
					if( soldierRenderers[ rendererCounter ].name.Contains( "soldier_face" ) )
					{
						soldier.Find("Cylinder002").renderer.materials[ rendererCounter ].mainTexture = (Texture2D)Resources.Load( "SoldierFace/soldier_face" + soldiers[ i ].faceId , typeof( Texture2D ) );
					}
				}
				
				
				
				Health soldierHealth = soldier.transform.GetComponent<Health>();
				
				if ( soldierHealth != null )
				{
					// Stored hp is set before the modifiers, and the order counts: with 100 hp,
					// training 0.1, star bonus 10 and upgrade 5, the result is 100 × 1.1 + 10 + 5
					// = 125, while adding the star bonus before the training multiplier would give
					// 126.
					soldierHealth.SetHitPoints( soldiers[ i ].hp );
				}
				
				SetTrainingsToSoldier( soldier );
				// Rank is derived from xp, and its string form is the key for the star bonus.
				SetStarsRelatedSettingsToSoldier( soldier , SoldierStorage.GetRank( soldiers[ i ].xp ).ToString() );
				SetUpgradesToSoldier( soldier );
				
				
			
				// Copies the stored identity so the spawned soldier carries its name, id, xp and
				// rank.
				SoldierStatics soldierSoldierStatics = soldier.transform.GetComponent<SoldierStatics>();
				
				if( soldierSoldierStatics != null )
				{
					soldierSoldierStatics.SetName( soldiers[ i ].name );
					soldierSoldierStatics.SetID( soldiers[ i ].id );
					soldierSoldierStatics.SetXP( soldiers[ i ].xp );
					soldierSoldierStatics.SetRank( SoldierStorage.GetRank( soldiers[ i ].xp ) );
				}
				
				soldier.transform.position = myTransform.GetChild( childCounter ).position;
				soldier.transform.rotation = myTransform.GetChild( childCounter ).rotation;
				
				childCounter++;
			}
		}
		
		
	
		
		// Test mode spawns plain template soldiers, five by default or
		// soldierCountInLevel[levelNumber - 1] when a Settings object gives a level number above
		// 0, e.g. level 3 reads index 2. These use slots from child 0 onward, independent of
		// childCounter.
		if( LevelStatics.gameMode == GameSettings.GameMode.SingleTesting )
		{
			int singleTesterSoldierCount = 5;
			
			GameObject _settings = GameObject.FindGameObjectWithTag( "Settings" );
			
			if( _settings != null )
			{
				LevelSettings _levelSettings = _settings.GetComponent<LevelSettings>();
				
				if( _levelSettings != null && _levelSettings.levelNumber > 0 )
				{
					SoldiersGlobalData.Start();
					
					singleTesterSoldierCount = SoldiersGlobalData.soldierCountInLevel[ _levelSettings.levelNumber - 1 ];
				}
			}
			
			
			for( int i = 0 ; i < singleTesterSoldierCount ; i++ )
			{
				Transform soldier = (Transform)Instantiate( levelStartSoldier , levelStartSoldier.position , levelStartSoldier.rotation );
				
				soldier.position = myTransform.GetChild( i ).position;
				soldier.rotation = myTransform.GetChild( i ).rotation;
			}
		}
		
		// Find all enemies and eliminate targets tags and find observe targets
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );

		// Observe-target lookups run only after all soldiers above have been spawned and placed.
		for( int i = 0 ; i < enemies.Length ; i++ )
		{
			CharacterEnemy characterEnemy = enemies[ i ].GetComponent<CharacterEnemy>();
			if (characterEnemy != null)
			{
				characterEnemy.FindObserveTargets();
			}
		}
		
		
		GameObject[] eliminateEnemies = GameObject.FindGameObjectsWithTag( "Eliminate" );

		for( int i = 0 ; i < eliminateEnemies.Length ; i++ )
		{
			CharacterEnemy characterEnemy = eliminateEnemies[ i ].GetComponent<CharacterEnemy>();
			if (characterEnemy != null)
			{
				characterEnemy.FindObserveTargets();
			}
		}
		
		
		
		GameObject[] enemyGuards = GameObject.FindGameObjectsWithTag( "EnemyGuard" );

		for( int i = 0 ; i < enemyGuards.Length ; i++ )
		{
			CharacterEnemyGuard characterEnemyGuard = enemyGuards[ i ].GetComponent<CharacterEnemyGuard>();
			if (characterEnemyGuard != null)
			{
				characterEnemyGuard.FindObserveTargets();
			}
		}
		
		GameObject[] tankTurrets = GameObject.FindGameObjectsWithTag( "TankTurret" );
		
		for( int i = 0 ; i < tankTurrets.Length ; i++ )
		{
			TankTurret tankTurret = tankTurrets[ i ].GetComponent<TankTurret>();
			if ( tankTurret != null)
			{
				tankTurret.FindObserveTargets();
			}
		}
		
		GameObject[] technicalTurrets = GameObject.FindGameObjectsWithTag( "TechnicalTurret" );
		
		for( int i = 0 ; i < technicalTurrets.Length ; i++ )
		{
			TechnicalTurret technicalTurret = technicalTurrets[ i ].GetComponent<TechnicalTurret>();
			if ( technicalTurret != null)
			{
				technicalTurret.FindObserveTargets();
			}
		}
		
		GameObject[] civilians = GameObject.FindGameObjectsWithTag( "Civilian" );
		
		for( int i = 0 ; i < civilians.Length ; i++ )
		{
			CharacterCivilian civilian = civilians[ i ].GetComponent<CharacterCivilian>();
			if ( civilian != null)
			{
				civilian.FindObserveTargets();	
			}
		}
		
		
		//This finds the soldiers from the scene and add them to a list.
		GameObject.FindGameObjectWithTag( "Features" ).transform.GetComponent<SoldierShoot>().FindSoldiers();
		
		// Flags the level as running only after the squad and the target lookups are set up.
		LevelStatics.isLevelGameOn = true;
		
		// Find the FollowCamera and get it to select a new target.
		
		Camera.mainCamera.transform.GetComponent<CameraFollowTarget>().GetNewTarget();
		
		// Unlike CameraFollowTarget above, which the main camera must have, ColliderOptimization
		// is optional and checked for null.
		ColliderOptimization cameraColliderOptimization = Camera.mainCamera.GetComponent<ColliderOptimization>();
		if (cameraColliderOptimization != null)
		{
			cameraColliderOptimization.StartColliderOptimization();
		}
		// Destroying the spawner also destroys its child slot transforms, so StartLevel cannot run
		// again from this object.
		Destroy( myTransform.gameObject );
	}
}
