using System.Linq;
using UnityEngine;
using Xunit;

// Zombie mode from the Player: the waves of zombies of each kind, their points and cash, the survivors, respawns and air
// drops between waves, the pause menu and the zombie debrief when the squad is lost.
public class ZombieTests : System.IDisposable
{
	// Zombie mode stays on in the statics after a zombie level (as the game leaves it until the main menu): off for the next test.
	public void Dispose()
	{
		// xUnit disposes each test's instance after the test, so these statics never leak into the
		// next one.
		MenuProperties.nextMissionIsZombie = false;
		PauseGame.Unpause();
	}

	// The game as a new profile leaves it: no campaign squad (the zombie level brings two soldiers), no score yet.
	static void Fresh()
	{
		LevelStatics.ResetLevelStatics();
		LevelStatics.SetLevelStars(1);
		LevelStatics.gameMode = GameSettings.GameMode.Mission;
		// An empty squad makes the zombie level use the two soldiers it brings.
		SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[0];
		MenuProperties.nextMissionIsZombie = false;
		ZombieScore.ResetScore();
		ZombieScore.SetHighScore(0);
		PauseGame.Unpause();
		AchievementAgent.ResetData();
	}

	// The zombie level loaded from the Player, its squad in place.
	static string Level()
	{
		Fresh();
		string data = Play.Start("splash");
		Play.Do("load Zombie", "wait 0.5");
		return data;
	}

	static ZombieEndCheck EndCheck()
	{
		return GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<ZombieEndCheck>();
	}

	static GameObject[] Soldiers()
	{
		return GameObject.FindGameObjectsWithTag("Soldier");
	}

	static GameObject Live(string name)
	{
		// Dead characters are skipped. Objects with no CharacterBase, such as cash, count while
		// they are active.
		return EngineHost.AllGameObjects().FirstOrDefault(g => g != null && g.name == name && g.activeInHierarchy
			&& (g.GetComponent<CharacterBase>() == null || !g.GetComponent<CharacterBase>().isDead));
	}

	// Waits (a quarter second at a time, at most the given seconds) until the condition holds.
	static bool WaitFor(System.Func<bool> done, float seconds)
	{
		// With 6 seconds this waits at most 24 quarter seconds. The final call reports the state
		// after the last wait.
		for (float t = 0f; t < seconds && !done(); t += 0.25f)
		{
			Play.Do("wait 0.25");
		}
		return done();
	}

	// Right-clicks the zombie until it is dead (the squad shoots at it).
	static void ShootDown(string name)
	{
		// The loop stops after 12 shots, once the zombie is gone, or once it has no CharacterBase.
		for (int i = 0; i < 12 && Live(name) != null && Live(name).GetComponent<CharacterBase>() != null; i++)
		{
			Play.Do("rclick " + name, "wait 0.3");
		}
	}

	// The squad is lost: each soldier takes a deadly hit.
	static void LoseSquad()
	{
		foreach (GameObject s in Soldiers())
		{
			s.GetComponent<CharacterSoldier>().HitCharacter(1000f, null, false, Vector3.zero, 0f, 0f, false, CountAreaDamage.DamageType.Zombie);
		}
	}

	// Spawns a zombie of a kind next to the squad (as its wave's spawn point does).
	static GameObject SpawnNearSquad(string kind, float distance)
	{
		// This takes the first spawn point whose enemy prefab has that name, and throws when none
		// does.
		EnemySpawnPoint point = Object.FindObjectsOfType(typeof(EnemySpawnPoint)).Cast<EnemySpawnPoint>().First(s => s.enemy.name == kind);
		Vector3 squad = Soldiers()[0].transform.position;
		// Turned 180 degrees, the zombie faces down z, towards the squad it was placed in front
		// of.
		Transform zombie = (Transform)Object.Instantiate(point.enemy, squad + new Vector3(0f, 0f, distance), Quaternion.Euler(0f, 180f, 0f));
		return zombie.gameObject;
	}

	// ---- the jobs ----

