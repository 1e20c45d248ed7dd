/*
 * Plays the three side modes through the Play harness: the boot camp tutorial, Angry Chickens and
 * Survival. Boot camp tests walk through each tutorial task by clicking its points and targets,
 * and check BootCamp's current task, the tutorial text, the separate boot camp wallet and the
 * saved tutorial flag. ClickItem and ClickGui turn a shop item or a GUI button into a typed click
 * at its pixel position. NewProfileAtMainMenu and Squad set up the state a test needs before it
 * loads a scene. The Angry Chickens and Survival tests count spawned objects by tag or type and
 * follow each mode to its debrief.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The modes beside the campaign from the Player: the boot camp tutorial, Angry Chickens and Survival.
public class ModesTests
{
	static BootCamp Tutorial()
	{
		// The tutorial's BootCamp component is on the LevelEnd object.
		return GameObject.Find("LevelEnd").GetComponent<BootCamp>();
	}

	static string TutorialText()
	{
		return GameObject.Find("Text").GetComponent<SpriteText>().Text;
	}

	// Right-clicks the object (a board) until it is gone.
	static void ShootDown(string name)
	{
		// Stops once the board is destroyed. 20 rounds of 0.5 s allows about 10 s.
		for (int i = 0; i < 20 && GameObject.Find(name) != null; i++)
		{
			Play.Do("rclick " + name, "wait 0.5");
		}
	}

	// The typed click on the HQ shop's item of that material (StoreGrenade, ...).
	static string ClickItem(string material)
	{
		// Takes the first active object named A or B whose shared material name starts with the
		// given one, compared ordinally.
		GameObject item = EngineHost.AllGameObjects().First(g => (g.name == "A" || g.name == "B") && g.activeInHierarchy
			&& g.renderer.sharedMaterial != null && g.renderer.sharedMaterial.name.StartsWith(material, StringComparison.Ordinal));
		Vector3 p = Program.ScreenPoint(item);
		// Invariant culture keeps the coordinates free of locale separators, and {0:0} rounds them
		// to whole pixels.
		return string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}", p.x, p.y);
	}

	static string ClickGui(string text)
	{
		GUI.Draw d = GUI.HostDraws.First(x => x.Kind == "Button" && x.Text == text);
		// GUI rectangles measure y from the top, but screen clicks measure from the bottom, so y
		// is flipped against the screen height.
		return string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}", d.Rect.center.x, UnityEngine.Screen.height - d.Rect.center.y);
	}

	// A new profile at the main menu, the tutorial not done.
	static void NewProfileAtMainMenu()
	{
		Play.Start("splash");
		// Profile 1 is reset and saved, so a later SaveSystem.Load reads a profile with the
		// tutorial not done.
		ProfileCore.SetProfile(1);
		SaveSystem.Reset();
		SaveSystem.ResetSoldiers();
		SaveSystem.Save();
		MenuProperties.mainMenuLoaded = false;
		MenuProperties.clearStack();
		Play.Do("load MenuMain", "wait 1");
	}

	// The squad a briefing leaves for the next mission (n soldiers).
	static void Squad(int n)
	{
		// The same setup as MissionTests.Campaign, but without level stars or menu fields, and
		// every soldier keeps the default xp.
		LevelStatics.ResetLevelStatics();
		LevelStatics.gameMode = GameSettings.GameMode.Mission;
		PlayerPurchasedStuff.Start();
		PlayerPurchasedStuff.clearSpendables();
		SoldierStorage.ResetSpecialists();
		SoldierStorage.SoldierData[] squad = new SoldierStorage.SoldierData[n];
		for (int i = 0; i < n; i++)
		{
			squad[i].id = i + 1;
			squad[i].name = "Trooper" + (i + 1);
			SoldierStorage.SetDataValuesRelatedToRank(ref squad[i]);
		}
		SoldierStorage.activeSoldiers = squad;
	}

	[Fact]
	public void BootCampFromTheCampaignRunsEveryStepSavesTheTutorialAndGoesToTheChapterIntro()
	{
		NewProfileAtMainMenu();
		// The tutorial is not done, so the campaign button leads to boot_camp.
		Play.Do("click Campaign", "wait 6");
		Assert.Equal("boot_camp", Play.Scene);
		Assert.Equal(TextManager.GetText("TUTORIAL_MOVE"), TutorialText());

		Play.Do("click PointMove", "wait 4");
		Assert.Equal(BootCamp.TutorialTasks.GoToShooting, Tutorial().GetTutorialTask());
		Assert.Equal(TextManager.GetText("TUTORIAL_CONGRATULATION_1"), TutorialText());
		Play.Do("click PointShooting", "wait 4");
		ShootDown("ShootingBoard1");
		ShootDown("ShootingBoard2");
		Play.Do("wait 1");
		Assert.Equal(BootCamp.TutorialTasks.GoToBuyGrenades, Tutorial().GetTutorialTask());

		// the boot camp's own wallet pays the grenade; the drop is picked up
		Play.Do("click PointBuyGrenades", "wait 5");
		// The boot camp's starting points plus one enemy payout for each of the two shooting
		// boards.
		Assert.Equal(GameSettings.bootCampCommandPoints + 2 * GameSettings.enemyCommandPoints, CommandPoints.GetCommandPoints());
		Play.Do("click HqButton", "wait 2");
		Play.Do(ClickItem("StoreGrenade"), "wait 0.5", "click BuyButton", "wait 6");
		Assert.Equal(BootCamp.TutorialTasks.GoToThrowGrenades, Tutorial().GetTutorialTask());
		Assert.Equal(1, LevelStatics.GetGrendeCount());

		// The grenade is armed with the GrenadeButton and thrown with a middle click; one grenade
		// destroys GrenadeBoard1.
		Play.Do("click PointThrowGrenades", "wait 4", "click GrenadeButton", "wait 0.2", "mclick GrenadeBoard1", "wait 5");
		Assert.Equal(0, LevelStatics.GetGrendeCount());
		Assert.Null(GameObject.Find("GrenadeBoard1"));
		ShootDown("GrenadeBoard2");
		Play.Do("wait 1", "click PointCollectables", "wait 6", "click Intel1", "wait 4", "click PointDogTags", "wait 4",
			"click DogTags1", "wait 4", "click PointMap", "wait 4");
		Assert.Equal(BootCamp.TutorialTasks.Map, Tutorial().GetTutorialTask());
		Play.Do("click MapButton", "wait 1", "click MapCloseButton", "wait 1");
		Assert.Equal(TextManager.GetText("TUTORIAL_GO_TO_EXTRACTION"), TutorialText());

		// Reaching the extraction point marks the tutorial done; after the next 10 s the game is
		// in the chapter 1 intro.
		Play.Do("click LevelEnd", "wait 5");
		Assert.True(MenuProperties.isTutorialAccomplished);
		Play.Do("wait 10");
		Assert.Equal("chapter1_intro", Play.Scene);
		// Leaving the boot camp empties its wallet.
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		MenuProperties.isTutorialAccomplished = false;
		// Clearing the flag and then loading proves that it came from the save, not from memory.
		SaveSystem.Load();
		Assert.True(MenuProperties.isTutorialAccomplished);
	}

	[Fact]
	public void BootCampFailsWhenTheSoldierFallsAndGoesBackToTheMainMenuWithoutTheTutorialDone()
	{
		NewProfileAtMainMenu();
		Play.Do("click Campaign", "wait 4");
		Assert.Equal("boot_camp", Play.Scene);
		CharacterSoldier soldier = GameObject.FindGameObjectWithTag("Soldier").GetComponent<CharacterSoldier>();

		// the boot camp's soldier has 60% of his hit points
		Assert.Equal(soldier.GetComponent<Health>().GetOriginalHitPoints() * 0.6f, soldier.GetComponent<Health>().hitPoints, 3);
		// 1000 damage is far more than any hit points, so the soldier falls.
		soldier.HitCharacter(1000f, null, true, soldier.transform.position, 0, 0, true, CountAreaDamage.DamageType.Bullet);
		Play.Do("wait 20");

		Assert.False(MenuProperties.isTutorialAccomplished);
		Assert.Equal("MenuMain", Play.Scene);
	}

	[Fact]
	public void AFinishedTutorialIsNotStartedAgainAndTheCampaignGoesToTheChapterIntro()
	{
		NewProfileAtMainMenu();
		MenuProperties.isTutorialAccomplished = true;
		MenuProperties.nextLevel = 1;
		// With the tutorial done and the first chapter's intro not yet shown, the campaign goes
		// straight to that intro.
		MenuProperties.isChapterIntroShown[0] = false;
		Play.Do("click Campaign", "wait 2");
		Assert.Equal("chapter1_intro", Play.Scene);
	}

	[Fact]
	public void TheBootCampWalletIsApartFromTheCampaignWalletAndIsEmptiedWhenTheTutorialIsLeft()
	{
		Play.Start("splash");
		CommandPoints.SetCommandPoints(700);
		// The boot camp wallet is reset to 0, so after the load the campaign's 700 must not be
		// visible.
		CommandPoints.ResetBootCampCommandPoints();
		Play.Do("load boot_camp", "wait 2");
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		CommandPoints.SetCommandPoints(900);
		// SetCommandPoints has no effect inside the boot camp, so the wallet still reads 0.
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		CommandPoints.AddCommandPoints(300);
		Assert.True(CommandPoints.IsEnough(300));
		// AddCommandPoints does count: 300 is enough and 301 is not.
		Assert.False(CommandPoints.IsEnough(301));

		// abort from the HQ shop: back to the main menu, the boot camp's points gone, the campaign's kept
		Play.Do("click HqButton", "wait 2");
		// AbortMission is called on the store's InGameMenu component directly.
		GameObject.Find("StoreLogic").GetComponent<InGameMenu>().AbortMission();
		Play.Do("wait 2");
		Assert.Equal("MenuMain", Play.Scene);
		Play.Do("load boot_camp", "wait 1");
		// A fresh boot camp after the abort starts again from 0.
		Assert.Equal(0, CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void OnlyTheGrenadeCanBeBoughtInTheBootCampAndOnlyWithItsOwnPoints()
	{
		Play.Start("boot_camp");
		Play.Do("wait 2", "click HqButton", "wait 2");
		Play.Do(ClickItem("StoreGrenade"), "wait 0.5");
		// With only the boot camp's own points, BUY is disabled even for the grenade.
		Assert.Contains("button BuyButton \"BUY\" DISABLED", Play.Screen);
		Play.Do("click CloseButton", "wait 1");

		CommandPoints.AddCommandPoints(100000);
		Play.Do("click HqButton", "wait 2");
		Play.Do(ClickItem("StoreBazooka"), "wait 0.5");
		Assert.Contains("button BuyButton \"BUY\" DISABLED", Play.Screen);
		Play.Do(ClickItem("StoreAirStrike"), "wait 0.5");
		Assert.Contains("button BuyButton \"BUY\" DISABLED", Play.Screen);
		Play.Do(ClickItem("StoreGrenade"), "wait 0.5");
		// With plenty of points the bazooka and air strike stay disabled; only the grenade can be
		// bought.
		Assert.Contains("button BuyButton \"BUY\" NORMAL", Play.Screen);
		Play.Do("click BuyButton", "wait 1");
		// The purchase takes exactly the grenade's price from the 100 000.
		Assert.Equal(100000 - UseCommandPoints.getPrice("Grenade"), CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void AngryChickensRunFromTheBriefingAttackTheSoldierAndEndOnceInTheDebriefThatShowsTheResultsAndLeadsToTheMainMenu()
	{
		Play.Start("MenuAngryChickenBriefing");
		Play.Do("wait 0.1");
		string screen = Play.Screen;
		Assert.Contains("guitext Text_title \"" + TextManager.GetText("LEVEL_ANGRY_CHICKENS_TITLE") + "\"", screen);
		Assert.Contains("guitext Text_body \"" + TextManager.GetText("LEVEL_ANGRY_CHICKENS_BRIEFING") + "\"", screen);

		Play.Do(ClickGui("Start Angry Chickens"), "wait 3");
		Assert.Equal("AngryChickens", Play.Scene);
		GameObject[] chickens = GameObject.FindGameObjectsWithTag("Animal");
		Assert.Equal(3, chickens.Length);
		// The three chickens spawn at distances between 10 and 29 from (0, 0, -40).
		Assert.All(chickens, c => Assert.InRange(Vector3.Distance(c.transform.position, new Vector3(0f, 0f, -40f)), 10f, 29f));

		// the soldier shoots one; the others reach him and peck
		Func<AngryChicken> alive = () => chickens.Where(c => c != null && !c.GetComponent<AngryChicken>().isDead).Select(c => c.GetComponent<AngryChicken>()).FirstOrDefault();
		// Keeps shooting while chickens[0] is the first living chicken, that is, until it dies. At
		// most 20 shots, 0.3 s apart.
		for (int i = 0; i < 20 && alive() == chickens[0].GetComponent<AngryChicken>(); i++)
		{
			// The screen point is taken again each round because the chicken keeps moving.
			Vector3 p = Program.ScreenPoint(chickens[0]);
			Play.Do(string.Format(CultureInfo.InvariantCulture, "rclick {0:0} {1:0}", p.x, p.y), "wait 0.3");
		}
		Assert.True(chickens[0].GetComponent<AngryChicken>().isDead);
		Play.Do("wait 3");
		Health health = GameObject.FindGameObjectWithTag("Soldier").GetComponent<Health>();
		Assert.False(health.IsFullHitPoints());

		int loads = 0;
		// Waits up to 120 s for the mode to end on its own.
		for (int i = 0; i < 120 && Play.Scene == "AngryChickens"; i++)
		{
			Play.Do("wait 1");
		}
		loads = Play.Log.Count(l => l.StartsWith("[scene] MenuAngryChickensDebrief", StringComparison.Ordinal));
		Assert.Equal("MenuAngryChickensDebrief", Play.Scene);
		// The log holds one entry for each scene load; the debrief must be loaded exactly once.
		Assert.Equal(1, loads);

		// the debrief shows what happened: the seconds until the soldier was gone, the one charging chicken shot, no bomber
		Play.Do("wait 0.1");
		string survived = GUI.HostDraws.Select(d => d.Text).First(t => t.StartsWith("You survived for ", StringComparison.Ordinal));
		// The fourth space-separated word of the line is the number of seconds survived, which
		// must be between 7 and 120.
		Assert.InRange(float.Parse(survived.Split(' ')[3]), 7f, 120f);
		Assert.Contains(GUI.HostDraws, d => d.Text == "You killed 1 chickens");
		Assert.Contains(GUI.HostDraws, d => d.Text == "You killed 0 special chickens");
		Play.Do(ClickGui("Menu"), "wait 1");
		Assert.Equal("MenuMain", Play.Scene);
	}

	[Fact]
	public void ABomberChickenLaysAnEggThatExplodesNearTheSoldier()
	{
		Play.Start("AngryChickens");
		Play.Do("wait 0.5");
		Transform soldier = GameObject.FindGameObjectWithTag("Soldier").transform;
		Transform bomber = GameObject.Find("AngryChickens").GetComponent<AngryChickens>().bomberChicken;
		// The bomber is placed 5 units along z from the soldier so it reaches him quickly.
		UnityEngine.Object.Instantiate(bomber, soldier.position + new Vector3(0f, 0f, 5f), Quaternion.identity);
		float before = soldier.GetComponent<Health>().hitPoints;

		Play.Do("wait 1.5");
		Assert.NotNull(GameObject.Find("Egg(Clone)"));
		Play.Do("wait 2");
		Assert.Null(GameObject.Find("Egg(Clone)"));
		// Unity's == null is also true for a destroyed object, so a soldier killed by the egg
		// passes too.
		Assert.True(soldier == null || soldier.GetComponent<Health>().hitPoints < before);
	}

	[Fact]
	public void SurvivalSpawnsEachWaveAtTheSpawnPointsOnItsCooldownAndEndsInTheDebriefWhenTheSquadIsGone()
	{
		Play.Start("splash");
		Squad(3);
		Play.Do("load Survival", "wait 1");
		// Squad(3) must have run before the load for the three soldiers to spawn.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Soldier").Length);

		// wave 1: four charging enemies, each at a spawn point of its own
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Equal(4, enemies.Length);
		Assert.All(enemies, e => Assert.Equal("Charge(Clone)", e.name));
		Vector3[] points = GameObject.FindGameObjectsWithTag("EnemySpawnPoint").Select(g => g.transform.position).ToArray();
		// FindIndex gives the first spawn point within 8 units of each enemy, or -1. Dropping the
		// -1 entries and counting distinct indices requires four different points.
		Assert.Equal(4, enemies.Select(e => Array.FindIndex(points, p => Vector3.Distance(p, e.transform.position) < 8f)).Where(i => i >= 0).Distinct().Count());

		// wave 2 after wave 1's five seconds: three charging, an elite and a tank
		Play.Do("wait 3.5");
		// Counting from the load, 4.5 s in, only wave 1's four charging enemies exist.
		Assert.Equal(4, GameObject.FindObjectsOfType(typeof(CharacterEnemyCharge)).Length);
		Play.Do("wait 1");
		// At 5.5 s wave 2 has added three more, making seven.
		Assert.Equal(7, GameObject.FindObjectsOfType(typeof(CharacterEnemyCharge)).Length);
		Assert.Single(GameObject.FindObjectsOfType(typeof(CharacterEnemyStand)));
		Assert.Single(GameObject.FindObjectsOfType(typeof(Tank)));

		foreach (GameObject s in GameObject.FindGameObjectsWithTag("Soldier"))
		{
			// Removing every soldier ends the mode; the debrief follows within 2 s.
			UnityEngine.Object.Destroy(s);
		}
		Play.Do("wait 2");
		Assert.Equal("Debrief", Play.Scene);
	}
}
