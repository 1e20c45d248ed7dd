/*
 * Estimates a squad's fire power and strength so that current values can be set against a ceiling.
 * Start reads stats from the soldier prefabs and SoldierStorage, scores each soldier, and stores
 * maxima for one to three men, which GetMaxFirePower and GetMaxStrength return.
 * GetCurrentFirePower and GetCurrentStrength sum the active roster plus one prefab soldier for
 * each special type owned. The GetPotential methods temporarily add an item, and switch the
 * GameSettings training values for training packages, measure, then restore both.
 */
using UnityEngine;

public class CalcMaxProperties : MonoBehaviour {

	/// <summary>
	/// Value bundle of one soldier's stats. Because it is a struct, it is copied when passed to
	/// CalcFirePower, so that method cannot change the caller's data.
	/// </summary>
	private struct SoldierPower
	{
		public float cooldown;
		public float range;
		public float damage;
		public float rounds;
		public float health;
		
		public float firePower;
		public float strength;
	};

	public Transform baseSoldier;
	public Transform deltaForce;
	public Transform machineGunner;
	public Transform medic;
	public Transform airborne;
	public Transform grenadier;
	public Transform soldierBullet;
	
	// 1, 2 , 3 men left
	float[] maxFirePower = new float[3];
	/// <summary>
	/// Both arrays are written only in Start. Until Start runs, every entry is 0, and the GetMax
	/// methods return 0.
	/// </summary>
	float[] maxStrength = new float[3]; 

	/// <summary>
	/// Linear blend: ratio 1 gives a and ratio 0 gives b. For example, mix(10, 30, 0.75) = 7.5 +
	/// 7.5 = 15.
	/// </summary>
	float mix(float a, float b, float ratio)
	{
		return a * ratio + b * (1-ratio);
	}

	/// <summary>
	/// Simulates firing within a budget of 60 cooldown units. Each shot adds damage and spends one
	/// cooldown, and emptying the magazine also spends 0.15. With damage 10, cooldown 1 and 5
	/// rounds, each 5-shot cycle costs 5.15, so 11 cycles leave 3.35 and four more shots end at
	/// -0.65: 59 shots, 590 damage.
	/// </summary>
	float CalcFirePower(SoldierPower data)
	{
		float cs = 60;
		float dmg = 0;
		// Rounds are truncated to a whole count. With 0 or fewer rounds, every shot triggers a
		// reload, which still drains the budget, so the loop ends whenever cooldown is not
		// negative.
		int count = (int)data.rounds;
		while(cs > 0)
		{
			dmg += data.damage;
			--count;
			cs -= data.cooldown;
			// count how many bullets soldier shoots.
			if(count <= 0)
			{
				count = (int)data.rounds;
				cs -= 0.15f; // reload time
			}
		}
		// This equals dmg * (0.75 + 0.75 * range), so 590 with range 2 becomes 1327.5. A range of
		// 0 still keeps three quarters of the raw damage.
		dmg = mix(dmg, (dmg * data.range) * 3f, 0.75f);
		return dmg;
	}

