using System.Linq;
using UnityEngine;
using Xunit;

// A campaign mission from the Player: the squad spawns, moves, fights, the objectives end it and the debrief scores it.
public class MissionTests
{
	// The campaign state a briefing leaves: mission n next, a squad of SoldiersGlobalData's size for it, nothing bought.
	static void Campaign(int n, float xp = 0f)
	{
		LevelStatics.ResetLevelStatics();
		LevelStatics.SetLevelStars(1);
		LevelStatics.gameMode = GameSettings.GameMode.Mission;
		PlayerPurchasedStuff.Start();
		PlayerPurchasedStuff.clearSpendables();
		SoldierStorage.ResetSpecialists();
		MenuProperties.isSingleMission = false;
		MenuProperties.nextLevel = n;
		MenuProperties.levelStars = new int[SoldiersGlobalData.MAX_LEVEL_COUNT];
		SoldiersGlobalData.Start();
		SoldierStorage.SoldierData[] squad = new SoldierStorage.SoldierData[SoldiersGlobalData.soldierCountInLevel[n - 1]];
		for (int i = 0; i < squad.Length; i++)
		{
			squad[i].id = i + 1;
			squad[i].name = "Trooper" + (i + 1);
			squad[i].xp = xp;
			SoldierStorage.SetDataValuesRelatedToRank(ref squad[i]);
		}
		SoldierStorage.activeSoldiers = squad;
		LevelStatics.SetSoldierRanksInLevelStart();
	}

	static GameObject[] Soldiers()
	{
		return GameObject.FindGameObjectsWithTag("Soldier");
	}

	static CharacterBase Character(string name)
	{
		return GameObject.Find(name).GetComponent<CharacterBase>();
	}

	// Clicks the enemy until it is dead (a few shots at most).
	static void ShootDown(string name)
	{
		for (int i = 0; i < 10 && !Character(name).isDead; i++)
		{
			Play.Do("click " + name, "wait 0.4");
		}
	}

	[Fact]
	public void TheSquadWithTheBoughtSpecialistSpawnsAtTheSpawnPointsAndTheHudShowsItsWeapons()
	{
		Play.Start("splash");
		Campaign(1);
		PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.grenadier, 1);
		Play.Do("load Level1", "wait 8");

		GameObject[] soldiers = Soldiers();
		Assert.Equal(SoldiersGlobalData.soldierCountInLevel[0] + 1, soldiers.Length);
		Assert.Single(soldiers, s => s.name.Contains("Grenadier"));
		Assert.Equal(new[] { "Trooper1", "Trooper2", "Trooper3" }, soldiers.Select(s => s.GetComponent<SoldierStatics>()).Where(s => s != null && s.GetName() != "").Select(s => s.GetName()).OrderBy(n => n));
		Assert.All(soldiers, s => Assert.True(s.transform.position.z <= -40f));
		Assert.Contains("button GrenadeButton \"3\"", Play.Screen);
		Assert.Equal(3, LevelStatics.GetGrendeCount());
	}

	[Fact]
	public void ClickingTheGroundMovesTheSquadThere()
	{
		Play.Start("splash");
		Campaign(1);
		Play.Do("load Level1", "wait 8");
		float before = Soldiers().Max(s => s.transform.position.x);

		Play.Do("click 900 300", "wait 3");

		Assert.All(Soldiers(), s => Assert.True(s.transform.position.x > before + 5f));
	}

	[Fact]
	public void ShootingAnEnemyKillsItForCommandPointsAndXpWithAFloatingNotificationAndEnemiesShootBack()
	{
		Play.Start("splash");
		Campaign(1);
		Play.Do("load Level1", "wait 8");
		int wallet = CommandPoints.GetCommandPoints();

		ShootDown("Enemy1");
		Play.Do("wait 0.2");

		Assert.True(Character("Enemy1").isDead);
		int cp = GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Enemy);
		Assert.Equal(wallet + cp, CommandPoints.GetCommandPoints());
		Assert.Equal(1, LevelStatics.GetEnemyInfantryKillCount());
		Assert.Contains("text NotificationYellowNum(Clone) \"" + cp + "\"", Play.Screen);
		Assert.All(SoldierStorage.activeSoldiers, s => Assert.Equal(GameSettings.GetXPValue(SoldierStorage.XPType.Enemy), s.xp));

		// the other enemy (charging) spots the squad and wounds it
		Play.Do("wait 6");
		Assert.Contains(Soldiers(), s => !s.GetComponent<Health>().IsFullHitPoints());
	}

	[Fact]
	public void KillingAllEnemiesWinsTheMissionAndGoesToTheDebrief()
	{
		Play.Start("splash");
		Campaign(1);
		Play.Do("load Level1", "wait 8");

		ShootDown("Enemy1");
		ShootDown("Enemy2");
		bool shown = false;
		for (int i = 0; i < 80 && !shown && Play.Scene == "Level1"; i++)
		{
			Play.Do("wait 0.25");
			shown = GameObject.Find("NotificationBigWhite(Clone)") != null
				&& GameObject.Find("LevelEnd").GetComponent<LevelEndCheck>().IsLevelEndModeCompleted(LevelEndCheck.LevelEndModes.KillAllEnemies);
		}

		Assert.True(shown, Play.Scene + Play.Screen);
		Play.Do("wait 8");
		Assert.Equal("Debrief", Play.Scene);
		Assert.True(LevelStatics.isMissionPlayedSuccessfully);
	}

	[Fact]
	public void DebriefShowsTheResultsPromotesSavesAndLeadsToTheNextBriefing()
	{
		string data = Play.Start("splash");
		Campaign(1, SoldierStorage.privateXP - 100f);
		Play.Do("load Level1", "wait 8");
		ShootDown("Enemy1");
		ShootDown("Enemy2");
		Play.Do("wait 14");

		Assert.Equal("Debrief", Play.Scene);
		string screen = Play.Screen;
		Assert.Contains("textmesh Star0", screen);
		Assert.Contains("text Score \"" + Functions.GetSpaceToCPAmount(LevelStatics.GetAllSummedCP().ToString()) + "\"", screen);
		Assert.Equal(2, MenuProperties.nextLevel);
		Assert.Equal(SoldierStorage.SoldierRanks.Private, SoldierStorage.GetRank(SoldierStorage.GetLivingSoldierList()[0].xp));

		Play.Do("click ContinueButton", "wait 1");
		Assert.Equal("Briefing", Play.Scene);
	}
}
