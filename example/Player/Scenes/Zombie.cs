// Scene builder: the zombie level (build index 48, MainMenu.LoadZombie through the loading screen).
//
// The mission base (Mission.cs) with its LevelEndCheck disabled and the mission features (MissionFeatures.cs), plus: ZombieEndCheck on "LevelEnd" with three waves (EnemyWave objects
// whose EnemySpawnPoints hold the zombie prefabs: normal, vomit, explosive, giant and a zombie chicken, each dropping its cash),
// two air-drop points, two survivor swap points and one respawn swap point (their soldiers have a "cheer" clip), the gate that
// ZombieEndCheck opens after the first wave (Modes.cs' Gate), the air support
// and HQ shop on "Features", and in the in-game buttons: the zombie pause button (InGameMenu.ShowMenu on "StoreLogic", which
// opens the ZombiePauseMenu prefab with its abort and replay dialogs) and the zombie debrief (ZombieDebrief on "UpdateScores").
// Layout: the squad starts around (0,0,-40); the zombies rise around (0,0,-10) and come at it; the swap points are at
// (-30,0,-40) and (30,0,-40) (survivors) and (0,0,-50) (respawn), the air drops at (-20,0,-30) and (20,0,-30), the gate at (0,0,-60).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	[Scene("Zombie", 48)]
	static void ZombieScene()
	{
		StartedFromMainMenu();
		MenuProperties.nextMissionIsZombie = true;

		// LevelEndCheck stays on "LevelEnd" but disabled: ZombieEndCheck ends the level, and the scripts that count deaths and
		// shop use for Flurry still find it
		MissionOptions o = new MissionOptions();
		o.endModes = new[] { LevelEndCheck.LevelEndModes.Zombie };
		o.spawnWait = false;
		// the player's squad when there is one (SpawnSoldiersToStart), else two soldiers of the zombie level's own
		o.startSoldiers = SoldierStorage.activeSoldiers == null || SoldierStorage.activeSoldiers.Length == 0 ? 2 : 0;
		MissionParts p = MissionBase(o);
		p.LevelEnd.GetComponent<LevelEndCheck>().enabled = false;
		AddMissionFeatures(p);

		// the zombies of each kind and their cash
		Dictionary<string, Transform> zombies = new Dictionary<string, Transform>();
		zombies["ZombieNormal"] = ZombiePrefab(p, "ZombieNormal", CharacterEnemyCharge.ZombieAttackType.Normal, 4f, DropTypes.DropType.ZombieDropNormal);
		zombies["ZombieVomit"] = ZombiePrefab(p, "ZombieVomit", CharacterEnemyCharge.ZombieAttackType.Vomit, 5f, DropTypes.DropType.ZombieDropVomit);
		zombies["ZombieExplosive"] = ZombiePrefab(p, "ZombieExplosive", CharacterEnemyCharge.ZombieAttackType.Explosive, 3f, DropTypes.DropType.ZombieDropExplosive);
		zombies["ZombieGiant"] = ZombiePrefab(p, "ZombieGiant", CharacterEnemyCharge.ZombieAttackType.Giant, 12f, DropTypes.DropType.ZombieDropGiant);
		zombies["ZombieChicken"] = ZombieChickenPrefab(p);

		// the waves: after the last one the last repeats
		string[][] waves =
		{
			new[] { "ZombieNormal", "ZombieChicken" },
			new[] { "ZombieVomit", "ZombieExplosive" },
			new[] { "ZombieGiant", "ZombieNormal", "ZombieChicken" },
		};
		Transform[] waveObjects = new Transform[waves.Length];
		for (int w = 0; w < waves.Length; w++)
		{
			GameObject wave = Obj("ZombieWave" + (w + 1));
			Transform[] points = new Transform[waves[w].Length];
			for (int i = 0; i < points.Length; i++)
			{
				GameObject point = Obj("Wave" + (w + 1) + "Spawn" + waves[w][i], wave);
				point.transform.position = new Vector3(-12f + i * 12f, 0f, -10f);
				point.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				Transform enemy = zombies[waves[w][i]];
				Add<EnemySpawnPoint>(point, s => { s.enemy = enemy; s.isLongObserve = true; });
				points[i] = point.transform;
			}
			Add<EnemyWave>(wave, e => e.spawnPoints = points);
			waveObjects[w] = wave.transform;
		}

		// air drops, swap points
		Transform[] airDrops = new Transform[2];
		for (int i = 0; i < airDrops.Length; i++)
		{
			airDrops[i] = Obj("AirDropPoint" + (i + 1)).transform;
			airDrops[i].position = new Vector3(i == 0 ? -20f : 20f, 0f, -30f);
		}
		SwapPointAt("SurvivorPoint1", new Vector3(-30f, 0f, -40f), SwapSoldierPrefab(p, "Survivor"), false);
		SwapPointAt("SurvivorPoint2", new Vector3(30f, 0f, -40f), SwapSoldierPrefab(p, "Survivor"), false);
		SwapPointAt("RespawnPoint", new Vector3(0f, 0f, -50f), SwapSoldierPrefab(p, "Soldier"), true);

		GameObject loseAudio = MissionPrefab("LevelEndLoseAudio");
		loseAudio.tag = "LevelEndMusic";
		Add<AudioSource>(loseAudio);
		Add<LevelEndAudioAgent>(loseAudio);
		Add<ZombieEndCheck>(p.LevelEnd, z =>
		{
			z.waves = waveObjects;
			z.airDropPoints = airDrops;
			z.levelEndLoseAudio = loseAudio;
			z.gate = Gate("Gate", -60f);
		});

		ZombieHud(p);
	}

	// ---- the zombies ----

	// A zombie (CharacterEnemyCharge, isZombie) of the given attack kind: it walks to the nearest soldier and attacks within reach;
	// killed, it drops its cash. Its attack clip, hit point, vomit point and giant's arm are the children and clips the script uses.
	static Transform ZombiePrefab(MissionParts p, string name, CharacterEnemyCharge.ZombieAttackType kind, float hitPoints, DropTypes.DropType cash)
	{
		GameObject go = MissionPrefab(name);
		CharacterBody(go, "Enemy", hitPoints);
		AnimationClip attack = new AnimationClip();
		attack.length = 1f;
		go.GetComponent<Animation>().AddClip(attack, "zombie_attack");
		Obj("HitPoint", go).transform.localPosition = new Vector3(0f, 1.5f, 1.2f);
		Transform spine = go.transform.Find("root_bone/spine_bone");
		Obj("VomitPoint", Obj("head_bone", spine.gameObject)).transform.localPosition = new Vector3(0f, 2.6f, 0.6f);
		Transform vomit = null, explosion = null;
		float reach = 3f;
		if (kind == CharacterEnemyCharge.ZombieAttackType.Vomit)
		{
			vomit = VomitPrefab();
			reach = 6f;
		}
		if (kind == CharacterEnemyCharge.ZombieAttackType.Giant)
		{
			GameObject arm = go.transform.Find("root_bone").gameObject;
			foreach (string bone in new[] { "spine_bone1", "spine_bone2", "right_arm1_bone", "right_arm2_bone", "right_arm3_bone" })
			{
				arm = Obj(bone, arm);
			}
			arm.transform.localPosition = new Vector3(0f, 0f, 2f);
			reach = 5f;
		}
		if (kind == CharacterEnemyCharge.ZombieAttackType.Explosive || kind == CharacterEnemyCharge.ZombieAttackType.Giant)
		{
			GameObject blast = MissionPrefab(name + "Blast");
			Add<ParticleSystem>(blast);
			explosion = blast.transform;
		}
		Transform drop = ZombieCashPrefab(name + "Cash", cash);
		Add<CharacterEnemyCharge>(go, e =>
		{
			e.isZombie = true;
			e.zombieAttackType = kind;
			e.isObserving = true;
			e.isAutoShootingOn = true;	// a shot near it sets it on the shooter (CharacterEnemy.Observe)
			e.canShoot = false;
			e.observeGoToDistance = reach - 1f;
			e.maxShootingDistance = reach;
			e.zombieAttackCooldown = 1.5f;
			e.zombieHitForce = kind == CharacterEnemyCharge.ZombieAttackType.Giant ? 6f : 2f;
			e.explosionDamage = kind == CharacterEnemyCharge.ZombieAttackType.Giant ? 6f : 8f;
			e.explosionDamageRadius = 5f;
			e.vomitPrefab = vomit;
			e.areaDamagePrefab = explosion;
			e.zombieDrop = drop;
			e.shootingBullet = p.EnemyBullet;
			e.areaDamageHitPrefab = p.HitEffect;
			e.possibilityOfWounding = 0f;
			e.commandPointsType = CommandPoints.CommandPointsType.Enemy;
			e.xpType = SoldierStorage.XPType.Enemy;
		});
		return go.transform;
	}

	// The vomit: particles in front of the head, a trigger area on it and on its first child, each counting the vomit damage.
	static Transform VomitPrefab()
	{
		GameObject vomit = MissionPrefab("Vomit");
		Add<ParticleSystem>(vomit);
		Add<BoxCollider>(vomit, c => { c.isTrigger = true; c.center = new Vector3(0f, -1f, 2f); c.size = new Vector3(3f, 3f, 4f); });
		Add<CountVomitDamage>(vomit, v => v.hitForceFactor = 0.5f);
		GameObject splash = Obj("VomitSplash", vomit);
		Add<BoxCollider>(splash, c => { c.isTrigger = true; c.center = new Vector3(0f, -2f, 5f); c.size = new Vector3(4f, 2f, 3f); });
		Add<CountVomitDamage>(splash, v => v.hitForceFactor = 0.5f);
		return vomit.transform;
	}

	// A zombie chicken (tag Animal): runs at a soldier and blows up near him; killed, it drops its cash.
	static Transform ZombieChickenPrefab(MissionParts p)
	{
		GameObject go = MissionPrefab("ZombieChicken");
		go.tag = "Animal";
		Add<CharacterController>(go, c => { c.center = new Vector3(0f, 0.5f, 0f); c.height = 1f; c.radius = 0.5f; });
		Add<Animation>(go);
		Add<AudioSource>(go);
		Add<Seeker>(go);
		Add<Health>(go, h => h.hitPoints = 2f);
		Add<MeshRenderer>(Obj("Body", go));
		Add<TextMesh>(Obj("Label", go), t => t.text = "ZombieChicken").transform.localPosition = new Vector3(0f, 1.5f, 0f);
		GameObject blast = MissionPrefab("ZombieChickenBlast");
		Add<ParticleSystem>(blast);
		Add<AudioSource>(blast);
		Add<ZombieChicken>(go, c =>
		{
			c.isZombie = true;
			c.isActive = true;
			c.dieEffect = blast.transform;
			c.explosionPrefab = blast.transform;
			c.zombieDrop = ZombieCashPrefab("ZombieChickenCash", DropTypes.DropType.ZombieDropChicken);
			c.astarSpeed = 300f;
			c.attackDistance = 3f;
			c.explosionDamage = 4f;
		});
		return go.transform;
	}

	// A zombie's cash: a trigger a soldier picks up by walking into it (Drop adds the zombie points).
	static Transform ZombieCashPrefab(string name, DropTypes.DropType type)
	{
		GameObject go = MissionPrefab(name);
		Add<MeshRenderer>(go);
		Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 2f; });
		GameObject effect = MissionPrefab(name + "Collected");
		Add<ParticleSystem>(effect);
		Add<Drop>(go, d => { d.dropType = type; d.effect = effect.transform; d.collectedAudio = new AudioClip(); });
		Add<TextMesh>(Obj("Label", go), t => t.text = name).transform.localPosition = new Vector3(0f, 1f, 0f);
		return go.transform;
	}

	// ---- soldiers and swap points ----

	// The soldier a swap point puts on it (untagged until swapped): a soldier prefab with a "cheer" clip and its HealthUp.
	static Transform SwapSoldierPrefab(MissionParts p, string name)
	{
		Transform soldier = SoldierPrefab(p, name, false, 10f);
		AnimationClip cheer = new AnimationClip();
		cheer.length = 1f;
		soldier.GetComponent<Animation>().AddClip(cheer, "cheer");
		return soldier;
	}

	static SwapPoint SwapPointAt(string name, Vector3 position, Transform soldier, bool respawn)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 4f; });
		GameObject ring = Obj("Ring", go);
		Add<ParticleEmitter>(ring).emit = false;
		return Add<SwapPoint>(go, s => { s.newSoldierPrefab = soldier; s.ring = ring.transform; s.isRespawn = respawn; s.isStartInStart = !respawn; });
	}

	// ---- the in-game buttons: pause and debrief ----

	static void ZombieHud(MissionParts p)
	{
		GameObject hud = p.Hud;
		List<SpriteText> texts = new List<SpriteText>();

		// the HQ shop's logic (MissionFeatures.cs) opens the zombie pause menu in zombie mode
		InGameMenu menu = hud.GetComponentInChildren<InGameMenu>();
		menu.zombiePauseMenuPrefab = ZombiePauseMenuPrefab(p);
		HudButton("ZombiePauseButton", hud, new Vector3(440f, 250f, 0f), "PAUSE", menu, "ShowMenu", p);

		// the zombie debrief: moved away until ZombieEndCheck launches it
		GameObject root = Obj("ZombieDebrief", hud);
		root.transform.localPosition = Vector3.zero;
		GameObject background = Obj("DebriefBackground", root);
		background.transform.localPosition = new Vector3(0f, 0f, 5f);
		Add<MeshRenderer>(background).enabled = false;
		SpriteText title = Text("DebriefTitle", root, "GAME OVER");
		SpriteText score = Text("Score", root, "");
		SpriteText highScore = Text("HighScore", root, "");
		SpriteText message = Text("ScoreMessage", root, "");
		SpriteText wave = Text("Wave", root, "");
		// shown by ZombieDebrief on a new high score only (not a direct child, which Launch shows)
		GameObject newHighHolder = Obj("NewHighScore", root);
		newHighHolder.transform.localPosition = Vector3.zero;
		SpriteText newHigh = Text("NewHighScoreText", newHighHolder, "NEW HIGH SCORE!");
		GameObject newHighImage = Obj("NewHighScoreImage", newHighHolder);
		Add<MeshRenderer>(newHighImage).enabled = false;
		float y = 250f;
		foreach (SpriteText t in new[] { title, score, highScore, message, wave, newHigh })
		{
			t.transform.localPosition = new Vector3(0f, y, 0f);
			t.GetComponent<MeshRenderer>().enabled = false;
			texts.Add(t);
			y -= 60f;
		}
		GameObject updateScores = Obj("UpdateScores", root);
		ZombieDebrief debrief = Add<ZombieDebrief>(updateScores, d =>
		{
			d.score = score.transform;
			d.highScore = highScore.transform;
			d.scoreText = message.transform;
			d.waveText = wave.transform;
			d.newHighScoreText = newHigh.transform;
			d.newHighScoreImage = newHighImage.transform;
			d.objectRoot = root.transform;
		});
		HudButton("ButtonMainMenu", root, new Vector3(-200f, -250f, 0f), "MAIN MENU", debrief, "ExitToMain", p);
		HudButton("ButtonReplay", root, new Vector3(200f, -250f, 0f), "REPLAY", debrief, "Replay", p);

		foreach (SpriteText t in texts)
		{
			t.renderCamera = p.UICamera;
			t.gameObject.layer = GuiLayer;
		}
	}

	// The zombie pause menu (InGameMenu.ShowMenu instantiates it): score, high score, wave; resume, replay and abort.
	static GameObject ZombiePauseMenuPrefab(MissionParts p)
	{
		GameObject menu = MissionPrefab("ZombiePauseMenu");
		menu.tag = "ZombiePauseMenu";
		menu.layer = GuiLayer;
		SpriteText score = Text("PauseScore", menu, "");
		SpriteText high = Text("PauseHighScore", menu, "");
		SpriteText wave = Text("PauseWave", menu, "");
		Text("PauseScoreLabel", menu, "SCORE").transform.localPosition = new Vector3(-120f, 160f, 0f);
		Text("PauseHighScoreLabel", menu, "HIGH SCORE").transform.localPosition = new Vector3(-120f, 100f, 0f);
		score.transform.localPosition = new Vector3(120f, 160f, 0f);
		high.transform.localPosition = new Vector3(120f, 100f, 0f);
		wave.transform.localPosition = new Vector3(0f, 40f, 0f);
		foreach (SpriteText t in menu.GetComponentsInChildren<SpriteText>())
		{
			t.renderCamera = p.UICamera;
			t.gameObject.layer = GuiLayer;
		}
		ZombiePauseMenu pause = Add<ZombiePauseMenu>(menu, m =>
		{
			m.scoreTextGO = score.gameObject;
			m.highScoreTextGo = high.gameObject;
			m.waveTextGO = wave.gameObject;
			m.abortDialog = ConfirmDialogPrefab(p, "Abort", "ABORT THE GAME?", "RealAbort");
			m.replayDialog = ConfirmDialogPrefab(p, "Replay", "START AGAIN?", "RealReplay");
		});
		HudButton("PauseResume", menu, new Vector3(0f, -40f, 0f), "RESUME", pause, "Close", p);
		HudButton("PauseReplay", menu, new Vector3(0f, -120f, 0f), "REPLAY", pause, "Replay", p);
		HudButton("PauseAbort", menu, new Vector3(0f, -200f, 0f), "MAIN MENU", pause, "ShowAbortDialog", p);
		return menu;
	}

	// A yes/no dialog (AbortConfirmation): yes calls the given method, no closes it.
	static GameObject ConfirmDialogPrefab(MissionParts p, string name, string question, string yes)
	{
		GameObject dialog = MissionPrefab(name + "Dialog");
		dialog.layer = GuiLayer;
		AbortConfirmation confirm = Add<AbortConfirmation>(dialog);
		SpriteText text = Text(name + "Question", dialog, question);
		text.transform.localPosition = new Vector3(0f, 60f, -30f);
		text.renderCamera = p.UICamera;
		text.gameObject.layer = GuiLayer;
		HudButton(name + "Yes", dialog, new Vector3(-100f, 0f, -30f), "YES", confirm, yes, p);
		HudButton(name + "No", dialog, new Vector3(100f, 0f, -30f), "NO", confirm, "RemoveDialog", p);
		return dialog;
	}
}