	// Use this for initialization
	void Start () {

		// calculate total firepower players could have
		SoldierPower[] soldiers = new SoldierPower[6];
		// The base soldier's rounds, cooldown and health come from SoldierStorage by reference,
		// not from a prefab.
		SoldierStorage.GetGeneralData(ref soldiers[0].rounds, ref soldiers[0].cooldown, ref soldiers[0].health);
		soldiers[0].range = baseSoldier.GetComponent<CharacterBase>().shootingDestroyBullet;
		soldiers[0].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		// Only the base soldier gets bonuses, and always the deltaForce training set plus every
		// upgrade. Indices 1 to 5 keep raw prefab values.
		SetTrainingsAndUpgrades(ref soldiers[0]);

		// Indices 1 to 5 are deltaForce, machineGunner, medic, airborne and grenadier. All of them
		// use the soldierBullet damage.
		soldiers[1].rounds = deltaForce.GetComponent<CharacterBase>().maxShootCount;
		soldiers[1].cooldown = deltaForce.GetComponent<CharacterBase>().shootingCooldown;
		soldiers[1].health = deltaForce.GetComponent<Health>().hitPoints;
		soldiers[1].range = deltaForce.GetComponent<CharacterBase>().shootingDestroyBullet;
		soldiers[1].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		soldiers[2].rounds = machineGunner.GetComponent<CharacterBase>().maxShootCount;
		soldiers[2].cooldown = machineGunner.GetComponent<CharacterBase>().shootingCooldown;
		soldiers[2].health = machineGunner.GetComponent<Health>().hitPoints;
		soldiers[2].range = machineGunner.GetComponent<CharacterBase>().shootingDestroyBullet;
		soldiers[2].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		soldiers[3].rounds = medic.GetComponent<CharacterBase>().maxShootCount;
		soldiers[3].cooldown = medic.GetComponent<CharacterBase>().shootingCooldown;
		soldiers[3].health = medic.GetComponent<Health>().hitPoints;
		soldiers[3].range = medic.GetComponent<CharacterBase>().shootingDestroyBullet;
		soldiers[3].damage = soldierBullet.GetComponent<BulletHit>().hitForce;
		
		soldiers[4].rounds = airborne.GetComponent<CharacterBase>().maxShootCount;
		soldiers[4].cooldown = airborne.GetComponent<CharacterBase>().shootingCooldown;
		soldiers[4].health = airborne.GetComponent<Health>().hitPoints;
		soldiers[4].range = airborne.GetComponent<CharacterBase>().shootingDestroyBullet;
		soldiers[4].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		soldiers[5].rounds = grenadier.GetComponent<CharacterBase>().maxShootCount;
		soldiers[5].cooldown = grenadier.GetComponent<CharacterBase>().shootingCooldown;
		soldiers[5].health = grenadier.GetComponent<Health>().hitPoints;
		soldiers[5].range = grenadier.GetComponent<CharacterBase>().shootingDestroyBullet;
		soldiers[5].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		for (int i=0; i<soldiers.Length; ++i) {
			soldiers[i].firePower = CalcFirePower(soldiers[i]);
			soldiers[i].strength = soldiers[i].health;
		}

		// calc current max stuffs
		float avgFire = 0.0f;
		float avgStrength = 0.0f;
		// The loop starts at 1 to skip the base soldier. avgFire and avgStrength end up holding
		// the largest value among the five special types, chosen independently, so the two may
		// come from different soldiers.
		for (int i=1; i<soldiers.Length; ++i) {
			if(avgFire < soldiers[i].firePower) 
			{
				avgFire = soldiers[i].firePower;
			}
			if(avgStrength < soldiers[i].strength)
			{
				avgStrength = soldiers[i].strength;
			}
		}

		// total dps 1 or 2 or 3 men (can help each other)
		for (int i=0; i<3; ++i) {
			// Entry i models i+1 base soldiers plus the best special soldier. With base fire power
			// 100 and best special 150, the entries are 250, 350 and 450.
			maxFirePower[i] = soldiers[0].firePower * (1+i) + avgFire;
			maxStrength[i] = soldiers[0].health * (1+i) + avgStrength;
		}
	}
	
