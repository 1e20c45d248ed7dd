// Scene builders: the modes beside the campaign, built on MissionBase (Mission.cs):
// "boot_camp" (build index 31, BootCamp: the tutorial that MainMenu.LoadCampaign starts while it is not done),
// "MenuAngryChickenBriefing" -> "AngryChickens" -> "MenuAngryChickensDebrief" (the chicken mode), and "Survival"
// (SurvivalMission's waves; no scene in the code names it).
// In these scenes the LevelEnd's LevelEndCheck is kept but disabled: the mode's own script ends the level, and the
// scripts that count shop use and deaths for Flurry still find it.
// Boot camp layout, along +z from the soldier at (0,0,-40): the move point, the shooting point and two boards, the grenade
// gate, the buy point, the throw point and two boards, the collectables gate and point with the intel, the dog tags gate and
// point with the desk, the map point, the extraction gate, the extraction (LevelEnd) at (0,0,100).
using UnityEngine;

public static partial class Scenes
{
	// The mission base of a mode: its LevelEndCheck disabled (see above).
	static MissionParts ModeBase(bool spawnSoldiers, int startSoldiers)
	{
		StartedFromMainMenu();
		MissionOptions o = new MissionOptions();
		o.endModes = new[] { LevelEndCheck.LevelEndModes.GoToExtractionPoint };
		o.spawnSoldiers = spawnSoldiers;
		o.startSoldiers = startSoldiers;
		o.spawnWait = false;	// the squad stands there when the mode's script first looks for it
		MissionParts p = MissionBase(o);
		p.LevelEnd.GetComponent<LevelEndCheck>().enabled = false;
		return p;
	}

	// A prefab with a particle emitter (effects, highlights) or an audio source (explosions).
	static Transform EffectPrefab(string name)
	{
		GameObject go = MissionPrefab(name);
		// The emitter starts switched off, so the prefab shows nothing until emission is turned
		// on.
		Add<ParticleEmitter>(go).emit = false;
		Add<AudioSource>(go);
		return go.transform;
	}

	// ---- boot camp ----

	[Scene("boot_camp", 31)]
	static void BootCampScene()
	{
		// No soldiers are spawned by the mission base. BootCampSpawnSoldiersToStart below starts
		// p.Soldier at -40 instead.
		MissionParts p = ModeBase(false, 0);
		p.LevelEnd.transform.position = new Vector3(0f, 0f, 100f);

		GameObject spawn = Obj("BootCampSpawn", null, "SoldierStartPoint");
		spawn.transform.position = new Vector3(0f, 0f, -40f);
		// The point sits at the same world position as its parent, so its local offset is zero.
		Obj("SpawnPoint", spawn).transform.position = new Vector3(0f, 0f, -40f);
		Add<BootCampSpawnSoldiersToStart>(spawn, s => s.levelStartSoldier = p.Soldier);

		BootCampShop(p);
		BootCampHud(p);

		GameObject winAudio = MissionPrefab("BootCampWinAudio");
		Add<AudioSource>(winAudio);
		GameObject loseAudio = MissionPrefab("BootCampLoseAudio");
		Add<AudioSource>(loseAudio);
		GameObject landingZone = MissionPrefab("BootCampLandingZone");
		Add<ParticleSystem>(Obj("rings", landingZone));
		Transform explosion = EffectPrefab("BoardExplosion");
		Transform collected = EffectPrefab("CollectedEffect");

		Add<BootCamp>(p.LevelEnd, b =>
		{
			b.tutorialPointMove = TutorialPointAt("PointMove", -25f);
			b.tutorialPointShooting = TutorialPointAt("PointShooting", -10f);
			b.shootingTargets = new[] { Board("ShootingBoard1", -4f, 5f, 5f, explosion), Board("ShootingBoard2", 4f, 5f, 5f, explosion) };
			b.toGrenadesGate = Gate("GateGrenades", 10f);
			b.tutorialPointBuyGrenades = TutorialPointAt("PointBuyGrenades", 18f);
			b.tutorialPointThrowGrenades = TutorialPointAt("PointThrowGrenades", 28f);
			b.throwGrenadeTargets = new[] { Board("GrenadeBoard1", -4f, 42f, 5f, explosion), Board("GrenadeBoard2", 4f, 42f, 5f, explosion) };
			b.toCollectablesGate = Gate("GateCollectables", 50f);
			b.tutorialPointCollectCollectables = TutorialPointAt("PointCollectables", 55f);
			b.collectables = new[] { Collectable("Intel1", Intel.IntelType.IntelTable, 62f, collected) };
			b.toDogTagsGate = Gate("GateDogTags", 66f);
			b.tutorialPointCollectDogTags = TutorialPointAt("PointDogTags", 70f);
			b.dogTags = new[] { Collectable("DogTags1", Intel.IntelType.DogTagSmall, 73f, collected) };
			b.tutorialPointMap = TutorialPointAt("PointMap", 80f);
			b.toExtractionGate = Gate("GateExtraction", 85f);
			b.levelEndWinAudio = winAudio;
			b.levelEndLoseAudio = loseAudio;
			b.landingZonePrefab = landingZone.transform;
			b.congratulationAudio = new AudioClip { name = "congratulation" };
		});

		// learning texts on the way (LearningCenter shows them through the HUD's Learning/LearningBackground)
		LearningTriggerAt("LearnMoving", LearningCenter.LearningType.Moving, -40f);
		LearningTriggerAt("LearnFire", LearningCenter.LearningType.Fire, -10f);
		LearningTriggerAt("LearnGrenades", LearningCenter.LearningType.Grenades, 28f);
	}

