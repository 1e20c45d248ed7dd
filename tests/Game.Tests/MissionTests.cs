/*
 * Drives campaign missions through the Play harness and asserts on game statics, found objects and
 * the text dump in Play.Screen. Each test starts at the splash scene, sets up campaign state,
 * loads a level, then issues typed steps ("click", "rclick", "wait", "key") and checks the statics
 * those steps change. Campaign stands in for the briefing: it resets the statics, builds the squad
 * and must run before the level loads, since the level reads activeSoldiers when it spawns.
 * ShootDown and WaitForEnd are polling loops that bound how long a step may take. The last test
 * saves through a real profile and restarts on the same data.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A campaign mission from the Player: the squad spawns, moves, fights, the objectives end it and the debrief scores it.
public class MissionTests
{
	// The campaign state a briefing leaves: mission n next, a squad of SoldiersGlobalData's size for it, nothing bought.
	internal static void Campaign(int n, float xp = 0f)
	{
		// The resets come first so stars, kill counts and spendables left by an earlier test do
		// not leak into this one's exact-equality asserts.
		LevelStatics.ResetLevelStatics();
		LevelStatics.SetLevelStars(1);
		LevelStatics.gameMode = GameSettings.GameMode.Mission;
		MenuProperties.mainMenuLoaded = true;
		UseCommandPoints.Start();
		PlayerPurchasedStuff.Start();
		PlayerPurchasedStuff.clearSpendables();
		SoldierStorage.ResetSpecialists();
		MenuProperties.isSingleMission = false;
		MenuProperties.nextLevel = n;
		// One star slot per level, all zero, so no earlier result shows in a debrief.
		MenuProperties.levelStars = new int[SoldiersGlobalData.MAX_LEVEL_COUNT];
		SoldiersGlobalData.Start();
		// Levels are numbered from 1 and the table from 0. Campaign(30) reads
		// soldierCountInLevel[29], which the Level30 test checks is 4.
		SoldierStorage.SoldierData[] squad = new SoldierStorage.SoldierData[SoldiersGlobalData.soldierCountInLevel[n - 1]];
		for (int i = 0; i < squad.Length; i++)
		{
			squad[i].id = i + 1;
			squad[i].name = "Trooper" + (i + 1);
			squad[i].xp = xp;
			// Rank-related values follow from the xp set just above, so xp must be assigned before
			// this call.
			SoldierStorage.SetDataValuesRelatedToRank(ref squad[i]);
		}
		SoldierStorage.activeSoldiers = squad;
		// Runs after activeSoldiers is set, because it reads the squad that has just been
		// assigned.
		LevelStatics.SetSoldierRanksInLevelStart();
	}

	/// <summary>
	/// Finds every object tagged Soldier, specialists included, in no guaranteed order. Callers
	/// sort or use Max, All and Contains so the order does not matter.
	/// </summary>
	static GameObject[] Soldiers()
	{
		return GameObject.FindGameObjectsWithTag("Soldier");
	}

	static CharacterBase Character(string name)
	{
		return GameObject.Find(name).GetComponent<CharacterBase>();
	}

	// Right-clicks the enemy until it is dead (a few shots at most).
	static void ShootDown(string name)
	{
		// Each round re-finds the enemy by name and stops as soon as it is dead. At most 10 rounds
		// of 0.4 s gives about 4 s of play.
		for (int i = 0; i < 10 && !Character(name).isDead; i++)
		{
			Play.Do("rclick " + name, "wait 0.4");
		}
	}

	[Fact]
	public void TheSquadWithTheBoughtSpecialistSpawnsAtTheSpawnPointsAndTheHudShowsItsWeapons()
	{
		Play.Start("splash");
		Campaign(1);
		PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.grenadier, 1);
		// The grenadier must be bought before the load, because spawning happens while the level
		// loads.
		Play.Do("load Level1", "wait 8");

		GameObject[] soldiers = Soldiers();
		// The bought specialist is one soldier more than the level's base squad.
		Assert.Equal(SoldiersGlobalData.soldierCountInLevel[0] + 1, soldiers.Length);
		Assert.Single(soldiers, s => s.name.Contains("Grenadier"));
		// Only soldiers with a non-empty SoldierStatics name are kept, and the names are sorted so
		// the spawn order does not matter. The result must be exactly the three troopers
		// Campaign(1) created.
		Assert.Equal(new[] { "Trooper1", "Trooper2", "Trooper3" }, soldiers.Select(s => s.GetComponent<SoldierStatics>()).Where(s => s != null && s.GetName() != "").Select(s => s.GetName()).OrderBy(n => n));
		// All spawn points lie at z of -40 or below, so a soldier placed anywhere else fails this
		// check.
		Assert.All(soldiers, s => Assert.True(s.transform.position.z <= -40f));
		Assert.Contains("button GrenadeButton \"3\"", Play.Screen);
		// Campaign cleared the spendables, so the HUD label and LevelStatics agree on three
		// grenades, all of them brought by the grenadier.
		Assert.Equal(3, LevelStatics.GetGrendeCount());
	}

	[Fact]
	public void ClickingTheGroundMovesTheSquadThereWithoutAShot()
	{
		Play.Start("splash");
		Campaign(1);
		Play.Do("load Level1", "wait 8");
		// The front-most soldier's x is taken as the baseline. Checking that every soldier passes
		// it by 5 proves the whole squad moved, not only the leaders.
		float before = Soldiers().Max(s => s.transform.position.x);

		Play.Do("click 900 300");
		// Checked right after the click, before any wait: a click on the ground must not fire a
		// shot.
		Assert.Null(GameObject.Find("SoldierBullet(Clone)"));
		Play.Do("wait 3");

		Assert.All(Soldiers(), s => Assert.True(s.transform.position.x > before + 5f));
	}

	[Fact]
	public void ShootingAnEnemyKillsItForCommandPointsAndXpWithAFloatingNotificationAndEnemiesShootBack()
	{
		Play.Start("splash");
		Campaign(1);
		Play.Do("load Level1", "wait 8");
		// The wallet is read after the load so that any points the level grants at start are
		// excluded from the difference.
		int wallet = CommandPoints.GetCommandPoints();

		ShootDown("Enemy1");
		Play.Do("wait 0.2");

		Assert.True(Character("Enemy1").isDead);
		int cp = GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Enemy);
		Assert.Equal(wallet + cp, CommandPoints.GetCommandPoints());
		Assert.Equal(1, LevelStatics.GetEnemyInfantryKillCount());
		Assert.Contains("text NotificationYellowNum(Clone) \"" + cp + "\"", Play.Screen);
		// Campaign started everyone at 0 xp, so after one kill each squad member holds exactly one
		// enemy's XP value.
		Assert.All(SoldierStorage.activeSoldiers, s => Assert.Equal(GameSettings.GetXPValue(SoldierStorage.XPType.Enemy), s.xp));

		// the other enemy (charging) spots the squad coming near and wounds it
		Play.Do("click Enemy2", "wait 6");
		// At least one soldier has to be below full hit points.
		Assert.Contains(Soldiers(), s => !s.GetComponent<Health>().IsFullHitPoints());
	}

	[Fact]
	public void TheHqSellsAGrenadeThatTheMiddleButtonThrowsAtAnEnemyAndThePauseHotkeyShowsTheSettings()
	{
		Play.Start("splash");
		Campaign(1);
		// The wallet holds exactly the grenade's price, so a wallet of 0 after buying proves that
		// price, and nothing more, was charged.
		CommandPoints.SetCommandPoints(UseCommandPoints.getPrice("Grenade"));
		Play.Do("load Level1", "wait 8");

		Play.Do("click HqButton", "wait 1");
		// MissionFeaturesTests.ShopItem supplies the step that selects the grenade item before BUY
		// is clicked.
		Play.Do(MissionFeaturesTests.ShopItem("StoreGrenade"), "click BuyButton", "wait 5");
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		Assert.Equal(1, LevelStatics.GetGrendeCount());
		// The hotkey arms the grenade and a middle click throws it. A single grenade is enough to
		// kill Enemy2.
		Play.Do("key GrenadeSelection", "mclick Enemy2", "wait 4");
		Assert.True(Character("Enemy2").isDead);
		Assert.Equal(0, LevelStatics.GetGrendeCount());

		// Pausing is tested last because the game stays paused afterwards.
		Play.Do("key Pause");
		Assert.True(PauseGame.IsPaused());
		Assert.Contains("text SettingsTitle \"PAUSED\"", Play.Screen);
	}

	// Waits (a quarter second at a time, at most the given seconds) while the mission scene is on; true when each text showed meanwhile.
	static bool WaitForEnd(string scene, float seconds, params string[] texts)
	{
		// A set, so a text seen in several polls is counted once.
		System.Collections.Generic.HashSet<string> shown = new System.Collections.Generic.HashSet<string>();
		// Polls for up to seconds × 4 quarter seconds; 80 s allows 320 waits. It stops early once
		// the scene changes, which is how the end of a mission shows.
		for (int i = 0; i < seconds * 4 && Play.Scene == scene; i++)
		{
			Play.Do("wait 0.25");
			// The screen is read only while the mission scene is still on. Text from the scene
			// that follows therefore never counts.
			string screen = Play.Scene == scene ? Play.Screen : "";
			shown.UnionWith(texts.Where(screen.Contains));
		}
		// True only when every text was seen at least once; with no texts given it is trivially
		// true.
		return shown.Count == texts.Length;
	}

	[Fact]
	public void LosingTheWholeSquadFailsTheMissionAndTheDebriefKeepsTheLevelToPlayAgain()
	{
		Play.Start("splash");
		Campaign(30);
		// Three stars and campaign progress at 30 are set so the debrief has something it could
		// wrongly show or change on a failure.
		LevelStatics.SetLevelStars(3);
		MenuProperties.campaignProgress = 30;
		MenuProperties.didLastMissionFail = false;
		// Empty living and dead lists mean the later asserts see only this mission's soldiers.
		SoldierStorage.SetLivingSoldierList(new System.Collections.Generic.List<SoldierStorage.SoldierData>());
		SoldierStorage.SetDeadSoldierList(new System.Collections.Generic.List<SoldierStorage.SoldierData>());
		Play.Do("load Level30", "wait 8");
		Play.Do("click 512 500");   // into the middle of the enemies

		// Up to 80 s for the failure banner. The debrief must then already be the current scene.
		Assert.True(WaitForEnd("Level30", 80f, "text NotificationBigRed(Clone) \"" + TextManager.GetText("NOTIFICATION_MISSION_FAILED") + "\""));
		Assert.Equal("Debrief", Play.Scene);
		Assert.Empty(Soldiers());
		Assert.False(LevelStatics.isMissionPlayedSuccessfully);
		Assert.True(MenuProperties.didLastMissionFail);
		Assert.Contains("text Topic \"" + TextManager.GetText("MISSION_FAILED") + "\"", Play.Screen);
		// A failed mission shows no star at all.
		Assert.DoesNotContain("textmesh Star0", Play.Screen);
		Assert.Equal(30, MenuProperties.nextLevel);
		string[] squad = { "Trooper1", "Trooper2", "Trooper3", "Trooper4" };
		// Ties the hard-coded names to the level's squad size, so a change in soldierCountInLevel
		// shows up here.
		Assert.Equal(SoldiersGlobalData.soldierCountInLevel[29], squad.Length);
		Assert.Empty(SoldierStorage.GetLivingSoldierList());
		Assert.Equal(squad, SoldierStorage.GetDeadSoldierList().Select(s => s.name).OrderBy(n => n));

		Play.Do("click ContinueButton", "wait 1");
		Assert.Equal("Briefing", Play.Scene);
		// Continuing after a failure returns to the same level's briefing, not the next one.
		Assert.Equal(30, MenuProperties.nextLevel);
	}

	// Level10, the last of chapter 1: its end earns the chapter's achievement, whose popup shows on the screen.
	[Fact]
	public void AMissionWithATargetToEliminateEndsOnlyWhenTheTargetIsDeadTooAndTheChaptersLastShowsItsAchievement()
	{
		Play.Start("splash");
		Campaign(10);
		AchievementAgent.ResetData();
		Play.Do("load Level10", "wait 8");
		LevelEndCheck end = GameObject.Find("LevelEnd").GetComponent<LevelEndCheck>();

		ShootDown("Enemy1");
		ShootDown("Enemy2");
		ShootDown("Enemy3");
		Play.Do("wait 8");
		// With the three enemies dead, KillAllEnemies is met but Eliminate is not. The level stays
		// on, which shows that the mission needs both.
		Assert.True(end.IsLevelEndModeCompleted(LevelEndCheck.LevelEndModes.KillAllEnemies));
		Assert.False(end.IsLevelEndModeCompleted(LevelEndCheck.LevelEndModes.Eliminate));
		Assert.Equal("Level10", Play.Scene);
		Assert.True(LevelStatics.isLevelGameOn);

		int wallet = CommandPoints.GetCommandPoints();
		float xp = SoldierStorage.activeSoldiers[0].xp;
		ShootDown("Officer");
		Assert.Equal(wallet + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyGeneral), CommandPoints.GetCommandPoints());
		Assert.Equal(xp + GameSettings.GetXPValue(SoldierStorage.XPType.EnemyGeneral), SoldierStorage.activeSoldiers[0].xp);
		// The closing quote followed by " at" makes the needle match the whole description, not
		// the start of a longer one.
		string popup = "text AchievementText \"" + AchievementAgent.GetAchievementRelatedDecriptionString((int)AchievementAgent.AchievementType.INTO_THE_FREY) + "\" at";
		Assert.True(WaitForEnd("Level10", 20f, "text NotificationBigYellow(Clone) \"" + TextManager.GetText("NOTIFICATION_MISSION_SUCCESS") + "\"", popup));
		Assert.Equal("Debrief", Play.Scene);
		Assert.True(LevelStatics.isMissionPlayedSuccessfully);
		// A won Level10 moves the campaign on by one.
		Assert.Equal(11, MenuProperties.nextLevel);
	}

	// The debrief of a won mission: its star and scores, the squad promoted, the way on to the next briefing, and the
	// progress and soldiers it saved there after a restart on the same data.
	[Fact]
	public void TheDebriefScoresTheMissionLeadsToTheNextBriefingAndWhatItSavedIsThereAfterARestart()
	{
		MenusTests.Fresh();
		// Play.Start returns the save data the run writes to. The restart below passes it back to
		// read the same saves.
		string data = Play.Start(null);
		// Boots, types a profile name, answers the popup with No, opens the briefing and starts
		// Level1, allowing 12 s for the level to load.
		Play.Do("wait 5.5", "type Anna", "click PopupNo", "load Briefing", "click StartMission", "wait 12");
		Assert.Equal("Level1", Play.Scene);
		ShootDown("Enemy1");
		ShootDown("Enemy2");
		Play.Do("wait 14");
		Assert.Equal("Debrief", Play.Scene);
		string screen = Play.Screen;
		Assert.Contains("textmesh Star0", screen);
		// Exactly one star: Star0 is shown and Star1 is not.
		Assert.DoesNotContain("textmesh Star1", screen);
		Assert.Contains("text Score \"10 000\"", screen);	// the total: 1 000 for the kills, 8 000 for the mission, 1 000 for the difficulty
		// The wallet at the debrief is what the restart must restore.
		int wallet = CommandPoints.GetCommandPoints();
		SoldierStorage.SoldierData[] squad = SoldierStorage.GetLivingSoldierList().ToArray();
		Assert.Equal(3, squad.Length);
		// One mission's XP is not enough to lift any soldier above Private.
		Assert.All(squad, s => Assert.Equal(SoldierStorage.SoldierRanks.Private, SoldierStorage.GetRank(s.xp)));
		Play.Do("click ContinueButton", "wait 1");
		Assert.Equal("Briefing", Play.Scene);
		Assert.Contains("text LabelTitle \"2. " + TextManager.GetText("LEVEL_2_TITLE") + "\"", Play.Screen);

		// what is in memory goes with the program; a new start reads the saves
		CommandPoints.SetCommandPoints(0);
		// Clobbers the in-memory progress, wallet and squad so the asserts after the restart can
		// pass only if loading the saves restored them.
		MenuProperties.levelProgress = 1;
		MenuProperties.nextLevel = 1;
		SoldierStorage.SetLivingSoldierList(new System.Collections.Generic.List<SoldierStorage.SoldierData>());
		MenusTests.Fresh();
		Play.Start(null, data);
		Play.Do("wait 5.5");

		Assert.Equal("MenuMain", Play.Scene);
		Assert.Equal(2, MenuProperties.levelProgress);
		Assert.Equal(1, MenuProperties.GetLevelStars(0));
		Assert.Equal(wallet, CommandPoints.GetCommandPoints());
		// Names and XP are compared in list order, so the saved squad must come back in the same
		// order it had at the debrief.
		Assert.Equal(squad.Select(s => s.name + " " + s.xp), SoldierStorage.GetLivingSoldierList().Select(s => s.name + " " + s.xp));
		Play.Do("load Briefing");
		Assert.Contains("text LabelTitle \"2. " + TextManager.GetText("LEVEL_2_TITLE") + "\"", Play.Screen);
		Assert.All(squad, s => Assert.Contains("text Name \"" + s.name + "\"", Play.Screen));
	}
}
