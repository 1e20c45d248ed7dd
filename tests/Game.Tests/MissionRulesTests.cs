using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the mission jobs rest on, in a campaign mission built by the Player: bullets, explosions, the squad's
// orders by touch, wounds, deaths and the medic, XP and promotions in the debrief, the difficulty (stars), and the
// small helpers the scoring shows (ShuffleBag, digit groups).
public class MissionRulesTests
{
	/// <summary>
	/// Offset from a character's feet to body height, so test bullets fly where aimed shots do and
	/// not along the ground.
	/// </summary>
	static readonly Vector3 Chest = new Vector3(0f, 1.6f, 0f);

	// Mission n from its briefing's state (the squad stands at the spawn points), at the given difficulty.
	static void Mission(int n, int stars = 1)
	{
		// Campaign sets the stars back to 1, so the wanted stars can only be set after it and
		// before the load reads them.
		Play.Start("splash");
		MissionTests.Campaign(n);
		LevelStatics.SetLevelStars(stars);
		Play.Do("load Level" + n, "wait 8");
	}

	static GameObject[] Soldiers()
	{
		return GameObject.FindGameObjectsWithTag("Soldier");
	}

	static CharacterBase Character(string name)
	{
		return GameObject.Find(name).GetComponent<CharacterBase>();
	}

	static float Hp(Component c)
	{
		return c.GetComponent<Health>().hitPoints;
	}

	static float Hp(GameObject go)
	{
		return go.GetComponent<Health>().hitPoints;
	}

	// A bullet of the shooter's own kind fired from one point at another, as CharacterBase.ShootBullet fires it.
	static void Fire(CharacterBase shooter, Vector3 from, Vector3 to, bool canHitWounded = false)
	{
		// The prefab is instantiated as a Transform. LookAt turns the bullet toward the target
		// before the fields below send it off.
		Transform bullet = (Transform)Object.Instantiate(shooter.shootingBullet, from, Quaternion.identity);
		bullet.LookAt(to);
		BulletHit hit = bullet.GetComponent<BulletHit>();
		hit.canHitWounded = canHitWounded;
		hit.isMoving = true;
		hit.shooter = shooter.transform;
		hit.speed = shooter.shootingBulletSpeed;
		// One second for the bullet to travel and land its hit before the caller checks hit
		// points.
		Play.Do("wait 1");
	}

	// An explosion (the mission's grenade, gone with it as AreaDamage.Explosion destroys it) at a point, its damage counted
	// by the CountAreaDamage on "Features".
	static void Explode(Vector3 at, Transform shooter, float radius, float damage, float reduction, bool smallDamageForShooter)
	{
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		Transform grenade = (Transform)Object.Instantiate(features.GetComponent<SoldierShoot>().grenadePrefab, at, Quaternion.identity);
		features.GetComponent<CountAreaDamage>().AreaDamage(grenade, shooter, radius, damage, reduction, 0f, 0f, smallDamageForShooter, CountAreaDamage.DamageType.Grenade);
		Object.Destroy(grenade.gameObject);
	}

	/// <summary>
	/// Distance from the point to the nearest point of the target's collider box, found by clamping
	/// the point into the bounds. Example: point (5,0,0) and bounds from (-1,-1,-1) to (1,1,1)
	/// clamp to (1,0,0), giving 4. A point inside gives 0.
	/// </summary>
	static float Distance(Vector3 point, Component target)
	{
		Bounds b = target.collider.bounds;
		return Vector3.Distance(point, Vector3.Max(b.min, Vector3.Min(b.max, point)));
	}