	// A tutorial point on the path at z: a trigger with its ring. TutorialPoint takes whatever enters it: its volume
	// stays clear of the ground, the gates and the boards (the engine here pairs static colliders too).
	static Transform TutorialPointAt(string name, float z)
	{
		GameObject go = Obj(name);
		go.transform.position = new Vector3(0f, 0f, z);
		// The sphere runs from 0.1 (2.5 - 2.4) to 4.9 above the ground, so it never touches the
		// ground at y = 0. The closest gate is 4 m away (dog tags point at 70, gate at 66), which
		// is well outside its 2.4 m radius.
		Add<SphereCollider>(go, c => { c.isTrigger = true; c.center = new Vector3(0f, 2.5f, 0f); c.radius = 2.4f; });
		GameObject ring = Obj("Ring", go);
		ring.transform.localPosition = Vector3.zero;
		Add<ParticleEmitter>(ring).emit = false;
		Add<TutorialPoint>(go, t => t.ring = ring.transform);
		return go.transform;
	}

	// A target board (TargetBoard with its health and highlight) at x, z.
	static Transform Board(string name, float x, float z, float hitPoints, Transform explosion)
	{
		GameObject go = Obj(name);
		go.transform.position = new Vector3(x, 0f, z);
		// The board stands 0 to 3 high and 2 wide. At x = -4 and x = 4 the two boards span -5..-3
		// and 3..5, leaving 6 m clear between them.
		Add<BoxCollider>(go, c => { c.center = new Vector3(0f, 1.5f, 0f); c.size = new Vector3(2f, 3f, 0.5f); });
		Add<MeshRenderer>(go);
		Add<Health>(go, h => h.hitPoints = hitPoints);
		GameObject highlight = Obj("Highlight", go);
		highlight.transform.localPosition = Vector3.zero;
		Add<ParticleEmitter>(highlight).emit = false;
		Add<TextMesh>(Obj("Label", go), t => t.text = name);
		// Find returns the Label child added just above, which is placed 0.5 over the board's 3 m
		// top.
		go.transform.Find("Label").localPosition = new Vector3(0f, 3.5f, 0f);
		Add<TargetBoard>(go, t => t.explosionPrefab = explosion);
		return go.transform;
	}

