/*
 * Tests the stand-alone Features mission by resetting static game state, starting the mission
 * through Play, and driving it with scripted commands such as click, key, mclick, wait and frames.
 * After each script the tests assert on static counters (LevelStatics, CommandPoints), on scene
 * objects found by name, and on the Play.Screen text. Each test calls Features first, because the
 * statics it resets are shared by every test in the process. ShopItem and Select only work while
 * the HQ shop is open, since they search the live objects for its items.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The in-mission features from the Player ("Features": a level played on its own with the squad of five): special weapons,
// the HQ support shop, drops and collectables, pause, map and abort, achievements.
public class MissionFeaturesTests
{
	// A fresh game (nothing saved, nothing collected) and the Features mission with its squad on the ground; the data folder.
	static string Features()
	{
		// Static fields keep their values between tests in one process, so collected intel, WMDs
		// or achievements from an earlier test would otherwise carry into this mission.
		MenuProperties.mainMenuLoaded = false;
		MenuProperties.nextMissionIsZombie = false;
		SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[0];
		LevelStatics.ResetLevelStatics();
		AchievementAgent.ResetData();
		Intels.ResetIsCollectedIntel();
		WMDs.ResetIsCollectedWmd();
		// Play.Start returns the data folder, and the save tests later pass it back to Play.Start
		// to restart on the same saved data.
		string data = Play.Start("Features");
		Play.Do("wait 8");
		return data;
	}

	static GameObject Named(string name)
	{
		// GameObject.Find returns null when no active object has the name, which is why the tests
		// use Assert.Null to check that an object was destroyed or never spawned.
		return GameObject.Find(name);
	}

	static bool Dead(string name)
	{
		// If the object is missing, Named returns null and the GetComponent call throws, so the
		// test fails here rather than reporting a wrong value.
		return Named(name).GetComponent<CharacterBase>().isDead;
	}

	static GameObject[] Soldiers()
	{
		return GameObject.FindGameObjectsWithTag("Soldier");
	}

	// The typed click on a shop item by its material (StoreGrenade, StoreAirStrike, ...).
	internal static string ShopItem(string material)
	{
		// The search keeps only objects named "A" or "B" whose shared material name starts with
		// the given prefix, compared ordinally. First throws when nothing matches, so calling this
		// while the shop is closed fails at once.
		GameObject item = EngineHost.AllGameObjects().First(g => g != null && (g.name == "A" || g.name == "B") && g.renderer != null
			&& g.renderer.sharedMaterial != null && g.renderer.sharedMaterial.name.StartsWith(material, StringComparison.Ordinal));
		Vector3 p = Program.ScreenPoint(item);
		// The invariant culture and the "0" format make the command independent of the machine's
		// locale and drop the decimals. For example, the point (512.4, 103.6) becomes "click 512
		// 104".
		return string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}", p.x, p.y);
	}

	static int Alive()
	{
		// A dead soldier's object can still carry the Soldier tag, so this counts only soldiers
		// whose isDead flag is false.
		return Soldiers().Count(s => !s.GetComponent<CharacterBase>().isDead);
	}

	// Opens the HQ support shop and selects the item (by its material: StoreMedipack, StoreParatrooper, ...).
	static void Select(string material)
	{
		// The one-second wait lets the shop appear before ShopItem searches the scene for the
		// item.
		Play.Do("click HqButton", "wait 1");
		Play.Do(ShopItem(material));
	}

	static string BuyButtonState()
	{
		// The tests compare this value with "DISABLED" for a refused purchase and with "NORMAL"
		// for an allowed one.
		return Named("BuyButton").GetComponent<UIButton>().StateName;
	}

	// A soldier hit as by enemy fire (the test's stand-in for a fight).
	static void Hit(GameObject soldier, float force)
	{
		// Force 4 leaves a soldier hurt but alive, while force 50 kills him; the paratrooper test
		// depends on this, since it expects 4 soldiers alive afterwards.
		soldier.GetComponent<CharacterBase>().HitCharacter(force, null, true, soldier.transform.position, 0f, 0f, true, CountAreaDamage.DamageType.Bullet);
	}

	// Walks the squad to the collectables (intel 2 500, dog tags 250, WMD 5 000 command points).
	static void Collect()
	{
		Play.Do("click IntelTable", "wait 4", "click DogTagDesk", "wait 4", "click Wmd", "wait 3");
	}

	// ---- the jobs ----

	[Fact]
	public void AGrenadePickedUpIsSelectedAndThrownAtAnEnemyKillingItAndWithNoneLeftNothingIsThrown()
	{
		Features();
		Play.Do("click GrenadeCrate", "wait 4");
		Assert.Equal(1, LevelStatics.GetGrendeCount());
		Assert.Contains("button GrenadeButton \"1\"", Play.Screen);

		// The key selects the grenade and the mclick throws it at Enemy1.
		Play.Do("key GrenadeSelection", "mclick Enemy1", "wait 4");

		Assert.Equal(0, LevelStatics.GetGrendeCount());
		Assert.True(Dead("Enemy1"));
		Assert.DoesNotContain("GrenadeButton", Play.Screen);
		// With no grenades left, a further click must spawn no Grenade(Clone). The three frames
		// give a throw the time it would need to appear.
		Play.Do("mclick 500 400", "frames 3");
		Assert.Null(Named("Grenade(Clone)"));
	}

	[Fact]
	public void TheHqShopSellsAGrenadeForCommandPointsDroppedOnAParachuteRefusesWhatTheWalletCannotPayAndClosesWithoutMovingTheSquad()
	{
		Features();
		Collect();
		int wallet = CommandPoints.GetCommandPoints();
		// The collectables add 2 500 + 250 + 5 000 = 7 750 points, and the test needs this sum to
		// reach the grenade's price but stay below the air strike's, so that the air strike is
		// refused and the grenade is sold.
		Assert.InRange(wallet, UseCommandPoints.getPrice("Grenade"), UseCommandPoints.getPrice("AirStrike") - 1);

		Play.Do("click HqButton", "wait 1");
		Assert.True(PauseGame.IsPaused());
		Play.Do(ShopItem("StoreAirStrike"));
		Assert.Equal("DISABLED", Named("BuyButton").GetComponent<UIButton>().StateName);
		// Clicking a disabled Buy button must leave the wallet unchanged.
		Play.Do("click BuyButton");
		Assert.Equal(wallet, CommandPoints.GetCommandPoints());

		Play.Do(ShopItem("StoreGrenade"), "click BuyButton", "wait 1");
		Assert.Equal(wallet - UseCommandPoints.getPrice("Grenade"), CommandPoints.GetCommandPoints());
		// A purchase closes the shop and ends the pause that opening the HQ started.
		Assert.False(PauseGame.IsPaused());
		Assert.NotNull(Named("Parachute(Clone)"));
		Assert.NotNull(Named("PlaneShadow(Clone)"));
		Play.Do("wait 5");
		// The grenade is counted only once the parachute drop has landed, which the five-second
		// wait allows for.
		Assert.Equal(1, LevelStatics.GetGrendeCount());

		Vector3[] before = Soldiers().Select(s => s.transform.position).ToArray();
		Play.Do("click HqButton", "wait 1", "click CloseButton", "wait 2");
		Assert.False(PauseGame.IsPaused());
		// The click that closes the shop must not also reach the squad as a move order.
		Assert.Equal(before, Soldiers().Select(s => s.transform.position).ToArray());
	}

	[Fact]
	public void TheShopsMedipackHealsTheSquadOncePerMissionAndItsAirStrikeIsReadyAtOnce()
	{
		Features();
		// 40 000 points cover every item, so any refusal in this test comes from a rule rather
		// than the price.
		CommandPoints.SetCommandPoints(40000);
		Health wounded = Soldiers()[0].GetComponent<Health>();
		Hit(wounded.gameObject, 4f);
		Assert.False(wounded.IsFullHitPoints());

		Select("StoreMedipack");
		Play.Do("click BuyButton", "wait 6");
		Assert.True(wounded.IsFullHitPoints());
		Select("StoreMedipack");
		// The second medipack is refused even though the wallet can pay, because the medipack is
		// sold once per mission.
		Assert.Equal("DISABLED", BuyButtonState());

		Select("StoreAirStrike");
		// Two frames are enough for the air strike to be counted, unlike the grenade, which has to
		// wait for its parachute.
		Play.Do("click BuyButton", "frames 2");
		Assert.Equal(1, LevelStatics.GetAirStrikeCount());
		Assert.Equal(40000 - UseCommandPoints.getPrice("Medipack") - UseCommandPoints.getPrice("AirStrike"), CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void AParatrooperIsSoldOnlyToReplaceALostSoldierAndJoinsTheSquadWhenHeLands()
	{
		Features();
		CommandPoints.SetCommandPoints(40000);
		Select("StoreParatrooper");
		// With all five soldiers alive, the paratrooper cannot be bought.
		Assert.Equal("DISABLED", BuyButtonState());
		Play.Do("click CloseButton", "wait 1");

		Hit(Soldiers()[0], 50f);
		Play.Do("wait 1");
		Assert.Equal(4, Alive());
		int wallet = CommandPoints.GetCommandPoints();
		Select("StoreParatrooper");
		Play.Do("click BuyButton", "wait 1");
		// Exactly one SoldierParatrooper object exists while he descends; after he lands the
		// living count is back to five.
		Assert.Single(GameObject.FindGameObjectsWithTag("SoldierParatrooper"));
		Play.Do("wait 5");
		Assert.Equal(5, Alive());
		Assert.Equal(wallet - UseCommandPoints.getPrice("Paratrooper"), CommandPoints.GetCommandPoints());

		Select("StoreParatrooper");
		// Once the squad is full again, the paratrooper is refused again.
		Assert.Equal("DISABLED", BuyButtonState());
	}

	[Fact]
	public void TheIntelPackShowsEveryEnemyOnTheMapAndIsSoldOnce()
	{
		Features();
		CommandPoints.SetCommandPoints(5000);
		Map map = Named("Features").GetComponent<Map>();
		Assert.False(map.showAllEnemies);

		Select("StoreIntelpack");
		Play.Do("click BuyButton", "wait 1");
		Assert.True(map.showAllEnemies);
		Assert.Equal(5000 - UseCommandPoints.getPrice("Intelpack"), CommandPoints.GetCommandPoints());
		// Buying the intel pack opens the map, so its close button is shown.
		Assert.Contains("button MapCloseButton", Play.Screen);
		Assert.Equal("DISABLED", Named("IntelButton").GetComponent<UIButton>().StateName);

		Play.Do("click MapCloseButton", "wait 1");
		Select("StoreIntelpack");
		Assert.Equal("DISABLED", BuyButtonState());
	}

	[Fact]
	public void WithoutAirSupportInTheLevelTheSuppliesCannotBeBoughtButAParatrooperCan()
	{
		Features();
		CommandPoints.SetCommandPoints(40000);
		// Disabling the Airsupport component removes air support from the level.
		Named("Features").GetComponent<Airsupport>().enabled = false;
		// A soldier is killed first so that the paratrooper check at the end depends only on air
		// support, since with a full squad he is refused anyway.
		Hit(Soldiers()[0], 50f);
		Play.Do("wait 1");
		int wallet = CommandPoints.GetCommandPoints();

		foreach (string supply in new[] { "StoreMedipack", "StoreBazooka", "StoreGrenade", "StoreAirStrike" })
		{
			Select(supply);
			Assert.Equal("DISABLED", BuyButtonState());
			// Each click on a disabled button must leave the wallet unchanged, which is checked
			// after the loop.
			Play.Do("click BuyButton");
		}
		Assert.Equal(wallet, CommandPoints.GetCommandPoints());
		// The shop is still open after the loop, so the item is clicked without reopening the HQ.
		Play.Do(ShopItem("StoreParatrooper"));
		Assert.Equal("NORMAL", BuyButtonState());
	}

	[Fact]
	public void PickedUpCollectablesAreCountedForCommandPointsAndACollectedIntelStaysCollectedInTheSave()
	{
		string data = Features();
		Collect();
		Play.Do("click BazookaCrate", "wait 6");

		Assert.Equal(1, LevelStatics.GetIntelligenceGatheredCount());
		// On failure, the message shows the squad's positions and the wallet, to tell whether the
		// soldiers reached the desk.
		Assert.True(1 == LevelStatics.GetSmallDogDagsIntelligenceGatheredCount(), string.Join(" ", Soldiers().Select(x => x.transform.position.ToString())) + " " + CommandPoints.GetCommandPoints());
		Assert.Equal(1, LevelStatics.GetWMDGatheredCount());
		Assert.Equal(1, LevelStatics.GetBazookaCount());
		Assert.Null(Named("IntelTable"));
		Assert.True(Intels.IsCollectedIntel(501));
		Assert.True(WMDs.IsCollectedWmd(501));

		// the debrief (here after an abort) saves them: after a restart on the same data they are gone from the mission
		Play.Do("click HqButton", "wait 1", "click AbortButton", "click AbortYes", "wait 3");
		Assert.Equal("Debrief", Play.Scene);
		// The in-memory collected flags are cleared before the restart, so the checks below can
		// only pass if the debrief saved the flags to the data.
		Intels.ResetIsCollectedIntel();
		WMDs.ResetIsCollectedWmd();
		MenusTests.Fresh();
		Play.Start(null, data);
		Play.Do("wait 5.5", "load Features", "wait 1");
		Assert.Null(Named("IntelTable"));
		Assert.Null(Named("Wmd"));
		// The dog tags are not kept by the save, so their desk is back in the mission.
		Assert.NotNull(Named("DogTagDesk"));
	}

	[Fact]
	public void AKilledEnemyLeavesADropThatASoldierPicksUp()
	{
		Features();
		Play.Do("click GrenadeCrate", "wait 4", "key GrenadeSelection");
		UnityEngine.Random.seed = 4;	// DropManager's draw for Enemy1 (about one kill in eleven drops something) gives intel
		Play.Do("mclick Enemy1", "wait 4");
		Assert.True(Dead("Enemy1"));
		int wallet = CommandPoints.GetCommandPoints();

		Play.Do("wait 3", "click DropIntel(Clone)", "wait 8");	// the body gone, the drop is clicked on the ground
		Assert.Null(Named("DropIntel(Clone)"));
		Assert.Equal(1, LevelStatics.GetDropIntelligenceGatheredCount());
		// The wallet grows by exactly the value set for a dropped intelligence.
		Assert.Equal(wallet + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DropIntelligence), CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void TheMapPausesTheGameWithTheObjectivesAndAbortFromTheHqGoesToTheDebrief()
	{
		Features();
		Play.Do("click MapButton");
		Assert.True(PauseGame.IsPaused());
		// The map lists each objective as a line that starts with "- " followed by its text.
		Assert.Contains("text Objectives \"- " + TextManager.GetText("END_KillAllEnemies") + "\"", Play.Screen);
		Play.Do("click MapCloseButton");
		Assert.False(PauseGame.IsPaused());

		Play.Do("click HqButton", "wait 1", "click AbortButton", "click AbortNo");
		// Answering No closes the abort dialog without leaving the mission, and the AbortButton
		// can then be clicked again.
		Assert.Null(Named("AbortDialog(Clone)"));
		Play.Do("click AbortButton", "click AbortYes", "wait 3");
		Assert.Equal("Debrief", Play.Scene);
		// Going to the debrief also ends the pause that the HQ started.
		Assert.False(PauseGame.IsPaused());
	}

	[Fact]
	public void TheBazookasRocketFliesFromOverTheSquadAtTheAimedEnemyAndKillsIt()
	{
		Features();
		Play.Do("click BazookaCrate", "wait 4", "click BazookaButton", "mclick Enemy1", "wait 2");
		Assert.Equal(0, LevelStatics.GetBazookaCount());
		Assert.True(Dead("Enemy1"));
		Assert.Null(Named("Bazooka(Clone)"));
	}

	[Fact]
	public void UsingAllThreeSpecialWeaponsInAMissionEarnsDiverseTacticsWithItsPopupOnceAndTheProfileKeepsIt()
	{
		string data = Features();
		// The weapons are added directly rather than picked up from crates, so all three buttons
		// are available.
		LevelStatics.AddBazookas(1);
		LevelStatics.AddGrenades(1);
		LevelStatics.AddAirStrikes(2);
		Play.Do("frames 2", "click GrenadeButton", "mclick 500 500", "wait 1", "click BazookaButton", "mclick 500 500", "wait 1");
		// Using two of the three weapons is not enough for the achievement popup.
		Assert.Null(Named("PopupAchievement(Clone)"));
		Play.Do("click AirStrikeButton", "mclick 500 500", "wait 1");

		string text = AchievementAgent.GetAchievementRelatedDecriptionString((int)AchievementAgent.AchievementType.DIVERSE_TACTICS);
		Assert.Contains("text AchievementText \"" + text + "\"", Play.Screen);
		Play.Do("wait 4");
		Assert.Null(Named("PopupAchievement(Clone)"));
		Play.Do("mclick 500 500", "wait 1");
		// After the popup closes, a further click does not bring it back.
		Assert.Null(Named("PopupAchievement(Clone)"));

		// the debrief saves it with the profile: after a restart on the same data Extras shows it earned, the others locked
		Play.Do("click HqButton", "wait 1", "click AbortButton", "click AbortYes", "wait 3");
		// The in-memory achievement data is cleared, so Extras can only show the achievement if
		// the debrief saved it with the profile.
		AchievementAgent.ResetData();
		MenusTests.Fresh();
		Play.Start("MenuMain", data);
		Play.Do("click Extras", "click AchievementsButton");
		Assert.Contains("renderer DIVERSE_TACTICS [achievement_diverse_tactics]", Play.Screen);
		Assert.Contains("renderer GRENADIER [achievement_locked]", Play.Screen);
		Assert.Contains("text Description \"" + text + "\"", Play.Screen);
	}
}
