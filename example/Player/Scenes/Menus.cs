// Scene builders: the start of the game after the splash: "start_2" (the second logo), "profile" (MenuProfile),
// "MenuMain" (MainMenu with its settings and exit dialogs), "MenuReset", "MenuExtras" (ExtraButtons), "Credits"
// (CreditsController), the OnGUI menus "Menu" (MainMenu's OnGUI buttons) and "MenuCards", and the "charfinder" tool.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static bool chineseMaterials;

	// The scene's objects that every menu holds: the cameras, LevelInit (MyDeviceOrientation loads the language)
	// and, when asked for, the LevelLoader (LevelLoad with its loading screen).
	static Camera MenuBase(bool levelLoader)
	{
		if (!chineseMaterials)
		{
			// ChineseAssets' font materials: placeholders (the font description is Resources/Chinese/chinese.txt)
			Resources.HostRegisterFolder("Chinese/", typeof(Material));
			chineseMaterials = true;
		}
		// behind the dialogs that the menus open nearer to the camera (z -5 to -20)
		Cam().transform.position = new Vector3(0f, 0f, -50f);
		Camera ui = Cam("UI Camera", "UICamera");
		ui.transform.position = new Vector3(0f, 0f, -50f);
		ui.depth = 1f;
		Add<MyDeviceOrientation>(Obj("LevelInit", null, "LevelInit"));
		if (levelLoader)
		{
			GameObject loading = MenuPrefab("LoadingScreen");
			MenuLabel("LoadingText", loading, "MENU_LOADING");
			Add<LevelLoad>(Obj("LevelLoader", null, "LevelLoader"), l => l.levelLoader = loading.transform);
		}
		return ui;
	}

	// An object kept as a prefab (an inspector field), out of the scene; its children are made under it.
	static GameObject MenuPrefab(string name)
	{
		GameObject go = new GameObject(name);
		Resources.HostRegister("Menus/" + name, go);
		return go;
	}

	// A SpriteText showing the text of a language key, in the Chinese font when the language is Chinese.
	static SpriteText MenuLabel(string name, GameObject parent, string key)
	{
		SpriteText t = Text(name, parent, key);
		t.font = new TextAsset("") { name = "menufont" };
		Add<SpriteTextLocalization>(t.gameObject, l => l.key = key);
		Add<ChineseAssets>(t.gameObject);
		return t;
	}

	// An EZ GUI button whose label (child "control_text") shows a language key, or a text set in code when key is null.
	static UIActionBtn MenuBtn(string name, GameObject parent, string key, MonoBehaviour script, string method)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>();
		UIActionBtn b = go.AddComponent<UIActionBtn>();
		b.spriteText = key != null ? MenuLabel("control_text", go, key) : Text("control_text", go, "");
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	[Scene("start_2", 60)]
	static void Start2()
	{
		MenuBase(false);
		GameObject logo = Obj("Logo");
		Add<GUITexture>(logo).texture = new Texture2D(512, 256) { name = "start_2" };
		Add<LoadAsyncLevel>(logo);
		Add<AnimationEventStandIn>(logo, e => { e.time = 2f; e.function = "LoadLevel"; e.parameter = "profile"; });
	}

	[Scene("profile", 61)]
	static void Profile()
	{
		MenuBase(false);
		GameObject logic = Obj("Logic");
		MenuProfile menu = Add<MenuProfile>(logic);
		MenuLabel("Title", null, "PROFILE_SELECT");
		int slots = ProfileCore.GetMaxNumberOfProfiles();
		menu.buttonsInOrder = new GameObject[slots];
		menu.platesInOrder = new GameObject[slots];
		menu.cpsInOrder = new GameObject[slots];
		menu.percentageInOrder = new GameObject[slots];
		menu.deletesInOrder = new GameObject[slots];
		for (int i = 0; i < slots; i++)
		{
			int n = i + 1;
			menu.buttonsInOrder[i] = MenuBtn("Button" + n, null, null, menu, "Button" + n).gameObject;
			menu.platesInOrder[i] = Obj("Plate" + n);
			Add<MeshRenderer>(menu.platesInOrder[i]);
			menu.cpsInOrder[i] = Obj("CP" + n);
			Text("Amount", menu.cpsInOrder[i], "0");
			menu.percentageInOrder[i] = Obj("Level" + n);
			Text("Percentage", menu.percentageInOrder[i], "0");
			menu.deletesInOrder[i] = MenuBtn("Delete" + n, null, "PROFILE_DELETE", menu, "DeleteSelected" + n).gameObject;
		}

		menu.newProfileMenu = Obj("NewProfile");
		MenuLabel("EnterName", menu.newProfileMenu, "PROFILE_ENTER_NAME");
		UIActionBtn create = MenuBtn("Create", menu.newProfileMenu, "PROFILE_CREATE", menu, "NewCreated");
		GameObject field = Obj("NameField", menu.newProfileMenu);
		field.AddComponent<MeshRenderer>();
		field.AddComponent<BoxCollider>();
		UITextField text = Add<UITextField>(field, f => { f.spriteText = Text("control_text", field, "Name"); f.maxLength = 16; });
		text.Text = "Name";
		Add<MenuProfileNameInput>(field, m => m.createButton = create.gameObject);
		menu.textField = field;
		menu.newProfileMenu.SetActiveRecursively(false);

		menu.deleteProfileMenu = Obj("DeleteProfile");
		MenuLabel("DeleteQuestion", menu.deleteProfileMenu, "PROFILE_DELETE_QUESTION");
		menu.deleteProfileName = Text("DeleteName", menu.deleteProfileMenu, "").gameObject;
		MenuBtn("DeleteYes", menu.deleteProfileMenu, "MENU_YES", menu, "DeleteSelected");
		MenuBtn("DeleteNo", menu.deleteProfileMenu, "MENU_NO", menu, "DeleteCancel");
		menu.deleteProfileMenu.SetActiveRecursively(false);

		menu.realBlackPlane = Obj("RealBlackPlane");
		Add<MeshRenderer>(menu.realBlackPlane);
	}

	[Scene("MenuMain", 62)]
	static void MenuMainScene()
	{
		MenuBase(true);
		GameObject logic = Obj("Logic");
		MainMenu main = Add<MainMenu>(logic, m => { m.useOnGUI = false; m.settingsPrefab = SettingsPrefab(); m.ExitDialog = ExitDialogPrefab(); });
		MenuLabel("GameName", null, "GAME_NAME");
		main.CampaignButton = MenuBtn("Campaign", null, "MENU_CAMPAIGN", main, "LoadCampaign").transform;
		main.MissionsButton = MenuBtn("Missions", null, "MENU_MISSIONS", main, "LoadMissions").transform;
		MenuBtn("Zombie", null, "MENU_ZOMBIE", main, "LoadZombie");
		MenuBtn("Extras", null, "MENU_EXTRAS", main, "LoadExtras");
		MenuBtn("Settings", null, "MENU_SETTINGS", main, "LoadSettings");
		MenuBtn("Quit", null, "MENU_QUIT", main, "LoadQuit");
		MenuBtn("Twitter", null, null, main, "TwitterLink").Text = "Twitter";
		MenuBtn("Facebook", null, null, main, "FacebookLink").Text = "Facebook";

		GameObject profile = Obj("ProfileHandler");
		MainMenuProfileHandler handler = Add<MainMenuProfileHandler>(profile, h => h.profileName = Text("ProfileName", profile, "").gameObject);
		MenuBtn("Profile", profile, "MENU_PROFILE", handler, "LoadProfileMenu");
	}

	// The settings popup (MainMenu.LoadSettings): the volume slider, the language buttons and flag, a close button.
	static GameObject SettingsPrefab()
	{
		GameObject settings = MenuPrefab("Settings");
		AbortConfirmation dialog = Add<AbortConfirmation>(settings);
		MenuLabel("VolumeText", settings, "SETTINGS_VOLUME");
		GameObject slider = Obj("VolumeSlider", settings);
		slider.AddComponent<MeshRenderer>();
		slider.AddComponent<BoxCollider>();
		Add<UISlider>(slider);
		Add<PCSettingsVolumeSlider>(slider);
		GameObject fake = Obj("VolumeFakeSlider", settings);
		fake.AddComponent<BoxCollider>();
		Add<PCSettingsVolumeFakeSlider>(fake, f => f.realSlider = slider);

		MenuLabel("LanguageText", settings, "SETTINGS_LANGUAGE");
		GameObject flag = Obj("Flag", settings);
		flag.AddComponent<MeshRenderer>();
		string[] languages = { "English", "French", "German", "Italian", "Spanish", "Chinese" };
		Add<FlagTextureChanger>(flag, f => f.flagTextures = System.Array.ConvertAll(languages, l => new Texture2D(64, 32) { name = "flag_" + l.ToLowerInvariant() }));
		GameObject languagesGO = Obj("Languages", settings);
		GameObject background = Obj("LanguageBackground", settings);
		background.AddComponent<MeshRenderer>();
		LanguageSlider languageSlider = Add<LanguageSlider>(languagesGO, l => l.sliderBg = background);
		MenuBtn("LanguageToggle", settings, null, languageSlider, "Slide").Text = "Language";
		string[] methods = { "LanguageEnglish", "LanguageFrench", "LanguageGerman", "LanguageItaly", "LanguageSpanish", "LanguageChina" };
		string[] names = { "English", "Français", "Deutsch", "Italiano", "Español", "中文" };
		for (int i = 0; i < languages.Length; i++)
		{
			MenuBtn(languages[i], languagesGO, null, languageSlider, methods[i]).Text = names[i];
		}
		MenuBtn("SettingsClose", settings, "MENU_CLOSE", dialog, "RemoveDialog");
		return settings;
	}

	// The exit dialog (MainMenu.Quit): quit the game or go on.
	static GameObject ExitDialogPrefab()
	{
		GameObject exit = MenuPrefab("ExitDialog");
		AbortConfirmation dialog = Add<AbortConfirmation>(exit);
		MenuLabel("ExitQuestion", exit, "EXIT_QUESTION");
		MenuBtn("ExitYes", exit, "MENU_YES", dialog, "RealExit");
		MenuBtn("ExitNo", exit, "MENU_NO", dialog, "RemoveDialog");
		return exit;
	}

	[Scene("MenuReset", 63)]
	static void MenuResetScene()
	{
		MenuBase(false);
		Add<MenuReset>(Obj("Logic"));
	}

	[Scene("MenuExtras", 64)]
	static void MenuExtrasScene()
	{
		MenuBase(true);
		ExtraButtons extras = Add<ExtraButtons>(Obj("Logic"));
		extras.TopSoldierGO = Obj("TopSoldiers");
		MenuLabel("TopSoldiersTitle", extras.TopSoldierGO, "MENU_TOP_SOLDIERS");
		extras.CreditsButtonGO = MenuBtn("Credits", null, "MENU_CREDITS", extras, "OpenCredits").gameObject;
		extras.AchievementsButtonGO = MenuBtn("AchievementsButton", null, "MENU_ACHIEVEMENTS", extras, "OpenAchievements").gameObject;
		extras.AchievementsGO = Obj("Achievements");
		MenuLabel("AchievementsTitle", extras.AchievementsGO, "MENU_ACHIEVEMENTS");
		MenuBtn("X", extras.AchievementsGO, null, extras, "XPressed").Text = "X";
		// an icon for each achievement, the campaign's then the zombie mode's (AchievementTextureChanger: texture 0 when
		// locked, 1 when earned), its description under it
		string[] achievements = System.Enum.GetNames(typeof(AchievementAgent.AchievementType));
		achievements = achievements.Concat(System.Enum.GetNames(typeof(AchievementAgent.ZombieAchievementType))).ToArray();
		for (int i = 0; i < achievements.Length; i++)
		{
			GameObject icon = Obj(achievements[i], extras.AchievementsGO);
			icon.transform.localPosition = new Vector3(-24f + 12f * (i % 5), 14f - 7f * (i / 5), 0f);
			Add<MeshRenderer>(icon);
			Texture2D earned = new Texture2D(64, 64) { name = "achievement_" + achievements[i].ToLower() };
			Add<AchievementTextureChanger>(icon, a => a.achievementTextures = new[] { new Texture2D(64, 64) { name = "achievement_locked" }, earned });
			Text("Description", icon, "").transform.localPosition = new Vector3(0f, -2f, 0f);
		}
		extras.AchievementsGO.SetActiveRecursively(false);
		MenuBtn("Back", null, "MENU_BACK", extras, "GoBack");
	}

	[Scene("Credits", 65)]
	static void CreditsScene()
	{
		MenuBase(true);
		GameObject list = Obj("CreditsList");
		Add<UIScrollList>(list);
		Add<CreditsController>(Obj("Logic"), c =>
		{
			c.scrollList = list;
			c.autoScrollSpeed = 2f;
			c.fontColor = Color.white;
			c.EmptyCreditsTitleItemGO = CreditsItemPrefab("CreditsTitleItem");
			c.EmptyCreditsNameItemGO = CreditsItemPrefab("CreditsNameItem");
		});
		GameObject music = Obj("CreditsMusic");
		Add<AudioSource>(music, a => a.clip = new AudioClip { name = "credits", length = 120f });
		Add<CreditsAudioFadeOut>(music);
		MenuBtn("Back", null, "MENU_BACK", Add<BackButton>(Obj("BackLogic")), "OnExitCredits");
	}

	// A credits list item: a UIListItemContainer with the "TextGO" text that CreditsController fills.
	static GameObject CreditsItemPrefab(string name)
	{
		GameObject item = MenuPrefab(name);
		Add<UIListItemContainer>(item);
		Text("TextGO", item, "");
		return item;
	}

	// The OnGUI main menu: MainMenu's own buttons (Zombie, Campaign, SingleMissions, LevelSelect, ChapterSelect, Reset).
	[Scene("Menu", 66)]
	static void MenuScene()
	{
		MenuBase(true);
		Add<MainMenu>(Obj("Logic"), m => { m.useOnGUI = true; m.settingsPrefab = SettingsPrefab(); m.ExitDialog = ExitDialogPrefab(); });
	}

	[Scene("MenuCards", 67)]
	static void MenuCardsScene()
	{
		MenuBase(false);
		Add<MenuCards>(Obj("Logic"));
	}

	// The tool that lists the characters of the Chinese texts into chineseChars.txt (in the working directory),
	// the characters the Chinese font (Resources/Chinese/chinese) must hold.
	[Scene("charfinder")]
	static void CharFinderScene()
	{
		Add<CharFinder>(Obj("CharFinder"), c => c.file = (TextAsset)Resources.Load("Languages/Chinese", typeof(TextAsset)));
	}
}

// Unity's animation event: when the object's animation reaches the event's time, the function named on the event
// is called on the object with the event's string (start_2's logo animation ends by loading the next scene).
public class AnimationEventStandIn : MonoBehaviour
{
	public float time;
	public string function;
	public string parameter;
	bool sent;

	void Update()
	{
		if (!sent && Time.timeSinceLevelLoad >= time)
		{
			sent = true;
			SendMessage(function, parameter);
		}
	}
}
