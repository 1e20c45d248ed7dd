// Scene builders: the campaign menus between the main menu and a mission (chapter and level select, the chapter intros,
// the briefing with its store, the upgrades menu, the real-money store and its BuyCommandPoints prefab, the loading
// screen) and the prototype menus; and the build indexes of the missions, which others build.
using UnityEngine;

// The missions are loaded by build index (LoadLevelWithLoadScreen.Level(n), Application.LoadLevelAsync(n)): 1-30 the
// campaign levels (MenuProperties.nextLevel, Mission.cs), 31 the boot camp, 48 the zombie level.
[Scene("boot_camp", 31)] [Scene("Zombie", 48)]
public static partial class Scenes
{
	// ---- the game as the main menu leaves it ----

	// A campaign scene loaded straight from the Player finds the game started as MainMenu.Start starts it: the language,
	// the current profile's saves and settings, the price lists, the item list, the names and ranks.
	static void StartedFromMainMenu()
	{
		if (MenuProperties.mainMenuLoaded)
		{
			return;
		}
		TextManager.LoadLanguage(ProfileCore.getLanguage());
		SaveSystem.Load();
		SaveSystem.LoadSoldiers();
		SaveSystem.LoadSettings();
		UseCommandPoints.Start();
		UseDogTags.Start();
		LevelStatics.gameMode = GameSettings.GameMode.Mission;
		PlayerPurchasedStuff.Start();
		SoldiersGlobalData.Start();
		NamePool.init();
		RankPool.init();
		MenuProperties.mainMenuLoaded = true;
	}

	static bool campaignFolders;

	// The store and chapter button materials are loaded by name without a type: blank materials of that name.
	static void CampaignFolders()
	{
		if (campaignFolders)
		{
			return;
		}
		campaignFolders = true;
		Resources.HostRegisterFolder("StoreMaterials/", typeof(Material));
		Resources.HostRegisterFolder("RealMoneyMaterials/", typeof(Material));
		Resources.HostRegisterFolder("ChapterSelect/", typeof(Material));
	}

	// ---- helpers ----

