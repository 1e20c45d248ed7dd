// Scene builders: the in-mission features around the squad's fight, added onto a mission's parts (Mission.cs MissionBase):
// AddMissionFeatures(p) gives a mission the HQ support shop (the HQ button and the support hotkey open InGameMenu on
// "StoreLogic"; PauseMenu, Airsupport with its parachuted drops, Paratroopers and the plane's shadow on "Features"), the
// abort dialog, the drops (DropTypes), the map's intel button, the pause hotkey's settings and the achievement popup
// (Notifications/PopupAchievement). Helpers place collectables where a mission wants them: IntelObject (an intel table or
// a desk's small dog tags), WmdObject, PlacedDrop (a grenade, bazooka, health or intel drop on the ground).
//
// "Features" (no build index) is the mission with all of them, as a level played on its own: the squad of five in the
// south (0,0,-40) facing +z; a grenade and a bazooka crate to its west; the collectables to its east (intel table and
// WMD with save ids 501, below Intels'/WMDs' 512); Enemy1 (with a DropMaker) to the north, a sentry far in the north west.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// ---- the features every mission gets ----

	public static void AddMissionFeatures(MissionParts p)
	{
		// Needs MissionBase's parts: Features holds SoldierShoot and HitIndicator, and the HUD
		// holds CommandPointsBar, HqButton, MapPanel and an InGameButtons; without any of them
		// this throws.
		GameObject features = p.Features;
		// One parachute prefab serves both the air support's drops and the paratroopers.
		Transform parachute = SupplyParachutePrefab();
		Add<PlaneShadow>(features, s => s.planeShadowPrefab = MissionPrefab("PlaneShadow").transform);
		Add<Airsupport>(features, a => { a.parachutePrefab = parachute; a.fallTime = 4f; });
		Add<Paratroopers>(features, a => { a.paratrooperPrefab = p.Soldier; a.parachutePrefab = parachute; a.fallTime = 4f; });
		Add<DropTypes>(features, d =>
		{
			d.dropHealthPack = SupplyPrefab("MedkitBig", DropTypes.DropType.HealthPack);
			d.dropGrenade = SupplyPrefab("DropGrenade", DropTypes.DropType.Grenade);
			d.dropBazooka = SupplyPrefab("DropBazooka", DropTypes.DropType.Bazooka);
			d.dropIntel = SupplyPrefab("DropIntel", DropTypes.DropType.Intel);
		});
		Add<PauseMenu>(features, m =>
		{
			m.planeFlybyAudio = new AudioClip();
			m.BuyCommandPointsPrefab = MissionPrefab("BuyCommandPoints");
			m.StoreKitEventListenerPrefab = MissionPrefab("StoreKitEventListener");
			m.StoreKitManagerPrefab = MissionPrefab("StoreKitManager");
		});

		// the achievement popup (AchievementAgent loads it by path and instantiates it at the origin): its screen placement
		// puts it on the UI camera's screen, 200 pixels below the top (under the boot camp's tutorial text), before the HUD
		GameObject popup = new GameObject("PopupAchievement");
		Resources.HostRegister("Notifications/PopupAchievement", popup);
		popup.layer = GuiLayer;
		Add<EZScreenPlacement>(popup, s => { s.renderCamera = p.UICamera; s.screenPos = new Vector3(UnityEngine.Screen.width / 2f, -200f, HudCentre.z - 20f); });
		SpriteText popupText = Text("AchievementText", popup, "");
		popupText.renderCamera = p.UICamera;
		popupText.gameObject.layer = GuiLayer;
		Add<PopupAchievement>(popup);

		HqShop(p);
		// a grenade's weight: thrown with CharacterBase's force it lands near the aimed point (at most 60 m away)
		Transform grenade = p.Features.GetComponent<SoldierShoot>().grenadePrefab;
		grenade.rigidbody.mass = 2.2f;
		if (grenade.collider == null)
		{
			Add<SphereCollider>(grenade.gameObject, c => c.radius = 0.3f);	// it lands, and explodes soon after
		}
		grenade.GetComponent<AreaDamage>().waitTimeFromFirstCollision = 0.1f;
		// the bazooka's rocket and the air strike's shells fly straight at the aimed point and explode on what they meet
		// (AreaDamage.useTrigger): the rocket's trigger small, to reach the enemy before the ground; a shell's a metre wide,
		// so that in its steep fall it does not pass through the ground between two frames. The shells wait side by side
		// before they launch: on Ignore Raycast, which does not meet itself (Program.Setup), they do not explode on each other
		SoldierShoot shoot = p.Features.GetComponent<SoldierShoot>();
		AmmoTrigger(shoot.bazookaPrefab, 0.2f);
		AmmoTrigger(shoot.airStrikeAmmoPrefab, 1f);
		shoot.airStrikeAmmoPrefab.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		Obj("ShootingTargetSpecial");	// where CharacterSoldier.FireBazooka aims the bazooka from

		// the hit indicators are strips along the screen's edges: their pixel insets alone (no scale) give their size,
		// so that a flash leaves the shop's items and the HUD clickable
		foreach (Transform indicator in features.GetComponent<HitIndicator>().indicators)
		{
			indicator.localScale = Vector3.zero;
		}

		// CommandPointsBarInGameButtons hides and shows its parent with the HUD's other buttons: the bar gets a holder of its
		// own, so that hiding it leaves the HQ menu and the map (under the in-game buttons) in place
		Transform bar = p.Hud.transform.Find("CommandPointsBar");
		// The holder sits at the HUD's origin, so the bar reparented under it keeps its place on
		// the screen.
		GameObject holder = Obj("CommandPointsBarHolder", p.Hud);
		holder.transform.localPosition = Vector3.zero;
		bar.parent = holder.transform;

		// the pause hotkey shows the PC settings over the game
		GameObject settings = MissionPrefab("SettingsPC");
		settings.layer = GuiLayer;
		Text("SettingsTitle", settings, "PAUSED").renderCamera = p.UICamera;
		p.Hud.GetComponentInChildren<InGameButtons>().settingsPC = settings.transform;
	}

	// The HQ support shop: "HqMenu" under the in-game buttons holds "StoreLogic" (InGameMenu, InGameMenuMove moving
	// HqMenu in and out, ListPopulatorInGame filling the item list), the item's topic, description and price, and the
	// buy, close and abort buttons. The base's empty "StoreLogic" is taken into it (the scripts find it by that name).
	static void HqShop(MissionParts p)
	{
		GameObject hq = Obj("HqMenu", p.Hud);
		hq.transform.localPosition = Vector3.zero;
		GameObject logic = GameObject.Find("StoreLogic") ?? Obj("StoreLogic");
		logic.transform.parent = hq.transform;
		logic.transform.localPosition = Vector3.zero;

		GameObject list = Obj("ItemList", hq);
		list.transform.localPosition = new Vector3(-250f, 200f, 0f);
		Add<UIScrollList>(list, l => l.itemSpacing = 110f);
		SpriteText topic = HqText("ItemTopic", hq, new Vector3(150f, 200f, 0f), p);
		SpriteText description = HqText("ItemDescription", hq, new Vector3(150f, 120f, 0f), p);
		GameObject price = Obj("Price", hq);
		price.transform.localPosition = new Vector3(150f, 40f, 0f);
		HqText("PriceText", price, Vector3.zero, p);

		GameObject background = MissionPrefab("HqBackground");
		Add<MeshRenderer>(background).material = new Material();
		GameObject abort = MissionPrefab("AbortDialog");
		abort.layer = GuiLayer;
		AbortConfirmation confirm = Add<AbortConfirmation>(abort);
		HudButton("AbortYes", abort, new Vector3(-80f, 0f, -20f), "YES", confirm, "RealAbort", p);
		HudButton("AbortNo", abort, new Vector3(80f, 0f, -20f), "NO", confirm, "RemoveDialog", p);

		// Two row templates: a row of two items, and a last row holding only item A.
		Add<ListPopulatorInGame>(logic, l => l.listItem = new[] { HqShopRow("ShopRow", true, p), HqShopRow("ShopRowLast", false, p) });
		InGameMenu menu = Add<InGameMenu>(logic, m =>
		{
			m.IngameMenuTree = hq;
			m.itemListGO = list;
			m.topicTextGO = topic.gameObject;
			m.descriptionTextGO = description.gameObject;
			m.thePriceGO = price;
			m.AbortPrefab = abort;
		});
		Add<InGameMenuMove>(logic, m => m.background = background.transform);
		// The menu keeps the buy button's object as well as getting its click.
		menu.buyButtonGO = HudButton("BuyButton", hq, new Vector3(150f, -60f, 0f), "BUY", menu, "BuySelected", p).gameObject;
		HudButton("CloseButton", hq, new Vector3(150f, -160f, 0f), "BACK", menu, "HideMenu", p);
		HudButton("AbortButton", hq, new Vector3(150f, -260f, 0f), "ABORT", menu, "ShowAbortDialog", p);

		UIActionBtn hqButton = p.Hud.transform.Find("HqButton").GetComponent<UIActionBtn>();
		hqButton.scriptWithMethodToInvoke = menu;
		hqButton.methodToInvoke = "ShowMenu";

		// the map's intel pack button: back to the HQ with the intel pack
		InGameButtons actions = p.Hud.GetComponentInChildren<InGameButtons>();
		HudButton("IntelButton", p.Hud.transform.Find("MapPanel").gameObject, new Vector3(300f, -280f, 0f), "INTEL", actions, "IntelPackClicked", p);
		Resources.HostRegisterFolder("InGameMaterials/", typeof(Material));
	}

	/// <summary>
	/// Gravity is always turned off; a collider is added only when the prefab has none, so an
	/// existing one keeps its size and trigger setting.
	/// </summary>
	static void AmmoTrigger(Transform ammo, float radius)
	{
		ammo.rigidbody.useGravity = false;
		if (ammo.collider == null)
		{
			Add<SphereCollider>(ammo.gameObject, c => { c.isTrigger = true; c.radius = radius; });
		}
	}

	/// <summary>
	/// An empty text on the UI camera and the GUI layer, for the shop to fill.
	/// </summary>
	static SpriteText HqText(string name, GameObject parent, Vector3 localPosition, MissionParts p)
	{
		SpriteText t = Text(name, parent, "");
		t.transform.localPosition = localPosition;
		t.renderCamera = p.UICamera;
		t.gameObject.layer = GuiLayer;
		return t;
	}

	// A row of the shop's list: item A (and B) a button with the children ListPopulatorInGame fills (BtnLogic, Name,
	// NameDG, Purchased).
	static UIListItemContainer HqShopRow(string name, bool two, MissionParts p)
	{
		GameObject row = MissionPrefab(name);
		row.layer = GuiLayer;
		UIListItemContainer container = Add<UIListItemContainer>(row);
		foreach (string item in two ? new[] { "A", "B" } : new[] { "A" })
		{
			// Item A stands 60 to the left of the row's centre, item B 60 to the right.
			UIActionBtn b = HudButton(item, row, new Vector3(item == "A" ? -60f : 60f, 0f, 0f), "", null, "OnClick", p);
			Add<BriefingStoreButton>(Obj("BtnLogic", b.gameObject)).transform.localPosition = Vector3.zero;
			// Renamed "Name", the child the list populator fills.
			b.spriteText.name = "Name";
			b.spriteText.transform.localPosition = Vector3.zero;
			HqText("NameDG", b.gameObject, Vector3.zero, p);
			GameObject purchased = Obj("Purchased", b.gameObject);
			purchased.transform.localPosition = Vector3.zero;
			Add<MeshRenderer>(purchased);
		}
		return container;
	}

	static Transform SupplyParachutePrefab()
	{
		GameObject go = MissionPrefab("Parachute");
		Add<MeshRenderer>(go);
		Add<Animation>(go);
		Add<Parachute>(go);
		return go.transform;
	}

	// A drop (the shop's parachuted goods, an enemy's drop): a trigger that a soldier picks up. It reaches 2 m down
	// as well, so that an enemy's drop (DropMaker leaves it 2 m over the ground) is picked up from the ground, and 3 m aside, as
	// far as the squad stops from a clicked point.
	static Transform SupplyPrefab(string name, DropTypes.DropType type)
	{
		GameObject go = MissionPrefab(name);
		Add<MeshRenderer>(go);
		Add<BoxCollider>(go, c => { c.isTrigger = true; c.size = new Vector3(6f, 4f, 6f); });
		Add<Drop>(go, d => { d.dropType = type; d.effect = PickupEffect("DropEffect"); d.collectedAudio = new AudioClip(); });
		MarkLabel(go, name);
		return go.transform;
	}

	static Transform PickupEffect(string name)
	{
		GameObject go = MissionPrefab(name);
		Add<AudioSource>(go);
		Add<LifeTime>(go);
		return go.transform;
	}

	// No art: a label over an object shows where it is on the screen.
	static void MarkLabel(GameObject go, string text)
	{
		GameObject label = Obj("Label", go);
		label.transform.localPosition = new Vector3(0f, 3f, 0f);
		Add<TextMesh>(label, t => t.text = text);
	}

	// ---- collectables ----

	// An intel table (IntelTable) or a desk's small dog tags (DogTagSmall: the trigger is a child of the desk). Its trigger
	// reaches the squad that stops within 3 m of a clicked point (CharacterBase.nextWaypointDistance); so does a WMD's.
	public static GameObject IntelObject(string name, Vector3 position, Intel.IntelType type, int id)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		GameObject trigger = go;
		// Only an intel table holds its own trigger; dog tags get a child one at the desk's
		// position.
		if (type != Intel.IntelType.IntelTable)
		{
			trigger = Obj("DogTagsTrigger", go);
			trigger.transform.localPosition = Vector3.zero;
		}
		Add<MeshRenderer>(go);
		// Centre 1 m up and 2 m high: the box spans the ground to 2 m and 3 m to each side.
		Add<BoxCollider>(trigger, c => { c.isTrigger = true; c.center = new Vector3(0f, 1f, 0f); c.size = new Vector3(6f, 2f, 6f); });
		Add<Intel>(trigger, i => { i.intelType = type; i.intelID = id; i.effect = PickupEffect("IntelEffect"); i.collectedAudio = new AudioClip(); });
		MarkLabel(go, name);
		return go;
	}

	public static GameObject WmdObject(string name, Vector3 position, int id)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		Add<MeshRenderer>(go);
		Add<BoxCollider>(go, c => { c.isTrigger = true; c.center = new Vector3(0f, 1f, 0f); c.size = new Vector3(6f, 2f, 6f); });
		Add<WMD>(go, w => { w.wmdID = id; w.effect = PickupEffect("WmdEffect"); w.collectedAudio = new AudioClip(); });
		MarkLabel(go, name);
		return go;
	}

	// A drop placed in the scene (as an enemy's DropMaker leaves it).
	public static GameObject PlacedDrop(string name, Vector3 position, DropTypes.DropType type)
	{
		Transform prefab = SupplyPrefab(name, type);
		// The clone is renamed so Find and the screen listing see the given name, not one ending
		// in "(Clone)".
		Transform drop = (Transform)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
		drop.name = name;
		return drop.gameObject;
	}

	// ---- the features mission ----

	[Scene("Features")]
	static void FeaturesMission()
	{
		MissionStarted();
		MissionOptions o = new MissionOptions();
		o.endModes = new[] { LevelEndCheck.LevelEndModes.KillAllEnemies };
		MissionParts p = MissionBase(o);
		AddMissionFeatures(p);

		Add<DropMaker>(Enemy(p, EnemyKind.Stand, "Enemy1", new Vector3(-6f, 0f, 30f)));	// may leave a drop when killed
		Enemy(p, EnemyKind.Stand, "Sentry", new Vector3(-150f, 0f, 150f));	// far off: the mission goes on when Enemy1 falls
		IntelObject("IntelTable", new Vector3(30f, 0f, -40f), Intel.IntelType.IntelTable, 501);
		IntelObject("DogTagDesk", new Vector3(30f, 0f, -30f), Intel.IntelType.DogTagSmall, 502);
		WmdObject("Wmd", new Vector3(40f, 0f, -40f), 501);
		PlacedDrop("GrenadeCrate", new Vector3(-25f, 0f, -40f), DropTypes.DropType.Grenade);
		PlacedDrop("BazookaCrate", new Vector3(-30f, 0f, -40f), DropTypes.DropType.Bazooka);
	}
}
