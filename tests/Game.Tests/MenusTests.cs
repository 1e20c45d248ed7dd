/*
 * Runs the game from its start through the Player with xUnit: Fresh sets the profile, menu,
 * settings and text statics back to their declared starting values through reflection, standing
 * for a new run of the program, and NewGame and Restart pair it with Play.Start on a new or the
 * same data folder. Each case then types commands, checks scenes, screen text and statics, and
 * looks at the save files in the data folder. Because statics survive between scenes and cases,
 * Fresh has to come before every Play.Start that stands for starting the program again.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start of the game through the Player: profiles, saves, settings, languages, main menu, extras, credits, quitting.
public class MenusTests
{
	// What a new run of the program starts with: the profiles, menu, settings and text statics as the game declares them.
	internal static void Fresh()
	{
		// Each profile array is replaced by one of GetMaxNumberOfProfiles slots, so no name, level
		// or wallet of an earlier run is left.
		Set(typeof(ProfileCore), "profileNames", new string[ProfileCore.GetMaxNumberOfProfiles()]);
		Set(typeof(ProfileCore), "levels", new int[ProfileCore.GetMaxNumberOfProfiles()]);
		Set(typeof(ProfileCore), "cps", new int[ProfileCore.GetMaxNumberOfProfiles()]);
		Set(typeof(ProfileCore), "profile", 1);
		foreach (string flag in new[] { "inited", "resetProfile", "needReload", "loadedViaMainMenu" })
		{
			Set(typeof(ProfileCore), flag, false);
		}
		// ProfileCore's language is nulled here, while TextManager's is set to an empty string
		// further down.
		Set(typeof(ProfileCore), "language", null);
		MenuProperties.mainMenuLoaded = false;
		MenuProperties.nextMissionIsZombie = false;
		MenuProperties.menuStack.Clear();
		GameSettings.isCursorQuestionAsked = false;
		GameSettings.useHardwareCursor = true;
		GameSettings.isCursorsInitialized = false;
		GameSettings.masterVolume = 1f;
		Set(typeof(HardwareCursors), "isCursorSet", false);
		TextManager.isStarted = false;
		TextManager.language = "";
		AudioListener.volume = 1f;
	}

	static void Set(Type type, string field, object value)
	{
		// GetField finds public and private statics; for a field that does not exist it gives null
		// and SetValue then throws, so a renamed field fails the case at once.
		type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	// First start: the splash, the profile screen, a name typed, the cursor question answered; the main menu shows.
	static string NewGame(string name)
	{
		Fresh();
		// Play.Start with a null scene starts the game from its start in a new data folder and
		// returns that folder.
		string data = Play.Start(null);
		// 5.5 seconds pass the splash, the typed name makes the profile, and PopupNo answers the
		// cursor question.
		Play.Do("wait 5.5", "type " + name, "click PopupNo");
		return data;
	}

	// The program started again on the same data folder, at the given scene (the game's start when null).
	static void Restart(string data, string scene = "profile")
	{
		Fresh();
		// The same data folder is read again, so the earlier run's saves are what the new run
		// finds.
		Play.Start(scene, data);
	}

	static string Label(string name)
	{
		return Program.Find(name).GetComponent<UIActionBtn>().Text;
	}

	// ---- the jobs ----

	[Fact]
	public void FirstStartGoesFromTheSplashToTheProfileScreenAndATypedNameReachesTheMainMenu()
	{
		Fresh();
		string data = Play.Start(null);
		Play.Do("wait 5.5");
		Assert.Equal("profile", Play.Scene);
		Assert.Contains("textfield NameField", Play.Screen);
		// Typing the name alone creates the profile and opens the main menu, without a click on
		// Create.
		Play.Do("type Anna");
		Assert.Equal("MenuMain", Play.Scene);
		Assert.Contains("text ProfileName \"Anna\"", Play.Screen);
		Assert.Contains("button PopupYes", Play.Screen);
		foreach (string file in new[] { "profiles.dat", "settings.dat", "profile1.dat", "profile1_soldiers.dat" })
		{
			Assert.True(File.Exists(Path.Combine(data, file)), file);
		}
	}

	[Fact]
	public void StartingAgainLoadsTheLastProfileWhoseLevelAndCommandPointsTheProfileScreenLists()
	{
		string data = NewGame("Anna");
		Play.Do("load Menu", "click 512 465", "frames 1", "click 353 192", "frames 1");   // Reset, then "Unlock 10"
		Assert.Equal("Menu", Play.Scene);
		// Started again from the top, the game skips the profile screen and opens the main menu
		// with the last profile.
		Restart(data, null);
		Play.Do("wait 5.5");
		Assert.Equal("MenuMain", Play.Scene);
		Assert.Contains("text ProfileName \"Anna\"", Play.Screen);
		Play.Do("click Profile");
		Assert.Equal("profile", Play.Scene);
		Assert.Equal("Anna", Label("Button1"));
		Assert.Equal(CommandPoints.GetCommandPoints().ToString(), Program.Find("CP1").transform.Find("Amount").GetComponent<SpriteText>().Text);
		Assert.True(CommandPoints.GetCommandPoints() >= 100000);
		// The level column shows finished levels: progress 11 reads as 10.
		Assert.Equal("10", Program.Find("Level1").transform.Find("Percentage").GetComponent<SpriteText>().Text);
		Assert.Equal("New profile", Label("Button2"));
		Play.Do("click Button1");
		Assert.Equal("MenuMain", Play.Scene);
		Assert.Equal(11, MenuProperties.levelProgress);
	}

	[Fact]
	public void DeletingTheOnlyProfileRemovesItsFilesAndAsksForANewOne()
	{
		string data = NewGame("Anna");
		Restart(data, null);
		Play.Do("wait 5.5", "click Profile", "click Delete1");
		Assert.Contains("text DeleteName \"Anna\"", Play.Screen);
		// With no other profile left, deleting returns to the profile screen asking for a name.
		Play.Do("click DeleteYes");
		Assert.Equal("profile", Play.Scene);
		Assert.False(File.Exists(Path.Combine(data, "profile1.dat")));
		Assert.False(File.Exists(Path.Combine(data, "profile1_soldiers.dat")));
		Assert.Contains("textfield NameField", Play.Screen);
		Assert.DoesNotContain("button Button1", Play.Screen);
		Restart(data);
		// After a restart the first name slot is an empty string, so the deleted name was removed
		// from the saved profile list too.
		Assert.Equal("", ProfileCore.getProfileNames()[0]);
		Assert.Contains("textfield NameField", Play.Screen);
	}

	[Fact]
	public void TheVolumeSliderSetsTheMasterVolumeWhichIsThereAfterARestart()
	{
		string data = NewGame("Anna");
		Play.Do("click Settings", "slide VolumeSlider 0.4");
		// The precision 3 compares the volumes rounded to three decimals.
		Assert.Equal(0.4f, AudioListener.volume, 3);
		Play.Do("click SettingsClose");
		Assert.DoesNotContain("VolumeSlider", Play.Screen);
		Restart(data, null);
		Play.Do("wait 5.5");
		Assert.Equal("MenuMain", Play.Scene);
		Assert.Equal(0.4f, AudioListener.volume, 3);
		Play.Do("click Settings");
		// The slider shows the restored volume with two decimals.
		Assert.Contains("slider VolumeSlider 0.40", Play.Screen);
	}

	[Fact]
	public void ChangingTheLanguageRetextsTheMenuAndIsKeptInTheProfiles()
	{
		string data = NewGame("Anna");
		Assert.Equal("Campaign", Label("Campaign"));
		// The language is changed without leaving the main menu; its buttons are retexted in
		// place.
		Play.Do("click Settings", "click French");
		Assert.Equal("MenuMain", Play.Scene);
		Assert.Equal("Campagne", Label("Campaign"));
		Assert.Equal("Changer de profil", Label("Profile"));
		Restart(data, null);
		Play.Do("wait 5.5");
		// The chosen language comes back from the saved profiles after a restart.
		Assert.Equal("French", ProfileCore.getLanguage());
		Assert.Equal("Campagne", Label("Campaign"));
	}

	[Fact]
	public void ResetFromTheOnGuiMenuStartsTheProgressOverAndGoesBack()
	{
		string data = NewGame("Anna");
		Play.Do("load Menu", "click 512 465", "frames 1");   // Reset
		Assert.Equal("MenuReset", Play.Scene);
		Assert.Contains("Reset your progress?", Play.Screen);
		Play.Do("click 353 192", "frames 1");   // Unlock 10
		Assert.Equal(11, MenuProperties.levelProgress);
		// After Unlock 10 raised progress to 11, Reset and Yes take it back to 1 and the wallet to
		// 0, and the restart below shows that was saved.
		Play.Do("click 512 465", "frames 1", "click 328 384", "frames 1");   // Reset, Yes
		Assert.Equal("Menu", Play.Scene);
		Assert.Equal(1, MenuProperties.levelProgress);
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		Restart(data, "MenuMain");
		Assert.Equal(1, MenuProperties.levelProgress);
	}

	[Fact]
	public void ExtrasOpenTheCreditsWhichFillFromTheCreditsFileInTheLanguageAndScroll()
	{
		NewGame("Anna");
		Play.Do("click Settings", "click German", "click Extras");
		Assert.Equal("MenuExtras", Play.Scene);
		Play.Do("click Credits");
		Assert.Equal("Credits", Play.Scene);
		UIScrollList list = Program.Find("CreditsList").GetComponent<UIScrollList>();
		// Each list item keeps its text on a TextGO child's SpriteText.
		string[] texts = Enumerable.Range(0, list.Count).Select(i => ((Component)list.GetItem(i)).transform.Find("TextGO").GetComponent<SpriteText>().Text).ToArray();
		Assert.Equal("Spieldesign", texts[0]);
		Assert.Equal("Aino Virtanen", texts[1]);
		// Neither untranslated text keys nor lines starting with // from the credits file reach
		// the list.
		Assert.DoesNotContain(texts, t => t.Contains("CREDITS_") || t.StartsWith("//"));
		float start = list.ScrollPosition;
		Play.Do("wait 2");
		// Two seconds of game time move the list's scroll position on.
		Assert.True(list.ScrollPosition > start);
		Play.Do("click Back", "frames 1");
		Assert.Equal("MenuExtras", Play.Scene);
		Play.Do("wait 1.5");
		// The credits music object is gone 1.5 seconds after leaving the credits.
		Assert.Null(GameObject.Find("CreditsMusic"));
		Play.Do("click Back", "frames 1");
		Assert.Equal("MenuMain", Play.Scene);
	}

	[Fact]
	public void QuittingThroughTheExitDialogEndsThePlayer()
	{
		NewGame("Anna");
		Play.Do("click Quit");
		Assert.Contains("text ExitQuestion \"Quit the game?\"", Play.Screen);
		Play.Do("click ExitNo");
		Assert.DoesNotContain("ExitQuestion", Play.Screen);
		Play.Do("key Escape");
		Assert.Contains("ExitQuestion", Play.Screen);
		Assert.False(EngineHost.QuitRequested);
		// Execute gives false for the command that ends the Player, and only then is QuitRequested
		// set.
		Assert.False(Program.Execute("click ExitYes"));
		Assert.True(EngineHost.QuitRequested);
	}

	// ---- the rules and error paths they rest on ----

	[Fact]
	public void AnEmptyNameIsRefusedAndMakesNoProfile()
	{
		Fresh();
		string data = Play.Start("profile");
		// An empty name keeps the Create button disabled, writes no profile file, and a click on
		// Create then does nothing.
		Play.Do("type ");
		Assert.Equal("profile", Play.Scene);
		Assert.Contains("button Create \"Create\" DISABLED", Play.Screen);
		Assert.False(File.Exists(Path.Combine(data, "profile1.dat")));
		Play.Do("click Create");
		Assert.Equal("profile", Play.Scene);
		Play.Do("type Bo");
		Assert.Equal("MenuMain", Play.Scene);
	}

	[Fact]
	public void TheCursorQuestionIsAskedOnceAndEscapeWhileItShowsQuitsWithTheAnswerSaved()
	{
		Fresh();
		string data = Play.Start("profile");
		Play.Do("type Anna");
		// On a new profile the log reports the hardware cursor and the cursor prompt is shown.
		Assert.Contains(Play.Log, l => l.StartsWith("Hardware cursor: NORMAL"));
		Assert.NotNull(GameObject.Find("cursorprompt"));
		// Escape while the prompt shows ends the Player; after a restart the question counts as
		// asked and the hardware cursor as off.
		Assert.False(Program.Execute("key Escape"));
		Restart(data, "MenuMain");
		Assert.True(GameSettings.isCursorQuestionAsked);
		Assert.False(GameSettings.useHardwareCursor);
		Assert.Null(GameObject.Find("cursorprompt"));

		Fresh();
		data = Play.Start("profile");
		// Answering No gives the same saved result as quitting with the prompt open.
		Play.Do("type Anna", "click PopupNo");
		Assert.Null(GameObject.Find("cursorprompt"));
		Restart(data, "MenuMain");
		Assert.True(GameSettings.isCursorQuestionAsked);
		Assert.False(GameSettings.useHardwareCursor);
	}

	[Fact]
	public void ANewProfileStartsOverAndChoosingAnotherOneLoadsItsOwnProgress()
	{
		string data = NewGame("Anna");
		Play.Do("load Menu", "click 512 465", "frames 1", "click 353 192", "frames 1");   // Anna: Unlock 10
		Play.Do("load MenuMain");
		int[] achievements = AchievementAgent.GetData();
		achievements[11 + (int)AchievementAgent.AchievementType.DIVERSE_TACTICS] = 2;	// Anna has earned Diverse tactics
		AchievementAgent.SetData(achievements);
		ZombieScore.SetHighScore(900);
		// Button2 is the free slot, so the typed name makes a second profile that starts with no
		// progress, wallet, achievement or high score.
		Play.Do("click Profile", "click Button2", "type Ben");
		Assert.Equal("MenuMain", Play.Scene);
		Assert.Contains("text ProfileName \"Ben\"", Play.Screen);
		Assert.Equal(1, MenuProperties.levelProgress);
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		Assert.True(AchievementAgent.IsAchievementLocked((int)AchievementAgent.AchievementType.DIVERSE_TACTICS));
		Assert.Equal(0, ZombieScore.GetHighScore());
		Assert.True(File.Exists(Path.Combine(data, "profile2.dat")));
		// Choosing the first profile again brings back its own progress, wallet, achievement and
		// high score.
		Play.Do("click Profile", "click Button1");
		Assert.Equal(11, MenuProperties.levelProgress);
		Assert.True(CommandPoints.GetCommandPoints() >= 100000);
		Assert.False(AchievementAgent.IsAchievementLocked((int)AchievementAgent.AchievementType.DIVERSE_TACTICS));
		Assert.Equal(900, ZombieScore.GetHighScore());
		Play.Do("click Profile", "click Delete1", "click DeleteYes");
		// Deleting the first profile while the second exists makes the second the current one.
		Assert.Equal(2, ProfileCore.GetProfile());
		Assert.Equal("Ben", Label("Button2"));
		Assert.DoesNotContain("button Button1 \"Anna\"", Play.Screen);
	}

	[Fact]
	public void TheSoldierListsOfAProfileAreSavedAndLoadedBack()
	{
		string data = NewGame("Anna");
		SoldierStorage.SoldierData soldier = new SoldierStorage.SoldierData { id = 7, name = "Pvt. Smith", xp = 12.5f, hp = 80f, killCount = 3, faceId = 4, isDead = true };
		SoldierStorage.SetDeadSoldierList(new System.Collections.Generic.List<SoldierStorage.SoldierData> { soldier });
		SaveSystem.SaveSoldiers();
		// The in-memory list is emptied before LoadSoldiers, so the soldier checked below must
		// come from the save file.
		SoldierStorage.SetDeadSoldierList(new System.Collections.Generic.List<SoldierStorage.SoldierData>());
		SaveSystem.LoadSoldiers();
		SoldierStorage.SoldierData back = SoldierStorage.GetDeadSoldierList().Single();
		Assert.Equal(soldier.name, back.name);
		Assert.Equal(soldier.xp, back.xp);
		Assert.Equal(soldier.killCount, back.killCount);
		Assert.True(back.isDead);
		// Only the dead list was set, so the living list loads back empty.
		Assert.Empty(SoldierStorage.GetLivingSoldierList());
	}

	[Fact]
	public void TheSocialLinksAskBeforeOpeningTheirPage()
	{
		NewGame("Anna");
		Play.Do("click Facebook");
		Assert.Contains("text PopupText \"http://www.social.example/gamepage\"", Play.Screen);
		// Cancelling the popup opens no page and removes the popup object.
		Play.Do("click PopupCancel");
		Assert.DoesNotContain(Play.Log, l => l.StartsWith("Open URL"));
		Assert.Null(GameObject.Find("storepopup"));
		Play.Do("click Twitter", "click PopupOpen");
		// Only confirming with PopupOpen logs the page being opened.
		Assert.Contains("Open URL: https://social.example/#!/studio", Play.Log);
	}

	[Fact]
	public void InChineseTheMenuTextsTakeTheChineseFontWhoseCharactersCharFinderLists()
	{
		NewGame("Anna");
		Play.Do("click Settings", "click Chinese");
		Assert.Equal("战役", Label("Campaign"));
		SpriteText text = Program.Find("Campaign").GetComponent<UIActionBtn>().spriteText;
		Assert.Equal("chinese", text.font.name);
		Assert.StartsWith("info face=\"chinese\"", text.font.text);
		// The trailing space stops a shorter id from matching the start of a longer one, so id=12
		// cannot match id=123.
		Assert.Contains("char id=" + (int)'战' + " ", text.font.text);

		string cwd = Directory.GetCurrentDirectory();
		string tool = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(tool);
		try
		{
			// The charfinder scene writes chineseChars.txt into the working directory, so it runs
			// with a new temporary folder as that directory, and finally puts the old one back
			// even if the start throws.
			Directory.SetCurrentDirectory(tool);
			Play.Start("charfinder");
		}
		finally
		{
			Directory.SetCurrentDirectory(cwd);
		}
		string chars = File.ReadAllText(Path.Combine(tool, "chineseChars.txt"));
		Assert.Contains("战", chars);
		// Each character is written once in the file.
		Assert.Equal(chars.Length, chars.Distinct().Count());
		// Characters below a space, such as line breaks, are skipped; every other listed character
		// must have its own entry in the Chinese font.
		foreach (char c in chars.Where(c => c >= ' '))
		{
			Assert.Contains("char id=" + (int)c + " ", text.font.text);
		}
	}
}
