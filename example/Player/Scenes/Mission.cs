// Scene builders: a mission (the campaign missions, build indexes 1-30) and the "Debrief" scene (MenuDebrief).
//
// MissionBase(o) builds what every in-mission scene has; other mission-like scenes (boot camp, angry chickens, survival,
// zombie mode) call it and add their own parts. MissionOptions (all optional):
//   levelNumber      LevelSettings.levelNumber on "Settings" (0: none; SpawnSoldiersToStart reads it in SingleTesting mode)
//   endModes         LevelEndCheck.levelEndMode on "LevelEnd" (objectives)
//   spawnSoldiers    a SpawnSoldiersToStart ("SoldierSpawn", tag SoldierStartPoint) with ten spawn points, its prefabs set;
//                    spawnWait false starts the squad at once instead of after GameSettings.waitTimeForSoldierSpawnToLevel
//   startSoldiers    soldiers placed in the scene at once (tag Soldier), for scenes without SpawnSoldiersToStart
// It returns MissionParts: the scene objects (Features, LevelEnd, Settings, LevelLoader, Main Camera, UICamera, Ground, HUD
// prefab) and the prefabs (soldier kinds, bullets, hit effect, notifications) for further builders.
// Enemy(parts, kind, name, position) adds an enemy of a kind (CharacterEnemyStand, ...Charge, ...Suicide; tag Enemy) facing the squad.
// Layout: the ground is a 400x400 box on layer Ground (8) with its top at y = 0 around (0,0,0); the squad starts around (0,0,-40)
// facing +z; the main camera follows the first soldier (CameraFollowTarget); the UI camera (tag/name UICamera) is orthographic,
// one unit a pixel, centred on the in-game buttons (InGameButtonsInit puts them at 999,999,999).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public class MissionOptions
	{
		public int levelNumber;
		public LevelEndCheck.LevelEndModes[] endModes = { LevelEndCheck.LevelEndModes.KillAllEnemies };
		public bool spawnSoldiers = true;
		public bool spawnWait = true;
		public int startSoldiers;
	}

	public class MissionParts
	{
		public GameObject Features, LevelEnd, Settings, LevelLoader, Ground, Hud, SoldierSpawn;
		public Camera MainCamera, UICamera;
		public Transform Soldier, DeltaForce, MachineGunner, Medic, Airborne, Grenadier;
		public Transform SoldierBullet, EnemyBullet, HitEffect;
		public readonly List<GameObject> Enemies = new List<GameObject>();
	}

	public enum EnemyKind { Stand, Charge, Suicide }

	// The layer of the in-game GUI (buttons that block a touch on the ground: GameSettings.IsAllowableTouchPosition).
	public static readonly int GuiLayer = LayerMask.NameToLayer("GUI");
	public static readonly Vector3 HudCentre = new Vector3(999f, 999f, 999f);

	static int prefabCount;

	// A new prefab (out of the scene; register before adding components; children parented to it become part of it).
	public static GameObject MissionPrefab(string name)
	{
		GameObject go = new GameObject(name);
		Resources.HostRegister("HostPrefabs/" + name + "_" + (++prefabCount), go);
		return go;
	}

	// ---- the base ----

	public static MissionParts MissionBase(MissionOptions o = null)
	{
		o = o ?? new MissionOptions();
		MissionParts p = new MissionParts();

		GameObject settings = Obj("Settings", null, "Settings");
		Add<LevelSettings>(settings, s => s.levelNumber = o.levelNumber);
		p.Settings = settings;

		// ground
		p.Ground = Obj("Ground");
		p.Ground.layer = LayerMask.NameToLayer("Ground");
		Add<BoxCollider>(p.Ground, c => { c.center = new Vector3(0f, -0.5f, 0f); c.size = new Vector3(400f, 1f, 400f); });

		// cameras
		p.UICamera = Cam("UICamera", "UICamera");
		p.UICamera.orthographic = true;
		p.UICamera.orthographicSize = UnityEngine.Screen.height / 2f;
		p.UICamera.transform.position = new Vector3(HudCentre.x, HudCentre.y, 0f);
		p.UICamera.cullingMask = 1 << GuiLayer;
		p.UICamera.depth = 1;

		p.MainCamera = Cam();
		p.MainCamera.cullingMask = ~(1 << GuiLayer);
		p.MainCamera.fieldOfView = 48.5f;
		p.MainCamera.farClipPlane = 2000f;
		p.MainCamera.transform.position = new Vector3(0f, 75f, -130f);
		p.MainCamera.transform.LookAt(new Vector3(0f, 0f, -20f));
		GameObject cameraStart = Obj("CameraStart");
		cameraStart.transform.position = new Vector3(0f, 0f, -40f);
		Add<CameraFollowTarget>(p.MainCamera.gameObject, c => { c.target = cameraStart.transform; c.cameraMinX = -1000f; c.cameraMinZ = -1000f; });
		Add<CameraZoom>(p.MainCamera.gameObject);
		Add<DecalSystem>(p.MainCamera.gameObject);

		Add<AudioSource>(Obj("SoldiersAreaDamageAudio", null, "SoldiersAreaDamageAudio"));

		// prefabs
		p.HitEffect = HitEffectPrefab();
		p.SoldierBullet = BulletPrefab("SoldierBullet", GameSettings.enemyBulletHitForce);
		p.EnemyBullet = BulletPrefab("EnemyBullet", 1f);
		p.Soldier = SoldierPrefab(p, "Soldier", false, 10f);
		p.DeltaForce = SoldierPrefab(p, "DeltaForce", true, 14f);
		p.MachineGunner = SoldierPrefab(p, "MachineGunner", true, 14f);
		p.Medic = SoldierPrefab(p, "Medic", true, 12f);
		p.Airborne = SoldierPrefab(p, "Airborne", true, 12f);
		p.Grenadier = SoldierPrefab(p, "Grenadier", true, 12f);

		p.Features = FeaturesObject(p);
		p.Hud = HudPrefab(p);
		Add<InGameButtonsInit>(Obj("InGameButtonsInit"), b => b.buttons = p.Hud);
		Obj("StoreLogic");

		// level end and loading
		p.LevelEnd = Obj("LevelEnd", null, "LevelEnd");
		p.LevelEnd.transform.position = new Vector3(0f, 0f, 60f);
		Add<SphereCollider>(p.LevelEnd, c => { c.isTrigger = true; c.radius = 12f; });
		Add<LevelStart>(p.LevelEnd);
		GameObject winAudio = MissionPrefab("LevelEndWinAudio");
		Add<AudioSource>(winAudio);
		GameObject loseAudio = MissionPrefab("LevelEndLoseAudio");
		Add<AudioSource>(loseAudio);
		GameObject landingZone = MissionPrefab("LandingZone");
		Add<ParticleSystem>(Obj("rings", landingZone));
		Add<LevelEndCheck>(p.LevelEnd, l =>
		{
			l.levelEndMode = o.endModes;
			l.levelEndWinAudio = winAudio;
			l.levelEndLoseAudio = loseAudio;
			l.landingZonePrefab = landingZone.transform;
			l.enemySpawnCooldowns = new float[] { 10f };
			l.waves = new Transform[0];
		});

		GameObject loading = MissionPrefab("LoadingScreen");
		Text("LoadingText", loading, "Loading...");
		p.LevelLoader = Obj("LevelLoader", null, "LevelLoader");
		Add<LevelLoad>(p.LevelLoader, l => l.levelLoader = loading.transform);

		// the squad
		if (o.spawnSoldiers)
		{
			p.SoldierSpawn = Obj("SoldierSpawn", null, "SoldierStartPoint");
			p.SoldierSpawn.transform.position = new Vector3(0f, 0f, -40f);
			for (int i = 0; i < 10; i++)
			{
				GameObject point = Obj("SpawnPoint" + (i + 1), p.SoldierSpawn);
				point.transform.position = new Vector3(-10f + (i % 5) * 5f, 0f, -40f - (i / 5) * 5f);
			}
			Add<SpawnSoldiersToStart>(p.SoldierSpawn, s =>
			{
				s.levelStartSoldier = p.Soldier;
				s.deltaForce = p.DeltaForce;
				s.machineGunner = p.MachineGunner;
				s.medic = p.Medic;
				s.airborne = p.Airborne;
				s.grenadier = p.Grenadier;
				s.useGameSettingsWaitTimeToStart = o.spawnWait;
			});
		}
		for (int i = 0; i < o.startSoldiers; i++)
		{
			Transform s = (Transform)UnityEngine.Object.Instantiate(p.Soldier, new Vector3(-10f + i * 5f, 0f, -40f), Quaternion.identity);
			s.name = "Soldier" + (i + 1);
		}
		return p;
	}

	// "Features": the mission's scripts that others find by its tag.
	static GameObject FeaturesObject(MissionParts p)
	{
		GameObject features = Obj("Features", null, "Features");
		Texture2D cursor = new Texture2D(40, 40);
		GameObject indicator = MissionPrefab("AirStrikeHitPositionIndicator");
		Add<ParticleEmitter>(indicator);
		GameObject grenade = MissionPrefab("Grenade");
		Add<AreaDamage>(grenade);
		Add<Rigidbody>(grenade);
		GameObject bazooka = MissionPrefab("Bazooka");
		Add<AreaDamage>(bazooka);
		Add<Rigidbody>(bazooka);
		GameObject airStrike = MissionPrefab("AirStrikeAmmo");
		Add<AreaDamage>(airStrike);
		Add<Rigidbody>(airStrike);
		Add<AudioSource>(airStrike);
		Add<SoldierShoot>(features, s =>
		{
			s.airStrikeHitPositionIndicator = indicator.transform;
			s.airStrikeAmmoPrefab = airStrike.transform;
			s.grenadePrefab = grenade.transform;
			s.bazookaPrefab = bazooka.transform;
			s.shootCursorTexture = cursor;
			s.specialWeaponCursorTexture = cursor;
		});
		Add<SoldierMove>(features);
		Add<CountAreaDamage>(features);
		Add<NotificationManagerEZ>(features, n =>
		{
			n.notificationTextYellow = NotificationPrefab("NotificationYellow", p);
			n.notificationTextYellowNum = NotificationPrefab("NotificationYellowNum", p);
			n.notificationTextBigYellow = NotificationPrefab("NotificationBigYellow", p);
			n.notificationTextBigWhite = NotificationPrefab("NotificationBigWhite", p);
			n.notificationTextSmallWhite = NotificationPrefab("NotificationSmallWhite", p);
			n.notificationTextRed = NotificationPrefab("NotificationRed", p);
			n.notificationTextRedNum = NotificationPrefab("NotificationRedNum", p);
			n.notificationTextBigRed = NotificationPrefab("NotificationBigRed", p);
		});
		Add<ShowCommandPoints>(features);
		Transform[] indicators = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject hit = MissionPrefab("HitIndicator" + i);
			Add<GUITexture>(hit).enabled = false;
			indicators[i] = hit.transform;
		}
		Add<HitIndicator>(features, h => h.indicators = indicators);
		// the map draws the level's area, the ground, from this object at its north-west corner and its collider's size; the
		// collider is on Ignore Raycast and under the ground, so that neither a click nor another collider meets it
		features.transform.position = new Vector3(-200f, 0f, 200f);
		features.layer = LayerMask.NameToLayer("Ignore Raycast");
		Add<BoxCollider>(features, c => { c.isTrigger = true; c.center = new Vector3(200f, -10f, -200f); c.size = new Vector3(400f, 1f, 400f); });
		Add<Map>(features, m =>
		{
			m.soldierIndicator = new Texture2D(40, 40) { name = "SoldierIndicator" };
			m.prisonersIndicator = new Texture2D(40, 40) { name = "PrisonersIndicator" };
			m.enemyCharacterIndicator = new Texture2D(40, 40) { name = "EnemyIndicator" };
			m.objectiveIndicator = new Texture2D(40, 40) { name = "ObjectiveIndicator" };
			m.vehicleIndicator = new Texture2D(40, 40) { name = "VehicleIndicator" };
			m.buildingIndicator = new Texture2D(40, 40) { name = "BuildingIndicator" };
			m.endPointIndicator = new Texture2D(40, 40) { name = "EndPointIndicator" };
			m.collectableIndicator = new Texture2D(40, 40) { name = "CollectableIndicator" };
		});
		Add<CharacterCematery>(features);
		return features;
	}

	// A floating notification text (NotificationManagerEZ instantiates it and adds the NotificationEZ that moves and fades it).
	static Transform NotificationPrefab(string name, MissionParts p)
	{
		GameObject go = MissionPrefab(name);
		go.layer = GuiLayer;
		Add<MeshRenderer>(go);
		Add<SpriteText>(go, t => t.renderCamera = p.UICamera);
		return go.transform;
	}

	// The in-game buttons (InGameButtonsInit instantiates them): map, HQ, special weapons, the command points bar, the map panel.
	static GameObject HudPrefab(MissionParts p)
	{
		GameObject hud = MissionPrefab("InGameButtons");
		hud.tag = "InGameButtons";
		GameObject actionsGo = Obj("ButtonActions", hud);
		InGameButtons actions = Add<InGameButtons>(actionsGo);
		HudButton("MapButton", hud, new Vector3(-440f, 330f, 0f), "MAP", actions, "MapClicked", p);
		HudButton("HqButton", hud, new Vector3(440f, 330f, 0f), "HQ", null, null, p);
		HudButton("GrenadeButton", hud, new Vector3(-440f, -330f, 0f), "", actions, "GranadeClicked", p);
		HudButton("BazookaButton", hud, new Vector3(-340f, -330f, 0f), "", actions, "BazookaClicked", p);
		HudButton("AirStrikeButton", hud, new Vector3(-240f, -330f, 0f), "", actions, "AirStrikeClicked", p);

		GameObject bar = Obj("BarBG", hud);
		bar.transform.localPosition = new Vector3(0f, 340f, 5f);
		Add<MeshRenderer>(bar);
		GameObject cpBar = Obj("CommandPointsBar", hud);
		cpBar.transform.localPosition = new Vector3(0f, 340f, 0f);
		SpriteText[] digits = new SpriteText[7];
		for (int i = 0; i < digits.Length; i++)
		{
			digits[i] = Text("CP" + i, cpBar, "");
			digits[i].renderCamera = p.UICamera;
			digits[i].transform.localPosition = new Vector3(-60f + i * 20f, 0f, 0f);
			digits[i].gameObject.layer = GuiLayer;
		}
		SpriteText[] tags = new SpriteText[2];
		for (int i = 0; i < tags.Length; i++)
		{
			tags[i] = Text("DogTags" + i, cpBar, "");
			tags[i].renderCamera = p.UICamera;
			tags[i].transform.localPosition = new Vector3(100f + i * 20f, 0f, 0f);
			tags[i].gameObject.layer = GuiLayer;
		}
		GameObject normalBar = Obj("NormalBar", cpBar);
		Add<MeshRenderer>(normalBar);
		GameObject zombieBar = Obj("ZombieBar", cpBar);
		Add<MeshRenderer>(zombieBar).enabled = false;
		// on a child of the bar: hiding the HUD (the map shown) hides its parent, the bar, and leaves the map panel in place
		Add<CommandPointsBarInGameButtons>(Obj("Counter", cpBar), c =>
		{
			c.commandPointsSpriteTexts = digits;
			c.dogTagsSpriteTexts = tags;
			c.normalBar = normalBar.transform;
			c.zombieBar = zombieBar.transform;
		});

		// the map panel: MapMove moves it away until the map button shows it
		GameObject map = Obj("MapPanel", hud);
		map.transform.localPosition = new Vector3(0f, 0f, -10f);
		Add<MeshRenderer>(map);
		Text("Title", map, "").renderCamera = p.UICamera;
		map.transform.Find("Title").localPosition = new Vector3(0f, 280f, 0f);
		Text("Objectives", map, "").renderCamera = p.UICamera;
		map.transform.Find("Objectives").localPosition = new Vector3(0f, 200f, 0f);
		HudButton("MapCloseButton", map, new Vector3(0f, -280f, 0f), "BACK", actions, "HideMap", p);
		Add<MapMove>(map);
		return hud;
	}

	static UIActionBtn HudButton(string name, GameObject parent, Vector3 localPosition, string text, MonoBehaviour script, string method, MissionParts p)
	{
		UIActionBtn b = Button(name, parent, text, script, method);
		b.transform.localPosition = localPosition;
		b.renderCamera = p.UICamera;
		b.spriteText.renderCamera = p.UICamera;
		b.gameObject.layer = GuiLayer;
		b.spriteText.gameObject.layer = GuiLayer;
		b.GetComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
		return b;
	}

	// ---- the campaign missions ----

	// A mission loaded straight from the Player finds the game started (StartedFromMainMenu); with no squad of the player's,
	// it is played on its own: SpawnSoldiersToStart brings the test squad.
	static void MissionStarted()
	{
		StartedFromMainMenu();
		if (SoldierStorage.activeSoldiers == null || SoldierStorage.activeSoldiers.Length == 0)
		{
			LevelStatics.gameMode = GameSettings.GameMode.SingleTesting;
		}
	}

	// Mission n (build index n, LevelSettings.levelNumber n): the features every mission gets (MissionFeatures.cs), the squad
	// in the south, enemies of several kinds in the north (more in later missions). Every mission is won by killing all
	// enemies; every even one also has an officer, a general, to eliminate (tag Eliminate, LevelEndModes.Eliminate).
	public static MissionParts CampaignMission(int n)
	{
		MissionStarted();
		MissionOptions o = new MissionOptions();
		o.levelNumber = n;
		o.endModes = n % 2 == 0
			? new[] { LevelEndCheck.LevelEndModes.KillAllEnemies, LevelEndCheck.LevelEndModes.Eliminate }
			: new[] { LevelEndCheck.LevelEndModes.KillAllEnemies };
		MissionParts p = MissionBase(o);
		AddMissionFeatures(p);
		Enemy(p, EnemyKind.Stand, "Enemy1", new Vector3(-6f, 0f, 0f));
		Enemy(p, EnemyKind.Charge, "Enemy2", new Vector3(6f, 0f, 10f));
		for (int i = 0; i < (n - 1) / 5; i++)
		{
			Enemy(p, i % 2 == 0 ? EnemyKind.Stand : EnemyKind.Charge, "Enemy" + (i + 3), new Vector3(-15f + i * 6f, 0f, 20f));
		}
		if (n % 2 == 0)
		{
			GameObject officer = Enemy(p, EnemyKind.Stand, "Officer", new Vector3(0f, 0f, 25f), 8f);
			officer.tag = "Eliminate";
			CharacterEnemy general = officer.GetComponent<CharacterEnemy>();
			general.commandPointsType = CommandPoints.CommandPointsType.EnemyGeneral;
			general.xpType = SoldierStorage.XPType.EnemyGeneral;
		}
		return p;
	}

	[Scene("Level1", 1)] static void Level1() { CampaignMission(1); }
	[Scene("Level2", 2)] static void Level2() { CampaignMission(2); }
	[Scene("Level3", 3)] static void Level3() { CampaignMission(3); }
	[Scene("Level4", 4)] static void Level4() { CampaignMission(4); }
	[Scene("Level5", 5)] static void Level5() { CampaignMission(5); }
	[Scene("Level6", 6)] static void Level6() { CampaignMission(6); }
	[Scene("Level7", 7)] static void Level7() { CampaignMission(7); }
	[Scene("Level8", 8)] static void Level8() { CampaignMission(8); }
	[Scene("Level9", 9)] static void Level9() { CampaignMission(9); }
	[Scene("Level10", 10)] static void Level10() { CampaignMission(10); }
	[Scene("Level11", 11)] static void Level11() { CampaignMission(11); }
	[Scene("Level12", 12)] static void Level12() { CampaignMission(12); }
	[Scene("Level13", 13)] static void Level13() { CampaignMission(13); }
	[Scene("Level14", 14)] static void Level14() { CampaignMission(14); }
	[Scene("Level15", 15)] static void Level15() { CampaignMission(15); }
	[Scene("Level16", 16)] static void Level16() { CampaignMission(16); }
	[Scene("Level17", 17)] static void Level17() { CampaignMission(17); }
	[Scene("Level18", 18)] static void Level18() { CampaignMission(18); }
	[Scene("Level19", 19)] static void Level19() { CampaignMission(19); }
	[Scene("Level20", 20)] static void Level20() { CampaignMission(20); }
	[Scene("Level21", 21)] static void Level21() { CampaignMission(21); }
	[Scene("Level22", 22)] static void Level22() { CampaignMission(22); }
	[Scene("Level23", 23)] static void Level23() { CampaignMission(23); }
	[Scene("Level24", 24)] static void Level24() { CampaignMission(24); }
	[Scene("Level25", 25)] static void Level25() { CampaignMission(25); }
	[Scene("Level26", 26)] static void Level26() { CampaignMission(26); }
	[Scene("Level27", 27)] static void Level27() { CampaignMission(27); }
	[Scene("Level28", 28)] static void Level28() { CampaignMission(28); }
	[Scene("Level29", 29)] static void Level29() { CampaignMission(29); }
	[Scene("Level30", 30)] static void Level30() { CampaignMission(30); }

	// ---- the debrief ----

	// MenuDebrief on "DebriefLogic" under "Debrief": the topic, mission name, stats (LevelStat0-3 with Name and Score), stars
	// (Star0-2, shown by MenuDebrief) and the soldiers with their ranks (promotions change a rank's texture).
	[Scene("Debrief")]
	static void Debrief()
	{
		Camera ui = Cam("UICamera", "UICamera");
		ui.orthographic = true;
		ui.orthographicSize = UnityEngine.Screen.height / 2f;
		ui.transform.position = new Vector3(0f, 0f, -500f);
		Cam().transform.position = new Vector3(0f, 0f, -600f);
		GameObject root = Obj("Debrief");
		Text("Topic", root, "").transform.localPosition = new Vector3(0f, 330f, 0f);
		Text("MissionName", root, "").transform.localPosition = new Vector3(0f, 290f, 0f);
		GameObject share = Obj("Share", root);
		Obj("ShareFacebook", share);
		GameObject stats = Obj("LevelStats", root);
		for (int i = 0; i < 4; i++)
		{
			GameObject stat = Obj("LevelStat" + i, stats);
			stat.transform.localPosition = new Vector3(0f, 200f - i * 40f, 0f);
			Text("Name", stat, "").transform.localPosition = new Vector3(-150f, 0f, 0f);
			Text("Score", stat, "").transform.localPosition = new Vector3(150f, 0f, 0f);
		}
		GameObject stars = Obj("Stars", root);
		for (int i = 0; i < 3; i++)
		{
			GameObject star = Obj("Star" + i, stars);
			star.transform.localPosition = new Vector3(-60f + i * 60f, 250f, 0f);
			Add<MeshRenderer>(star).enabled = false;
			Add<TextMesh>(star, t => t.text = "*");
			Add<ParticleSystem>(Obj("particle_star_earned" + i, stars));
		}
		foreach (SpriteText t in root.GetComponentsInChildren<SpriteText>())
		{
			t.renderCamera = ui;
		}
		GameObject rank = MissionPrefab("Rank");
		Add<MeshRenderer>(rank);
		Text("RankName", rank, "").renderCamera = ui;
		GameObject logic = Obj("DebriefLogic", root);
		MenuDebrief debrief = Add<MenuDebrief>(logic, d =>
		{
			d.levelStartSoldier = DebriefModel("Soldier");
			d.deltaForce = DebriefModel("DeltaForce");
			d.machineGunner = DebriefModel("MachineGunner");
			d.medic = DebriefModel("Medic");
			d.airborne = DebriefModel("Airborne");
			d.grenadier = DebriefModel("Grenadier");
			d.tombStone = DebriefModel("TombStone");
			d.rank = rank.transform;
			d.promoteRankParticle = MissionPrefab("PromoteRankParticle").transform;
		});
		UIActionBtn next = Button("ContinueButton", root, "CONTINUE", debrief, "ContinueButton");
		next.transform.localPosition = new Vector3(300f, -330f, 0f);
		UIActionBtn back = Button("BackButton", root, "MENU", debrief, "BackButton");
		back.transform.localPosition = new Vector3(-300f, -330f, 0f);
		foreach (UIActionBtn b in new[] { next, back })
		{
			b.renderCamera = ui;
			b.spriteText.renderCamera = ui;
		}
		GameObject loading = MissionPrefab("LoadingScreen");
		Text("LoadingText", loading, "Loading...");
		Add<LevelLoad>(Obj("LevelLoader", null, "LevelLoader"), l => l.levelLoader = loading.transform);
	}

	// A soldier (or tomb stone) standing in the debrief: its face material on Cylinder002, a label with its kind.
	static Transform DebriefModel(string name)
	{
		GameObject go = MissionPrefab(name);
		Add<Animation>(go);
		Material face = new Material();
		face.name = "soldier_face";
		Add<MeshRenderer>(Obj("Cylinder002", go)).materials = new Material[] { new Material(), face };
		Add<TextMesh>(Obj("Label", go), t => t.text = name);
		return go.transform;
	}


	// ---- characters ----

	// The parts every character has: a controller (its collider), animation, audio, a path seeker, health and the children
	// CharacterBase looks up (Barrel with particle_shoot, CharacterShooting, WoundedPoint, root_bone/spine_bone, root_bone/pelvis_bone).
	public static void CharacterBody(GameObject go, string tag, float hitPoints)
	{
		go.tag = tag;
		Add<CharacterController>(go, c => { c.center = new Vector3(0f, 1.6f, 0f); c.height = 3.2f; c.radius = 0.8f; });
		Add<Animation>(go);
		Add<AudioSource>(go);
		Add<Seeker>(go);
		Add<Health>(go, h => h.hitPoints = hitPoints);
		GameObject barrel = Obj("Barrel", go);
		barrel.transform.localPosition = new Vector3(0.3f, 2f, 0.9f);
		Add<AudioSource>(barrel);
		Add<ParticleEmitter>(Obj("particle_shoot", barrel)).emit = false;
		Add<MeshRenderer>(Obj("CharacterShooting", go)).enabled = false;
		Add<AudioSource>(Obj("WoundedPoint", go));
		GameObject root = Obj("root_bone", go);
		Obj("spine_bone", root);
		Obj("pelvis_bone", root);
		Add<MeshRenderer>(Obj("Body", go));
		// no art: a label over the character shows where it is on the screen
		GameObject label = Obj("Label", go);
		label.transform.localPosition = new Vector3(0f, 3.5f, 0f);
		Add<TextMesh>(label, t => t.text = go.name);
	}

	static Transform HitEffectPrefab()
	{
		GameObject go = MissionPrefab("HitEffect");
		Add<ParticleEmitter>(go).emit = false;
		Add<ParticleAnimator>(go);
		Add<AudioSource>(go);
		return go.transform;
	}

	static Transform BulletPrefab(string name, float hitForce)
	{
		GameObject go = MissionPrefab(name);
		Add<BulletHit>(go, b => b.hitForce = hitForce);
		return go.transform;
	}

	// A soldier prefab (SpawnSoldiersToStart instantiates it); specialists are named for their kind (DeltaForce, Medic, ...).
	static Transform SoldierPrefab(MissionParts p, string name, bool specialist, float hitPoints)
	{
		GameObject go = MissionPrefab(name);
		CharacterBody(go, "Soldier", hitPoints);
		Material face = new Material();
		face.name = "soldier_face";
		Add<MeshRenderer>(Obj("Cylinder002", go)).materials = new Material[] { new Material(), face };
		Add<SoldierStatics>(go);
		Add<CharacterSoldier>(go, c =>
		{
			c.isSpecialist = specialist;
			c.shootingBullet = p.SoldierBullet;
			c.areaDamageHitPrefab = p.HitEffect;
			c.shootingBulletSpeed = 70f;
			c.shootingDestroyBullet = 1.5f;
			c.shootingShuffleAngle = 0f;
			c.shootingCooldown = 0.3f;
			c.commandPointsType = CommandPoints.CommandPointsType.Soldier;
		});
		// the health a medic (or a medipack) gives shows and is counted on "HealthUp" (HealthParticle); the medic heals
		GameObject up = Obj("HealthUp", go);
		Add<ParticleEmitter>(up).emit = false;
		Add<HealthParticle>(up);
		if (name == "Medic")
		{
			Add<Medic>(go);
		}
		return go.transform;
	}

	// An enemy of the given kind in the scene, facing the squad (-z).
	public static GameObject Enemy(MissionParts p, EnemyKind kind, string name, Vector3 position, float hitPoints = 5f)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		CharacterBody(go, "Enemy", hitPoints);
		Action<CharacterEnemy> set = e => EnemySettings(p, e);
		switch (kind)
		{
			case EnemyKind.Charge:
				Add<CharacterEnemyCharge>(go, e => { set(e); e.observeGoToDistance = 20f; });
				break;
			case EnemyKind.Suicide:
				Add<CharacterEnemySuicide>(go, e => { set(e); e.canShoot = false; e.commandPointsType = CommandPoints.CommandPointsType.EnemySuicide; });
				break;
			default:
				Add<CharacterEnemyStand>(go, set);
				break;
		}
		p.Enemies.Add(go);
		return go;
	}

	// An enemy's inspector values: it observes, shoots back when shot at and shoots the mission's enemy bullets.
	public static void EnemySettings(MissionParts p, CharacterEnemy e)
	{
		e.isObserving = true;
		e.isAutoShootingOn = true;
		e.shootingBullet = p.EnemyBullet;
		e.areaDamageHitPrefab = p.HitEffect;
		e.shootingBulletSpeed = 50f;
		e.shootingDestroyBullet = 2f;
		e.shootingShuffleAngle = 0f;
		e.shootingCooldown = 1f;
		e.shootingRoundCooldown = 2f;
		e.maxShootCount = 3;
		e.possibilityOfWounding = 0f;
		e.commandPointsType = CommandPoints.CommandPointsType.Enemy;
		e.xpType = SoldierStorage.XPType.Enemy;
	}
}