	[Fact]
	public void ZombieModeStartsFromTheMainMenuThroughItsLoadingScreenAndWaveOneBegins()
	{
		Fresh();
		Play.Start("MenuMain");
		// The popup is dismissed first so that the Zombie button takes the click.
		Play.Do("click PopupNo", "click Zombie", "wait 1");

		Assert.Equal("LevelLoadingScene", Play.Scene);
		Assert.Equal("zombie_loading", GameObject.Find("Background").renderer.material.mainTexture.name);
		Assert.Contains("text TipText \"" + TextManager.GetText("ZOMBIETIP") + "\"", Play.Screen);

		Play.Do("wait 3");
		Assert.Equal("Zombie", Play.Scene);
		Assert.Equal(2, Soldiers().Length);
		Assert.True(WaitFor(() => EndCheck().GetZombieWaveNumber() == 1, 6f));
		Play.Do("wait 0.5");
		Assert.Contains("\"" + TextManager.GetText("ZOMBIE_WAVE") + ": 1\"", Play.Screen);
		Assert.NotNull(Live("ZombieNormal(Clone)"));
		Assert.NotNull(Live("ZombieChicken(Clone)"));
	}

	[Fact]
	public void SoldiersKillTheZombiesOfAWaveTheirCashCountsZombiePointsAndTheNextWaveFollows()
	{
		Level();
		Assert.True(WaitFor(() => Live("ZombieNormal(Clone)") != null, 6f));

		ShootDown("ZombieNormal(Clone)");
		ShootDown("ZombieChicken(Clone)");
		int normal = GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Normal);
		// The zombie's cash only appears after its death, and scoring waits for the pickup.
		Assert.True(WaitFor(() => GameObject.Find("ZombieNormalCash(Clone)") != null, 3f));
		WalkTo("ZombieNormalCash(Clone)");	// the squad picks up the cash the zombie left
		Assert.True(WaitFor(() => ZombieScore.GetScore() >= normal, 3f), "score " + ZombieScore.GetScore());
		Assert.Contains("NotificationYellowNum(Clone) \"" + normal + "\"", Play.Screen);
		// In zombie mode the zombie bar is shown in place of the normal bar.
		Assert.True(GameObject.Find("ZombieBar").renderer.enabled);
		Assert.False(GameObject.Find("NormalBar").renderer.enabled);