	// A gate across the path at z (GateManager with its two wings, their opening animations and colliders).
	static Transform Gate(string name, float z)
	{
		GameObject go = Obj(name);
		go.transform.position = new Vector3(0f, 0f, z);
		Add<AudioSource>(go);
		Transform[] wings = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject wing = Obj("gate" + (i + 1), go);
			// Each wing is 6 m wide and sits at x = -3 or x = 3. Together they span -6 to 6 and
			// meet at x = 0, closing the path.
			wing.transform.localPosition = new Vector3(i == 0 ? -3f : 3f, 0f, 0f);
			Add<BoxCollider>(wing, c => { c.center = new Vector3(0f, 1.5f, 0f); c.size = new Vector3(6f, 3f, 0.5f); });
			Add<MeshRenderer>(wing);
			string clip = "open_gate" + (i + 1);
			// Each wing's clip is registered under its own name, open_gate1 or open_gate2, so it
			// can be found by that name.
			Add<Animation>(wing, a => { a.clip = new AnimationClip { name = clip, length = 1f }; a.AddClip(a.clip, clip); });
			wings[i] = wing.transform;
		}
		Add<GateManager>(go, g => { g.gate1 = wings[0]; g.gate2 = wings[1]; });
		return go.transform;
	}

	// An intel (on its own) or dog tags (in their desk, which goes with them) to pick up at z.
	static Transform Collectable(string name, Intel.IntelType type, float z, Transform effect)
	{
		// For dog tags, the desk is the returned holder and the tags sit inside it. So dogTags
		// holds the desk ("DogTags1Desk"), while an intel is its own holder.
		GameObject holder = Obj(type == Intel.IntelType.DogTagSmall ? name + "Desk" : name);
		holder.transform.position = new Vector3(0f, 0f, z);
		GameObject go = holder;
		if (type == Intel.IntelType.DogTagSmall)
		{
			go = Obj(name, holder);
			go.transform.localPosition = Vector3.zero;
		}
		Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 2f; });
		Add<MeshRenderer>(go);
		Add<Intel>(go, i => { i.intelType = type; i.effect = effect; i.onlyOneTimeCollectable = false; });
		return holder.transform;
	}

	/// <summary>
	/// A ground-level trigger of radius 4. LearnMoving sits at -40, the soldier's spawn, so he
	/// starts inside it.
	/// </summary>
	static void LearningTriggerAt(string name, LearningCenter.LearningType type, float z)
	{
		GameObject go = Obj(name);
		go.transform.position = new Vector3(0f, 0f, z);
		Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 4f; });
		Add<LearningTrigger>(go, l => l.learningType = type);
	}

	// The boot camp's HUD: the map, HQ and grenade buttons in BottomBar (with AnimateButton), the tutorial text
	// with its background (Tutorial/Text, Tutorial/TextBackground) and the learning window (Learning/LearningBackground).
	static void BootCampHud(MissionParts p)
	{
		GameObject bottom = Obj("BottomBar", p.Hud);
		bottom.transform.localPosition = Vector3.zero;
		// Each button must already be a direct child of the HUD. A missing one makes Find return
		// null and t.parent throw. After this loop the buttons hang under BottomBar, so a second
		// lookup on the HUD by the bare name no longer finds them.
		foreach (string button in new[] { "MapButton", "HqButton", "GrenadeButton" })
		{
			Transform t = p.Hud.transform.Find(button);
			t.parent = bottom.transform;
			Add<AnimateButton>(t.gameObject);
		}

		GameObject tutorial = Obj("Tutorial", p.Hud);
		tutorial.transform.localPosition = new Vector3(0f, 250f, 0f);
		SpriteText text = Text("Text", tutorial, "");
		text.transform.localPosition = Vector3.zero;
		text.renderCamera = p.UICamera;
		text.gameObject.layer = GuiLayer;
		Add<EZScreenPlacement>(text.gameObject, s =>
		{
			s.renderCamera = p.UICamera;
			s.screenPos = new Vector3(UnityEngine.Screen.width / 2f, 250f - UnityEngine.Screen.height / 2f, HudCentre.z);	// 250 pixels over the centre, where Tutorial holds it
		});
		GameObject background = Obj("TextBackground", tutorial);
		background.transform.localPosition = new Vector3(0f, 0f, 1f);
		background.layer = GuiLayer;
		// The renderer starts hidden while the 600 by 60 collider stays present.
		Add<MeshRenderer>(background).enabled = false;
		Add<BoxCollider>(background, c => c.size = new Vector3(600f, 60f, 1f));
		Add<TutorialTextBackground>(background, b => b.textTransform = text.transform);

		GameObject learning = Obj("Learning", p.Hud);
		learning.transform.localPosition = new Vector3(0f, 0f, -5f);
		GameObject window = Obj("LearningBackground", learning);
		window.transform.localPosition = Vector3.zero;
		Add<MeshRenderer>(window).enabled = false;
		Add<BoxCollider>(window, c => c.size = new Vector3(500f, 300f, 1f));
		SpriteText header = Text("Header", learning, "");
		SpriteText body = Text("Body", learning, "");
		foreach (SpriteText t in new[] { header, body })
		{
			t.renderCamera = p.UICamera;
			t.gameObject.layer = GuiLayer;
			// Header and body start hidden, like the window behind them.
			t.GetComponent<MeshRenderer>().enabled = false;
		}
		GameObject fade = MissionPrefab("LearningFade");
		Add<MeshRenderer>(fade);
		Add<Learning>(window, l => { l.background = fade.transform; l.header = header.transform; l.text = body.transform; });
		Add<AudioSource>(Obj("MaximizeAudio", null, "MaximizeAudio"));
		Add<AudioSource>(Obj("MinimizeAudio", null, "MinimizeAudio"));
	}

	// The mission's HQ support shop and features (MissionFeatures.cs) with the boot camp's highlights: InGameMenu makes the
	// grenade item's and the buy button's "Hilight" blink while the tutorial asks for the purchase.
	static void BootCampShop(MissionParts p)
	{
		AddMissionFeatures(p);
		// This must come after AddMissionFeatures, because both lookups need the HqMenu buy button
		// and the ListPopulatorInGame under the HUD. If the path is not found, Find returns null
		// and .gameObject throws.
		Add<MeshRenderer>(Obj("Hilight", p.Hud.transform.Find("HqMenu/BuyButton").gameObject));
		foreach (UIListItemContainer row in p.Hud.GetComponentInChildren<ListPopulatorInGame>().listItem)
		{
			foreach (UIActionBtn item in row.GetComponentsInChildren<UIActionBtn>())
			{
				// The child must be named exactly "Hilight", since that is the name the blinking
				// is looked up by.
				Add<MeshRenderer>(Obj("Hilight", item.gameObject));
			}
		}
	}

	// ---- angry chickens ----

	// The briefing (MenuAngryChickenBriefing's OnGUI writes the title and body into these GUITexts).
	[Scene("MenuAngryChickenBriefing")]
	static void AngryChickenBriefingScene()
	{
		StartedFromMainMenu();
		Cam();
		// GUIText positions are in viewport units (0 to 1): 0.5 is the horizontal centre, and 0.8
		// and 0.6 are measured from the bottom.
		Add<GUIText>(Obj("Text_title"), t => t.transform.position = new Vector3(0.5f, 0.8f, 0f));
		Add<GUIText>(Obj("Text_body"), t => t.transform.position = new Vector3(0.5f, 0.6f, 0f));
		Add<MenuAngryChickenBriefing>(Obj("Logic"));
	}

	// The soldier alone in the farm (BootCampSpawnSoldiersToStart starts him before AngryChickens looks for him),
	// spawn points around him (at least as many as a wave's chickens),
	// the charging and the egg-laying chicken.
	[Scene("AngryChickens")]
	static void AngryChickensScene()
	{
		MissionParts p = ModeBase(false, 0);
		GameObject spawn = Obj("SoldierSpawn", null, "SoldierStartPoint");
		spawn.transform.position = new Vector3(0f, 0f, -40f);
		Obj("SpawnPoint", spawn).transform.position = spawn.transform.position;
		Add<BootCampSpawnSoldiersToStart>(spawn, s => s.levelStartSoldier = p.Soldier);
		Transform egg = EggPrefab();
		Transform feathers = EffectPrefab("Feathers");
		Add<AngryChickens>(Obj("AngryChickens"), a =>
		{
			a.normalChicken = ChickenPrefab("AngryChicken", AngryChicken.AngryChickenType.Charge, egg, feathers);
			a.bomberChicken = ChickenPrefab("BomberChicken", AngryChicken.AngryChickenType.Bomber, egg, feathers);
		});
		for (int i = 0; i < 12; i++)
		{
			// The 12 points are 30° apart. For example, i = 0 puts a point 30 m in +z from the
			// soldier, and i = 3 puts one at +30 in x.
			float angle = i * Mathf.PI * 2f / 12f;
			GameObject point = Obj("AnimalSpawnPoint" + (i + 1), null, "AnimalSpawnPoint");
			// They form a 30 m ring around the soldier's start at (0,0,-40), so i = 0 lands at (0,
			// 0, -10).
			point.transform.position = spawn.transform.position + new Vector3(Mathf.Sin(angle) * 30f, 0f, Mathf.Cos(angle) * 30f);
			Add<AnimalSpawnPoint>(point);
		}
	}

	static Transform ChickenPrefab(string name, AngryChicken.AngryChickenType type, Transform egg, Transform feathers)
	{
		GameObject go = MissionPrefab(name);
		go.tag = "Animal";
		// as high as a soldier aims (CharacterSoldier shoots at the clicked point raised to its barrel)
		Add<BoxCollider>(go, c => { c.center = new Vector3(0f, 1.5f, 0f); c.size = new Vector3(1.2f, 3f, 1.2f); });
		Add<Animation>(go);
		Add<AudioSource>(go);
		Add<Seeker>(go);
		Add<Health>(go, h => h.hitPoints = 2f);
		Add<MeshRenderer>(Obj("Body", go));
		GameObject label = Obj("Label", go);
		label.transform.localPosition = new Vector3(0f, 2f, 0f);
		Add<TextMesh>(label, t => t.text = name);
		Add<AngryChicken>(go, c =>
		{
			c.angryChickenType = type;
			c.grenadePrefab = egg;
			c.dieEffect = feathers;
			c.damageEffect = feathers;
			c.commandPointsType = CommandPoints.CommandPointsType.Animal;
			c.destroyTimeAfterDeath = 2f;
		});
		return go.transform;
	}

	// The debrief (MenuAngryChickensDebrief draws its results and the way back to the main menu with OnGUI).
	[Scene("MenuAngryChickensDebrief")]
	static void AngryChickensDebriefScene()
	{
		Cam();
		Add<MenuAngryChickensDebrief>(Obj("Logic"));
	}

	// The egg a bomber lays: it lands, rolls out and explodes (AreaDamage) soon after.
	static Transform EggPrefab()
	{
		GameObject go = MissionPrefab("Egg");
		Add<SphereCollider>(go, c => { c.center = new Vector3(0f, 0.5f, 0f); c.radius = 0.3f; });
		Add<Rigidbody>(go);
		Add<MeshRenderer>(go);
		Add<AreaDamage>(go, a =>
		{
			// A solid, non-trigger collider with a Rigidbody lets the egg fall and land on the
			// ground.
			a.useTrigger = false;
			a.damageType = CountAreaDamage.DamageType.AngryChicken;
			a.explosionPrefab = EffectPrefab("EggExplosion");
			// The egg waits 1 s after its first collision before it goes off. The drag of 10, set
			// on contact, slows its roll in the meantime.
			a.waitTimeFromFirstCollision = 1f;
			a.setDragWhenCollision = true;
			a.drag = 10f;
			a.damage = 3f;
		});
		return go.transform;
	}

	// ---- survival ----

	// The squad in the south, ten spawn points in the north (as many as the biggest wave) where the waves come from.
	[Scene("Survival")]
	static void SurvivalScene()
	{
		// the player's squad when there is one (SpawnSoldiersToStart), else three soldiers of the level's own
		MissionParts p = ModeBase(true, SoldierStorage.activeSoldiers == null || SoldierStorage.activeSoldiers.Length == 0 ? 3 : 0);
		// Survival gets the HQ shop and features; the boot camp gets them through BootCampShop.
		AddMissionFeatures(p);
		Add<SurvivalMission>(Obj("SurvivalMission"), s =>
		{
			s.charge = EnemyPrefab(p, EnemyKind.Charge, "Charge", 5f);
			s.suicide = EnemyPrefab(p, EnemyKind.Suicide, "Suicide", 5f);
			// An elite is a standing enemy with 10 hit points, twice those of a charge or suicide
			// enemy.
			s.elite = EnemyPrefab(p, EnemyKind.Stand, "Elite", 10f);
			s.tank = VehiclePrefab<Tank>("Tank", CommandPoints.CommandPointsType.EnemyHeavyVehicle);
			s.technical = VehiclePrefab<Technical>("Technical", CommandPoints.CommandPointsType.EnemyLightVehicle);
		});
		for (int i = 0; i < 10; i++)
		{
			GameObject point = Obj("EnemySpawnPoint" + (i + 1), null, "EnemySpawnPoint");
			// The ten points are 10 m apart, from x = -45 to x = 45, on the line z = 40.
			point.transform.position = new Vector3(-45f + i * 10f, 0f, 40f);
			// Turned 180° about y, the points face -z, toward the squad's side in the south.
			point.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			Add<EnemySpawnPoint>(point, e => e.isLongObserve = true);
		}
	}

	// An enemy prefab of a kind, made as Enemy() (Mission.cs) makes one in the scene.
	static Transform EnemyPrefab(MissionParts p, EnemyKind kind, string name, float hitPoints)
	{
		GameObject go = MissionPrefab(name);
		// The same 180° turn as the spawn points, so a fresh enemy faces -z.
		go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		CharacterBody(go, "Enemy", hitPoints);
		// The cast gives the nested conditional a common type, CharacterEnemy. Without it the
		// Suicide and Stand branches share no type to convert to, so the expression does not
		// compile.
		CharacterEnemy e = kind == EnemyKind.Charge ? Add<CharacterEnemyCharge>(go, c => c.observeGoToDistance = 20f)
			: kind == EnemyKind.Suicide ? (CharacterEnemy)Add<CharacterEnemySuicide>(go) : Add<CharacterEnemyStand>(go);
		EnemySettings(p, e);
		// This runs after EnemySettings, so for suicide enemies these two fields keep the values
		// set here, whatever EnemySettings put in them.
		if (kind == EnemyKind.Suicide)
		{
			e.canShoot = false;
			e.commandPointsType = CommandPoints.CommandPointsType.EnemySuicide;
		}
		return go.transform;
	}

	// A tank or technical prefab: a vehicle with its health that takes hits and is destroyed.
	static Transform VehiclePrefab<T>(string name, CommandPoints.CommandPointsType type) where T : VehicleBase
	{
		GameObject go = MissionPrefab(name);
		go.tag = "EnemyVehicle";
		Add<BoxCollider>(go, c => { c.center = new Vector3(0f, 1.5f, 0f); c.size = new Vector3(4f, 3f, 6f); });
		Add<Animation>(go);
		Add<AudioSource>(go);
		Add<Health>(go, h => h.hitPoints = 30f);
		Add<MeshRenderer>(Obj("Body", go));
		GameObject label = Obj("Label", go);
		label.transform.localPosition = new Vector3(0f, 4f, 0f);
		Add<TextMesh>(label, t => t.text = name);
		Add<T>(go, v => { v.commandPointsType = type; v.xpType = SoldierStorage.XPType.Enemy; });
		return go.transform;
	}
}