	/// <summary>
	/// Sums CalcFirePower over every active soldier. Bullet damage, base range and each soldier's
	/// own cooldown are scaled by (1 + training) * (1 + upgrade), so training 0.2 and upgrade 0.1
	/// turn damage 10 into 13.2. It then adds one unscaled prefab soldier for each special type
	/// with a count above zero, so owning two of a type counts once.
	/// </summary>
	public float GetCurrentFirePower()
	{
		float dps = 0;
		SoldierStorage.SoldierData[] current = SoldierStorage.activeSoldiers;
		
		// get base fire power
		foreach (SoldierStorage.SoldierData soldier in current) {
			SoldierPower sp = new SoldierPower();
			sp.health = soldier.hp;
			sp.rounds = soldier.shootingRound;
			sp.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
			sp.damage *= (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage));
			sp.damage *= (1.0f+ PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage));
			sp.range = baseSoldier.GetComponent<CharacterBase>().shootingDestroyBullet;
			sp.range *= (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingRange));
			sp.range *= (1.0f+ PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange));
			sp.cooldown = soldier.shootingCooldown;
			sp.cooldown *= (1.0f + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.RateOfFire));
			sp.cooldown *= (1.0f+ PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire));
			dps += CalcFirePower(sp);
		}
		
		// calc true max-values players could have
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce) > 0)
		{
			SoldierPower max = new SoldierPower();
			max.health = deltaForce.GetComponent<Health>().hitPoints;
			max.rounds = deltaForce.GetComponent<CharacterBase>().maxShootCount;
			max.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
			max.range = deltaForce.GetComponent<CharacterBase>().shootingDestroyBullet;
			max.cooldown = deltaForce.GetComponent<CharacterBase>().shootingCooldown;
			dps += CalcFirePower(max);
		}
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner) > 0)
		{
			
			SoldierPower max = new SoldierPower();
			max.health = machineGunner.GetComponent<Health>().hitPoints;
			max.rounds = machineGunner.GetComponent<CharacterBase>().maxShootCount;
			max.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
			max.range = machineGunner.GetComponent<CharacterBase>().shootingDestroyBullet;
			max.cooldown = machineGunner.GetComponent<CharacterBase>().shootingCooldown;
			dps += CalcFirePower(max);
		}
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic) > 0)
		{
			SoldierPower max = new SoldierPower();
			max.health = medic.GetComponent<Health>().hitPoints;
			max.rounds = medic.GetComponent<CharacterBase>().maxShootCount;
			max.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
			max.range = medic.GetComponent<CharacterBase>().shootingDestroyBullet;
			max.cooldown = medic.GetComponent<CharacterBase>().shootingCooldown;
			dps += CalcFirePower(max);
		}
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne) > 0)
		{
			SoldierPower max = new SoldierPower();
			max.health = airborne.GetComponent<Health>().hitPoints;
			max.rounds = airborne.GetComponent<CharacterBase>().maxShootCount;
			max.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
			max.range = airborne.GetComponent<CharacterBase>().shootingDestroyBullet;
			max.cooldown = airborne.GetComponent<CharacterBase>().shootingCooldown;
			dps += CalcFirePower(max);
		}
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier) > 0)
		{
			SoldierPower max = new SoldierPower();
			max.health = grenadier.GetComponent<Health>().hitPoints;
			max.rounds = grenadier.GetComponent<CharacterBase>().maxShootCount;
			max.damage = soldierBullet.GetComponent<BulletHit>().hitForce;
			max.range = grenadier.GetComponent<CharacterBase>().shootingDestroyBullet;
			max.cooldown = grenadier.GetComponent<CharacterBase>().shootingCooldown;
			dps += CalcFirePower(max);
		}
		return dps;
	}

	/// <summary>
	/// Returns the total fire power with one more item of this type, not the gain. Shared state in
	/// PlayerPurchasedStuff, GameSettings and SoldierStorage is altered during the call, and the
	/// saved training package and roster array are put back before returning.
	/// </summary>
	public float GetPotentialFirePower(PlayerPurchasedStuff.ItemType type)
	{
		// The empty type means no item, so its potential is 0 rather than the current fire power.
		if(type == PlayerPurchasedStuff.ItemType.empty)
		{
			return 0.0f;
		}

		float current;
		// Clone makes a separate array with the same elements. Assigning it back at the end undoes
		// any replacement or resizing of the roster array while the item is probed.
		SoldierStorage.SoldierData[] backup = (SoldierStorage.SoldierData[])SoldierStorage.activeSoldiers.Clone();

		PlayerPurchasedStuff.ItemType backupTraining = PlayerPurchasedStuff.ItemType.empty;
		if(PlayerPurchasedStuff.GetItemClass(type) == PlayerPurchasedStuff.ItemClass.trainingPackage)
		{
			// The list runs from deltaForce down to boot camp, so when several packages are bought
			// the first match is kept as the one to restore.
			PlayerPurchasedStuff.ItemType[] purchased = {
				PlayerPurchasedStuff.ItemType.deltaForceTraining, PlayerPurchasedStuff.ItemType.specOpsTraining,
				PlayerPurchasedStuff.ItemType.rangerTraining, PlayerPurchasedStuff.ItemType.airborneTraining,
				PlayerPurchasedStuff.ItemType.marineTraining, PlayerPurchasedStuff.ItemType.infantryTraining,
				PlayerPurchasedStuff.ItemType.bootCampTraining
			};
			for(int i = 0; i < purchased.Length; ++i)
			{
				if(PlayerPurchasedStuff.IsUpgradeBought(purchased[i]) == true)
				{
					backupTraining = purchased[i];
					i = 1000;
				}
			}

			SetTrainingPackage(type);
		}
		PlayerPurchasedStuff.AddItem(type);
		current = GetCurrentFirePower();
		if(PlayerPurchasedStuff.GetItemClass(type) == PlayerPurchasedStuff.ItemClass.trainingPackage)
		{
			// If no package was bought, backupTraining is still empty, and SetTrainingPackage
			// restores the default values.
			SetTrainingPackage(backupTraining);
		}
		PlayerPurchasedStuff.UseItem(type);

		SoldierStorage.activeSoldiers = backup;
		return current;
	}

	/// <summary>
	/// Sums each active soldier's hp * (1 + HitPoints training), plus the DamageReduction upgrade
	/// added flat per soldier. For example, hp 100, training 0.2 and upgrade 15 give 135. Each
	/// owned special type adds its prefab hit points by the same formula, once regardless of count.
	/// </summary>
	public float GetCurrentStrength()
	{
		float hp = 0;
		SoldierStorage.SoldierData[] current = SoldierStorage.activeSoldiers;
		
		foreach (SoldierStorage.SoldierData soldier in current) {
			hp += soldier.hp * (1.0f+ PlayerPurchasedStuff.GetTrainingValue (PlayerPurchasedStuff.UpgradeType.HitPoints)) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction) ;
		}
		
		// calc true max-values players could have
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce) > 0)
		{
			hp += deltaForce.GetComponent<Health>().hitPoints * (1.0f+ PlayerPurchasedStuff.GetTrainingValue (PlayerPurchasedStuff.UpgradeType.HitPoints)) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
		}
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner) > 0)
		{
			hp += machineGunner.GetComponent<Health>().hitPoints * (1.0f+ PlayerPurchasedStuff.GetTrainingValue (PlayerPurchasedStuff.UpgradeType.HitPoints)) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
		}
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic) > 0)
		{
			hp += medic.GetComponent<Health>().hitPoints * (1.0f+ PlayerPurchasedStuff.GetTrainingValue (PlayerPurchasedStuff.UpgradeType.HitPoints)) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
		}
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne) > 0)
		{
			hp += airborne.GetComponent<Health>().hitPoints * (1.0f+ PlayerPurchasedStuff.GetTrainingValue (PlayerPurchasedStuff.UpgradeType.HitPoints)) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
		}
		if(PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier) > 0)
		{
			hp += grenadier.GetComponent<Health>().hitPoints * (1.0f+ PlayerPurchasedStuff.GetTrainingValue (PlayerPurchasedStuff.UpgradeType.HitPoints)) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction);
		}
		return hp;
	}
	
	/// <summary>
	/// Replaces the global training values with the set matching type. Empty selects the defaults,
	/// and any other item type leaves GameSettings unchanged.
	/// </summary>
	void SetTrainingPackage(PlayerPurchasedStuff.ItemType type)
	{
		// Set Traning Settings
		if(type == PlayerPurchasedStuff.ItemType.empty)
		{
			GameSettings.SetTrainingValues(GameSettings.trainingDefaultValues); 
		}
		else
		{
			if( type == PlayerPurchasedStuff.ItemType.bootCampTraining)
			{
				GameSettings.SetTrainingValues(GameSettings.trainingBootCampValues); 
			}
			if( type == PlayerPurchasedStuff.ItemType.infantryTraining)
			{
				GameSettings.SetTrainingValues(GameSettings.trainingInfantryValues); 
			}
			if( type == PlayerPurchasedStuff.ItemType.marineTraining)
			{
				GameSettings.SetTrainingValues(GameSettings.trainingMarineValues); 
			}
			if( type == PlayerPurchasedStuff.ItemType.rangerTraining)
			{
				GameSettings.SetTrainingValues(GameSettings.trainingRangerValues); 
			}
			if( type == PlayerPurchasedStuff.ItemType.specOpsTraining)
			{
				GameSettings.SetTrainingValues(GameSettings.trainingSpecOpsValues); 
			}
			if( type == PlayerPurchasedStuff.ItemType.airborneTraining)
			{
				GameSettings.SetTrainingValues(GameSettings.trainingAirborneValues); 
			}
			if( type == PlayerPurchasedStuff.ItemType.deltaForceTraining)
			{
				GameSettings.SetTrainingValues(GameSettings.trainingDeltaForceValues); 
			}
		}
	}
	
	/// <summary>
	/// Strength counterpart of GetPotentialFirePower, with the same temporary item, training switch
	/// and roster restore. It returns the total strength with the item.
	/// </summary>
	public float GetPontentialStength(PlayerPurchasedStuff.ItemType type)
	{
		if(type == PlayerPurchasedStuff.ItemType.empty)
		{
			return 0.0f;
		}
		float current;
		SoldierStorage.SoldierData[] backup = (SoldierStorage.SoldierData[])SoldierStorage.activeSoldiers.Clone();
		
		PlayerPurchasedStuff.ItemType backupTraining = PlayerPurchasedStuff.ItemType.empty;
		if(PlayerPurchasedStuff.GetItemClass(type) == PlayerPurchasedStuff.ItemClass.trainingPackage)
		{
			// training is not refund right now, training is checked decrecended
			PlayerPurchasedStuff.ItemType[] purchased = {
				PlayerPurchasedStuff.ItemType.deltaForceTraining, PlayerPurchasedStuff.ItemType.specOpsTraining,
				PlayerPurchasedStuff.ItemType.rangerTraining, PlayerPurchasedStuff.ItemType.airborneTraining,
				PlayerPurchasedStuff.ItemType.marineTraining, PlayerPurchasedStuff.ItemType.infantryTraining,
				PlayerPurchasedStuff.ItemType.bootCampTraining
			};
			for(int i = 0; i < purchased.Length; ++i)
			{
				if(PlayerPurchasedStuff.IsUpgradeBought(purchased[i]) == true)
				{
					backupTraining = purchased[i];
					i = 1000;
				}
			}
			
			SetTrainingPackage(type);
		}
		PlayerPurchasedStuff.AddItem(type);
		current = GetCurrentStrength();
		if(PlayerPurchasedStuff.GetItemClass(type) == PlayerPurchasedStuff.ItemClass.trainingPackage)
		{
			SetTrainingPackage(backupTraining);
		}
		PlayerPurchasedStuff.UseItem(type);

		SoldierStorage.activeSoldiers = backup;
		return current;
	}

	/// <summary>
	/// Clamps men to 1..3, so 0 reads the one-man entry and 5 reads the three-man entry.
	/// </summary>
	public float GetMaxStrength(int men)
	{
		if(men < 1)
		{
			men = 1;
		}
		if(men > 3)
		{
			men = 3;
		}
		return maxStrength[men-1];
	}

	public float GetMaxFirePower(int men)
	{
		if(men < 1)
		{
			men = 1;
		}
		if(men > 3)
		{
			men = 3;
		}
		// total dps
		return maxFirePower[men-1];
	}

	/// <summary>
	/// Modifies the soldier in place through ref. Cooldown, range and damage are multiplied by (1 +
	/// bonus) once for training and once for the matching upgrade. Training also scales health, and
	/// both armor upgrades add to it.
	/// </summary>
	void SetTrainingsAndUpgrades(ref SoldierPower soldier)
	{
		// default
		float ratio = 1.0f;
		// Cooldown is multiplied by 1 + this value, so only a negative value shortens the cooldown
		// and raises fire power.
		ratio += GameSettings.trainingDeltaForceValues.rateOfFire;
		soldier.cooldown *= ratio;
		ratio = 1.0f;
		ratio += GameSettings.trainingDeltaForceValues.shootingRange;
		soldier.range *= ratio;
		ratio = 1.0f;
		ratio += GameSettings.trainingDeltaForceValues.shootingHitDamage;
		soldier.damage *= ratio;
		ratio = 1.0f;
		ratio += GameSettings.trainingDeltaForceValues.hitPoints;
		soldier.health *= ratio;
		
		// upgrades
		ratio = 1.0f;
		ratio += GameSettings.upgradeMagazine;
		soldier.cooldown *= ratio;
		ratio = 1.0f;
		ratio += GameSettings.upgradeScope;
		soldier.range *= ratio;
		ratio = 1.0f;
		ratio += GameSettings.upgradeHeavyBarrel;
		soldier.damage *= ratio;
		// Armor is added after the training multiplier, so it is not scaled. For example, health
		// 100, training 0.5 and armor 10 and 20 give 180.
		float value = 0;
		value += GameSettings.upgradeLightArmor;
		soldier.health += value;
		value = 0;
		value += GameSettings.upgradeHeavyArmor;
		soldier.health += value;
	}

}