		Assert.True(WaitFor(() => EndCheck().GetZombieWaveNumber() == 2, 8f));
		Play.Do("wait 0.5");
		Assert.NotNull(Live("ZombieVomit(Clone)"));
		Assert.NotNull(Live("ZombieExplosive(Clone)"));
	}

	// Clicks the ground at the object's place: the squad walks there.
	static void WalkTo(string name)
	{
		Vector3 p = Program.ScreenPoint(GameObject.Find(name));
		Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0:0} {1:0}", p.x, p.y));
	}

	static GameObject At(string point)
	{
		Vector3 place = GameObject.Find(point).transform.position;
		// A soldier counts as at the point when he is alive and within 4 units of it.
		return EngineHost.AllGameObjects().FirstOrDefault(g => g != null && g.GetComponent<CharacterSoldier>() != null
			&& Vector3.Distance(g.transform.position, place) < 4f && !g.GetComponent<CharacterBase>().isDead);
	}

	[Fact]
	public void BetweenWavesASurvivorIsFreedADeadSoldierRespawnsAirDropsArriveAndAfterTheFirstTheGateOpens()
	{
		Level();
		int[] counts = AchievementAgent.GetZombieData();
		counts[2] = 9;	// nine soldiers brought back before: the tenth earns Lazarus
		AchievementAgent.SetZombieData(counts);
		Assert.True(WaitFor(() => Live("ZombieNormal(Clone)") != null, 6f));
		GameObject lost = GameObject.Find("Soldier2");
		LoseSquadMember(lost);
		ShootDown("ZombieNormal(Clone)");
		ShootDown("ZombieChicken(Clone)");
		// The medkit air drop shows that the wave has ended.
		Assert.True(WaitFor(() => GameObject.Find("MedkitBig(Clone)") != null, 4f));
		string gateCrasher = AchievementAgent.GetZombieAchievementRelatedDecriptionString((int)AchievementAgent.ZombieAchievementType.GATE_CRASHER);
		Assert.Contains("text AchievementText \"" + gateCrasher + "\"", Play.Screen);	// the gate opened after the first wave
		Play.Do("wait 0.5");

		// the survivor at the first survivor point is free, the dead soldier is back at the respawn point, both untagged
		Assert.True(WaitFor(() => Play.Screen.Contains("\"" + TextManager.GetText("ZOMBIE_UNIT_AVAILABLE") + "\""), 3f), Play.Screen);
		GameObject survivor = At("SurvivorPoint1");
		GameObject respawned = At("RespawnPoint");
		// They stay untagged until they join, so Soldiers does not count them yet.
		Assert.Equal("Untagged", survivor.tag);
		Assert.Equal("Untagged", respawned.tag);

		// the squad walks to them: each cheers and joins
		WalkTo("SurvivorPoint1");
		Assert.True(WaitFor(() => survivor.tag == "Soldier", 8f));
		WalkTo("RespawnPoint");
		Assert.True(WaitFor(() => respawned.tag == "Soldier", 8f));
		// A respawned soldier comes back with 5 hit points.
		Assert.Equal(5f, respawned.GetComponent<Health>().hitPoints);
		// The two soldiers minus the lost one, plus the survivor and the respawned soldier, make
		// 3.
		Assert.Equal(3, Soldiers().Length);
		string lazarus = AchievementAgent.GetZombieAchievementRelatedDecriptionString((int)AchievementAgent.ZombieAchievementType.LAZARUS);
		Assert.Contains("text AchievementText \"" + lazarus + "\"", Play.Screen);

		// the air drops came down on their points
		Assert.All(EngineHost.AllGameObjects().Where(g => g != null && g.name == "MedkitBig(Clone)"), m => Assert.True(m.transform.position.y < 0.5f));
	}

	static void LoseSquadMember(GameObject soldier)
	{
		soldier.GetComponent<CharacterSoldier>().HitCharacter(1000f, null, false, Vector3.zero, 0f, 0f, false, CountAreaDamage.DamageType.Zombie);
	}

	[Fact]
	public void PauseShowsScoreWaveAndHighScoreAndAbortReturnsToTheMainMenu()
	{
		Level();
		ZombieScore.SetHighScore(12000);
		ZombieScore.AddScore(700);
		Assert.True(WaitFor(() => EndCheck().GetZombieWaveNumber() == 1, 6f));
		Play.Do("click ZombiePauseButton");

		Assert.True(PauseGame.IsPaused());
		string screen = Play.Screen;
		Assert.Contains("text PauseScore \"700\"", screen);
		Assert.Contains("text PauseHighScore \"12000\"", screen);
		Assert.Contains("text PauseWave \"" + TextManager.GetText("ZOMBIE_WAVE") + ": 1\"", screen);
		Assert.DoesNotContain("button ZombiePauseButton", screen);

		Play.Do("click PauseAbort", "click AbortYes", "wait 0.5");
		Assert.Equal("MenuMain", Play.Scene);
		Assert.False(PauseGame.IsPaused());
	}

	[Fact]
	public void WhenTheSquadIsLostTheZombieDebriefShowsScoreAndWaveAndReplayStartsAgain()
	{
		Level();
		Assert.True(WaitFor(() => EndCheck().GetZombieWaveNumber() == 1, 6f));
		ZombieScore.AddScore(1500);
		LoseSquad();
		Assert.True(WaitFor(() => Play.Screen.Contains("\"" + TextManager.GetText("NOTIFICATION_MISSION_FAILED") + "\""), 8f), Play.Screen);
		Play.Do("wait 2");

		string screen = Play.Screen;
		// The thousands are grouped with a space.
		Assert.Contains("text Score \"1 500\"", screen);
		Assert.Contains("text Wave \"1\"", screen);
		// 1500 beats the high score of 0, so the debrief reports a new high score.
		Assert.Contains("text NewHighScoreText", screen);
		Assert.Equal(1500, ZombieScore.GetHighScore());
		Assert.NotNull(GameObject.FindGameObjectWithTag("LevelEndMusic"));

		Play.Do("click ButtonReplay", "wait 1");
		Assert.Equal("Zombie", Play.Scene);
		Assert.Equal(0, ZombieScore.GetScore());
		// Replay starts over at wave 0 with no score.
		Assert.Equal(0, EndCheck().GetZombieWaveNumber());
		Assert.Equal(2, Soldiers().Length);
		Assert.Null(GameObject.FindGameObjectWithTag("LevelEndMusic"));
	}

	[Fact]
	public void FromTheZombieDebriefTheMainMenuReturnsAndTheHighScoreIsThereAfterARestart()
	{
		string data = Level();
		Play.Do("wait 1");
		ZombieScore.AddScore(800);
		LoseSquad();
		Assert.True(WaitFor(() => Play.Screen.Contains("button ButtonMainMenu \"MAIN MENU\" NORMAL at"), 10f));
		Play.Do("click ButtonMainMenu", "wait 1");
		Assert.Equal("MenuMain", Play.Scene);

		// Zeroing the high score in memory shows that the 800 read after the restart comes from
		// the saves in the same data folder.
		ZombieScore.SetHighScore(0);
		MenusTests.Fresh();
		Play.Start("MenuMain", data);
		Assert.Equal(800, ZombieScore.GetHighScore());
	}

	// ---- the rules they rest on ----

	static float SquadHitPoints()
	{
		return Soldiers().Sum(s => s.GetComponent<Health>().hitPoints);
	}

	[Fact]
	public void EachZombieKindAttacksInItsOwnWay()
	{
		Level();
		float full = SquadHitPoints();

		// the vomit hurts the soldiers in its area again and again while it lasts
		GameObject vomiter = SpawnNearSquad("ZombieVomit", 4f);
		Assert.True(WaitFor(() => vomiter.GetComponentInChildren<CountVomitDamage>() != null, 3f));
		// The vomit must take at least 2 hit points from the squad within 4 seconds.
		Assert.True(WaitFor(() => full - SquadHitPoints() >= 2f, 4f), "vomit damage " + (full - SquadHitPoints()));
		vomiter.GetComponent<CharacterEnemyCharge>().HitCharacter(1000f, null, false, Vector3.zero, 0f, 0f, true, CountAreaDamage.DamageType.Bullet);
		Play.Do("wait 0.5");
		float afterVomit = SquadHitPoints();
		Play.Do("wait 1");
		// Once the vomiter is dead, the squad takes no more damage.
		Assert.Equal(afterVomit, SquadHitPoints());

		// the explosive one blows up next to the squad, and is gone
		GameObject bomber = SpawnNearSquad("ZombieExplosive", 3f);
		// Unity's == reports a destroyed object as null, so this waits for the explosion to remove
		// it.
		Assert.True(WaitFor(() => bomber == null, 3f));
		Assert.True(afterVomit - SquadHitPoints() > 0f);
	}

	// The bomber chicken blows up by the squad; its blast (particles with no destroy script of their own) is cleared once
	// the particles end.
	[Fact]
	public void TheBlastOfABomberChickenIsClearedWhenItsParticlesEnd()
	{
		Level();
		GameObject chicken = SpawnNearSquad("ZombieChicken", 3f);
		Assert.True(WaitFor(() => chicken == null, 3f));
		GameObject blast = GameObject.Find("ZombieChickenBlast(Clone)");
		Assert.NotNull(blast);

		// 12 seconds leaves the particles time to end and the blast to be removed.
		Play.Do("wait 12");
		Assert.True(blast == null);
	}

	[Fact]
	public void AZombieThatHearsAShotComesAtTheSquad()
	{
		Level();
		GameObject giant = SpawnNearSquad("ZombieGiant", 25f);
		// The shot lands 60 pixels beside the giant, so it only hears the shot and is not hit.
		Vector3 p = Program.ScreenPoint(giant) + new Vector3(60f, 0f, 0f);
		Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "rclick {0:0} {1:0}", p.x, p.y), "wait 4");
		Assert.True(Vector3.Distance(giant.transform.position, Soldiers()[0].transform.position) < 15f);
	}

	[Fact]
	public void AGiantHitsHarderThanANormalZombie()
	{
		Level();
		float full = SquadHitPoints();
		SpawnNearSquad("ZombieNormal", 3f);
		Assert.True(WaitFor(() => SquadHitPoints() < full, 3f));
		float normal = full - SquadHitPoints();
		// The flag stops the first level before the reload. The full value from the first load is
		// reused, so both loads must start the squad with the same hit points.
		LevelStatics.isLevelGameOn = false;
		Level();
		SpawnNearSquad("ZombieGiant", 3f);
		Assert.True(WaitFor(() => SquadHitPoints() < full, 3f));
		Assert.True(full - SquadHitPoints() > normal, (full - SquadHitPoints()) + " <= " + normal);
	}

	[Fact]
	public void AWaveLastsWhileAZombieChickenLivesAndAfterTheLastWaveTheLastRepeats()
	{
		Level();
		Assert.True(WaitFor(() => Live("ZombieNormal(Clone)") != null, 7f));
		Live("ZombieNormal(Clone)").GetComponent<CharacterBase>().HitCharacter(1000f, null, false, Vector3.zero, 0f, 0f, true, CountAreaDamage.DamageType.Bullet);
		GameObject chicken = Live("ZombieChicken(Clone)");
		// While the chicken stays alive, the wave cannot end: it remains wave 1 with no air drop.
		chicken.GetComponent<ZombieChicken>().isActive = false;
		Play.Do("wait 2");
		Assert.Equal(1, EndCheck().GetZombieWaveNumber());
		Assert.Null(GameObject.Find("MedkitBig(Clone)"));

		// 100 damage kills the chicken, and that ends the wave.
		chicken.GetComponent<ZombieChicken>().HitAnimal(100f, null, false, CountAreaDamage.DamageType.Bullet);
		Assert.True(WaitFor(() => GameObject.Find("MedkitBig(Clone)") != null, 2f));

		// the waves past the third spawn the third again
		Transform[] waves = EndCheck().waves;
		// With only the old third wave left in the list, wave 2 is past the end, and the last wave
		// spawns again.
		EndCheck().waves = new[] { waves[2] };
		Assert.True(WaitFor(() => EndCheck().GetZombieWaveNumber() == 2, 7f));
		Play.Do("wait 0.5");
		Assert.NotNull(Live("ZombieGiant(Clone)"));
	}

	static GameObject[] Medkits()
	{
		return EngineHost.AllGameObjects().Where(g => g != null && g.name == "MedkitBig(Clone)").ToArray();
	}

	[Fact]
	public void AnAirDropPointTakesNoNewDropUntilItsMedipackIsPickedUp()
	{
		Level();
		Assert.True(WaitFor(() => Live("ZombieNormal(Clone)") != null, 6f));
		ShootDown("ZombieNormal(Clone)");
		ShootDown("ZombieChicken(Clone)");
		// There are two air drop points, and each gets a medkit.
		Assert.True(WaitFor(() => Medkits().Length == 2, 4f));

		// the squad picks up the western one; at the next break only its point gets a new one
		Play.Do("wait 5");
		// The western medkit is the one with the smallest x.
		Vector3 p = Program.ScreenPoint(Medkits().OrderBy(m => m.transform.position.x).First());
		Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0:0} {1:0}", p.x, p.y));
		Assert.True(WaitFor(() => Medkits().Length == 1, 8f));
		Assert.True(WaitFor(() => Live("ZombieVomit(Clone)") != null, 8f));
		ShootDown("ZombieVomit(Clone)");
		ShootDown("ZombieExplosive(Clone)");
		// Only the emptied western point gets a new drop; the eastern one still holds exactly one.
		Assert.True(WaitFor(() => Medkits().Any(m => m.transform.position.x < 0f), 6f));
		Assert.Single(Medkits(), m => m.transform.position.x > 0f);
	}

	[Fact]
	public void ThePauseMenuResumesAndItsReplayStartsTheLevelAgain()
	{
		Level();
		ZombieScore.AddScore(300);
		Play.Do("click ZombiePauseButton", "click PauseResume");
		Assert.False(PauseGame.IsPaused());
		Assert.Contains("button ZombiePauseButton", Play.Screen);

		// Answering no to the replay leaves the game paused.
		Play.Do("click ZombiePauseButton", "click PauseReplay", "click ReplayNo");
		Assert.True(PauseGame.IsPaused());
		Play.Do("click PauseReplay", "click ReplayYes", "wait 1");
		Assert.False(PauseGame.IsPaused());
		Assert.Equal("Zombie", Play.Scene);
		Assert.Equal(0, ZombieScore.GetScore());
		// The pause menu is gone from the reloaded level.
		Assert.Null(GameObject.FindGameObjectWithTag("ZombiePauseMenu"));
	}
}
