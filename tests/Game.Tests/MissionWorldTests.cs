/*
 * Plays the standalone World scene and pokes the objects in it, checking the counters, wallet and
 * XP that each event changes. World() resets the statics and the wallet to 0 before every test, so
 * command points are asserted as exact values, not differences. The "jobs" tests act through typed
 * Play steps (clicks on triggers and targets, bazooka shots). The "rules" tests call component
 * methods or send OnTriggerEnter directly to pin single behaviours. Helpers find objects by name
 * each time, so a destroyed object reads as null.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The world around the squad's fight from the Player ("World": a mission played on its own with the squad of five and a
// medic): vehicles, civilians, the prisoner, the chicken, buildings and the board, triggers, the pond; then the rules
// they rest on.
public class MissionWorldTests
{
	// A fresh game and the World mission with its squad on the ground.
	static void World()
	{
		// Every statics reset comes before Play.Start so the scene starts from empty counters, no
		// achievements and a zero wallet.
		MenuProperties.mainMenuLoaded = false;
		MenuProperties.nextMissionIsZombie = false;
		SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[0];
		LevelStatics.ResetLevelStatics();
		AchievementAgent.ResetData();
		CommandPoints.SetCommandPoints(0);
		Play.Start("World");
		// Any pause left in static state by a previous run would freeze the mission, so the game
		// is unpaused explicitly.
		PauseGame.Unpause();
		Play.Do("wait 1");
	}

	static GameObject Named(string name)
	{
		return GameObject.Find(name);
	}

	static T Of<T>(string name) where T : Component
	{
		return Named(name).GetComponent<T>();
	}

	static GameObject[] Soldiers()
	{
		return GameObject.FindGameObjectsWithTag("Soldier");
	}

	/// <summary>
	/// Per-soldier XP in the order FindGameObjectsWithTag returns. Comparing two calls element by
	/// element assumes that order stays the same within a test.
	/// </summary>
	static float[] SoldierXp()
	{
		return Soldiers().Select(s => s.GetComponent<SoldierStatics>().GetXP()).ToArray();
	}

	static void Bazooka(string target)
	{
		// The bazooka is granted first, so no purchase is needed. 2.5 s lets the rocket land and
		// explode.
		LevelStatics.AddBazookas(1);
		Play.Do("click BazookaButton", "mclick " + target, "wait 2.5");
	}

	// Right-clicks the target (the squad shoots at it) until it is gone or dead (a few rounds at most).
	static void ShootDown(string name)
	{
		// Stops once the target is gone, such as a destroyed board, or dead. 8 rounds of 0.5 s
		// caps this at about 4 s.
		for (int i = 0; i < 8 && Named(name) != null && !Dead(name); i++)
		{
			Play.Do("rclick " + name, "wait 0.5");
		}
	}

	static bool Dead(string name)
	{
		CharacterBase c = Named(name).GetComponent<CharacterBase>();
		AnimalBase a = Named(name).GetComponent<AnimalBase>();
		// CharacterBase wins if present, then AnimalBase. An object with neither, such as a board,
		// always reads as not dead.
		return c != null ? c.isDead : a != null && a.isDead;
	}

	// ---- the jobs ----

	[Fact]
	public void TheTankBehindItsTriggerDrivesOverTheSquadItsKillZoneKillsAndTheMedevacIsCalled()
	{
		World();
		Vector3 start = Named("Tank1").transform.position;
		Play.Do("click VehicleTrigger", "wait 3");
		Assert.True(Of<Animation>("Tank1").IsPlaying("drive"));
		// After 3 s the tank has driven more than 10 units toward negative z.
		Assert.True(Named("Tank1").transform.position.z < start.z - 10f);
		Assert.True(Of<VehicleKillZone>("KillZone").isActive);

		Play.Do("wait 6");
		// After 6 more seconds it has stopped within 1 unit of its end point, and the kill zone
		// switches off with the drive.
		Assert.True(Vector3.Distance(new Vector3(30f, 0f, -30f), Named("Tank1").transform.position) < 1f);
		Assert.False(Of<VehicleKillZone>("KillZone").isActive);
		Assert.True(LevelStatics.GetSoldierKillCount() > 0);
		Assert.NotNull(Named("MedicYell(Clone)"));
		// The kill sets off the medic call: its yell spawns and a soldier is tagged
		// WoundedSoldier.
		Assert.Contains(GameObject.FindGameObjectsWithTag("WoundedSoldier"), s => s.GetComponent<CharacterSoldier>() != null);
	}

	[Fact]
	public void ABazookaDestroysTheTankForCommandPointsAndXpAndLeavesItsWreck()
	{
		World();
		Bazooka("Tank1");

		Assert.Null(Named("Tank1"));
		Assert.NotNull(Named("Tank1Wreck(Clone)"));
		// The wallet started at 0, so it equals the heavy-vehicle value exactly.
		Assert.Equal(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyHeavyVehicle), CommandPoints.GetCommandPoints());
		// Each soldier ends with exactly one heavy-vehicle XP value, which assumes the World squad
		// starts with none.
		Assert.All(SoldierXp(), xp => Assert.Equal(GameSettings.GetXPValue(SoldierStorage.XPType.HeavyVehicle), xp));
		Assert.Equal(1, LevelStatics.GetEnemyHeavyVehicleDestroyedCount());
	}

	[Fact]
	public void TheTechnicalsTurretShootsAtTheSquadInRange()
	{
		World();
		Play.Do("click AmbushTrigger", "wait 9");

		// 9 s after the ambush trigger the technical has arrived within 1 unit of its stop.
		Assert.True(Vector3.Distance(new Vector3(-30f, 0f, 15f), Named("Technical1").transform.position) < 1f);
		Assert.Contains(Soldiers(), s => !s.GetComponent<Health>().IsFullHitPoints());
	}

	[Fact]
	public void TheAmbushTriggerSendsTheEnemiesToTheirCheckpointsAndTheCivilianTriggerSendsTheCivilianAway()
	{
		World();
		Vector3 ambusher = Named("Ambusher1").transform.position;
		Play.Do("click AmbushTrigger", "wait 6");

		// Ambusher1 has to have closed at least 10 units of its distance to its checkpoint.
		Assert.True(Vector3.Distance(Named("Ambusher1").transform.position, Named("Ambusher1Point").transform.position) < Vector3.Distance(ambusher, Named("Ambusher1Point").transform.position) - 10f);
		// Ambusher2 passes either while still moving or once within 5 of its point, so timing
		// differences do not fail the test.
		Assert.True(Of<CharacterBase>("Ambusher2").isMoving || Vector3.Distance(Named("Ambusher2").transform.position, Named("Ambusher2Point").transform.position) < 5f);

		Play.Do("click CivilianTrigger", "wait 3");
		Assert.True(Of<CharacterCivilian>("Civilian2").isCivilianTriggerd);
		Assert.True(Named("Civilian2").transform.position.z > 30f);
		// The trigger's collider is gone after it fires, so the civilian trigger cannot fire
		// twice.
		Assert.Null(Named("CivilianTrigger").collider);
	}

	[Fact]
	public void KillingACivilianCostsTheCivilianPenaltyAndItsNeighbourFlees()
	{
		World();
		Vector3 before = Named("Civilian1").transform.position;
		Bazooka("Civilian2");
		Assert.True(Dead("Civilian2"));
		// hit, it yelled for help: its neighbour runs to its hiding place
		Assert.True(Of<CharacterCivilian>("Civilian1").isCivilianTriggerd);
		Play.Do("wait 2");
		Assert.True(Named("Civilian1").transform.position.x > before.x + 2f);
		Assert.Equal(1, LevelStatics.GetCivilianKillCount());
		// With the wallet at 0 before the kill, it holds exactly the civilian value afterwards.
		Assert.Equal(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Civilian), CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void AFreedPrisonerFollowsTheSquadToTheLandingZoneForTheRescueObjective()
	{
		World();
		Play.Do("wait 2");
		// Before the cage is clicked the prisoner stays put.
		Assert.False(Of<CharacterCivilianSoldier>("Prisoner1").isMoving);
		Play.Do("click PrisonerCage", "wait 3");
		Assert.NotNull(Named("Prisoner1").GetComponent<CharacterCivilianSoldier>().targetToFollow);
		// Accepts the landing zone under its clone name or any Transform whose name starts with
		// LandingZone.
		Assert.NotNull(Named("LandingZone(Clone)") ?? GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().FirstOrDefault(t => t.name.StartsWith("LandingZone"))?.gameObject);

		// Clicking LevelEnd sends the squad there, and the prisoner follows within the 10 s.
		Play.Do("click LevelEnd", "wait 10");
		Assert.True(Of<CharacterCivilian>("Prisoner1").isInEndPoint);
		Assert.True(Of<LevelEndCheck>("LevelEnd").IsLevelEndModeCompleted(LevelEndCheck.LevelEndModes.Resque));
	}

	[Fact]
	public void KillingThePrisonerFailsTheMissionAndTheDebriefCountsTheHostagePenaltyOnce()
	{
		World();
		Bazooka("Prisoner1");
		Assert.True(Dead("Prisoner1"));
		// One dead prisoner counts both as a hostage kill and as one collateral damage.
		Assert.Equal(1, LevelStatics.GetHostageKillCount());
		Assert.Equal(1, LevelStatics.GetCollateralDamageCount());
		Play.Do("wait 5");
		Assert.Equal("Debrief", Play.Scene);
		Play.Do("wait 4");
		// The penalty is formatted with GetSpaceToCPAmount, the way the debrief prints scores; "10
		// 000" in the campaign debrief is one example.
		string penalty = Functions.GetSpaceToCPAmount(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Hostage).ToString());
		// Each screen line is matched on its own. The amount must appear in exactly two Score
		// lines, no more.
		Assert.Equal(2, Play.Screen.Split('\n').Count(l => l.Contains("text Score \"" + penalty + "\"")));
	}

	[Fact]
	public void TheChickenWandersAndIsKilledByAnExplosionForTheAnimalPenalty()
	{
		World();
		Vector3 before = Named("Chicken1").transform.position;
		Play.Do("wait 9");
		// Without any input, the chicken moves from its spawn point within 9 s.
		Assert.NotEqual(before, Named("Chicken1").transform.position);

		Bazooka("Chicken1");
		Assert.True(Dead("Chicken1"));
		Assert.Equal(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Animal), CommandPoints.GetCommandPoints());
		// A dead chicken loses its tag, so tag-based searches no longer find it.
		Assert.Equal("Untagged", Named("Chicken1").tag);
	}

	[Fact]
	public void BuildingsAndTheBoardAreDestroyedForTheirPointsAndTheMapShowsTheDestroyBuildingsObjectiveMet()
	{
		World();
		ShootDown("TargetBoard1");
		Assert.Null(Named("TargetBoard1"));
		// The board pays the plain enemy amount, with the wallet starting from 0.
		Assert.Equal(GameSettings.enemyCommandPoints, CommandPoints.GetCommandPoints());

		// The wallet is read again here so the tower's points are checked as a difference.
		int wallet = CommandPoints.GetCommandPoints();
		Bazooka("WatchTower");
		Assert.Null(Named("WatchTower"));
		Assert.NotNull(Named("WatchTowerRuins(Clone)"));
		Assert.Equal(wallet + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyTower), CommandPoints.GetCommandPoints());
		Assert.Equal(1, LevelStatics.GetEnemyTowerDestroyedCount());
		// The barrack still stands, so destroying the tower alone does not meet the objective.
		Assert.False(Of<LevelEndCheck>("LevelEnd").IsLevelEndModeCompleted(LevelEndCheck.LevelEndModes.DestroyAllEnemyBuildings));

		Bazooka("Barrack");
		Assert.Null(Named("Barrack"));
		Play.Do("wait 1.5", "click MapButton");
		// The screen dump escapes line breaks, hence the literal backslash-n between objectives.
		// Only the buildings objective is marked as met.
		Assert.Contains("text Objectives \"- " + TextManager.GetText("END_KillAllEnemies") + "\\n- " + TextManager.GetText("END_DestroyAllEnemyBuildings")
			+ " (" + TextManager.GetText("NOTIFICATION_OBJECTIVE_MET") + ")\\n- " + TextManager.GetText("END_Resque") + "\"", Play.Screen);
	}

	[Fact]
	public void ThePondSlowsTheSoldiersInItAndTheyWalkAtFullSpeedAgainOutOfIt()
	{
		World();
		Play.Do("click Pond", "wait 4");
		// Only soldiers flagged as walking in water are kept; the same wet[0] is measured in and
		// out of the pond.
		GameObject[] wet = Soldiers().Where(s => s.GetComponent<CharacterBase>().isWaterWalking).ToArray();
		Assert.NotEmpty(wet);
		Vector3 a = wet[0].transform.position;
		// Distance covered in 10 frames while still in the water.
		Play.Do("click 900 200", "frames 10");
		float inWater = Vector3.Distance(a, wet[0].transform.position);

		Play.Do("wait 4");
		Assert.All(Soldiers(), s => Assert.False(s.GetComponent<CharacterBase>().isWaterWalking));
		Vector3 b = wet[0].transform.position;
		Play.Do("click 100 200", "frames 10");
		// Out of the water, the same 10 frames must cover more than 1.5 times as much. For
		// example, 2 units in the water requires more than 3 outside it.
		Assert.True(Vector3.Distance(b, wet[0].transform.position) > inWater * 1.5f);
	}

	// ---- the rules ----

	[Fact]
	public void AKillZoneHurtsOnlyWhileItsVehicleDrivesAndNotThingsWithoutHealth()
	{
		World();
		GameObject soldier = Soldiers()[0];
		float hitPoints = soldier.GetComponent<Health>().hitPoints;
		VehicleKillZone zone = Of<VehicleKillZone>("KillZone");
		// OnTriggerEnter is sent by hand, so no physics contact is needed. The zone is inactive at
		// this point, so the hit points stay unchanged.
		zone.gameObject.SendMessage("OnTriggerEnter", soldier.collider);
		Assert.Equal(hitPoints, soldier.GetComponent<Health>().hitPoints);
		// The pond has no Health component; the test only requires that this call does not break
		// anything.
		zone.gameObject.SendMessage("OnTriggerEnter", Named("Pond").collider);

		zone.isActive = true;
		zone.gameObject.SendMessage("OnTriggerEnter", soldier.collider);
		Assert.True(soldier.GetComponent<CharacterBase>().isDead);
	}

	[Fact]
	public void OnlyALevelDependentBuildingHandsXpToTheSquadAndEveryBuildingOnlyOnce()
	{
		World();
		float[] before = SoldierXp();
		// One 20-damage bazooka hit destroys the tower but gives no XP.
		Of<BuildingState>("WatchTower").HitBuilding(20f, null, CountAreaDamage.DamageType.Bazooka);
		Assert.Equal(before, SoldierXp());

		BuildingState barrack = Of<BuildingState>("Barrack");
		barrack.HitBuilding(20f, null, CountAreaDamage.DamageType.Bazooka);
		// The second hit on the destroyed barrack must add nothing.
		barrack.HitBuilding(20f, null, CountAreaDamage.DamageType.Bazooka);
		float xp = GameSettings.GetXPValue(SoldierStorage.XPType.LevelDependent);
		// Every soldier gains the level-dependent XP exactly once.
		Assert.Equal(before.Select(x => x + xp), SoldierXp());
		// Expects both payouts, tower plus barrack, each paid once.
		Assert.Equal(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyTower) + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyBarrack), CommandPoints.GetCommandPoints());
		Assert.Equal(1, LevelStatics.GetEnemyBarrackDestroyedCount());
	}

	[Fact]
	public void ASpecialVehicleGivesItsCommandPointsButNoXpAndIsDestroyedOnce()
	{
		World();
		Tank tank = Of<Tank>("Tank1");
		// Switching the XP type before the hit is enough to stop the XP award while the command
		// points are still paid.
		tank.xpType = SoldierStorage.XPType.SpecialVehicleDestroy;
		float[] before = SoldierXp();
		Assert.True(tank.HitVehicle(20f, null, CountAreaDamage.DamageType.Bazooka));
		// HitVehicle returns true only on the hit that destroys the vehicle and false afterwards.
		Assert.False(tank.HitVehicle(20f, null, CountAreaDamage.DamageType.Bazooka));
		Assert.Equal(before, SoldierXp());
		Assert.Equal(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyHeavyVehicle), CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void AVehicleTriggerStartsItsVehicleOnceAndOnlyForASoldier()
	{
		World();
		GameObject trigger = Named("VehicleTrigger");
		// A civilian entering the trigger does not start the tank.
		trigger.SendMessage("OnTriggerEnter", Named("Civilian1").collider);
		Assert.False(Of<Animation>("Tank1").isPlaying);

		trigger.SendMessage("OnTriggerEnter", Soldiers()[0].collider);
		Play.Do("wait 8");
		// After 8 s the drive started by the soldier has finished.
		Assert.False(Of<Animation>("Tank1").isPlaying);
		trigger.SendMessage("OnTriggerEnter", Soldiers()[1].collider);
		Play.Do("frames 2");
		// A second soldier entering does not restart the tank, and it stays at its end point.
		Assert.False(Of<Animation>("Tank1").isPlaying);
		Assert.True(Vector3.Distance(new Vector3(30f, 0f, -30f), Named("Tank1").transform.position) < 1f);
	}

	// The rocket meets the civilian and the ground in the same frame: it explodes once, its damage dealt once.
	[Fact]
	public void ARocketMeetingTwoThingsAtOnceExplodesOnce()
	{
		World();
		// With 15 hit points the civilian survives one blast and keeps more than 4. A second blast
		// in the same frame would leave fewer.
		Of<Health>("Civilian2").hitPoints = 15f;
		Bazooka("Civilian2");
		Assert.False(Dead("Civilian2"));
		Assert.True(Of<Health>("Civilian2").hitPoints > 4f);
	}
}
