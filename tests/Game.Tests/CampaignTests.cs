/*
 * Drives the campaign and store menu scenes with xUnit: each case saves a profile into a new
 * temporary data folder through Profile or Campaign, opens a scene on it with Play.Start, feeds
 * typed commands (click, frames, wait, key, drag, load) to Play.Do, then checks Play.Scene, the
 * Play.Screen text and the game's statics. That state is static and outlives a scene, so Profile
 * resets the host, wallet, purchase and save statics before each setup. Named, Item, ClickOn and
 * ClickGui turn a scene object or OnGUI button into the typed click that reaches it, and Capture
 * collects what a command prints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The campaign menus: chapter and level select, chapter intros, briefing and its store, upgrades, the real-money store,
// the loading screen, the back buttons and the prototype menus.
public class CampaignTests
{
	// A profile made and saved through the game's own SaveSystem/ProfileCore in a fresh data folder; the menus load
	// it as the main menu does. setup sets the progress and wallet before the save.
	static string Profile(Action setup)
	{
		// A GUID in "N" form (32 hex digits, no hyphens) gives every call its own folder, so the
		// save files of one case never meet another's.
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		// The host is reset and pointed at the new folder before the profile, wallet and save
		// statics are started or reset below, so what they write lands in this folder.
		EngineHost.Reset();
		EngineHost.DataPath = data;
		ProfileCore.SetProfile(1);
		UseCommandPoints.Start();
		UseDogTags.Start();
		PlayerPurchasedStuff.Start();
		SaveSystem.Reset();
		SaveSystem.ResetSoldiers();
		// Set before setup runs, so a setup may still change them, and before the save, so the
		// file carries them.
		MenuProperties.isTutorialAccomplished = true;
		PopupProperties.isDifficultyShown = true;
		setup();
		// Saving after setup puts setup's progress and wallet on disk; the scene under test starts
		// from that file.
		SaveSystem.Save();
		// Cleared after the save so the menu state left in memory does not carry into the scene
		// being started; the file already holds the progress.
		MenuProperties.mainMenuLoaded = false;
		MenuProperties.clearStack();
		MenuProperties.briefingState = 0;
		MenuProperties.nextMissionIsZombie = false;
		return data;
	}

	/// <summary>
	/// Progress, campaign progress and next level all take level; levels 0 to level-2 get stars
	/// cycling 1, 2, 3 by i % 3, so Campaign(4) gives 1, 2 and 3 stars to the first three levels
	/// and Campaign(3) gives 1 and 2, leaving the third without stars.
	/// </summary>
	static string Campaign(int level, int cp = 0, int dt = 0)
	{
		return Profile(() =>
		{
			MenuProperties.levelProgress = level;
			MenuProperties.campaignProgress = level;
			MenuProperties.nextLevel = level;
			for (int i = 0; i < level - 1; i++)
			{
				MenuProperties.SetLevelStars(i, 1 + i % 3);
			}
			// Set inside setup, so the amounts are part of the saved profile.
			CommandPoints.SetCommandPoints(cp);
			DogTags.SetDogTags(dt);
		});
	}

	static GameObject Named(string name)
	{
		// First throws InvalidOperationException when no object has the name, and takes the first
		// when several do.
		return EngineHost.AllGameObjects().First(g => g.name == name);
	}

	// The typed click on an object's place on the screen.
	static string ClickOn(GameObject go)
	{
		Vector3 p = Program.ScreenPoint(go);
		// The "0" format rounds to whole pixels, so a point at (511.7, 383.2) becomes "click 512
		// 383".
		return string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}", p.x, p.y);
	}

	// A store list item by its material (StoreGrenadier, StoreCommand1, ...).
	static GameObject Item(string material)
	{
		// Store list items are named A or B; the match is an ordinal prefix on the material name,
		// so the first item whose material starts with the text wins, and objects without a
		// renderer or material are skipped.
		return EngineHost.AllGameObjects().First(g => (g.name == "A" || g.name == "B") && g.renderer != null
			&& g.renderer.sharedMaterial != null && g.renderer.sharedMaterial.name.StartsWith(material, StringComparison.Ordinal));
	}

	// The typed click on an OnGUI button by the start of its text.
	static string ClickGui(string text)
	{
		// A button without text counts as empty, so it matches only an empty prefix.
		GUI.Draw d = GUI.HostDraws.First(x => x.Kind == "Button" && (x.Text ?? "").StartsWith(text, StringComparison.Ordinal));
		// The OnGUI rect measures y from the top; the click is bottom-up, so with a screen 768
		// high a button centred at y 100 is clicked at y 668.
		return string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}", d.Rect.center.x, UnityEngine.Screen.height - d.Rect.center.y);
	}

	static string State(string name)
	{
		// The named object must exist and carry a UIButton; StateName gives strings such as
		// NORMAL, DISABLED, ACTIVE or HIDDEN.
		return Named(name).GetComponent<UIButton>().StateName;
	}

	// ---- the jobs ----

	[Fact]
	public void ChapterSelectOpensFinishedMissionsWithTheirStarsAndGoesOnToTheBriefing()
	{
		string data = Campaign(4);
		Play.Start("ChapterSelect", data);
		Play.Do("click Chapter1");
		Assert.Equal("NORMAL", State("Level_1_button"));
		Assert.Contains("button Level_2_button \"2\" NORMAL [Level_button_1_2] at ", Play.Screen);
		Assert.Equal("DISABLED", State("Level_4_button"));
		Assert.Equal("DISABLED", State("Chapter2"));
		Assert.Contains("button Level_3_button \"3\" NORMAL", Play.Screen);

		// Two frames let the scene change to the briefing take effect before it is checked.
		Play.Do("click Level_2_button", "frames 2");
		Assert.Equal("Briefing", Play.Scene);
		Assert.Equal(2, MenuProperties.nextLevel);
		Assert.True(MenuProperties.isSingleMission);
		// Opening from the chapter select marks a single mission and leaves ChapterSelect on top
		// of the menu stack for the back button.
		Assert.Equal("ChapterSelect", MenuProperties.menuStack.Peek());
	}

	[Fact]
	public void BriefingShowsTheMissionAndSquadKeepsTheDifficultyAndStartsThroughTheLoadingScreen()
	{
		string data = Campaign(6);
		Play.Start("Briefing", data);
		string screen = Play.Screen;
		// The title is the level number, a dot and the level's title text, here "6. " and
		// LEVEL_6_TITLE.
		Assert.Contains("text LabelTitle \"6. " + TextManager.GetText("LEVEL_6_TITLE") + "\"", screen);
		Assert.Contains(TextManager.GetText("LEVEL_BRIEFING_OBJECTIVE"), screen);
		SoldierStorage.SoldierData[] squad = SoldierStorage.activeSoldiers;
		// soldierCountInLevel counts from 0, so level 6 reads index 5.
		Assert.Equal(SoldiersGlobalData.soldierCountInLevel[5], squad.Length);
		foreach (SoldierStorage.SoldierData soldier in squad)
		{
			Assert.Contains("text Name \"" + soldier.name + "\" at ", screen);
		}
		Transform soldiers = Named("Soldiers").transform;
		Assert.Contains(Enumerable.Range(0, soldiers.childCount).Select(i => soldiers.GetChild(i)),
			t => t.Find("Cylinder002") != null && t.Find("Cylinder002").renderer.materials[1].mainTexture.name == "soldier_face" + squad[0].faceId);
		Assert.Contains(Enumerable.Range(0, soldiers.childCount).Select(i => soldiers.GetChild(i)),
			t => t.name == "Rank(Clone)" && t.renderer.material.mainTexture.name == "transparent");

		Play.Do("click Hard");
		Assert.Equal("ACTIVE", State("Hard"));
		Assert.Equal("NORMAL", State("Easy"));
		Play.Do("click StartMission", "frames 2");
		Assert.Equal("LevelLoadingScene", Play.Scene);
		// Choosing Hard and starting the mission stores 2 as the difficulty.
		Assert.Equal(2, MenuProperties.lastDifficultSelection);
		Assert.Matches("text TipText \".{6,}\"", Play.Screen);
		// The loading screen is still up after 2 seconds and gone by 3.2, when the level's own
		// scene has loaded.
		Play.Do("wait 2");
		Assert.Equal("LevelLoadingScene", Play.Scene);
		Play.Do("wait 1.2");
		Assert.Equal(EngineHost.LevelName(6), Play.Scene);
	}

	[Fact]
	public void BriefingStoreBuysASpecialistAnUpgradeAndATrainingAndLeavingSettlesThePurchases()
	{
		// With 50000 CP and 5 dog tags the grenadier costs 15000 (50000 to 35000), the scope 3000
		// (35000 to 32000) and the boot camp training 3 dog tags (5 to 2).
		string data = Campaign(3, 50000, 5);
		Play.Start("Briefing", data);
		Play.Do("click StoreButton", "click TabSoldiers");
		Play.Do(ClickOn(Item("StoreGrenadier")));
		Assert.Equal(TextManager.GetText("BRIEFING_STORE_ITEM_TOPIC_GRENADIER"), Named("ItemTopic").GetComponent<SpriteText>().Text);
		Play.Do("click BuyButton");
		Assert.Equal(35000, CommandPoints.GetCommandPoints());
		Assert.Equal(1, PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier));
		Assert.Contains("Grenadier(Clone)", Enumerable.Range(0, Named("Soldiers").transform.childCount).Select(i => Named("Soldiers").transform.GetChild(i).name));
		// The wallet text groups thousands with a space.
		Assert.Contains("text CPAmountText \"35 000\"", Play.Screen);

		Play.Do("click TabUpgrades");
		Play.Do(ClickOn(Item("StoreScope")), "click BuyButton");
		Assert.Equal(32000, CommandPoints.GetCommandPoints());
		// The Purchased mark under a bought upgrade is scaled to one.
		Assert.Equal(Vector3.one, Item("StoreScope").transform.Find("Purchased").localScale);

		Play.Do("click TabTraining");
		Play.Do(ClickOn(Item("StoreBootCampTraining")), "click BuyButton");
		Assert.Equal(2, DogTags.GetDogTags());
		Assert.True(PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.bootCampTraining));

		// Back: the specialist and the upgrade are given back, the training stays; all of it is saved.
		MenuProperties.pushMenu("ChapterSelect");
		Play.Do("click BackToBriefing", "click BackButton", "frames 2");
		// The grenadier and scope are refunded on leaving: 32000 + 15000 + 3000 = 50000, while the
		// dog tags stay at 2.
		Assert.Equal(50000, CommandPoints.GetCommandPoints());
		MenuProperties.mainMenuLoaded = false;
		// Zeroing the wallet in memory before Load proves the 50000 and the other values below
		// come back from the save file.
		CommandPoints.SetCommandPoints(0);
		SaveSystem.Load();
		Assert.Equal(50000, CommandPoints.GetCommandPoints());
		Assert.Equal(2, DogTags.GetDogTags());
		Assert.True(PlayerPurchasedStuff.IsUpgradeBought(PlayerPurchasedStuff.ItemType.bootCampTraining));
		Assert.Equal(0, PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier));
	}

	[Fact]
	public void UpgradesMenuBuysWithItsButtonsAndShowsTheNewAmounts()
	{
		// Scope costs 3000 CP (20000 to 17000) and boot camp training 3 dog tags (4 to 1); each
		// buy needs a frame before the OnGUI text shows the new amount.
		string data = Campaign(3, 20000, 4);
		Play.Start("MenuUpgrades", data);
		Assert.Contains("guitext MoneyAmount \"Command Points: 20000\"", Play.Screen);
		Play.Do(ClickGui("Scope"), "frames 1");
		Assert.Contains("guitext MoneyAmount \"Command Points: 17000\"", Play.Screen);
		Play.Do(ClickGui("BootCampTraining"), "frames 1");
		Assert.Contains("guitext DogTagsAmount \"Dog Tags: 1\"", Play.Screen);
		Assert.Contains(GUI.HostDraws, d => d.Kind == "Button" && d.Text == "full");
	}

	[Fact]
	public void UpgradesMenuBuysDeltaForceForItsListedPrice()
	{
		string data = Campaign(21, 45000);
		Play.Start("MenuUpgrades", data);
		// The price is read from getPrice, so the button text and the expected wallet both follow
		// the listed price.
		Play.Do(ClickGui("Delta Force (" + UseCommandPoints.getPrice("DeltaForceSpecialist") + "CP)"), "frames 1");
		Assert.Equal(45000 - UseCommandPoints.getPrice("DeltaForceSpecialist"), CommandPoints.GetCommandPoints());
		Assert.True(PlayerPurchasedStuff.IsSpecialistBought(PlayerPurchasedStuff.ItemType.deltaForce));
	}

	[Fact]
	public void RealMoneyStoreListsThePacksAndBuyingOneAddsItToTheWalletWithoutBilling()
	{
		string data = Campaign(3, 1000, 0);
		Play.Start("MenuRealMoney", data);
		Assert.Contains("list ItemListRealMoney (6 items)", Play.Screen);
		Play.Do(ClickOn(Item("StoreCommand1")));
		Assert.Equal(TextManager.GetText("REAL_MONEY_MENU_TOPIC_COMMAND_POINTS"), Named("RealMoneyTopic").GetComponent<SpriteText>().Text);
		Play.Do("click BuyButton");
		// The pack's points are added to the wallet and also counted as permanent points, and no
		// billing step is asked for.
		Assert.Equal(1000 + GameSettings.realMoneyMenuCommandPoints1, CommandPoints.GetCommandPoints());
		Assert.Equal(GameSettings.realMoneyMenuCommandPoints1, CommandPoints.GetPermanentCommandPoints());
		CommandPoints.SetCommandPoints(0);
		// Zeroing and reloading shows the bought points were saved.
		SaveSystem.Load();
		Assert.Equal(1000 + GameSettings.realMoneyMenuCommandPoints1, CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void BackButtonsFollowTheMenuStack()
	{
		string data = Campaign(3, 0, 0);
		Play.Start("ChapterSelect", data);
		// The walk goes chapter select, briefing, upgrades, real-money store, then back through
		// each in turn.
		Play.Do("click Chapter1", "click Level_1_button", "frames 2");
		Assert.Equal("Briefing", Play.Scene);
		Play.Do("click Upgrades", "frames 1");
		Assert.Equal("MenuUpgrades", Play.Scene);
		Play.Do(ClickGui("Buy Points"), "frames 1");
		Assert.Equal("MenuRealMoney", Play.Scene);
		// The real-money store's back button changes scene without a frame being run first.
		Play.Do("click BackButton");
		Assert.Equal("MenuUpgrades", Play.Scene);
		Play.Do(ClickGui("Back"), "frames 1");
		Assert.Equal("Briefing", Play.Scene);
		Play.Do("click BackButton", "frames 2");
		Assert.Equal("ChapterSelect", Play.Scene);
		// a single mission's briefing goes back to the chapter select itself, leaving its entry on the stack
		Assert.Equal(new object[] { "ChapterSelect" }, MenuProperties.menuStack.ToArray());

		// the campaign's briefing goes back to the OnGUI menu that opened it, which takes no click of its own
		MenuProperties.clearStack();
		// The same data folder is reused, so the saved progress still holds for the OnGUI menu.
		Play.Start("Menu", data);
		Play.Do(ClickGui("Campaign"), "frames 1");
		Assert.Equal("Briefing", Play.Scene);
		// The return to the OnGUI menu needs a second of game time before the scene has changed.
		Play.Do("click BackButton", "wait 1");
		Assert.Equal("Menu", Play.Scene);
	}

	[Fact]
	public void PrototypeMenusOpenAndTheirButtonsDoWhatTheirCodeSays()
	{
		string data = Profile(() =>
		{
			// The list is given in the order of lower experience first, so the menu has to sort it
			// for the soldier with 900 xp to come first.
			List<SoldierStorage.SoldierData> living = new List<SoldierStorage.SoldierData>();
			living.Add(new SoldierStorage.SoldierData { id = 1, name = "Miller", xp = 10, killCount = 2 });
			living.Add(new SoldierStorage.SoldierData { id = 2, name = "Hart", xp = 900, killCount = 30 });
			SoldierStorage.SetLivingSoldierList(living);
			SaveSystem.SaveSoldiers();
		});
		Play.Start("MenuTopSoldiers", data);
		List<string> labels = GUI.HostDraws.Where(d => d.Kind == "Label").Select(d => d.Text).ToList();
		Assert.StartsWith("Hart: 900 xp", labels[0]);
		Assert.StartsWith("Miller: 10 xp", labels[1]);

		// Each pushed entry lets the next menu's Back return to MenuTopSoldiers; MenuSocial's Back
		// pops one, so another is pushed before MenuStartMission.
		MenuProperties.pushMenu("MenuTopSoldiers");
		Play.Do("load MenuSocial");
		Play.Do(ClickGui("Back"), "frames 1");
		Assert.Equal("MenuTopSoldiers", Play.Scene);

		MenuProperties.pushMenu("MenuTopSoldiers");
		Play.Do("load MenuStartMission", "frames 1");
		Play.Do(ClickGui("Cemetary"), "frames 1");
		Assert.Equal("MenuCemetary", Play.Scene);
		Assert.Contains(GUI.HostDraws, d => d.Text == "MenuCemetary");
		Play.Do(ClickGui("Back"), "frames 1");
		Assert.Equal("MenuStartMission", Play.Scene);

		Play.Do("load MenuSingleMissions", "frames 1");
		// The single missions menu draws one button per reached level besides Back.
		Assert.Equal(MenuProperties.levelProgress, GUI.HostDraws.Count(d => d.Kind == "Button" && d.Text != "Back"));
	}

	[Fact]
	public void CarouselTurnsWhenDraggedAndRelabelsItsItems()
	{
		// Started without a data folder, as the carousel needs no profile.
		Play.Start("SliderSystem");
		Transform slider = Named("Slider").transform;
		Assert.Equal("0", slider.GetChild(2).GetChild(0).GetComponent<TextMesh>().text);
		// A leftward drag of 200 pixels and three seconds to settle turn the carousel by one, so
		// the label on the third child goes from 0 to 1.
		Play.Do("drag 800 384 600 384", "wait 3");
		Assert.Equal("1", slider.GetChild(2).GetChild(0).GetComponent<TextMesh>().text);
	}

	// ---- the rules they rest on ----

	[Fact]
	public void ChapterIntroGoesOnToTheBriefingWhenSkippedOrWhenItsFadeEnds()
	{
		string data = Campaign(1);
		Play.Start("chapter1_intro", data);
		Assert.Contains("text Header \"" + TextManager.GetText("CHAPTER_INTRO_HEADER_1") + "\" at ", Play.Screen);
		Assert.Contains("text Name \"" + TextManager.GetText("CHAPTER_INTRO_NAME_1") + "\" at ", Play.Screen);
		// A skip key pressed at once is ignored; after one second the same key goes on to the
		// briefing.
		Play.Do("key Space");
		Assert.Equal("chapter1_intro", Play.Scene);
		Play.Do("wait 1", "key Space", "frames 1");
		Assert.Equal("Briefing", Play.Scene);

		Play.Start("chapter2_intro", data);
		// Without a key the intro moves on by itself once 8.1 seconds have passed.
		Play.Do("wait 8.1");
		Assert.Equal("Briefing", Play.Scene);

		Play.Start("chapter4_intro", data);
		// The fourth chapter's intro leads to the credits instead of the briefing.
		Play.Do("wait 1.1", "key Space", "frames 1");
		Assert.Equal("Credits", Play.Scene);
	}

	[Fact]
	public void LevelSelectHidesUnreachedLevelsAndChoosesTheNextCampaignMission()
	{
		string data = Campaign(3);
		// The chapter is set before Play.Start; Campaign leaves it as it was.
		MenuProperties.selectedChapter = 0;
		Play.Start("LevelSelect", data);
		List<GameObject> stars = Enumerable.Range(0, 10).Select(i => Named("Place" + i).transform.GetChild(0).gameObject).ToList();
		Assert.Equal("Star1(Clone)", stars[0].name);
		Assert.Equal("Star2(Clone)", stars[1].name);
		// With Campaign(3) the first two levels have 1 and 2 stars and the reached third level has
		// none, so its place holds Star0; the fourth, not reached, is hidden.
		Assert.Equal("Star0(Clone)", stars[2].name);
		Assert.Equal("HIDDEN", stars[3].GetComponent<UIButton>().StateName);
		// A click on a hidden level does nothing but print the message caught here.
		Assert.Equal("(Star0(Clone) is disabled or hidden)", Capture(() => Play.Do(ClickOn(stars[5]))).Trim());
		Play.Do(ClickOn(stars[2]), "frames 1");
		Assert.Equal("Briefing", Play.Scene);
		Assert.Equal(3, MenuProperties.nextLevel);
		// Choosing from the level select plays the campaign, not a single mission.
		Assert.False(MenuProperties.isSingleMission);
	}

	static string Capture(Action action)
	{
		// Console.Out is swapped for a StringWriter and restored in finally, even when the action
		// throws, so later output goes to the console again.
		TextWriter old = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return writer.ToString();
	}

	[Fact]
	public void StoreRefusesAPurchaseWithoutEnoughPointsAndKeepsLockedSpecialistsLocked()
	{
		// 10000 CP is too little for the machine gunner, and 2 dog tags too few for boot camp
		// training, which costs 3.
		string data = Campaign(3, 10000, 2);
		Play.Start("Briefing", data);
		Play.Do("click StoreButton", "click TabSoldiers");
		Play.Do(ClickOn(Item("StoreMachineGunner")));
		Assert.Equal("DISABLED", State("BuyButton"));
		Assert.Contains("(BuyButton is disabled or hidden)", Capture(() => Play.Do("click BuyButton")));
		Assert.Equal(10000, CommandPoints.GetCommandPoints());
		Assert.Equal(0, PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner));
		// the medic comes with level 11: locked
		Assert.Equal(new Vector3(0.65f, 1f, 1f), Item("StoreMedic").transform.Find("Lock").localScale);

		Play.Do("click TabTraining");
		Play.Do(ClickOn(Item("StoreBootCampTraining")));
		Assert.Equal("DISABLED", State("BuyButton"));
		Assert.Equal(2, DogTags.GetDogTags());
	}

	[Fact]
	public void UnlockSpecialistsStaysInForceUntilItIsBoughtInTheRealMoneyStore()
	{
		// The delta force specialist costs 40000 here, as 100000 drops to 60000 once it is bought.
		string data = Campaign(1, 100000, 0);
		Play.Start("Briefing", data);
		Play.Do("click StoreButton", "click TabSoldiers");
		Play.Do(ClickOn(Item("StoreDeltaForceSpecialist")));
		Assert.Equal("DISABLED", State("BuyButton"));
		Assert.False(PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.deltaForce));

		// Loading a scene keeps the same run and profile, so the unlock bought there is in force
		// back in the briefing.
		Play.Do("load MenuRealMoney");
		Play.Do(ClickOn(Item("StoreUnlock")), "click BuyButton");
		Assert.True(PlayerPurchasedStuff.IsUnlockSpecialistsBought());
		Assert.Equal(Vector3.one, Item("StoreUnlock").transform.Find("Purchased").localScale);
		// The unlock is bought once, so its buy button turns disabled afterward.
		Assert.Equal("DISABLED", State("BuyButton"));

		Play.Do("load Briefing", "click StoreButton", "click TabSoldiers");
		Play.Do(ClickOn(Item("StoreDeltaForceSpecialist")));
		Assert.Equal("NORMAL", State("BuyButton"));
		Play.Do("click BuyButton");
		Assert.Equal(60000, CommandPoints.GetCommandPoints());
	}
}