	// A prefab (an inspector field of a scene's script): out of the scene until instantiated.
	static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Resources.HostRegister("Prefabs/" + name, go);
		return go;
	}

	// A child at its parent's place (a new object keeps its world place when parented).
	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// An EZ GUI text at its parent's place.
	static SpriteText Label(string name, GameObject parent, string text)
	{
		SpriteText t = Text(name, parent, text);
		t.transform.localPosition = Vector3.zero;
		return t;
	}

	static GameObject At(GameObject go, float x, float y, float z = 0f)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A drawn object (a quad of the menus) with a collider as wide as its place in a grid 12 across and 6 high, so that
	// a click on it hits it.
	static GameObject Quad(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		GameObject go = At(Obj(name, parent), x, y);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(11f, 5.5f, 1f);
		return go;
	}

	// A text whose words come from the language file (SpriteTextLocalization with its key).
	static SpriteText KeyLabel(string name, GameObject parent, string key, float x = 0f, float y = 0f)
	{
		SpriteText t = Label(name, parent, "");
		At(t.gameObject, x, y);
		Add<SpriteTextLocalization>(t.gameObject, l => l.key = key);
		return t;
	}

	static UIActionBtn ButtonAt(string name, GameObject parent, string text, MonoBehaviour script, string method, float x, float y)
	{
		UIActionBtn b = Button(name, parent, text, script, method);
		At(b.gameObject, x, y);
		return b;
	}

	// The scene's LevelLoader (LevelLoad with its fade prefab), tagged as the menus look it up.
	static void LevelLoader()
	{
		GameObject fade = Prefab("LevelLoaderFade");
		Add<LevelLoad>(Obj("LevelLoader", null, "LevelLoader"), l => l.levelLoader = fade.transform);
	}

	// The wallet bar: PointsBarPos with the command point and dog tag amounts (TopBarUpdate fills them).
	static GameObject PointsBar(GameObject topBar)
	{
		GameObject pos = At(Child("PointsBarPos", topBar), 20f, 0f);
		At(Label("CPAmountText", pos, "").gameObject, 0f, 0f);
		At(Label("DTAmountText", pos, "").gameObject, 6f, 0f);
		return pos;
	}

	// A row of a store list (UIListItemContainer) with item A, and B when two: each item a button (its script the
	// BriefingStoreButton of its BtnLogic child) with the children that ListPopulator and the stores fill.
	static UIListItemContainer StoreRow(string name, bool two, bool nameLocalized)
	{
		GameObject row = Prefab(name);
		UIListItemContainer container = row.AddComponent<UIListItemContainer>();
		foreach (string item in two ? new[] { "A", "B" } : new[] { "A" })
		{
			GameObject go = Quad(item, row, item == "A" ? -6f : 6f, 0f);
			BriefingStoreButton logic = Child("BtnLogic", go).AddComponent<BriefingStoreButton>();
			UIActionBtn button = go.AddComponent<UIActionBtn>();
			button.scriptWithMethodToInvoke = logic;
			button.methodToInvoke = "OnClick";
			SpriteText label = Label("Name", go, "");
			if (nameLocalized)
			{
				label.gameObject.AddComponent<SpriteTextLocalization>();
			}
			button.spriteText = label;
			Label("NameDG", go, "");
			foreach (string mark in new[] { "Purchased", "Lock" })
			{
				GameObject markGO = At(Child(mark, go), 0f, 0f, -0.1f);
				markGO.AddComponent<MeshRenderer>();
				markGO.transform.localScale = Vector3.zero;
			}
			Child("Hilight", go).AddComponent<MeshRenderer>();
		}
		return container;
	}

	// ---- chapter and level select ----

	// The missions of a chapter (ChapterSelect): chapter tabs, ten level buttons (open with their stars once finished)
	// and the way back to the main menu.
	[Scene("ChapterSelect")]
	static void ChapterSelectScene()
	{
		StartedFromMainMenu();
		CampaignFolders();
		Cam().transform.position = new Vector3(0f, 0f, -50f);
		LevelLoader();
		GameObject root = Obj("ChapterSelect");
		ChapterSelect select = Add<ChapterSelect>(root);
		for (int c = 1; c <= 3; c++)
		{
			UIActionBtn chapter = ButtonAt("Chapter" + c, root, "", select, "SelectChapter" + c, -20f + 20f * (c - 1), 18f);
			chapter.spriteText.gameObject.AddComponent<SpriteTextLocalization>().key = "CHAPTER_" + c;
			Child("Lock", chapter.gameObject).transform.localScale = Vector3.zero;
		}
		for (int i = 1; i <= 10; i++)
		{
			GameObject level = Quad("Level_" + i + "_button", root, -24f + 12f * ((i - 1) % 5), i <= 5 ? 6f : -6f);
			UIActionBtn button = level.AddComponent<UIActionBtn>();
			button.scriptWithMethodToInvoke = select;
			button.methodToInvoke = "Level" + i;
			button.spriteText = Label("Number", level, "");
			button.spriteText.gameObject.AddComponent<ChapterSelectNumber>();
		}
		GameObject back = At(Obj("Back"), -28f, -18f);
		BackButton backScript = back.AddComponent<BackButton>();
		ButtonAt("BackButton", back, "Back", backScript, "OnExitChapterSelect", 0f, 0f);
	}

	// The campaign's level select (LevelSelectLogic): the levels of the selected chapter, reached ones with their stars.
	[Scene("LevelSelect")]
	static void LevelSelectScene()
	{
		StartedFromMainMenu();
		Cam().transform.position = new Vector3(0f, 0f, -50f);
		GameObject root = Obj("LevelSelect");
		At(Label("Title", root, "").gameObject, 0f, 20f);
		GameObject places = Child("Places", root);
		Transform[] stars = new Transform[4];
		for (int s = 0; s < 4; s++)
		{
			GameObject star = Prefab("Star" + s);
			star.AddComponent<MeshRenderer>();
			star.AddComponent<BoxCollider>();
			UIActionBtn button = star.AddComponent<UIActionBtn>();
			button.scriptWithMethodToInvoke = Child("Button", star).AddComponent<LevelSelectButton>();
			button.methodToInvoke = "OnClick";
			Child("Number", star).AddComponent<MeshRenderer>();
			stars[s] = star.transform;
		}
		for (int i = 0; i < 10; i++)
		{
			At(Child("Place" + i, places), -24f + 12f * (i % 5), i < 5 ? 6f : -6f);
		}
		Add<LevelSelectLogic>(Child("Logic", places), l =>
		{
			l.Star0 = stars[0];
			l.Star1 = stars[1];
			l.Star2 = stars[2];
			l.Star3 = stars[3];
		});
		GameObject back = At(Child("Back", root), -28f, -18f);
		ButtonAt("BackButton", back, "Back", back.AddComponent<BackButton>(), "OnClick", 0f, 0f);
	}

	// ---- chapter intros ----

	[Scene("chapter1_intro")]
	static void Chapter1Intro() { ChapterIntroScene(1); }

	[Scene("chapter2_intro")]
	static void Chapter2Intro() { ChapterIntroScene(2); }

	[Scene("chapter3_intro")]
	static void Chapter3Intro() { ChapterIntroScene(3); }

	[Scene("chapter4_intro")]
	static void Chapter4Intro() { ChapterIntroScene(4); }

	// The chapter's header and name over its picture, letterbox borders and a fade; any key skips to the briefing
	// (after the last chapter, to the credits).
	static void ChapterIntroScene(int chapter)
	{
		StartedFromMainMenu();
		GameObject border = Prefab("ChapterIntroBorder");
		border.AddComponent<GUITexture>();
		GameObject background = At(Obj("Background"), 0f, 0f, 40f);
		background.AddComponent<MeshRenderer>();
		background.AddComponent<BoxCollider>().size = new Vector3(40f, 20f, 0.1f);
		GameObject fade = Obj("BlackFade");
		AnimationClip clip = new AnimationClip();
		clip.name = "chapter_intro_fade";
		clip.length = 8f;
		fade.AddComponent<Animation>().AddClip(clip, clip.name);
		Camera cam = Cam();
		Add<ChapterIntro>(cam.gameObject, c =>
		{
			c.chapterIntroNumber = chapter;
			c.border = border.transform;
			c.backgroundImage = background.transform;
			c.blackFade = fade.transform;
		});
		// the texts between the picture and the camera, which ChapterIntro.Start moves up to the picture (to z 16.6)
		GameObject text = At(Obj("Text"), 0f, 0f, 30f);
		GameObject text1 = Child("Text1", text);
		At(Label("Header", text1, "").gameObject, 0f, 2f);
		At(Label("Name", text1, "").gameObject, 0f, -2f);
	}

	// ---- briefing ----

	// The briefing (BriefingManager): the mission's title, objectives, map and dog tags, the squad, the difficulty tabs,
	// start, upgrades and back; and its Store page (BriefingStore with its list, tabs and BuyStuff).
	[Scene("Briefing")]
	static void BriefingScene()
	{
		StartedFromMainMenu();
		CampaignFolders();
		Camera main = Cam();
		main.transform.position = new Vector3(0f, 0f, -50f);
		main.cullingMask = ~(1 << SquadLayer);
		// the squad (BriefingMenu places it 30 apart, up to nine wide) seen from further back
		Camera squad = Cam("Squad Camera", "Untagged");
		squad.transform.position = new Vector3(0f, 0f, -170f);
		squad.cullingMask = 1 << SquadLayer;
		LevelLoader();
		GameObject root = Obj("BriefingRoot");
		BriefingManager manager = Add<BriefingManager>(root);

		GameObject init = Child("BriefingInit", root);
		BriefingMenu menu = init.AddComponent<BriefingMenu>();
		init.AddComponent<LevelSoldiersBriefing>();
		menu.levelStartSoldier = SoldierPrefab("LevelStartSoldier", true).transform;
		menu.deltaForce = SoldierPrefab("DeltaForce", false).transform;
		menu.machineGunner = SoldierPrefab("MachineGunner", false).transform;
		menu.medic = SoldierPrefab("Medic", false).transform;
		menu.airborne = SoldierPrefab("Airborne", false).transform;
		menu.grenadier = SoldierPrefab("Grenadier", false).transform;
		GameObject rank = Prefab("Rank");
		rank.AddComponent<MeshRenderer>();
		Label("Name", rank, "").transform.localPosition = new Vector3(0f, -1f, 0f);
		rank.layer = rank.transform.Find("Name").gameObject.layer = SquadLayer;
		menu.rank = rank.transform;
		menu.promoteRankParticle = Prefab("PromoteRankParticle").transform;

		Child("Background", root).AddComponent<MeshRenderer>();
		Child("Soldiers", root);
		GameObject topBar = At(Child("TopBar", root), 0f, 22f);
		Label("LabelTitle", Child("TitlePos", topBar), "");
		PointsBar(topBar);
		Add<TopBarUpdate>(topBar, t => t.topBars = new[] { topBar.transform });
		GameObject backPos = At(Child("BackPos", topBar), -28f, 0f);
		GameObject back = Child("Back", backPos);
		ButtonAt("BackButton", back, "Back", back.AddComponent<BackButton>(), "OnExitBriefing", 0f, 0f);

		GameObject briefing = Child("Briefing", root);
		GameObject description = At(Child("DescriptionPos", briefing), -10f, 12f);
		Label("LabelBriefing", description, "");
		GameObject listItems = At(Child("ListItemsPos", briefing), 18f, 12f);
		Label("CollectableDG", listItems, "");
		At(Child("ImageMap", listItems), 0f, -6f).AddComponent<MeshRenderer>();
		GameObject tabs = At(Child("DifficultyTabs", Child("Tabs", briefing)), -20f, -18f);
		string[] difficulties = { "Easy", "Normal", "Hard" };
		for (int d = 0; d < 3; d++)
		{
			int id = d;
			Add<BriefingDifficultyTab>(ButtonAt(difficulties[d], tabs, difficulties[d], null, null, 8f * d, 0f).gameObject, t => t.id = id);
		}
		ButtonAt("StartMission", briefing, "Start", menu, "StartMission", 24f, -18f);
		ButtonAt("StoreButton", briefing, "Store", menu, "ChangeToShop", 12f, -18f);
		ButtonAt("Upgrades", briefing, "Upgrades", menu, "StoreInMenu", 0f, -22f);

		BriefingStoreScene(root, manager);
	}

	// The layer of the briefing's squad, which the squad camera draws.
	const int SquadLayer = 9;

	// A soldier of the briefing's squad: animated, the base soldier with the Cylinder002 mesh that wears the face.
	static GameObject SoldierPrefab(string name, bool withFace)
	{
		GameObject soldier = Prefab(name);
		soldier.layer = SquadLayer;
		soldier.AddComponent<Animation>();
		if (withFace)
		{
			Material body = new Material();
			body.name = "soldier_body";
			Material face = new Material();
			face.name = "soldier_face";
			GameObject mesh = Child("Cylinder002", soldier);
			mesh.layer = SquadLayer;
			mesh.AddComponent<SkinnedMeshRenderer>().materials = new[] { body, face };
		}
		return soldier;
	}

	// The Store page: the item list (BriefingStore, ListPopulator), the tabs, the item's topic, description and price,
	// the buy button (BuyStuff) and the way back to the briefing.
	static void BriefingStoreScene(GameObject root, BriefingManager manager)
	{
		GameObject store = At(Child("Store", root), 0f, 100000f);
		UIListItemContainer twoItems = StoreRow("StoreRow", true, false);
		UIListItemContainer oneItem = StoreRow("StoreRowLast", false, false);
		Add<ListPopulator>(store, p => p.listItem = new[] { twoItems, oneItem });
		BriefingStore briefingStore = Add<BriefingStore>(store);
		GameObject list = At(Child("ItemList", Child("ListFrame", Child("ListPos", store))), -14f, 10f);
		Add<UIScrollList>(list, l => l.itemSpacing = 6f);

		GameObject tabs = At(Child("TabsB", Child("TabsA", store)), -20f, 18f);
		string[] tabNames = { "Upgrades", "Soldiers", "Training" };
		string[] tabMethods = { "SelectUpgrades", "SelectExtraSoldiers", "SelectTrainings" };
		for (int t = 0; t < 3; t++)
		{
			int id = t;
			Add<BriefingShopTab>(ButtonAt("Tab" + tabNames[t], tabs, tabNames[t], briefingStore, tabMethods[t], 10f * t, 0f).gameObject, s => s.id = id);
		}

		GameObject buyStuff = At(Child("BuyStuff", store), 16f, 0f);
		BriefingBuyStuff buy = buyStuff.AddComponent<BriefingBuyStuff>();
		buy.BuyButtonGO = ButtonAt("BuyButton", buyStuff, "Buy", buy, "BuySelectedItem", 0f, -14f).gameObject;
		buy.ItemTopicGO = At(Label("ItemTopic", buyStuff, "").gameObject, 0f, 10f);
		buy.ItemDescriptionGO = At(Label("ItemDescription", buyStuff, "").gameObject, 0f, 4f);
		buy.ItemPriceGO = Price("ItemPrice", buyStuff, -6f);
		buy.DTPriceGO = Price("DTPrice", buyStuff, -9f);
		buy.SoldiersTabLight = Child("SoldiersTabLight", tabs);
		buy.SoldiersTabLight.AddComponent<MeshRenderer>();
		buy.TrainingTabLight = Child("TrainingTabLight", tabs);
		buy.TrainingTabLight.AddComponent<MeshRenderer>();

		ButtonAt("BackToBriefing", store, "Briefing", manager, "ChangeToBriefing", -28f, -18f);
	}

	// A price: its icon and its amount, both drawn or hidden together (BriefingBuyStuff).
	static GameObject Price(string name, GameObject parent, float y)
	{
		GameObject price = At(Obj(name, parent), 0f, y);
		Child("Icon", price).AddComponent<MeshRenderer>();
		Label("Amount", price, "");
		return price;
	}

	// ---- loading screen ----

	// The loading screen (LevelLoadLogic): a tip, the turning icon, and after three seconds the mission by build index.
	[Scene("LevelLoadingScene")]
	static void LevelLoadingScene()
	{
		StartedFromMainMenu();
		Cam().transform.position = new Vector3(0f, 0f, -50f);
		Texture2D zombie = new Texture2D(1024, 768);
		zombie.name = "zombie_loading";
		Add<ZombieLoadTextureChange>(At(Obj("Background"), 0f, 0f, 10f), z => z.zombieTexture = zombie).gameObject.AddComponent<MeshRenderer>();
		At(Label("TipText", null, ""), 0f, -10f);
		Add<LoadIconRotate>(At(Obj("LoadIcon"), 20f, -15f)).gameObject.AddComponent<MeshRenderer>();
		Add<LevelLoadLogic>(Obj("LevelLoadLogic"));
	}

	static GameObject At(Component c, float x, float y, float z = 0f)
	{
		return At(c.gameObject, x, y, z);
	}

	// ---- upgrades and the real-money store ----

	// The upgrades menu (MenuUpgrades, OnGUI buttons) with the amounts of the wallet.
	[Scene("MenuUpgrades")]
	static void MenuUpgradesScene()
	{
		StartedFromMainMenu();
		Cam();
		GameObject root = Obj("MenuUpgrades");
		At(Child("MoneyAmount", root), 0.1f, 0.95f).AddComponent<GUIText>();
		At(Child("DogTagsAmount", root), 0.4f, 0.95f).AddComponent<GUIText>();
		root.AddComponent<MenuUpgrades>();
	}

	// The real-money store scene: the BuyCommandPoints store opened over it, and the way back.
	[Scene("MenuRealMoney")]
	static void MenuRealMoneyScene()
	{
		StartedFromMainMenu();
		CampaignFolders();
		Cam().transform.position = new Vector3(0f, 0f, -50f);
		Object.Instantiate(BuyCommandPointsPrefab());
		GameObject back = At(Obj("Back"), -28f, -20f);
		ButtonAt("BackButton", back, "Back", back.AddComponent<BackButton>(), "OnClick", 0f, 0f);
	}

	// The BuyCommandPoints store (also the pause menu's BuyCommandPointsPrefab): the list of packs (MenuRealMoneyStore,
	// ListPopulatorRealMoney), the wallet, the topic and description of the chosen pack, buy and close.
	public static GameObject BuyCommandPointsPrefab()
	{
		CampaignFolders();
		GameObject root = Prefab("BuyCommandPoints");
		Resources.HostRegister("BuyCommandPoints", root);
		MenuRealMoneyStoreHide hide = root.AddComponent<MenuRealMoneyStoreHide>();
		GameObject storeGO = Child("RealMoneyStore", root);
		UIListItemContainer twoItems = StoreRow("RealMoneyRow", true, true);
		UIListItemContainer oneItem = StoreRow("RealMoneyRowLast", false, true);
		Add<ListPopulatorRealMoney>(storeGO, p => p.listItem = new[] { twoItems, oneItem });
		GameObject list = At(Child("ItemListRealMoney", storeGO), -14f, 16f);
		list.AddComponent<UIScrollList>().itemSpacing = 6f;
		Add<MenuRealMoneyStore>(storeGO, s => s.itemListGO = list);

		GameObject topBar = At(Child("TopBar", root), 0f, 22f);
		PointsBar(topBar);
		Add<TopBarUpdate>(topBar, t => t.topBars = new[] { topBar.transform });
		hide.RealMoneyTopicGO = At(Label("RealMoneyTopic", root, "").gameObject, 16f, 10f);
		hide.RealMoneyDescriptionGO = At(Label("RealMoneyDescription", root, "").gameObject, 16f, 4f);
		hide.BuyButtonGO = ButtonAt("BuyButton", root, "Buy", hide, "BuySelected", 16f, -8f).gameObject;
		ButtonAt("Close", root, "Close", hide, "Hide", 28f, 22f);
		return root;
	}

	// ---- prototype menus ----

	// Replay of the reached missions (MenuSingleMission, OnGUI).
	[Scene("MenuSingleMissions")]
	static void MenuSingleMissionsScene()
	{
		StartedFromMainMenu();
		Cam();
		Obj("MenuSingleMissions").AddComponent<MenuSingleMission>();
	}

	// The level select prototype (LevelSelectMenu, OnGUI): every level while its debug mode is on.
	[Scene("LevelSelectMenu")]
	static void LevelSelectMenuScene()
	{
		StartedFromMainMenu();
		Cam();
		Obj("LevelSelectMenu").AddComponent<LevelSelectMenu>();
	}

	// Next mission, cards and cemetery (MenuStartMission, OnGUI).
	[Scene("MenuStartMission")]
	static void MenuStartMissionScene()
	{
		StartedFromMainMenu();
		Cam();
		Obj("MenuStartMission").AddComponent<MenuStartMission>();
	}

	// The cemetery that MenuStartMission opens, not made yet: the template that names the menu and goes back.
	[Scene("MenuCemetary")]
	static void MenuCemetaryScene()
	{
		Cam();
		Obj("MenuTemplate").AddComponent<MenuTemplate>();
	}

	// The best soldiers of the save (MenuTopSoldiers, OnGUI).
	[Scene("MenuTopSoldiers")]
	static void MenuTopSoldiersScene()
	{
		StartedFromMainMenu();
		Cam();
		Obj("MenuTopSoldiers").AddComponent<MenuTopSoldiers>();
	}

	// The social services test menu (MenuSocial, OnGUI) through the SocialNetworking stand-in.
	[Scene("MenuSocial")]
	static void MenuSocialScene()
	{
		Cam();
		Obj("MenuSocial").AddComponent<MenuSocial>();
	}

	// The carousel (SliderSystem): five numbered items that a drag turns, with DebugSelectGUI.
	[Scene("SliderSystem")]
	static void SliderSystemScene()
	{
		Cam().transform.position = new Vector3(0f, 0f, -50f);
		GameObject slider = Obj("Slider");
		for (int i = 0; i < 5; i++)
		{
			GameObject item = At(Child("Item" + i, slider), 12f * i, 0f);
			item.AddComponent<MeshRenderer>();
			GameObject label = Child("Label", item);
			label.AddComponent<MeshRenderer>();
			label.AddComponent<TextMesh>();
		}
		slider.AddComponent<SliderSystem>();
		Obj("DebugSelect").AddComponent<DebugSelectGUI>();
	}
}