	[Fact]
	public void SoldierBulletsHitEnemiesOnlyEnemyBulletsHitSoldiersOnlyAndAWoundedEnemyOnlyAnAimedShot()
	{
		Mission(1);
		CharacterBase soldier = Soldiers()[0].GetComponent<CharacterBase>();
		CharacterBase other = Soldiers()[1].GetComponent<CharacterBase>();
		CharacterBase enemy1 = Character("Enemy1");
		CharacterBase enemy2 = Character("Enemy2");
		float[] squad = Soldiers().Select(Hp).ToArray();

		// an enemy's bullet from just behind another enemy through him at the squad
		Vector3 way = (other.transform.position - enemy1.transform.position).normalized;
		Fire(enemy2, enemy1.transform.position + Chest - way * 2f, other.transform.position + Chest);
		// Enemy1 keeps its full 5 hit points: the enemy bullet passes through him. The later
		// asserts subtract from this same 5.
		Assert.Equal(5f, Hp(enemy1));
		// The squad's total drops by exactly one hitForce, so exactly one soldier was hit once.
		Assert.Equal(squad.Sum() - enemy2.shootingBullet.GetComponent<BulletHit>().hitForce, Soldiers().Sum(Hp));

		// a soldier's bullet from just behind another soldier through him at an enemy
		squad = Soldiers().Select(Hp).ToArray();
		way = (enemy1.transform.position - other.transform.position).normalized;
		Fire(soldier, other.transform.position + Chest - way * 2f, enemy1.transform.position + Chest);
		Assert.Equal(squad, Soldiers().Select(Hp).ToArray());
		Assert.Equal(5f - soldier.shootingBullet.GetComponent<BulletHit>().hitForce, Hp(enemy1));

		// an enemy that can be wounded falls wounded; a stray bullet flies past him, an aimed one finishes him
		((CharacterEnemy)enemy2).possibilityOfWounding = 1f;
		Fire(soldier, soldier.transform.position + Chest, enemy2.transform.position + Chest);
		Assert.True(enemy2.isWounded);
		float woundedHp = Hp(enemy2);
		// A shot without canHitWounded leaves the wounded enemy's hit points untouched.
		Fire(soldier, soldier.transform.position + Chest, enemy2.transform.position + Chest);
		Assert.True(enemy2.isWounded);
		Assert.Equal(woundedHp, Hp(enemy2));
		Fire(soldier, soldier.transform.position + Chest, enemy2.transform.position + Chest, true);
		Assert.False(enemy2.isWounded);
		Assert.True(enemy2.isDead);
		Assert.True(Hp(enemy2) < woundedHp);
	}

	[Fact]
	public void ExplosionDamageIsWholeNearTheBlastFallsOffToTheEdgeAndSparesTheShooterUnlessToldOtherwise()
	{
		Mission(1);
		CharacterBase enemy1 = Character("Enemy1");
		CharacterBase enemy2 = Character("Enemy2");
		float[] squad = Soldiers().Select(Hp).ToArray();
		Vector3 blast = enemy1.transform.position + new Vector3(3.8f, 1f, 0f);   // 3 from Enemy1's body
		float far = Distance(blast, enemy2);
		// Enemy2 must lie in the falloff band between radius minus reduction (8) and radius (14),
		// or the expected value below does not apply.
		Assert.InRange(far, 8f, 14f);

		// radius 14, whole up to 8: Enemy2 (the shooter Enemy1 is spared, the squad is out of range)
		Explode(blast, enemy1.transform, 14f, 4f, 6f, false);
		Assert.Equal(5f, Hp(enemy1));
		// Past radius minus reduction, damage falls linearly to 0 at the radius. Example: far = 11
		// gives 4 * 3 / 6 = 2, leaving 3. Compared to 3 decimal places.
		Assert.Equal(5f - 4f * (14f - far) / 6f, Hp(enemy2), 3);
		Assert.Equal(squad, Soldiers().Select(Hp).ToArray());

		// whole damage near the blast; the shooter takes his small share when told to
		float before = Hp(enemy2);
		Explode(blast, enemy2.transform, 14f, 4f, 6f, true);
		// Enemy1 is 3 from the blast, inside the whole-damage range, so he takes all 4: 5 - 4 = 1.
		Assert.Equal(1f, Hp(enemy1), 3);
		// The shooter takes a tenth of his share. With far = 11 that is 0.2.
		Assert.Equal(before - 4f * (14f - far) / 6f * 0.1f, Hp(enemy2), 3);

		// beyond the radius nothing
		Explode(blast, null, far - 0.5f, 4f, 2f, false);
		Assert.Equal(before - 4f * (14f - far) / 6f * 0.1f, Hp(enemy2), 3);
	}

