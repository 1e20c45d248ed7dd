/*
 * Shared behaviour for in-game characters: Start sets up animation layers, child effects and A*
 * pathfinding, then each FixedUpdate walks the current path through Move and runs the shooting
 * cycle. In that cycle a per-shot cooldown and a per-round cooldown gate Shoot and ShootBullet.
 * Damage arrives through HitCharacter, which lowers Health and may leave a non-Soldier character
 * wounded instead of killed outright; on death it hands the object to CharacterCematery and
 * records statistics. Checkpoint patrols chain TriggerCharacterInCheckPoint, Seeker.StartPath, the
 * MyCompleteFunction callback and a delayed WaitToStartMove. The tag "Soldier" changes several
 * rules, and state such as isMoving, isShooting and shootingTarget is public and can change from
 * outside between frames.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

public class CharacterBase : Blink {

	/// <summary>
	/// Names of candidate idle clips; SetRandomIdleAnimation picks one in Awake, and when the array
	/// is null or empty the clip "idle" is used.
	/// </summary>
	public string[] idleAnimations;
	public bool isMoving;				// Is the Civilian moving?
	public bool isShooting;				// Is the enemy shooting?

	public bool isDead;
	public bool isWounded;
	public bool isShortShooting;

	/// <summary>
	/// When false, FixedUpdate skips the whole shooting cycle even if isShooting is true.
	/// </summary>
	public bool canShoot = true;
	/// <summary>
	/// Bullets per round. Start copies it into shootCount, so a later change (as
	/// SetRankSpecificsValues makes) only affects the first round if it happens before Start.
	/// </summary>
	public int maxShootCount = 9999;
	public float shootingBulletSpeed = 70;
	public float shootingDestroyBullet = 1.5f;
	/// <summary>
	/// Largest horizontal spread in degrees; Start builds shootingShuffleBag from fractions of it,
	/// and zero leaves the bag with no entries.
	/// </summary>
	public float shootingShuffleAngle = 7;
	public float shootingAnimationSpeed = 1;
	public float muzzleFlameTime = 0.2f;
	public float shootingEffectTimeInGround = 0.1f;
	public float areaDamageHitTime = 2;
	/// <summary>
	/// Seconds passed to CharacterCematery.Kill and used to time the blood decal; HitCharacter
	/// overwrites it with GameSettings.woundedDeadTime when a character becomes wounded.
	/// </summary>
	public float destroyTimeAfterDeath = 3;

	/// <summary>
	/// Bullets left in the current round; ShootBullet decrements it and Shoot ends the round when
	/// it reaches zero.
	/// </summary>
	protected int shootCount;
	protected Vector3 movementTarget;	// The way point to move to.
	protected SoldierShoot soldierShoot;

	public Transform shootingBullet;
	private Hashtable shootingBulletHastable;
	/// <summary>
	/// Seconds until the next single shot; FixedUpdate resets it to shootingCooldown after each
	/// Shoot and counts it down through ShootingCooldownCounter in between.
	/// </summary>
	protected float shootingCooldownCounter;
	public float shootingCooldown = 3;
	/// <summary>
	/// Pause after a round runs out or the target is lost; while shootingRoundCooldownCounter is
	/// above zero, FixedUpdate only counts it down and neither aims nor fires.
	/// </summary>
	public float shootingRoundCooldown;
	protected float shootingRoundCooldownCounter;
	protected Transform barrel;
	private Transform muzzleFlame;
	private Transform shootingEffectInGround;
	private RaycastHit shootingEffectInGroundHit;
	/// <summary>
	/// Source of the random yaw offset added to each bullet in ShootBullet.
	/// </summary>
	protected ShuffleBag shootingShuffleBag;

	public Transform shootingTarget;
	public AudioClip[] shootAudioClips;

	public AudioClip[] dieAudioClips;

	public Transform areaDamageHitPrefab;

	public AudioClip[] areaDamageHitAudio;
	public AudioClip[] areaDamageHurtAudio;

	protected Health health;
	private GameObject soldiersAreaDamageAudio;

	protected int commandPointsValue;
	public CommandPoints.CommandPointsType commandPointsType;

	/// <summary>
	/// Patrol points visited in order by TriggerCharacterInCheckPoint; Start hands this character
	/// to each point that carries a CheckPointTriggerBase.
	/// </summary>
	public Transform[] checkPoints;
	public bool isLoopCheckPoints;
	protected int currentCheckPointIndex;
	/// <summary>
	/// Delay, set through SetWaitTime, between reaching a checkpoint and moving off toward the next
	/// one.
	/// </summary>
	protected float waitTimeInCheckPoint;

	protected Seeker seeker;
	public Path path;
	/// <summary>
	/// Speed actually used by Move; it starts at astarSpeed, and WaterWalkOn and WaterWalkOff swap
	/// it between astarSpeed and astarSpeedWater.
	/// </summary>
	private float characterSpeed;
	public float astarSpeed = 600;
	public float astarSpeedWater = 300;
	/// <summary>
	/// Move advances currentWaypoint once the character is closer than this to the current path
	/// point.
	/// </summary>
	public float nextWaypointDistance = 3;
	protected int currentWaypoint = 0;

	/// <summary>
	/// Fraction of the remaining yaw applied per step when a CharacterController character turns
	/// toward the next waypoint; 0.3 with 40 degrees left turns 12 degrees this step.
	/// </summary>
	public float turningSmoothing = 0.3f;

	public bool isSpecialist;
	public bool canHitWounded;

	private Transform woundedPoint;
	public AudioClip[] woundedAudioClips;

	public Transform characterPelvis; // to apply ocean waves

	public float animationMoveSpeedFactor = 1;

	/// <summary>
	/// Chance, compared against Random.value on a lethal hit, that a non-Soldier becomes wounded
	/// instead of dying outright; 0.1 means roughly one lethal hit in ten.
	/// </summary>
	public float possibilityOfWounding = 0.1f;
	private RaycastHit blobHit;
	/// <summary>
	/// Length of the downward Water-layer ray in Update, which starts 10 units above the character.
	/// </summary>
	private float blobMaxDistance = 53;
	private HealthBar healthBar;
	private LevelEndCheck levelEndCheck;

	[HideInInspector]
	public bool isWaterWalking;
	public Transform waterFoamParticle;
	/// <summary>
	/// Offset added to the water surface hit point when placing the foam.
	/// </summary>
	private Vector3 waterFoamPosition = new Vector3(0f, 0.3f, 0f);
	/// <summary>
	/// Foam stops when the character is farther than this from the water surface point below it.
	/// </summary>
	private float waterFoamMaxDistance = 2f;

	public Transform shootingEffectLight;
	public Vector3 shootingEffectLightOffset;
	private float shootingEffectLightIntensity;

	/// <summary>
	/// Position sampled every lastPositionCooldown seconds by Move to detect that the character is
	/// stuck.
	/// </summary>
	private Vector3 lastPosition;
	private float minDistanceFromLastPosition = 0.5f;
	private float lastPositionCooldown = 0.1f;
	private float lastPositionCooldownCounter;
	/// <summary>
	/// Set after one sample that moved less than minDistanceFromLastPosition; a second slow sample
	/// in a row then stops movement.
	/// </summary>
	private bool shouldCheckLastPosition;

	[HideInInspector]
	public bool isZombie;

	/// <summary>
	/// Fallback clip name, replaced by SetRandomIdleAnimation.
	/// </summary>
	protected string idleAnimationName = "idle";

	protected override void Awake()
	{
		base.Awake();
		// Runs in Awake, so the idle clip name is fixed before Start reads it to randomise the
		// idle speed.
		SetRandomIdleAnimation();
	}

	protected override void Start()
	{
		// Each character starts with a full round.
		shootCount = maxShootCount;

		shootingBulletHastable = new Hashtable();
		shootingBulletHastable["speed"] = shootingBulletSpeed;

		// The barrel is optional; without it Shoot never calls ShootBullet and muzzleFlame stays
		// null.
		barrel = myTransform.Find("Barrel");
		if (barrel != null)
			muzzleFlame = barrel.Find("particle_shoot");

		shootingEffectInGround = myTransform.FindChild("CharacterShooting");
		shootingShuffleBag = new ShuffleBag();
		// Pairs each offset with 20, 12, 9, 6 or 3 on both sides of zero, so small deviations get
		// larger numbers than wide ones; with the default 7 the offsets are 0, ±1.75, ±2.33, ±3.5
		// and ±7 degrees.
		if (shootingShuffleAngle != 0)
		{
			shootingShuffleBag.Add(0, 20);
			shootingShuffleBag.Add(shootingShuffleAngle / 4, 12);
			shootingShuffleBag.Add(shootingShuffleAngle / 3, 9);
			shootingShuffleBag.Add(shootingShuffleAngle / 2, 6);
			shootingShuffleBag.Add(shootingShuffleAngle, 3);
			shootingShuffleBag.Add(0, 20);
			shootingShuffleBag.Add((-shootingShuffleAngle) / 4, 12);
			shootingShuffleBag.Add((-shootingShuffleAngle) / 3, 9);
			shootingShuffleBag.Add((-shootingShuffleAngle) / 2, 6);
			shootingShuffleBag.Add(-shootingShuffleAngle, 3);
		}

		// Can be null; HitCharacter then ignores every hit.
		health = myTransform.GetComponent<Health>();

		// Looks up SoldierShoot on the object tagged "Features"; ThrowGrenade does nothing without
		// it.
		SetLevelSpecificsComponents();

		seeker = GetComponent<Seeker> ();
		characterSpeed = astarSpeed;

		// Set point
		commandPointsValue = GameSettings.GetCommandPointsValue(commandPointsType);

		// Every CheckPointTriggerBase in the patrol is given this character's transform through
		// SetTargetCharacter.
		if (checkPoints != null && checkPoints.Length > 0)
		{
			for (int i = 0; i < checkPoints.Length; i++)
			{
				CheckPointTriggerBase checkPointTrigger = checkPoints[i].GetComponent<CheckPointTriggerBase>();
				if (checkPointTrigger != null)
				{
					checkPointTrigger.SetTargetCharacter(myTransform);
				}
			}
		}

		woundedPoint = myTransform.FindChild("WoundedPoint");

		characterPelvis = myTransform.Find("root_bone/pelvis_bone");

		// Loop is the default for every clip; the blocks below override wrap mode and layer for
		// the clips this model has.
		animation.wrapMode = WrapMode.Loop;
		// The shoot clip plays once on layer 1 and is limited by AddMixingTransform to the spine
		// and its children, so it blends the upper body over whatever lower-layer clip is running.
		if (animation["shoot"])
		{
			animation["shoot"].wrapMode = WrapMode.Once;
			animation["shoot"].layer = 1;
			animation["shoot"].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation["shoot"].blendMode = AnimationBlendMode.Blend;
			animation["shoot"].weight = 1.0f;
			animation["shoot"].speed = shootingAnimationSpeed;
		}

		if (animation["shoot_idle"])
		{
			animation["shoot_idle"].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation["shoot_idle"].blendMode = AnimationBlendMode.Blend;
			animation["shoot_idle"].weight = 0.5f;
		}

		if (animation["move"])
		{
			animation["move"].weight = 0.5f;
			animation["move"].speed *= animationMoveSpeedFactor;
		}

		if (animation["move2"])
		{
			animation["move2"].weight = 0.5f;
			animation["move2"].speed *= animationMoveSpeedFactor;
		}

		// Death and zombie action clips sit on layer 100 so they take precedence over move, idle
		// and shoot; die_static below uses layer 101, above die.
		if (animation["die"])
		{
			animation["die"].layer = 100;
			animation["die"].wrapMode = WrapMode.ClampForever;
		}

		if (animation["zombie_attack"])
		{
			animation["zombie_attack"].layer = 100;
			animation["zombie_attack"].wrapMode = WrapMode.Once;
		}

		if (animation["zombie_attack1"])
		{
			animation["zombie_attack1"].layer = 100;
			animation["zombie_attack1"].wrapMode = WrapMode.Once;
		}

		if (animation["zombie_attack2"])
		{
			animation["zombie_attack2"].layer = 100;
			animation["zombie_attack2"].wrapMode = WrapMode.Once;
		}

		if (animation["feed_start"])
		{
			animation["feed_start"].layer = 100;
			animation["feed_start"].wrapMode = WrapMode.Once;
		}

		if (animation["feed"])
		{
			animation["feed"].layer = 100;
			animation["feed"].wrapMode = WrapMode.Loop;
		}

		if (animation["rise"])
		{
			animation["rise"].layer = 100;
			animation["rise"].wrapMode = WrapMode.Once;
		}

		if (animation["die_static"])
		{
			animation["die_static"].layer = 101;
			animation["die_static"].wrapMode = WrapMode.ClampForever;
		}

		// In scenes that have an object tagged "LevelEnd", each character's idle clip plays at a
		// random speed between 0.4 and 1.
		if (GameObject.FindGameObjectWithTag("LevelEnd") != null)
		{
			if (animation[idleAnimationName] != null)
			{
				animation[idleAnimationName].speed = Random.Range(0.4f, 1f);
			}
		}

		Transform healthBarPosition = myTransform.Find("HealthBarPosition");
		if (healthBarPosition != null)
		{
			healthBar = healthBarPosition.GetComponent<HealthBar>();
		}

		// The prefab is instantiated under this character, and the field is then rebound to its
		// first child, the particle system that Update, WaterWalkOn and WaterWalkOff drive.
		if (waterFoamParticle != null)
		{
			Transform waterFoamParticleTransform = (Transform) Instantiate(waterFoamParticle, new Vector3(0f, 0f, 0f), waterFoamParticle.rotation);
			waterFoamParticleTransform.parent = myTransform;
			waterFoamParticleTransform.localPosition = new Vector3(0f, 0f, 0f);
			waterFoamParticle = waterFoamParticleTransform.GetChild(0);
		}

		// The light prefab is cloned under the barrel, its intensity is remembered and then set to
		// zero; ShootBullet restores it for GameSettings.shootingEffectLightTime after each shot.
		if (shootingEffectLight != null)
		{
			shootingEffectLight = (Transform) Instantiate(shootingEffectLight, Vector3.zero, myTransform.rotation);
			shootingEffectLight.parent = barrel;
			shootingEffectLight.localPosition = shootingEffectLightOffset;
			shootingEffectLightIntensity = shootingEffectLight.light.intensity;
			shootingEffectLight.light.intensity = 0;
		}

		lastPosition = myTransform.position;

		// Blink's own Start runs only after this class has found its children and built its state.
		base.Start();

		SetHitBlinkRimPower(GameSettings.hitBlinkRimPowerCharacter);

		// May be null here; HitCharacter looks it up again when a Soldier is hit while it is still
		// missing.
		soldiersAreaDamageAudio = GameObject.FindGameObjectWithTag("SoldiersAreaDamageAudio");
	}

	public string GetIdleAnimationName()
	{
		return idleAnimationName;
	}

	public void SetLevelSpecificsComponents()
	{
		GameObject missionFeatures = GameObject.FindGameObjectWithTag("Features");
		if (missionFeatures != null)
		{
			soldierShoot = missionFeatures.GetComponent<SoldierShoot>();
		}
	}

	/// <summary>
	/// The round size reaches shootCount only through Start, so it must be set before Start to
	/// change the first round; shootingCooldown applies from the next shot.
	/// </summary>
	public void SetRankSpecificsValues(int shootingRound, float shootingCooldown)
	{
		maxShootCount = shootingRound;
		this.shootingCooldown = shootingCooldown;
	}

	public void ResetCharacter()
	{
		isMoving = false;
		shootingTarget = null;
		if (health != null)
		{
			health.ResetHitPoints();
		}
	}

	/// <summary>
	/// Leaves a single bullet with both counters at zero, so for a non-Soldier the next FixedUpdate
	/// with a target fires one shot and the following Shoot ends the round.
	/// </summary>
	public void ResetShootingCooldownCounter()
	{
		shootingCooldownCounter = 0;
		shootingRoundCooldownCounter = 0;
		shootCount = 1;
	}

	protected override void Update()
	{
		// Foam follows the character each frame and is then snapped to the water surface found by
		// the ray, if there is one.
		if (isWaterWalking && waterFoamParticle != null)
		{
			waterFoamParticle.position = myTransform.position + waterFoamPosition;
            // Bit mask with only the Water layer set, so the ray ignores everything else.
            int layerChanger = 1 << LayerMask.NameToLayer("Water");
			Vector3 blobOrigin = myTransform.position + new Vector3(0, 10, 0);
            if (Physics.Raycast(blobOrigin, Vector3.down, out blobHit, blobMaxDistance, layerChanger))
			{
				waterFoamParticle.position = blobHit.point + waterFoamPosition;
				float difference = Vector3.Distance(myTransform.position, blobHit.point);
				// Example: a character 1.5 units from the surface point keeps the foam playing; at
				// 2.5 units it stops.
				if (difference > waterFoamMaxDistance)
				{
					if (waterFoamParticle.particleSystem.isPlaying)
					{
						waterFoamParticle.particleSystem.Stop();
					}
				}
				else if (!waterFoamParticle.particleSystem.isPlaying)
				{
					waterFoamParticle.particleSystem.Play();
				}
			}
		}
		base.Update();
	}

	protected override void FixedUpdate()
	{
		// Dead characters neither move nor shoot, but Blink's FixedUpdate still runs.
		if (!isDead)
		{
			if (isMoving)
			{
				Move();
			}
			if (canShoot && isShooting)
			{

				// While a round cooldown is pending, the character neither turns to the target nor
				// counts down the shot cooldown.
				if (shootingRoundCooldownCounter <= 0)
				{
					if (shootingTarget != null)
					{
						Vector3 dest = shootingTarget.position;
                        dest.y = myTransform.position.y;
                        myTransform.LookAt(dest);
					}
					// Characters tagged Soldier never call Shoot from here; they turn to the
					// target, play the idle-shoot clip and let the shot cooldown run.
					if (shootingCooldownCounter <= 0 && myTransform.tag != "Soldier")
					{
						shootingCooldownCounter = shootingCooldown;
						Shoot();
					}
					else
					{
						// shoot_idle_move is used only when the model has it and the character is
						// walking; otherwise shoot_idle plays.
						if (animation["shoot_idle_move"] != null)
						{
							if (isMoving)
							{
								animation.CrossFade("shoot_idle_move");
							}
							else
							{
								animation.CrossFade("shoot_idle");
							}
						} else {
							animation.CrossFade("shoot_idle");
						}
						ShootingCooldownCounter();
					}
				}
				else
				{
					shootingRoundCooldownCounter -= Time.deltaTime;
				}
			}
		}
		base.FixedUpdate();
	}

	protected void Move()
	{
		// No path yet, for example while Seeker is still computing one after
		// TriggerCharacterInCheckPoint cleared it.
		if (path == null)
			return;

		// Reaching the end of the path stops movement and rewinds the index, so a later isMoving =
		// true without a new path walks the old one again from its start.
		if (currentWaypoint >= path.vectorPath.Length)
		{
			currentWaypoint = 0;
			isMoving = false;
			return;
		}

		// if (CharacterController exists)
		if (myTransform.GetComponent<CharacterController>() != null)
		{
			// Unit vector toward the current waypoint, scaled by characterSpeed and the fixed
			// step: with astarSpeed 600 and a 0.02 s step this is 12, and the Move call below
			// multiplies by deltaTime again, giving 0.24 units per step.
			Vector3 direction = (path.vectorPath[currentWaypoint] - myTransform.position).normalized;

			float multiplier = 1;
			direction *= characterSpeed * multiplier * Time.fixedDeltaTime;

			if (myTransform.tag == "Soldier")
			{
				// Turning starts from the second waypoint, aims at the point after the current one
				// and is skipped on the last segment; the point's y is flattened so only yaw
				// changes.
				if (currentWaypoint < path.vectorPath.Length - 1 && currentWaypoint > 0)
				{
					// A Soldier keeps facing a living target while walking, and only turns along
					// the path when it has no target or the target's CharacterBase is dead.
					if (shootingTarget == null || (shootingTarget.GetComponent<CharacterBase>() != null && shootingTarget.GetComponent<CharacterBase>().isDead == true))
					{
						Vector3 dest = path.vectorPath[currentWaypoint + 1];
						dest.y = myTransform.position.y;
						myTransform.Rotate(Vector3.up * Functions.AngleAroundAxis(myTransform.forward, (dest - myTransform.position).normalized, Vector3.up) * turningSmoothing);	
					}
				}
			}
			else
			{
				if (currentWaypoint < path.vectorPath.Length - 1 && currentWaypoint > 0)
				{
					Vector3 dest = path.vectorPath[currentWaypoint + 1];
					dest.y = myTransform.position.y;
					myTransform.Rotate(Vector3.up * Functions.AngleAroundAxis(myTransform.forward, (dest - myTransform.position).normalized, Vector3.up) * turningSmoothing);
				}
			}

			myTransform.GetComponent<CharacterController> ().Move(direction * Time.deltaTime);

			// Close enough to the current waypoint: move on to the next one and skip the stuck
			// check this step.
			if (Vector3.Distance(myTransform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
			{
				currentWaypoint++;
				return;
			} else {
				// The stuck check runs once per lastPositionCooldown seconds: a first sample
				// closer than 0.5 to the previous one arms shouldCheckLastPosition, and if the
				// next sample is also that close the walk is abandoned. Being blocked for about
				// 0.2 s therefore ends the movement.
				if (lastPositionCooldownCounter <= 0)
				{
					lastPositionCooldownCounter = lastPositionCooldown;
					if (shouldCheckLastPosition)
					{
						shouldCheckLastPosition = false;
						if (Vector3.Distance(lastPosition, myTransform.position) < minDistanceFromLastPosition)
						{
							currentWaypoint = 0;
							isMoving = false;
							return;
						}
					}
					if (Vector3.Distance(lastPosition, myTransform.position) < minDistanceFromLastPosition)
					{
						shouldCheckLastPosition = true;
					}
					lastPosition = myTransform.position;
				}
				else
				{
					lastPositionCooldownCounter -= Time.fixedDeltaTime;
				}
			}
		}
		else
		{
			// Without a CharacterController the transform is moved directly: 12 × 0.025 gives 0.3
			// units per fixed step at the default speed, and the character snaps to face the next
			// waypoint instead of turning gradually.
			Vector3 direction = (path.vectorPath[currentWaypoint] - myTransform.position).normalized;

			float multiplier = 1;
			direction *= characterSpeed * multiplier * Time.fixedDeltaTime;

			if (myTransform.tag == "Soldier")
			{
				if (currentWaypoint < path.vectorPath.Length - 1 && currentWaypoint > 0)
				{
					if (shootingTarget == null || (shootingTarget.GetComponent<CharacterBase>() != null && shootingTarget.GetComponent<CharacterBase>().isDead == true))
					{
						Vector3 dest = path.vectorPath[currentWaypoint + 1];
						dest.y = myTransform.position.y;
						myTransform.LookAt(dest);
					}
				}
			}
			else
			{
				if (currentWaypoint < path.vectorPath.Length - 1 && currentWaypoint > 0)
				{
					Vector3 dest = path.vectorPath[currentWaypoint + 1];
					dest.y = myTransform.position.y;
					myTransform.LookAt(dest);
				}
			}

			myTransform.Translate(direction * 0.025f, Space.World);

			if (Vector3.Distance(myTransform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
			{
				currentWaypoint++;
				return;
			}
		}
	}

	public void SetShootCount(int val)
	{
		shootCount = val;
	}

	public void Shoot()
	{
		if (shootingTarget != null)
		{
			CharacterBase target = shootingTarget.GetComponent<CharacterBase>();
			// A dead target that is not wounded ends shooting and movement; a wounded target is
			// also marked dead but can still be fired at.
			if (target != null && target.isDead == true && target.isWounded == false)
			{
				isShooting = false;
				isMoving = false;
				return;
			}
			if (barrel != null)
			{
				// Without a barrel nothing happens and isShooting stays set.
				if (shootCount > 0)
				{
					ShootBullet();
				}
				else
				{
					// The round is spent: start the round cooldown, stop shooting and drop the
					// target.
					shootingRoundCooldownCounter = shootingRoundCooldown;
					if (myTransform.tag != "Soldier")
					{
						isShooting = false;
						shootingTarget = null;
					}
					else
					{
						isShooting = false;
						shootingTarget = null;
					}
				}
			}
		}
		else
		{
			// Losing the target also stops movement and starts the round cooldown.
			isShooting = false;
            isMoving = false;
			shootingRoundCooldownCounter = shootingRoundCooldown;
		}
	}

	private void ShootBullet()
	{
		if (shootingTarget != null)
		{
			Vector3 dest = shootingTarget.position;
			dest.y = myTransform.position.y;
			myTransform.LookAt(dest);

			// Aims at half the collider height above the target's origin, or 1 unit up when the
			// target has no collider.
			Vector3 target = shootingTarget.transform.position;
			if (shootingTarget.collider != null)
			{
				target.y += shootingTarget.collider.bounds.size.y / 2;
			}
			else
			{
				target.y += 1;
			}
			barrel.LookAt(target);
			// The barrel is yawed by the random offset only for the spawn and rotated back right
			// after, so offsets never add up between shots.
			float horizontalBulletRotation = shootingShuffleBag.Next();
			barrel.Rotate(0, horizontalBulletRotation, 0);
			Transform bullet = (Transform)Instantiate(shootingBullet, barrel.transform.position, barrel.transform.rotation);
			BulletHit bulletHit = bullet.GetComponent<BulletHit>();
			if (bulletHit != null)
			{
				// canHitWounded applies to this one bullet and is cleared after spawning.
				if (canHitWounded)
				{
					bulletHit.canHitWounded = true;
				}
				bulletHit.isMoving = true;
				bulletHit.shooter = myTransform;
				bulletHit.speed = shootingBulletSpeed;
				// Only for ordinary Soldiers outside zombie missions: hitForce is multiplied by (1
				// + training value) and then by (1 + upgrade value); values of 0.2 and 0.1 give
				// 1.2 × 1.1 = 1.32 times the prefab's force.
				if (!MenuProperties.nextMissionIsZombie && myTransform.tag == "Soldier" && !isSpecialist)
				{
					// Shooting damage calculations
					float totalMultiplier = 1;
					totalMultiplier += PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage);
					bulletHit.hitForce *= totalMultiplier;
					totalMultiplier = 1;
					totalMultiplier += PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage);
					bulletHit.hitForce *= totalMultiplier;
				}
			}
			// The bullet lives shootingDestroyBullet seconds whether or not it hits.
			Destroy(bullet.gameObject, shootingDestroyBullet);
			barrel.Rotate(0, -horizontalBulletRotation, 0);
			canHitWounded = false;

			animation.CrossFade("shoot", 0.001f);
			// The clip is replaced only when the array has entries; otherwise the barrel's current
			// clip plays again.
			if (shootAudioClips != null && shootAudioClips.Length > 0)
			{
				int randomAudioIndex = Functions.GetRandomIndexFromArray(shootAudioClips.Length);
				barrel.audio.clip = shootAudioClips[randomAudioIndex];
			}
			barrel.audio.Play();

			// Emission is switched off again by WaitToSetMuzzleEmit after muzzleFlameTime.
			if (muzzleFlame != null)
			{
				muzzleFlame.particleEmitter.emit = true;
				StartCoroutine(WaitToSetMuzzleEmit(muzzleFlameTime));
			}

			if (shootingEffectLight != null)
			{
				shootingEffectLight.light.intensity = shootingEffectLightIntensity;
				StartCoroutine(WaitToSetShootingEffectLightOff(GameSettings.shootingEffectLightTime));
			}

			// Counted only when a bullet was actually spawned.
			shootCount -= 1;
		}
	}

	public virtual void ThrowGrenade(Vector3 startPosition, Transform shooter, Vector3 target, float accuracy)
	{
		// Without SoldierShoot no grenade is created.
		if (soldierShoot)
		{
			Transform grenade = (Transform)Instantiate(soldierShoot.grenadePrefab, startPosition, soldierShoot.grenadePrefab.rotation);

			grenade.GetComponent<AreaDamage>().SetShooter(shooter);
			Rigidbody grenadeRigidbody = grenade.GetComponent<Rigidbody>();
			if (grenadeRigidbody != null)
			{
				// Straight-line distance, height included, capped at 60.
				float horizontalDistance = Vector3.Distance(grenade.position, target);
				if (horizontalDistance > 60)
				{
					horizontalDistance = 60;
				}
				// Aims at a point as far above the target as the grenade is from it, which gives a
				// lobbed throw.
				Vector3 direction = (new Vector3(target.x, target.y + horizontalDistance, target.z) - grenade.position).normalized;
				// Force magnitude is a base of 6500, plus a height term when the target is higher,
				// plus bonuses below 40 and below 30 units, all scaled by distance/140. A level
				// target at 50 units gives 6500 × 50/140 ≈ 2321; at 25 units, (6500 + 1500 + 1875)
				// × 25/140 ≈ 1763.
				grenadeRigidbody.AddForce(direction * ((6500 +
					(target.y > startPosition.y ? target.y - startPosition.y : 0) * (400 * (1 - horizontalDistance * 0.01f + (horizontalDistance < 30 ? horizontalDistance * 0.01f * 2 : 0) + (horizontalDistance < 20 ? horizontalDistance * 0.01f * 8 : 0))) + (horizontalDistance < 40 ? 2000 * (1 - horizontalDistance * 0.01f) : 0) + (horizontalDistance < 30 ? 2500 * (1 - horizontalDistance * 0.01f) : 0)) *
					(horizontalDistance / 140)));
				// Spin about two local axes.
				grenadeRigidbody.AddTorque(grenade.TransformDirection(Vector3.up) * 4000);
				grenadeRigidbody.AddTorque(grenade.TransformDirection(Vector3.left) * 4000);
			}
			// Explodes six seconds after the throw, wherever it lies.
			StartCoroutine(WaitToExplodeGrenade(6, grenade));
		}
	}

	private IEnumerator WaitToExplodeGrenade(float seconds, Transform grenade)
	{
		yield return new WaitForSeconds (seconds);
		// The grenade may already be destroyed by then.
		if (grenade != null && grenade.GetComponent<AreaDamage>() != null)
		{
			grenade.GetComponent<AreaDamage>().Explosion();
		}
	}

	public virtual void FireBazooka(Transform startPointTransform, Transform shooter, Vector3 target, float accuracy)
	{
		// The rocket leaves along startPointTransform's forward, pushed once by
		// bazookaRelativeForce, and its object is destroyed after bazookaExplosionTime; no
		// explosion call is made here.
		Transform grenade = (Transform)Instantiate(soldierShoot.bazookaPrefab, startPointTransform.position, startPointTransform.rotation);
		Rigidbody grenadeRigidbody = grenade.GetComponent<Rigidbody>();
		if (grenadeRigidbody != null)
		{
			grenadeRigidbody.AddRelativeForce(Vector3.forward * soldierShoot.bazookaRelativeForce);
		}

		grenade.GetComponent<AreaDamage>().SetShooter(shooter);

		Destroy(grenade.gameObject, soldierShoot.bazookaExplosionTime);
	}

	public void SetMovementTarget(Vector3 target)
	{
		movementTarget = target;
	}

	public Vector3 GetMovementTarget()
	{
		return movementTarget;
	}
	
	public void SetShootingTarget(Transform target)
	{
		shootingTarget = target;
	}

	public void ResetShootingTarget()
	{
		shootingTarget = null;
	}

	private void ShootingCooldownCounter()
	{
		shootingCooldownCounter -= Time.deltaTime;
	}

	public void SetShootingCooldownCounter(float val)
	{
		shootingCooldownCounter = val;
	}

	public void RandomStartShootingCooldown()
	{
		// Random.value lies between 0 and 1, so the first shot is delayed by up to one second.
		shootingCooldownCounter = Random.value;
	}

	public virtual void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		if (health != null)
		{
			// Flashes the hit only while the character is alive, or when a wounded character takes
			// a hit.
			if (health.hitPoints > 0)
			{
				HitBlink();
			}
			else if (isWounded)
			{
				HitBlink();
			}
			// Damage is applied before any other check, so hitPoints can go below zero and keep
			// falling on later hits.
			health.hitPoints -= hitForce;

			// Wounded characters no longer update the health bar. A lethal hit shows the death
			// state, and other hits show the bar with the remaining fraction, e.g. 30 of 100 gives
			// 0.3.
			if (healthBar != null && !isWounded)
			{
				if (health.hitPoints <= 0)
				{
					healthBar.DeathHealthBar();
					healthBar.UpdateHealthBar(health.hitPoints / health.GetOriginalHitPoints());
				}
				else
				{
					healthBar.ShowHealthBar();
					healthBar.UpdateHealthBar(health.hitPoints / health.GetOriginalHitPoints());
				}
			}

			if (showHit)
			{
				// The effect spawns at half the collider height, or 1.2 units up without a
				// collider; juggernauts get particles twice as large.
				float yHit = 1.2f;
				if (myTransform.collider != null)
				{
					yHit = myTransform.collider.bounds.size.y * 0.5f;
				}
				Transform hit = (Transform)Instantiate(areaDamageHitPrefab, new Vector3(myTransform.position.x, myTransform.position.y + yHit, myTransform.position.z), areaDamageHitPrefab.rotation);
				if (myTransform.GetComponent<CharacterEnemyJuggernautCharge>() != null || myTransform.GetComponent<CharacterEnemyJuggernautStand>() != null)
				{
					hit.particleEmitter.minSize *= 2;
					hit.particleEmitter.maxSize *= 2;
				}
				// Blood particles emit and self-destruct when blood is enabled or the prefab name
				// contains "zombie"; otherwise the effect is removed after 5 s.
				if (GameSettings.emitBlood || areaDamageHitPrefab.name.Contains("zombie"))
				{
					hit.particleEmitter.emit = true;
					hit.GetComponent<ParticleAnimator>().autodestruct = true;
				}
				else
				{
					Destroy(hit.gameObject, 5f);
				}
				// A Soldier hit by an attacking zombie plays a hit clip on the effect itself. Any
				// other hit plays a hurt clip on the shared audio object, only while the Soldier
				// survives and that source is idle.
				if (myTransform.tag == "Soldier")
				{
					// Hurt audio
					if (damageType == CountAreaDamage.DamageType.Zombie && enemyTarget != null && enemyTarget.GetComponent<CharacterEnemyCharge>() != null && enemyTarget.GetComponent<CharacterEnemyCharge>().zombieAttackType == CharacterEnemyCharge.ZombieAttackType.Attack)
					{
						if (hit.audio != null)
						{
							if (areaDamageHitAudio != null && areaDamageHitAudio.Length > 0)
							{
								int randomAudioIndex = Functions.GetRandomIndexFromArray(areaDamageHitAudio.Length);
								hit.audio.clip = areaDamageHitAudio[randomAudioIndex];
							}
							if (!hit.audio.isPlaying)
								hit.audio.Play();
						}
					}
					else if (soldiersAreaDamageAudio != null)
					{
						if (areaDamageHurtAudio != null && areaDamageHurtAudio.Length > 0)
						{
							int randomAudioIndex = Functions.GetRandomIndexFromArray(areaDamageHurtAudio.Length);
							soldiersAreaDamageAudio.audio.clip = areaDamageHurtAudio[randomAudioIndex];
						}

						if (health.hitPoints > 0 && !soldiersAreaDamageAudio.audio.isPlaying)
						{
							soldiersAreaDamageAudio.audio.Play();
						}
					}
					else
					{
						// Should be on awake, but it isn't sometimes
						soldiersAreaDamageAudio = GameObject.FindGameObjectWithTag("SoldiersAreaDamageAudio");
					}
				}
			}

			// Lethal hit: physics knockback first, then the wounded, death and statistics
			// branches.
			if (health.hitPoints <= 0)
			{
				if (hitPhysicalForceForward > 0 || hitPhysicalForceUp > 0)
				{
					if (hitOrExplosionPosition != Vector3.zero)
					{
						bool useForces = true;
						// Juggernauts and giant zombies die in place without knockback.
						if (myTransform.GetComponent<CharacterEnemyJuggernautCharge>() != null || myTransform.GetComponent<CharacterEnemyJuggernautStand>() != null
							|| (isZombie && myTransform.GetComponent<CharacterEnemyCharge>() != null && myTransform.GetComponent<CharacterEnemyCharge>().zombieAttackType == CharacterEnemyCharge.ZombieAttackType.Giant))
						{
							useForces = false;
						}
						if (useForces)
						{
							// Faces the shooter for bullets, or the flattened explosion point
							// otherwise, so the backward force pushes away from the source.
							if (isBullet)
							{
								if (!isWounded)
									myTransform.LookAt(enemyTarget); // if shot by bullet look at bullet shooter
							}
							else
							{
								Vector3 hitTargetTransform = hitOrExplosionPosition;
								hitTargetTransform.y = myTransform.position.y;
								myTransform.LookAt(hitTargetTransform); // if shot by explosion look at explosion direction
							}
							Vector3 forces = myTransform.TransformDirection (Vector3.back) * hitPhysicalForceForward + myTransform.TransformDirection (Vector3.up) * hitPhysicalForceUp;
							// A rigidbody is added or woken, with rotation frozen, so the force
							// below can move the body.
							if (myTransform.rigidbody == null)
							{
								myTransform.gameObject.AddComponent<Rigidbody>();
								myTransform.rigidbody.freezeRotation = true;
							}
							else
							{
								myTransform.rigidbody.freezeRotation = true;
								myTransform.rigidbody.useGravity = true;
								myTransform.rigidbody.isKinematic = false;
							}
							// The CharacterController is swapped for a CapsuleCollider of the same
							// height and radius, laid along the local Z axis with a fixed offset
							// center.
							if (myTransform.GetComponent<CharacterController>() != null)
							{
								CharacterController charController = myTransform.GetComponent<CharacterController>();
								float height = charController.height;
								float radius = charController.radius;
								Object.Destroy(myTransform.GetComponent<CharacterController>());
								myTransform.gameObject.AddComponent<CapsuleCollider>();
								CapsuleCollider capsuleCollider = myTransform.GetComponent<CapsuleCollider>();
								capsuleCollider.height = height;
								capsuleCollider.radius = radius;
								capsuleCollider.center = new Vector3(0f, 1.55f, -1.2f);
								capsuleCollider.direction = 2;
							}
							// A bullet hitting an already wounded character gives no push.
							if (!isBullet || !isWounded)
							{
								myTransform.rigidbody.AddForce(forces);
							}
						}
					}
				}

				// Lethal hit on a wounded character: stop the wounded sound, play a death clip,
				// switch to die_static and mark it dead. Nothing happens here if it has no
				// WoundedPoint.
				if (isWounded)
				{
					if (woundedPoint != null)
					{
						woundedPoint.audio.Stop();
						if (dieAudioClips != null && dieAudioClips.Length > 0)
						{
							int randomAudioIndex = Functions.GetRandomIndexFromArray(dieAudioClips.Length);
							audio.clip = dieAudioClips[randomAudioIndex];
						}
						audio.Play();
						isWounded = false;
						isDead = true;
						SetDieStaticAnimationOn();
					}
				}
				else if (!isDead && !isWounded)
				{
					// Only non-Soldiers can be wounded, and only when Random.value is below
					// possibilityOfWounding.
					if (myTransform.tag != "Soldier")
					{
						float randomWounding = Random.value;
						if (randomWounding < possibilityOfWounding)
						{
							if (woundedPoint != null)
							{
								if (woundedAudioClips != null && woundedAudioClips.Length > 0)
								{
									int randomAudioIndex = Functions.GetRandomIndexFromArray(woundedAudioClips.Length);
									woundedPoint.audio.clip = woundedAudioClips[randomAudioIndex];
								}
								woundedPoint.audio.Play();
								
							}
							// A wounded character is kept for GameSettings.woundedDeadTime. Its
							// wounded sound stops looping after a fraction of that time, and its
							// WoundedHitCollider is enabled after woundedEnableColliderTime.
							destroyTimeAfterDeath = GameSettings.woundedDeadTime;
							isWounded = true;
							StartCoroutine(WaitToEndWoundedAudioAndEffect(GameSettings.woundedDeadTime * GameSettings.woundedStopAudioAndEffectTimeFactor));
							StartCoroutine(WaitToEnableWoundedCollider(GameSettings.woundedEnableColliderTime));
							if (animation["wounded"])
							{
								animation.CrossFade("wounded");
							}
						}
					} else {
						if (!isSpecialist)
						{
							// No stats
						}
						else
						{
							// For a specialist Soldier, each name fragment that matches marks its
							// own slot in SoldierStorage.specialistData as not alive.
							if (name.Contains("DeltaForce"))
							{
								SoldierStorage.specialistData[0].alive = false;
							}
							if (name.Contains("MachineGunner"))
							{
								SoldierStorage.specialistData[1].alive = false;
							}
							if (name.Contains("Medic"))
							{
								SoldierStorage.specialistData[2].alive = false;
							}
							if (name.Contains("Airborne"))
							{
								SoldierStorage.specialistData[4].alive = false;
							}
							if (name.Contains("Grenadier"))
							{
								SoldierStorage.specialistData[5].alive = false;
							}
						}

						// The death cause is reported through LevelEndCheck only when a LevelEnd
						// object exists. Dynamite and SuicideExplosion share one reason, and a
						// mine death also calls TrooperLostToMine.
						if (levelEndCheck == null && GameObject.FindGameObjectWithTag("LevelEnd") != null)
						{
							levelEndCheck = GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>();

							switch(damageType)
							{
							case CountAreaDamage.DamageType.Bullet:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_BULLET");
								break;
							case CountAreaDamage.DamageType.Dynamite:
							case CountAreaDamage.DamageType.SuicideExplosion:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_SUICIDE");
								break;
							case CountAreaDamage.DamageType.Grenade:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_GRENADE");
								break;
							case CountAreaDamage.DamageType.Bazooka:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_BAZOOKA");
								break;
							case CountAreaDamage.DamageType.Mine:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_MINE");
								AchievementAgent.TrooperLostToMine();
								break;
							case CountAreaDamage.DamageType.EnemyAirStrike:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_SPOTTER");
								break;
							case CountAreaDamage.DamageType.TankAmmo:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_TANK");
								break;
							case CountAreaDamage.DamageType.TechnicalBullet:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_TECHNICAL");
								break;
							default:
								levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_MISC");
								break;
							}
						}
					}
					if (dieAudioClips != null && dieAudioClips.Length > 0)
					{
						int randomAudioIndex = Functions.GetRandomIndexFromArray(dieAudioClips.Length);
						audio.clip = dieAudioClips[randomAudioIndex];
					}
					// A freshly wounded character stays silent and skips the die clip, but still
					// goes through CharacterCematery.Kill with the wounded time and is marked
					// dead.
					if (!isWounded)
					{
						audio.Play();
					}
                    
					CharacterCematery.Kill(myTransform.gameObject, destroyTimeAfterDeath, false, commandPointsType);

					// The blood or zombie decal appears after a fraction of destroyTimeAfterDeath,
					// at the position the character has then.
					StartCoroutine(WaitToBloodDecal(destroyTimeAfterDeath * GameSettings.bloodDecalTimeFromDestroyCharacterTime, myTransform));

					if (!isWounded)
					{
						animation.CrossFade("die");
					}

					if (enemyTarget != null)
					{
						// Kill credit goes to the attacking Soldier's ID unless this character is
						// tagged Civilian or CivilianSoldier; the attacker needs a SoldierStatics
						// component.
						if (enemyTarget.tag == "Soldier" && myTransform.tag != "Civilian" && myTransform.tag != "CivilianSoldier")
						{
							SoldierStatics soldierStatics = enemyTarget.GetComponent<SoldierStatics>();
							SoldierStorage.AddKillToSoldier(soldierStatics.GetID());
						}
					}

					isMoving = false;
                    isShooting = false;
					isDead = true;
				}
			}
		}
	}

	public float GetBarrelYPosition()
	{
		if (barrel != null)
		{
			// Local height of the barrel under this character, or 0 when there is no barrel.
			return barrel.localPosition.y;
		}

		return 0;
	}

	public void MyCompleteFunction(Path p)
	{
		// Failed paths are ignored, leaving path as it was; after TriggerCharacterInCheckPoint
		// that is null, so Move does nothing.
		if (!p.error)
		{
			path = p;
			//Reset the waypoint counter
			currentWaypoint = 0;
		}
	}

	private IEnumerator WaitToEndWoundedAudioAndEffect(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		// Turns off looping so the wounded sound ends after its current pass.
		if (woundedPoint != null)
		{
			woundedPoint.audio.loop = false;
		}
	}

	private IEnumerator WaitToEnableWoundedCollider(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		// Searched by path under the pelvis bone; if the collider is missing, this step is
		// skipped.
		Transform woundedHitCollider = myTransform.Find("root_bone/pelvis_bone/WoundedHitCollider");
		if (woundedHitCollider != null)
		{
			woundedHitCollider.collider.enabled = true;
		}
	}

	private IEnumerator WaitToBloodDecal(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds (seconds);
		if (someTransform != null)
		{
			DecalSystem decalSystem = Camera.mainCamera.GetComponent<DecalSystem>();
			// Only zombies in a zombie mission leave a zombie stain; every other character leaves
			// a blood stain.
			if (MenuProperties.nextMissionIsZombie && isZombie)
			{
				decalSystem.AddDecal(DecalSystem.DecalType.ZombieStain, base.transform.position);
			}
			else
			{
				decalSystem.AddDecal(DecalSystem.DecalType.BloodStain, base.transform.position);
			}
		}
	}

	private IEnumerator WaitToSetMuzzleEmit(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		if (muzzleFlame != null)
		{
			muzzleFlame.particleEmitter.emit = false;
		}
	}

	private IEnumerator WaitToSetShootingEffectInGroundOff(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		shootingEffectInGround.renderer.enabled = false;
	}

	private IEnumerator WaitToSetShootingEffectLightOff(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		shootingEffectLight.light.intensity = 0;
	}

	// Is target visible or not
	protected bool LookTarget(Transform target, float observeAngle, float observeDistance)
	{
		// Returns false only when both objects lack a collider; one collider is enough to
		// continue.
		if (target.collider == null && myTransform.collider == null)
			return false;

		Vector3 targetPosition = target.position;
		Vector3 myPosition = myTransform.position;
		// Center of mass
		targetPosition.y += 1.6f;
		// Both points are raised by 1.6 before the angle is measured and the ray is cast. A height
		// difference still adds pitch, which counts against observeAngle.
		myPosition.y += 1.6f;

		// Way to target
		Quaternion targetDirection = Quaternion.LookRotation(targetPosition - myPosition);

		// Searching angle
		float angle = Quaternion.Angle(myTransform.rotation, targetDirection);

		// If target in view angle and distance
		if (angle <= observeAngle)
		{
			RaycastHit hit = new RaycastHit();
			Vector3 direction = targetPosition - myPosition;
			// The target is visible when the first thing the ray hits within observeDistance has
			// the same tag as the target; another object with that tag in the line of sight also
			// counts.
			if (Physics.Raycast(myPosition, direction, out hit, observeDistance) && hit.collider.transform.tag == target.transform.tag)
			{
                return true;
			}
		}

		return false;
	}

	public int GetCommandPointsValue()
	{
		return commandPointsValue;
	}

	public virtual void TriggerCharacter()
	{
		
	}

	public virtual void TriggerCharacterInCheckPoint()
	{
		// Movement stops at once; an index past the end wraps to 0 when looping, or otherwise ends
		// the patrol here.
		isMoving = false;
		currentCheckPointIndex++;
		if (currentCheckPointIndex >= checkPoints.Length)
		{
			if (isLoopCheckPoints)
			{
				currentCheckPointIndex = 0;
			}
			else
			{
				return;
			}
		}

		ActivateNextCheckPoint();

		SetMovementTarget(checkPoints[currentCheckPointIndex].position);

		//Start a new path to the targetPosition, return the result to MyCompleteFunction
		path = null;

		// path stays null until MyCompleteFunction receives a valid result, while WaitToStartMove
		// sets isMoving after waitTimeInCheckPoint independently of that result.
		seeker.StartPath (myTransform.position, checkPoints[currentCheckPointIndex].position, MyCompleteFunction, -1);
		currentWaypoint = 0;
		StartCoroutine(WaitToStartMove(waitTimeInCheckPoint));
    }

	public void ActivateNextCheckPoint()
	{
		// Activates the checkpoint now being targeted.
		CheckPointTriggerBase t = checkPoints[currentCheckPointIndex].GetComponent<CheckPointTriggerBase>();
		if (t != null)
		{
			t.ActivateCheckPoint();
		}
	}

	private IEnumerator WaitToStartMove(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		isMoving = true;
	}

	public void SetWaitTime(float time)
	{
		waitTimeInCheckPoint = time;
	}

	public void ShowHealthBar()
	{
		if (healthBar != null)
		{
			healthBar.ShowHealthBar();
			// Shows the bar with the current fraction of original hit points.
			healthBar.UpdateHealthBar(health.hitPoints / health.GetOriginalHitPoints());
		}
	}

	/// <summary>
	/// Use when you don't want to animate health bar, for example when changing level.
	/// </summary>
	public void HideHealthBarImmediately()
	{
		if (healthBar != null)
		{
			healthBar.HideHealthBarImmediately();
		}
	}

	public override void OnDestroy()
	{
		if (healthBar != null)
		{
			// The health bar's object is destroyed together with this character.
			Destroy(healthBar.gameObject);
		}
		base.OnDestroy();
	}

	public virtual void WaterWalkOn()
	{
		isWaterWalking = true;
		// Foam starts only when the speed actually changes, so repeated calls don't restart it.
		if (characterSpeed != astarSpeedWater)
		{
			characterSpeed = astarSpeedWater;
			if (waterFoamParticle != null)
			{
				waterFoamParticle.particleSystem.Play();
			}		
		}
    }

	public virtual void WaterWalkOff()
	{
		isWaterWalking = false;
		// Foam stops only when the speed actually changes back.
		if (characterSpeed != astarSpeed)
		{
			characterSpeed = astarSpeed;
			if (waterFoamParticle != null)
			{
				waterFoamParticle.particleSystem.Stop();
			}
		}
	}

	public void SetDieStaticAnimationOn()
	{
		// Plays only if the model has the clip.
		if (animation["die_static"])
		{
			animation.CrossFade("die_static");
		}
	}

	public string SetRandomIdleAnimation()
	{
		// Picks a random entry, stores it in idleAnimationName and returns the chosen name.
		if (idleAnimations != null && idleAnimations.Length > 0)
		{
			int randomAnimation = Functions.GetRandomIndexFromArray(idleAnimations.Length);
			idleAnimationName = idleAnimations[randomAnimation];
			return idleAnimationName;
		}
		else
		{
			idleAnimationName = "idle";
			return "idle";
		}
	}

	public int GetIdleAnimationCount()
	{
		// 0 when the array is null.
		if (idleAnimations != null)
		{
			return idleAnimations.Length;
		}

		return 0;
	}
}
