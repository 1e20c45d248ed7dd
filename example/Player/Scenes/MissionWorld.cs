// Scene builders: "World", a mission (played on its own with the test squad of five, as "Features" is) holding the world
// around the squad's fight, built on MissionBase and AddMissionFeatures:
// - a tank and a technical with their turrets (TankTurret, TechnicalTurret), kill zones (VehicleKillZone), engine dust and
//   wrecks (VehicleDestroyed); each waits behind a VehicleActivateTrigger that plays its "drive" animation;
// - an ambush: two enemies that an EnemyActivateTrigger sends to their EnemyCheckPointTrigger points;
// - civilians (tag Civilian): one hiding (it flees to its CivilianCheckPointTrigger when it sees shooting), one walking
//   away when the squad enters its CivilianActivateTrigger; a prisoner (tag CivilianSoldier) freed at its cage
//   (PrisonerActivate) who follows the squad to the landing zone (LevelEndModes.Resque);
// - a chicken; an enemy barrack and a watch tower (BuildingState, tag EnemyDestructibleBuilding, their ruins
//   BuildingBroken) and a target board; a pond (tag Water, ColliderTriggerMovementSpeed) that slows soldiers;
// - a medic in the squad (Medic), the medevac's yell (Medievac on "Features"), the helicopter that brought the squad,
//   the level music (AudioMusicManager, AudioFadeIn), the camera's audio listener (AudioListenerMaker) and
//   ColliderOptimization on the main camera.
// The mission is won by killing all enemies, destroying the enemy buildings and bringing the prisoner to the landing zone.
//
// Layout (the squad starts around (0,0,-40) facing +z, the level end is at (0,0,60)):
//   west: the pond (-45,0,-40), the ambush trigger (-25,0,0), the barrack (-50,0,20), the technical (-30,0,50),
//         the ambushers (-40,0,70) and (-20,0,75);
//   middle: the target board (-15,0,-25), the civilians' trigger (0,0,0), the civilians (10,0,20) and (0,0,25),
//         the chicken (-10,0,40);
//   east: the medic (15,0,-40), the vehicle trigger (30,0,-35), the prisoner's cage (15,0,-12), the watch tower (50,0,0),
//         the tank (30,0,40) that drives south to (30,0,-30).
// No animation clips here: ClipPath moves a vehicle along the points its "drive" clip would take it while the clip plays.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	[Scene("World")]
	static void WorldMission()
	{
		StartedFromMainMenu();
		if (SoldierStorage.activeSoldiers == null || SoldierStorage.activeSoldiers.Length == 0)
		{
			// played on its own: SpawnSoldiersToStart brings the test squad
			LevelStatics.gameMode = GameSettings.GameMode.SingleTesting;
		}
		MissionOptions o = new MissionOptions();
		o.endModes = new[] { LevelEndCheck.LevelEndModes.KillAllEnemies, LevelEndCheck.LevelEndModes.DestroyAllEnemyBuildings, LevelEndCheck.LevelEndModes.Resque };
		o.spawnWait = false;
		MissionParts p = MissionBase(o);
		AddMissionFeatures(p);
		Transform bazooka = p.Features.GetComponent<SoldierShoot>().bazookaPrefab;
		if (bazooka.collider == null)
		{
			Add<SphereCollider>(bazooka.gameObject, c => { c.isTrigger = true; c.radius = 0.5f; });	// it explodes on what it hits (AreaDamage.useTrigger)
			bazooka.rigidbody.useGravity = false;	// a rocket: it flies straight where FireBazooka aims it
		}

		// the squad's medic and the medevac
		Transform medic = (Transform)UnityEngine.Object.Instantiate(p.Medic, new Vector3(15f, 0f, -40f), Quaternion.identity);
		medic.name = "Medic1";
		GameObject yell = MissionPrefab("MedicYell");
		Add<AudioSource>(yell);
		Add<Medievac>(p.Features, m => { m.medicYell = yell.transform; m.medicYellAudioClips = new[] { new AudioClip() }; });

		// vehicles
		GameObject tank = WorldVehicle(p, "Tank1", true, new Vector3(30f, 0f, 40f), new Vector3(30f, 0f, -30f), 7f);
		WorldVehicleTrigger("VehicleTrigger", new Vector3(30f, 0f, -35f), new Vector3(12f, 4f, 12f), tank);
		GameObject technical = WorldVehicle(p, "Technical1", false, new Vector3(-30f, 0f, 50f), new Vector3(-30f, 0f, 15f), 5f);

		// the ambush (the technical drives out with it)
		GameObject ambusher1 = WorldAmbusher(p, "Ambusher1", new Vector3(-40f, 0f, 70f), new Vector3(-35f, 0f, 20f));
		GameObject ambusher2 = WorldAmbusher(p, "Ambusher2", new Vector3(-20f, 0f, 75f), new Vector3(-15f, 0f, 25f));
		GameObject ambush = WorldVehicleTrigger("AmbushTrigger", new Vector3(-25f, 0f, 0f), new Vector3(14f, 4f, 8f), technical);
		Add<EnemyActivateTrigger>(ambush, t => t.enemies = new[] { ambusher1.transform, ambusher2.transform });

		// civilians and the prisoner
		WorldCivilian(p, "Civilian1", new Vector3(10f, 0f, 20f), CharacterCivilian.CivilianMode.Hide, new Vector3(60f, 0f, 60f));
		GameObject walker = WorldCivilian(p, "Civilian2", new Vector3(0f, 0f, 25f), CharacterCivilian.CivilianMode.Move, new Vector3(0f, 0f, 50f));
		GameObject civilianTrigger = WorldTrigger("CivilianTrigger", new Vector3(0f, 0f, 0f), new Vector3(10f, 2f, 6f));
		Add<CivilianActivateTrigger>(civilianTrigger, t => t.civilians = new[] { walker });
		WorldPrisoner(p, "Prisoner1", new Vector3(18f, 0f, -12f), "PrisonerCage", new Vector3(15f, 0f, -12f));

		// the chicken, buildings and the board
		WorldChicken("Chicken1", new Vector3(-10f, 0f, 40f));
		WorldBuilding("Barrack", new Vector3(-50f, 0f, 20f), new Vector3(10f, 6f, 8f), CommandPoints.CommandPointsType.EnemyBarrack, SoldierStorage.XPType.LevelDependent);
		WorldBuilding("WatchTower", new Vector3(50f, 0f, 0f), new Vector3(4f, 10f, 4f), CommandPoints.CommandPointsType.EnemyTower, SoldierStorage.XPType.Tower);
		WorldBoard("TargetBoard1", new Vector3(-15f, 0f, -25f));

		// the pond
		GameObject pond = WorldTrigger("Pond", new Vector3(-45f, 0f, -40f), new Vector3(30f, 4f, 20f));
		pond.tag = "Water";
		Add<PlanarReflection>(pond);
		Add<ColliderTriggerMovementSpeed>(pond, w => w.walkAudio = new AudioClip());

		WorldAudioAndCamera(p);
	}

	// ---- builder helpers ----

	// A trigger box standing on the ground.
	static GameObject WorldTrigger(string name, Vector3 position, Vector3 size)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		Add<BoxCollider>(go, c => { c.isTrigger = true; c.center = new Vector3(0f, size.y / 2f, 0f); c.size = size; });
		return go;
	}

	// A VehicleActivateTrigger that plays the vehicle's "drive" animation.
	static GameObject WorldVehicleTrigger(string name, Vector3 position, Vector3 size, GameObject vehicle)
	{
		GameObject go = WorldTrigger(name, position, size);
		Add<VehicleActivateTrigger>(go, t => { t.vehicles = new[] { vehicle.transform }; t.animationString = "drive"; });
		return go;
	}

	// A tank (tag Tank, heavy vehicle, TankTurret firing shells) or a technical (tag Technical, light vehicle,
	// TechnicalTurret firing bullets) at from facing to, its "drive" clip taking it there in seconds.
	static GameObject WorldVehicle(MissionParts p, string name, bool isTank, Vector3 from, Vector3 to, float seconds)
	{
		GameObject go = Obj(name, null, isTank ? "Tank" : "Technical");
		go.transform.position = from;
		go.transform.rotation = Quaternion.LookRotation(to - from);
		Add<BoxCollider>(go, c => { c.center = new Vector3(0f, 2f, 0f); c.size = new Vector3(6f, 4f, 8f); });
		Add<MeshRenderer>(go);
		Add<AudioSource>(go, a => a.maxDistance = 60f);
		Add<Health>(go, h => h.hitPoints = isTank ? 8f : 6f);
		Animation animation = Add<Animation>(go, a => a.playAutomatically = false);
		AnimationClip clip = new AnimationClip();
		clip.name = "drive";
		clip.length = seconds;
		clip.wrapMode = WrapMode.Once;
		animation.AddClip(clip, "drive");
		Add<ClipPath>(go, c => { c.clipName = "drive"; c.points = new[] { from, to }; });
		MarkLabel(go, name);

		GameObject killZone = Obj("KillZone", go);
		killZone.transform.localPosition = new Vector3(0f, 0f, 3f);
		Add<BoxCollider>(killZone, c => { c.isTrigger = true; c.center = new Vector3(0f, 1f, 0f); c.size = new Vector3(6.5f, 2f, 2f); });
		Add<VehicleKillZone>(killZone);
		GameObject dust = Obj("MovementDust", go);
		Add<AudioSource>(dust);
		Add<ParticleEmitter>(dust).emit = false;

		GameObject turret = Obj(isTank ? "tank_turret" : "technical_turret", go, isTank ? "TankTurret" : "TechnicalTurret");
		turret.transform.localPosition = new Vector3(0f, 3.5f, 0f);
		turret.transform.localRotation = Quaternion.identity;
		Add<AudioSource>(turret);
		GameObject weapon = Obj("weapon", turret);
		weapon.transform.localPosition = new Vector3(0f, 0f, 6f);
		Add<AudioSource>(weapon);
		GameObject wreck = MissionPrefab(name + "Wreck");
		Add<MeshRenderer>(wreck);
		Add<AudioSource>(wreck);
		Add<VehicleDestroyed>(wreck, v => v.explosionClip = new AudioClip());
		MarkLabel(wreck, name + " wreck");
		if (isTank)
		{
			Obj("tank_turret_destroyed", wreck);
			Add<TankTurret>(turret, t => { t.ammoPrefab = WorldTankShell(); t.shootAudioClips = new[] { new AudioClip() }; });
			Add<Tank>(go, v =>
			{
				v.commandPointsType = CommandPoints.CommandPointsType.EnemyHeavyVehicle;
				v.xpType = SoldierStorage.XPType.HeavyVehicle;
				v.destroyedPrefab = wreck.transform;
				v.destroyedPrefabAppearsTime = 0.5f;
			});
		}
		else
		{
			Obj("technical_turret_burned", wreck);
			Add<ParticleEmitter>(Obj("particle_shoot", weapon)).emit = false;
			Add<TechnicalTurret>(turret, t => { t.ammoPrefab = p.EnemyBullet; t.observeDistance = 35f; t.shootAudioClips = new[] { new AudioClip() }; });
			Add<Technical>(go, v =>
			{
				v.commandPointsType = CommandPoints.CommandPointsType.EnemyLightVehicle;
				v.xpType = SoldierStorage.XPType.LightVehicle;
				v.destroyedPrefab = wreck.transform;
				v.destroyedPrefabAppearsTime = 0.5f;
			});
		}
		return go;
	}

	// The tank's shell: it flies where the turret aims it and explodes where it lands.
	static Transform WorldTankShell()
	{
		GameObject go = MissionPrefab("TankShell");
		go.tag = "ArtilleryAmmo";
		Add<Rigidbody>(go);
		Add<SphereCollider>(go, c => c.radius = 0.5f);
		Add<ArtilleryAmmo>(go);
		Add<AreaDamage>(go, a =>
		{
			a.damageType = CountAreaDamage.DamageType.TankAmmo;
			a.useTrigger = false;
			a.waitTimeFromFirstCollision = 0.05f;
			a.damage = 10f;
			a.damageRadius = 6f;
		});
		return go.transform;
	}

	// An enemy waiting far away until the ambush trigger sends it to its checkpoint.
	static GameObject WorldAmbusher(MissionParts p, string name, Vector3 position, Vector3 checkPoint)
	{
		GameObject go = Enemy(p, EnemyKind.Charge, name, position);
		GameObject point = Obj(name + "Point");
		point.transform.position = checkPoint;
		Add<EnemyCheckPointTrigger>(point, t => t.stopDistance = 4f);
		go.GetComponent<CharacterEnemy>().checkPoints = new[] { point.transform };
		return go;
	}

	// A civilian (tag Civilian, costing the civilian penalty when killed) in a mode, going to one checkpoint when triggered.
	static GameObject WorldCivilian(MissionParts p, string name, Vector3 position, CharacterCivilian.CivilianMode mode, Vector3 checkPoint)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		CharacterBody(go, "Civilian", 3f);
		GameObject point = Obj(name + "Point");
		point.transform.position = checkPoint;
		Add<CivilianCheckPointTrigger>(point, t => t.stopDistance = 4f);
		Add<CharacterCivilian>(go, c =>
		{
			c.civilianMode = mode;
			c.areaDamageHitPrefab = p.HitEffect;
			c.isObserving = true;
			c.commandPointsType = CommandPoints.CommandPointsType.Civilian;
			c.checkPoints = new[] { point.transform };
			c.canShoot = false;
		});
		return go;
	}

	// A prisoner (tag CivilianSoldier) and its cage: clicking the cage frees it (PrisonerActivate).
	static void WorldPrisoner(MissionParts p, string name, Vector3 position, string cageName, Vector3 cagePosition)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		CharacterBody(go, "CivilianSoldier", 5f);
		Add<CharacterCivilianSoldier>(go, c =>
		{
			c.civilianMode = CharacterCivilian.CivilianMode.Prisoner;
			c.areaDamageHitPrefab = p.HitEffect;
			c.commandPointsType = CommandPoints.CommandPointsType.Hostage;
			c.checkPoints = new Transform[0];
			c.canShoot = false;
		});
		GameObject cage = Obj(cageName + "Logic");
		cage.transform.position = cagePosition;
		PrisonerActivate activate = Add<PrisonerActivate>(cage, a => a.civilians = new[] { go });
		UIActionBtn button = Button(cageName, cage, "FREE", activate, "Activate");
		button.transform.localPosition = Vector3.zero;
		button.renderCamera = p.MainCamera;
		button.spriteText.renderCamera = p.MainCamera;
		button.GetComponent<BoxCollider>().center = new Vector3(0f, 1.5f, 0f);
		button.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
	}

	static void WorldChicken(string name, Vector3 position)
	{
		GameObject go = Obj(name, null, "Animal");
		go.transform.position = position;
		Add<CharacterController>(go, c => { c.center = new Vector3(0f, 1.2f, 0f); c.height = 2.4f; c.radius = 0.6f; });	// with the space a touch takes
		Add<MeshRenderer>(go);
		Add<Animation>(go);
		Add<Health>(go, h => h.hitPoints = 1f);
		GameObject feathers = MissionPrefab("Feathers");
		Add<AudioSource>(feathers);
		Add<Chicken>(go, c =>
		{
			c.isActive = true;
			c.walkSpeed = 2f;
			c.dieEffect = feathers.transform;
			c.dieAudioClips = new[] { new AudioClip() };
			c.commandPointsType = CommandPoints.CommandPointsType.Animal;
			c.destroyTimeAfterDeath = 2f;
		});
		MarkLabel(go, name);
	}

	// An enemy building (tag EnemyDestructibleBuilding) that leaves its ruins (BuildingBroken) when destroyed.
	static void WorldBuilding(string name, Vector3 position, Vector3 size, CommandPoints.CommandPointsType points, SoldierStorage.XPType xp)
	{
		GameObject go = Obj(name, null, "EnemyDestructibleBuilding");
		go.transform.position = position;
		Add<BoxCollider>(go, c => { c.center = new Vector3(0f, size.y / 2f, 0f); c.size = size; });
		Add<MeshRenderer>(go);
		Add<Health>(go, h => h.hitPoints = 8f);
		GameObject ruins = MissionPrefab(name + "Ruins");
		Add<MeshRenderer>(ruins);
		Add<AudioSource>(ruins);
		Add<BuildingBroken>(ruins, b => b.brokenClips = new[] { new AudioClip() });
		MarkLabel(ruins, name + " ruins");
		Add<BuildingState>(go, b =>
		{
			b.commandPointsType = points;
			b.xpType = xp;
			b.destroyedBuilding = ruins.transform;
			b.destroyedBuildingAppearsTime = 0.5f;
		});
		MarkLabel(go, name);
	}

	static void WorldBoard(string name, Vector3 position)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		Add<BoxCollider>(go, c => { c.center = new Vector3(0f, 1.5f, 0f); c.size = new Vector3(2f, 3f, 0.5f); });
		Add<MeshRenderer>(go);
		Add<Health>(go, h => h.hitPoints = 3f);
		Add<TargetBoard>(go);
		MarkLabel(go, name);
	}

	// The level's music and ambience, the camera's audio listener, ColliderOptimization and the helicopter that brought the squad.
	static void WorldAudioAndCamera(MissionParts p)
	{
		GameObject music = MissionPrefab("Music");
		Add<AudioSource>(music);
		Add<AudioMusicManager>(Add<AudioSource>(Obj("LevelMusic", null, "LevelAudio")).gameObject, m => { m.music = music.transform; m.audio = new AudioClip(); });	// PauseGame turns its volume down
		GameObject ambience = Obj("Ambience");
		Add<AudioSource>(ambience, a => a.volume = 0.6f);
		Add<AudioFadeIn>(ambience);

		GameObject listener = MissionPrefab("SoldierAudioListener");
		Add<AudioListenerMaker>(p.MainCamera.gameObject, l => l.myAudioListener = listener.transform);
		// the in-game buttons stand at 999,999,999 in this host: colliders are kept on that far away
		Add<ColliderOptimization>(p.MainCamera.gameObject, c => c.maxDistanceToSetColliderOn = 2000f);

		GameObject drop = Obj("HelicopterDrop");
		drop.transform.position = new Vector3(0f, 0f, -50f);
		Add<ParticleEmitter>(Obj("Dust", drop)).emit = false;
		GameObject helicopter = Obj("Helicopter", drop);
		helicopter.transform.localPosition = new Vector3(0f, 10f, 0f);
		Add<AudioSource>(helicopter);
		Animation fly = Add<Animation>(helicopter, a => a.playAutomatically = false);
		AnimationClip clip = new AnimationClip();
		clip.name = "fly";
		clip.length = 8f;
		clip.wrapMode = WrapMode.Once;
		fly.clip = clip;
		fly.AddClip(clip, "fly");
		Add<Helicopter>(helicopter);
		MarkLabel(helicopter, "Helicopter");
	}
}

// What a vehicle's animation clip does in the game's art: while the clip plays, its object moves along the points
// (evenly in the clip's length) and faces the way it goes.
public class ClipPath : MonoBehaviour
{
	public string clipName;
	public Vector3[] points;

	void FixedUpdate()
	{
		Animation a = GetComponent<Animation>();
		if (a == null || points == null || points.Length < 2 || !a.IsPlaying(clipName))
		{
			return;
		}
		float part = Mathf.Clamp01(a[clipName].time / a[clipName].length) * (points.Length - 1);
		int i = Mathf.Min((int)part, points.Length - 2);
		Vector3 position = Vector3.Lerp(points[i], points[i + 1], part - i);
		if (points[i + 1] != points[i])
		{
			transform.rotation = Quaternion.LookRotation(points[i + 1] - points[i]);
		}
		transform.position = position;
	}
}