	[Fact]
	public void TheSquadIgnoresATouchOnTheHudAndTheTouchThatClosedTheMapButTakesTheNextOne()
	{
		Mission(1);
		Vector3[] start = Soldiers().Select(s => s.transform.position).ToArray();

		// The click that closes the HQ screen must not reach the ground as a move order.
		Play.Do("click HqButton", "wait 1", "click CloseButton", "wait 2");
		Assert.Equal(start, Soldiers().Select(s => s.transform.position).ToArray());

		Play.Do("click MapButton", "wait 1");
		Assert.True(PauseGame.IsPaused());
		Play.Do("click MapCloseButton", "wait 2");
		Assert.False(PauseGame.IsPaused());
		Assert.Equal(start, Soldiers().Select(s => s.transform.position).ToArray());

		// Screen coordinates. This is the first touch after the map closed, and it is taken.
		Play.Do("click 512 104", "wait 2");
		Assert.Contains(Soldiers(), s => Vector3.Distance(s.transform.position, start[0]) > 3f);
	}

	[Fact]
	public void AFallenSoldierIsDeadAtOnceCostsHisPointsLeavesTheSquadAndTheCameraAndIsTakenAway()
	{
		Mission(1);
		CameraFollowTarget camera = Camera.main.GetComponent<CameraFollowTarget>();
		CharacterSoldier fallen = camera.target.GetComponent<CharacterSoldier>();
		int id = fallen.GetComponent<SoldierStatics>().GetID();
		int wallet = CommandPoints.GetCommandPoints();

		// 1000 damage at his chest kills him outright, so he is dead and never wounded.
		Explode(fallen.transform.position + Chest, Character("Enemy1").transform, 1f, 1000f, 0f, false);
		Play.Do("frames 1");
		Assert.True(fallen.isDead);
		Assert.False(fallen.isWounded);
		Assert.True(SoldierStorage.activeSoldiers.Single(s => s.id == id).isDead);
		Assert.Equal(2, SoldierStorage.activeSoldiers.Count(s => !s.isDead));
		Assert.True(camera.target != fallen.transform);
		Assert.False(camera.target.GetComponent<CharacterSoldier>().isDead);
		// Losing him adds the Soldier command-points value to the wallet once. Its sign comes from
		// GameSettings.
		Assert.Equal(wallet + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Soldier), CommandPoints.GetCommandPoints());

		// Invariant culture keeps the decimal point a dot in the command text under any locale.
		Play.Do("wait " + (fallen.destroyTimeAfterDeath + 0.2f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(fallen == null);
		Assert.Equal(2, Soldiers().Length);
	}

	[Fact]
	public void TheMedicHealsTheHurtSoldiersAfterHisCooldownUpToTheirFullHealth()
	{
		Play.Start("splash");
		MissionTests.Campaign(1);
		// Bought before the load so the squad spawns with the medic.
		PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.medic, 1);
		Play.Do("load Level1", "wait 8");
		Medic medic = Soldiers().Select(s => s.GetComponent<Medic>()).Single(m => m != null);
		Health hurt = Soldiers().First(s => s.GetComponent<Medic>() == null).GetComponent<Health>();
		Health healer = medic.GetComponent<Health>();

		Explode(hurt.transform.position + Chest, Character("Enemy1").transform, 1f, 5f, 0f, false);
		// The medic is hurt too and stays hurt, as asserted: he heals the others.
		Explode(healer.transform.position + Chest, Character("Enemy1").transform, 1f, 5f, 0f, false);
		Play.Do("wait 10");
		Assert.Equal(hurt.GetOriginalHitPoints() - 5f, hurt.hitPoints);
		// The rest of the cooldown plus 2 seconds. Example: a cooldown of 30 waits 22 more, 32 in
		// all. This assumes the cooldown is longer than 10.
		Play.Do("wait " + (medic.healCooldownTime - 10f + 2f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		Assert.True(hurt.IsFullHitPoints());
		Assert.Equal(healer.GetOriginalHitPoints() - 5f, healer.hitPoints);
	}

	[Fact]
	public void KillsAndTheMissionEndGiveXpToTheSquadAndTheDebriefPromotesThoseWhoseRankGoesUp()
	{
		Play.Start("splash");
		MissionTests.Campaign(1);
		// Trooper2 starts at private XP. The emptied living list and the ranks recorded at level
		// start are what the debrief compares against.
		SoldierStorage.activeSoldiers[1].xp = SoldierStorage.privateXP;
		SoldierStorage.SetLivingSoldierList(new List<SoldierStorage.SoldierData>());
		LevelStatics.SetSoldierRanksInLevelStart();
		float kill = GameSettings.GetXPValue(SoldierStorage.XPType.Enemy);
		Play.Do("load Level1", "wait 8");
		for (int i = 0; i < 10 && !Character("Enemy1").isDead; i++)
		{
			Play.Do("rclick Enemy1", "wait 0.4");
		}
		for (int i = 0; i < 10 && !Character("Enemy2").isDead; i++)
		{
			Play.Do("rclick Enemy2", "wait 0.4");
		}
		// At most 80 quarter-seconds, 20 seconds, for the debrief to load.
		for (int i = 0; i < 80 && Play.Scene != "Debrief"; i++)
		{
			Play.Do("wait 0.25");
		}
		Assert.Equal("Debrief", Play.Scene);
		// Ordered by name, so the middle entry is Trooper2. Everyone gains two kills' XP plus the
		// level-end XP.
		Assert.Equal(new[] { 0f, SoldierStorage.privateXP, 0f }.Select(x => x + 2 * kill + GameSettings.levelEndXP), SoldierStorage.GetLivingSoldierList().OrderBy(s => s.name).Select(s => s.xp));

		// the rank under each soldier: the rookies are promoted to private (one badge each), the private stays one
		List<Renderer> ranks = EngineHost.AllGameObjects().Where(g => g != null && g.name == "Rank(Clone)").Select(g => g.renderer).ToList();
		Assert.Equal(new[] { "transparent", "rank1", "transparent" }, ranks.Select(r => r.material.mainTexture.name));
		Play.Do("wait 4");
		Assert.Equal(new[] { "rank1", "rank1", "rank1" }, ranks.Select(r => r.material.mainTexture.name));
		Assert.Equal(3, Play.Screen.Split('\n').Count(l => l.Contains("renderer Rank(Clone) [rank1] at ")));
		// One promotion particle per promoted rookie.
		Assert.Equal(2, EngineHost.AllGameObjects().Count(g => g != null && g.name == "PromoteRankParticle(Clone)"));
	}

	[Fact]
	public void HarderStarsGiveTheSquadLessHealthAndTheEnemiesMoreShotsAndTheDebriefPaysEachNewStarOnce()
	{
		Mission(1, 1);
		float easyHp = Soldiers().Max(s => s.GetComponent<Health>().GetOriginalHitPoints());
		int easyShots = Character("Enemy1").maxShootCount;
		Mission(1, 3);
		float hardHp = Soldiers().Max(s => s.GetComponent<Health>().GetOriginalHitPoints());
		int hardShots = Character("Enemy1").maxShootCount;
		// The difference in health between 1 and 3 stars is the storage's star-related Rookie
		// bonus.
		Assert.Equal(SoldierStorage.GetHpIncreaseRelatedToStars("Rookie", 1) - SoldierStorage.GetHpIncreaseRelatedToStars("Rookie", 3), easyHp - hardHp);
		Assert.True(easyHp > hardHp);
		Assert.Equal(GameSettings.enemyMaxShootCountHard - GameSettings.enemyMaxShootCountEasy, hardShots - easyShots);

		// the debrief of a won mission: the stars not earned before are paid, the ones already earned are not
		MenuProperties.levelStars[0] = 1;
		LevelStatics.isMissionPlayedSuccessfully = true;
		MenuProperties.isSingleMission = true;
		int wallet = CommandPoints.GetCommandPoints();
		Play.Do("load Debrief", "wait 4");
		Assert.Equal(wallet + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusMedium)
			+ GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusHard), CommandPoints.GetCommandPoints());
		Assert.Equal(3, MenuProperties.GetLevelStars(0));
		Assert.Contains("textmesh Star2", Play.Screen);
		wallet = CommandPoints.GetCommandPoints();
		// A second debrief pays nothing, because the stars earned are already 3.
		Play.Do("load Debrief", "wait 4");
		Assert.Equal(wallet, CommandPoints.GetCommandPoints());
	}
}
