/*
 * Turns player input into soldier fire each frame. Normal fire sends every registered squad
 * soldier at a ground point under the cursor. The special weapon button plus a click spends a
 * grenade, bazooka round or air strike through the first tagged soldier. Start picks the first
 * special ammunition the level offers and builds a pool of five air-strike markers and one
 * reusable aim object. FindSoldiers must fill the squad arrays before Update reaches
 * HandleShooting, which indexes them. Normal shots also schedule enemy alerts and a throttled
 * shout, and air strikes chain coroutines for launch force, marker shutdown and sound.
 */
using UnityEngine;
using System.Collections;

public class SoldierShoot : MonoBehaviour
{
	private SoldierMove soldierMoveScript;
	public enum SoldierShootMode
	{
		SingleRound,
		EndlessRound
	}
	public static SoldierShootMode soldierShootMode = SoldierShootMode.SingleRound;
	public float grenadeExplosionTime = 2.0f;
	public float grenadeVelocity = 40.0f;
	public float grenadeAngle = 50.0f;
	public float bazookaRelativeForce = 3000.0f;
	public float bazookaExplosionTime = 2.0f;
	/// <summary>
	/// Shown label for the active ammunition: its letter plus the remaining count in brackets, e.g.
	/// "G(3)" with three grenades left. It is rebuilt after each special shot that spends a charge.
	/// </summary>
	public string activeAmmunitionString = string.Empty;
	public string noneString = "Non";
	public string bazookaString = "B";
	public string grenadeString = "G";
	public string airStrikeString = "A";
    private float shootingTargetYCorrection = 0.8f;
    public Transform grenadePrefab;
	public Transform bazookaPrefab;
	public Ammunition.AmmunitionType activeAmmunition;
	public AudioClip[] shootYellAudioClips;
	public Transform shootYell;
	/// <summary>
	/// Counts down only while canShootYell is false. PlayShootYell refills it on every normal shot,
	/// so sustained fire keeps postponing the next shout.
	/// </summary>
	private float shootYellCooldownCounter = 0.0f;
	public float shootYellCooldown = 2.0f;
	public float possibilityToShootYellInCooldown = 0.3f;
	private bool canShootYell = true;
	/// <summary>
	/// True from an accepted shoot press until the shout plays or the fire is released, so holding
	/// fire shouts at most once per press.
	/// </summary>
	private bool isShootYellClick = false;
	public float waitTimeToTellWeaponShot = 0.5f;

	public Transform airStrikeHitPositionIndicator;
	/// <summary>
	/// Pool of five markers created in Start and reused by every air strike instead of being
	/// instantiated per strike.
	/// </summary>
	private Transform[] airStrikeHitPositionIndicators;
	public Transform airStrikeAmmoPrefab;
	public float airStrikeHitPositionIndicatorPositionY = 0.7f;
	public float airStrikeHitPositionIndicatorLifeTime = 2.5f;
	public float airStrikeAudioDelay = 2.0f;
	public float randomDistanceFromCenter = 10.0f;
	public AudioClip[] airStrikeLaunchAudioClips;
    private RaycastHit airStrikeRayHit;

    private GameObject lastNormalWeaponTarget = null;

    /// <summary>
    /// Set when each special weapon is fired and never cleared by this component; together they
    /// feed the achievement check.
    /// </summary>
    private bool grenadeUsedAtThisLevel = false;
    private bool bazookaUsedAtThisLevel = false;
    private bool airstrikeUsedAtThisLevel = false;

    private GameObject shootingTarget;

    /// <summary>
    /// Presses within shootClickCooldown seconds of the last accepted press are ignored by the
    /// start-of-fire handling.
    /// </summary>
    private float shootClickLastTime = 0.0f;
    private float shootClickCooldown = 0.21f;
    private bool useSpecialWeaponCursor = false;
    private float specialWeaponCursorSize = 40.0f;
    public Texture2D specialWeaponCursorTexture;
    private bool useShootCursor = false;
    private float shootCursorSize = 40;
    public Texture2D shootCursorTexture;
    /// <summary>
    /// Parallel to shootLastTimes by index; both are sized once by FindSoldiers.
    /// </summary>
    private CharacterSoldier[] characterSoldiers;
    private float[] shootLastTimes;
    /// <summary>
    /// Stagger state: 1 after a press or after each shootingButtonDownTime of holding, then 2, 3
    /// and 0 on the next held frames. While it is nonzero, soldiers after the first get a small
    /// random extra delay so their shots do not fall in unison.
    /// </summary>
    private int shootingMixFlag = 0;
    private float shootingButtonDownTime = 0.75f;
    private float shootingButtonDownTimeCounter = 0.0f;

	void Start ()
	{
		// Without a Features object, activeAmmunition keeps its inspector value and the label
		// stays as set.
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null)
		{
			soldierMoveScript = features.transform.GetComponent<SoldierMove>();
			// Prefers grenades, then bazookas, then air strikes, so the first special weapon the
			// level offers becomes active.
			if (LevelStatics.IsGrenades())
			{
				activeAmmunition = Ammunition.AmmunitionType.Grenade;
				activeAmmunitionString = grenadeString + "(" + LevelStatics.GetGrendeCount() + ")";
			}

			else if (LevelStatics.IsBazookas())
			{
				activeAmmunition = Ammunition.AmmunitionType.Bazooka;
				activeAmmunitionString = bazookaString + "(" + LevelStatics.GetBazookaCount() + ")";
			}

			else if (LevelStatics.IsAirStrikes())
			{
				activeAmmunition = Ammunition.AmmunitionType.AirStrike;
				activeAmmunitionString = airStrikeString + "(" + LevelStatics.GetAirStrikeCount() + ")";
			}

			else
			{
				activeAmmunition = Ammunition.AmmunitionType.None;
				activeAmmunitionString = noneString;
			}
		}
		if (shootYell != null)
		{
			// Replaces the prefab reference with a scene instance at this object's position, so
			// later audio calls act on that instance.
			shootYell = (Transform)Instantiate(shootYell, transform.position, shootYell.rotation);
			shootYell.audio.playOnAwake = false;
			shootYell.audio.loop = false;
			// Starts the countdown full, so the first blocked period lasts the whole cooldown.
			shootYellCooldownCounter = shootYellCooldown;
		}
		airStrikeHitPositionIndicators = new Transform[5];
		// Emission is switched off on the source before cloning, so the five copies start dark
		// until an air strike turns them on.
		if (airStrikeHitPositionIndicator.GetComponent<ParticleEmitter>() != null)
		{
			airStrikeHitPositionIndicator.GetComponent<ParticleEmitter>().emit = false;
		}
		for (int i = 0; i < airStrikeHitPositionIndicators.Length; i++)
		{
			airStrikeHitPositionIndicators[i] = (Transform)Instantiate(airStrikeHitPositionIndicator, Vector3.zero, airStrikeHitPositionIndicator.rotation);
		}
        // One shared empty object serves as the aim point for every soldier; it is moved rather
        // than recreated.
        shootingTarget = new GameObject("ShootingTarget");
        shootCursorSize = shootCursorTexture.width;
        specialWeaponCursorSize = specialWeaponCursorTexture.width;
	}

    /// <summary>
    /// Snapshots every object tagged Soldier into fixed-size arrays. The length set here caps how
    /// many soldiers SetNewSoldier can later add.
    /// </summary>
    public void FindSoldiers()
    {
        GameObject[] soldiersInPlay = GameObject.FindGameObjectsWithTag("Soldier");
        characterSoldiers = new CharacterSoldier[soldiersInPlay.Length];
        shootLastTimes = new float[soldiersInPlay.Length];
        for (int i = 0; i < soldiersInPlay.Length; i++)
        {
            characterSoldiers[i] = soldiersInPlay[i].transform.GetComponent<CharacterSoldier>();
            shootLastTimes[i] = 0.0f;
        }
    }

    /// <summary>
    /// Puts the soldier into the first empty slot and resets its last-shot time so it can fire at
    /// once. Slots become empty when a tracked soldier object is destroyed, since Unity compares
    /// destroyed objects equal to null. With no empty slot, the soldier is not added.
    /// </summary>
    public void SetNewSoldier(GameObject soldier)
    {
        for (int i = 0; i < characterSoldiers.Length; i++)
        {
            if (characterSoldiers[i] == null)
            {
                characterSoldiers[i] = soldier.transform.GetComponent<CharacterSoldier>();
                shootLastTimes[i] = 0.0f;
                break;
            }
        }
    }


	void Update ()
	{
		if (LevelStatics.isLevelGameOn && !PauseGame.IsPaused())
		{
            HandleShooting();
			// While a shout is blocked, the counter ticks down each frame. At zero it is refilled
			// and shouting is allowed again.
			if (!canShootYell)
			{
				if (shootYellCooldownCounter <= 0.0f)
				{
					shootYellCooldownCounter = shootYellCooldown;
					canShootYell = true;
				}
				else
				{
					shootYellCooldownCounter -= Time.deltaTime;
				}
			}
		}
	}

	/// <summary>
	/// Submits the achievement once grenade, bazooka and air strike have each been fired by this
	/// component; zombie missions are excluded. Because the flags stay set, every later special
	/// shot submits it again.
	/// </summary>
	private void HandleAllSpecialWeaponsShotAtThisLevel()
	{
		if (MenuProperties.nextMissionIsZombie)
		{
			return;
		}
		if (grenadeUsedAtThisLevel && bazookaUsedAtThisLevel && airstrikeUsedAtThisLevel)
		{
			AchievementAgent.SubmitAchievement(AchievementAgent.AchievementType.DIVERSE_TACTICS);
		}
	}

	/// <summary>
	/// Cycles grenade, bazooka, air strike and back, skipping weapons the level does not offer.
	/// When no other weapon is offered, the current one stays. From None it takes the first
	/// offered, in the same order.
	/// </summary>
	public void ChangeActiveAmmunition()
	{
		switch (activeAmmunition)
		{
			case Ammunition.AmmunitionType.Grenade:
				if (LevelStatics.IsBazookas())
				{
					activeAmmunition = Ammunition.AmmunitionType.Bazooka;
				}
				else if (LevelStatics.IsAirStrikes()) 
				{
					activeAmmunition = Ammunition.AmmunitionType.AirStrike;
				}
				break;
			case Ammunition.AmmunitionType.Bazooka:
				if (LevelStatics.IsAirStrikes())
				{
					activeAmmunition = Ammunition.AmmunitionType.AirStrike;
				}
				else if (LevelStatics.IsGrenades())
				{
					activeAmmunition = Ammunition.AmmunitionType.Grenade;
				}
				break;
			case Ammunition.AmmunitionType.AirStrike:
				if (LevelStatics.IsGrenades())
				{
					activeAmmunition = Ammunition.AmmunitionType.Grenade;
				}
				else if (LevelStatics.IsBazookas())
				{
					activeAmmunition = Ammunition.AmmunitionType.Bazooka;
				}
				break;
			default:
				if (LevelStatics.IsGrenades())
				{
					activeAmmunition = Ammunition.AmmunitionType.Grenade;
				}
				else if (LevelStatics.IsBazookas())
				{
					activeAmmunition = Ammunition.AmmunitionType.Bazooka;
				}
				else if (LevelStatics.IsAirStrikes())
				{
					activeAmmunition = Ammunition.AmmunitionType.AirStrike;
				}
				break;
		}
	}
	
	/// <summary>
	/// Handles one frame of input in a fixed order: cursor swaps, special fire, start of normal
	/// fire, held normal fire, release, then the health-bar click.
	/// </summary>
	private void HandleShooting()
	{
        // The hardware cursor changes only when that setting is on; releasing either button
        // returns it to normal.
        if (Input.GetButton(GameSettings.specialWeaponButtonName))
        {
            if (GameSettings.useHardwareCursor)
            {
                HardwareCursors.SetCurrentCursor(HardwareCursors.HardwareCursorType.SPECIAL_WEAPON);
            }
        }
        if (Input.GetButtonUp(GameSettings.specialWeaponButtonName))
        {
            if (GameSettings.useHardwareCursor)
            {
                HardwareCursors.SetCurrentCursor(HardwareCursors.HardwareCursorType.NORMAL);
            }
        }
        if (Input.GetButton(GameSettings.shootButtonName) && !Input.GetButton(GameSettings.specialWeaponButtonName))
        {
            if (GameSettings.useHardwareCursor)
            {
                HardwareCursors.SetCurrentCursor(HardwareCursors.HardwareCursorType.SHOOT);
            }
        }
        if (Input.GetButtonUp(GameSettings.shootButtonName))
        {
            if (GameSettings.useHardwareCursor)
            {
                HardwareCursors.SetCurrentCursor(HardwareCursors.HardwareCursorType.NORMAL);
            }
        }
        // Because && binds tighter than ||, a special shot fires on right click, E, Q or left
        // click while the special weapon button is held, or on a middle click alone. This ray has
        // no layer mask, so characters and props can be the hit that steers the target.
        if ((Input.GetMouseButtonDown(1)  || Input.GetKeyDown("e"))  && Input.GetButton(GameSettings.specialWeaponButtonName) ||
            ((Input.GetKeyDown("q") || Input.GetMouseButtonDown(0)) && Input.GetButton(GameSettings.specialWeaponButtonName) || Input.GetMouseButtonDown(2)))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy))
            {
                ShootSpecialWeapon(hit);
            }
        }
        // Start of normal fire: right click, E or the shoot button pressed this frame while the
        // special weapon button is not held.
        if ((Input.GetMouseButtonDown(1) || Input.GetKeyDown("e")) && !Input.GetButton(GameSettings.specialWeaponButtonName) ||
            Input.GetButtonDown(GameSettings.shootButtonName) && !Input.GetButton(GameSettings.specialWeaponButtonName))
        {
            // Example with cooldown 0.21: a press at 5.00 s is accepted, one at 5.15 s is ignored,
            // and one at 5.21 s or later is accepted again.
            if (shootClickLastTime <= Time.time - shootClickCooldown)
            {
                isShootYellClick = true;
                shootClickLastTime = Time.time;
                for (int i = 0; i < characterSoldiers.Length; i++)
                {
                    if (characterSoldiers[i] != null)
                    {
                        characterSoldiers[i].isShooting = true;
                        shootingMixFlag = 1;
                        shootingButtonDownTimeCounter = 0.0f;
                    }
                }
            }
        }
        // Held normal fire runs every frame that right click or E is held, or that the shoot
        // button is held together with Q or any mouse button. In both cases the special weapon
        // button must be up.
        if ((Input.GetMouseButton(1) || Input.GetKey("e")) && !Input.GetButton(GameSettings.specialWeaponButtonName) ||
            Input.GetButton(GameSettings.shootButtonName) && (Input.GetKey("q") || Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2)) && !Input.GetButton(GameSettings.specialWeaponButtonName))
        {
            if (GameSettings.useHardwareCursor)
            {
                HardwareCursors.SetCurrentCursor(HardwareCursors.HardwareCursorType.SHOOT);
            }
                
            // Every shootingButtonDownTime of continuous holding restarts the stagger. For
            // example, after 0.8 s with 0.75 set, the counter resets and the flag becomes 1.
            shootingButtonDownTimeCounter += Time.deltaTime;
            if (shootingButtonDownTimeCounter > shootingButtonDownTime)
            {
                shootingButtonDownTimeCounter = 0.0f;
                shootingMixFlag = 1;
            }
            
            bool clickHittedAnything = false;
            for (int i = 0; i < characterSoldiers.Length; i++)
            {
                if (characterSoldiers[i] != null)
                {
                    characterSoldiers[i].isShooting = true;
                    // Each soldier fires on its own shootingCooldown; shootLastTimes[i] records
                    // its last accepted shot.
                    if (shootLastTimes[i] <= Time.time - characterSoldiers[i].shootingCooldown)
                    {
                        shootLastTimes[i] = Time.time;
                        // Soldiers after the first get their last-shot time pushed 0.08 to 0.12 s
                        // ahead. For example, with cooldown 0.5, a shot at 10.0 and a push of 0.1,
                        // the next shot is allowed at 10.6 instead of 10.5.
                        if (i > 0 && shootingMixFlag > 0)
                        {
                            shootLastTimes[i] += UnityEngine.Random.Range(0.08f, 0.12f);
                        }
                        // Only Ground and UnwalkableGround are hit, so the aim point is the
                        // terrain under the cursor, not a character standing in front of it.
                        int layerMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("UnwalkableGround");
                        RaycastHit hit = new RaycastHit();
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, layerMask))
                        {
                            ShootNormalWeapon(hit, characterSoldiers[i]);
                            clickHittedAnything = true;
                        }
                    }
                    
                }
            }
            // When no soldier fired this frame, the shared aim object is still kept under the
            // cursor between shots.
            if (!clickHittedAnything)
            {
                int layerMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("UnwalkableGround");
                RaycastHit hit = new RaycastHit();
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, layerMask))
                {
                    shootingTarget.transform.position = hit.point;
                }
            }
            // Steps the stagger flag 1, 2, 3, 0 on successive held frames, so the extra delays
            // apply only for a few frames after each restart.
            if (shootingMixFlag > 0)
            {
                switch (shootingMixFlag)
                {
                    case 1:
                        shootingMixFlag = 2;
                        break;
                    case 2:
                        shootingMixFlag = 3; 
                        break;
                    case 3:
                        shootingMixFlag = 0;
                        break;
                }
            }
            
        }
        // Release happens when right click or E is let go, or when the shoot button is released
        // while neither right click nor E is still held. It stops every soldier's fire and clears
        // their targets.
        if (Input.GetMouseButtonUp(1) || Input.GetKeyUp("e") || Input.GetButtonUp(GameSettings.shootButtonName) && (!Input.GetMouseButton(1) && !Input.GetKey("e")))
        {
            isShootYellClick = false;
            for (int i = 0; i < characterSoldiers.Length; i++)
            {
                if (characterSoldiers[i] != null)
                {
                    characterSoldiers[i].isShooting = false;
                    characterSoldiers[i].ResetShootingTarget();
                }

            }
        }
		// Q or left click on any Soldier collider shows the health bars of all soldiers, not just
		// the one clicked. This also runs alongside special fire.
		if (Input.GetKeyDown("q") || Input.GetMouseButtonDown(0))
		{
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy) && hit.collider.tag == "Soldier")
			{
				GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
				for (int i = 0; i < soldiers.Length; i++)
				{
					CharacterSoldier characterSoldier = soldiers[i].GetComponent<CharacterSoldier>();
					if (characterSoldier != null)
					{
						characterSoldier.ShowHealthBar();
					}
				}
			}	
		}
	}

    public void ResetCursor()
    {
        if (GameSettings.useHardwareCursor)
        {
            HardwareCursors.SetCurrentCursor(HardwareCursors.HardwareCursorType.NORMAL);
        }
    }

    /// <summary>
    /// Runs after the delay and is skipped if the shooter was destroyed meanwhile. It alerts only
    /// enemies that are alive, unwounded, not shooting and not already seeing a foe, and that stand
    /// within their observeLongRadius of the shooter.
    /// </summary>
    IEnumerator WaitToTellEnemyWeaponShot(float seconds, Transform shooter)
    {
        yield return new WaitForSeconds(seconds);
        if (shooter != null)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < enemies.Length; ++i)
            {
                CharacterEnemy characterEnemy = enemies[i].GetComponent<CharacterEnemy>();
                if (characterEnemy != null && !characterEnemy.isDead && !characterEnemy.isWounded && !characterEnemy.isShooting && !characterEnemy.GetSeesEnemy() &&
                    Vector3.Distance(shooter.position, enemies[i].transform.position) < characterEnemy.observeLongRadius)
                {
                    characterEnemy.ShotNotification(shooter);
                }
            }
        }
    }

    /// <summary>
    /// Triggers every civilian whose observeRadius reaches the shooter's position.
    /// </summary>
    private void TellCivilianSpecialWeaponShot(Transform shooter)
    {
        GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
        for (int i = 0; i < civilians.Length; i++)
        {
            CharacterCivilian characterCivilian = civilians[i].GetComponent<CharacterCivilian>();
            if (characterCivilian != null && Vector3.Distance(shooter.position, civilians[i].transform.position) < characterCivilian.observeRadius)
            {
                characterCivilian.TriggerCharacter();
            }
        }
    }
	
    /// <summary>
    /// Uses the first object tagged Soldier as the shooter for every special weapon. With no
    /// soldiers, or when that object has no CharacterSoldier, nothing is spent. A charge is used
    /// only when the LevelStatics Use call for the active type returns true, and the label is
    /// rebuilt after it.
    /// </summary>
    private void ShootSpecialWeapon(RaycastHit hit)
    {
        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        if (soldiers.Length > 0)
        {
            CharacterSoldier characterSoldier = soldiers[0].GetComponent<CharacterSoldier>();
            if (characterSoldier != null)
            {
                if (activeAmmunition == Ammunition.AmmunitionType.Grenade)
                {
                    if (LevelStatics.UseGrenade())
                    {
                        Vector3 targetPosition = hit.point;
                        // A click on vegetation aims at the plant's origin instead of the surface
                        // point hit.
                        if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Vegetation"))
                        {
                            targetPosition = hit.transform.position;
                        }
                        characterSoldier.ThrowGrenade(soldiers[0].transform.position, soldiers[0].transform,
                                                      targetPosition, 1.0f);
                        activeAmmunitionString = grenadeString + "(" + LevelStatics.GetGrendeCount() + ")";

                        grenadeUsedAtThisLevel = true;
                        HandleAllSpecialWeaponsShotAtThisLevel();
                    }
                }

                else if (activeAmmunition == Ammunition.AmmunitionType.Bazooka)
                {
                    
                    if (LevelStatics.UseBazooka())
                    {
                        Vector3 targetPosition = hit.point;
                        // Clicks on these tagged objects aim at their origin. Clicks on their
                        // child colliders aim at the parent's origin, so the rocket goes to the
                        // body rather than the edge point hit.
                        if (hit.transform.tag == "Enemy" ||
                            hit.transform.tag == "Eliminate" ||
                            hit.transform.tag == "Civilian" ||
                            hit.transform.tag == "ExplosiveBarrel" || 
                            hit.transform.tag == "Mine" ||
                            hit.transform.tag == "Animal")
                        {
                            targetPosition = hit.transform.position;
                        }
                        else if (hit.transform.tag == "EnemyCollider" || hit.transform.tag == "ExplosiveBarrelTouchCollider" || hit.transform.tag == "AnimalCollider")
                        {
                            if (hit.transform.parent != null)
                            {
                                targetPosition = hit.transform.parent.position;
                            }
                        }
                        characterSoldier.FireBazooka(soldiers[0].transform, soldiers[0].transform,
                                                     targetPosition, 1.0f);
                        activeAmmunitionString = bazookaString + "(" + LevelStatics.GetBazookaCount() + ")";

                        bazookaUsedAtThisLevel = true;
                        HandleAllSpecialWeaponsShotAtThisLevel();
                    }
                }

                else if (activeAmmunition == Ammunition.AmmunitionType.AirStrike)
                {
                    if (LevelStatics.UseAirStrike())
                    {
                        CallAirStrike(hit.point, soldiers[0].transform);
                        activeAmmunitionString = airStrikeString + "(" + LevelStatics.GetAirStrikeCount() + ")";
                        airstrikeUsedAtThisLevel = true;
                        HandleAllSpecialWeaponsShotAtThisLevel();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dead soldiers are skipped. The aim point is raised by 85% of the soldier's barrel height;
    /// for example, a barrel at 1.2 puts the target 1.02 above the ground hit.
    /// </summary>
    private void ShootNormalWeapon(RaycastHit hit, CharacterSoldier characterSoldier)
    {
        if (characterSoldier != null && !characterSoldier.isDead)
        {
            shootingTarget.transform.position = hit.point + new Vector3(0.0f, characterSoldier.GetBarrelYPosition() * 0.85f, 0.0f);
            characterSoldier.canHitWounded = true;
            // Every soldier shares the one aim object, so the last soldier handled in a frame
            // decides its final height.
            characterSoldier.SetShootingTarget(shootingTarget.transform);
            characterSoldier.Shoot();
            characterSoldier.SetShootCount(characterSoldier.maxShootCount);
            characterSoldier.ShowHealthBar();
            // Enemies hear the shot only after waitTimeToTellWeaponShot seconds, and only if the
            // soldier still exists then.
            StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, characterSoldier.transform));
            PlayShootYell();
        }
    }

    /// <summary>
    /// Refills the cooldown on every call, even when no shout plays. Once a shout is blocked, it
    /// needs shootYellCooldown seconds without normal fire before it can play again. A shout plays
    /// only on the first shot of a press, when no clip is still playing and the cooldown allows.
    /// </summary>
    private void PlayShootYell()
    {
        shootYellCooldownCounter = shootYellCooldown;
        if (shootYell != null && !shootYell.audio.isPlaying && canShootYell && isShootYellClick)
        {
            isShootYellClick = false;
            canShootYell = false;
            if (shootYell != null)
            {
                if (shootYellAudioClips != null && shootYellAudioClips.Length > 0)
                {
                    // Picks a random clip when any are set; otherwise the instance replays its
                    // current clip.
                    int randomIndex = Functions.GetRandomIndexFromArray(shootYellAudioClips.Length);
                    shootYell.audio.clip = shootYellAudioClips[randomIndex];
                }
                shootYell.audio.Play();
            }
        }
    }

    /// <summary>
    /// Drops a ray from 3 units above the clicked point down onto Ground. If nothing is found
    /// within 100 units, no markers or shells appear.
    /// </summary>
    private void CallAirStrike(Vector3 targetPosition, Transform shooter)
    {
        int layerMask = 1 << LayerMask.NameToLayer("Ground");
        Vector3 rayStartingPosition = targetPosition + new Vector3(0.0f, 3.0f, 0.0f);
        RaycastHit rayHit = new RaycastHit();
        if (Physics.Raycast(rayStartingPosition, Vector3.down, out rayHit, 100.0f, layerMask))
        {
            float d;
            // Each marker turns 2π/7 (about 0.90 rad) plus 0 to 0.35 rad from the previous one,
            // starting from 0 to 0.7 rad. The five steps therefore span 4.5 to 6.2 rad, spreading
            // the markers round the centre.
            float randomStartRotation = UnityEngine.Random.Range(0.0f, 0.7f); 
            for (int i = 0; i < airStrikeHitPositionIndicators.Length; ++i)
            {
                // The distance from the centre is random between 0 and randomDistanceFromCenter.
                d = UnityEngine.Random.value * randomDistanceFromCenter;
                randomStartRotation += (2f * Mathf.PI / (airStrikeHitPositionIndicators.Length + 2.0f)) + UnityEngine.Random.Range(0.0f, 0.35f); 
                airStrikeHitPositionIndicators[i].position = rayHit.point + new Vector3(Mathf.Sin(randomStartRotation) * d, airStrikeHitPositionIndicatorPositionY, Mathf.Cos(randomStartRotation) * d);
                int layerMask2 = 1 << LayerMask.NameToLayer("Ground");
                // Re-casts from 60 above each marker, down 200 units, so the marker sits on the
                // ground at its own spot rather than at the centre's height. If this misses, the
                // centre-based height is kept.
                Vector3 rayStartingPosition2 = airStrikeHitPositionIndicators[i].position + new Vector3(0.0f, 60.0f, 0.0f);
                if (Physics.Raycast(rayStartingPosition2, Vector3.down, out airStrikeRayHit, 200.0f, layerMask2))
                {
                    airStrikeHitPositionIndicators[i].position = airStrikeRayHit.point + new Vector3(0.0f, airStrikeHitPositionIndicatorPositionY, 0.0f);
                }
                if (airStrikeHitPositionIndicators[i].GetComponent<ParticleEmitter>())
                {
                    airStrikeHitPositionIndicators[i].GetComponent<ParticleEmitter>().emit = true;
                }
                // Each marker gets its own shell, spawned 125 along +X and 165 up from it and
                // turned to face it. The shell's AreaDamage is told who fired.
                Transform ammo = (Transform)Instantiate(airStrikeAmmoPrefab, Vector3.zero, airStrikeAmmoPrefab.rotation);
                ammo.position = airStrikeHitPositionIndicators[i].position + Vector3.right * 125.0f + Vector3.up * 165.0f;
                ammo.LookAt(airStrikeHitPositionIndicators[i]);
                ammo.GetComponent<AreaDamage>().SetShooter(shooter);
                // The launch delay is random, from 0 to 1.5 s. The marker stays lit for its
                // lifetime counted after that delay.
                float waitTime = UnityEngine.Random.value * 1.5f;
                StartCoroutine(WaitToSetForce(waitTime, ammo));
                StartCoroutine(WaitToSetHitPositionIndicatorOff(airStrikeHitPositionIndicatorLifeTime + waitTime, airStrikeHitPositionIndicators[i]));
            }
            if (airStrikeLaunchAudioClips != null && airStrikeLaunchAudioClips.Length > 0)
            {
                int randomIndex = Functions.GetRandomIndexFromArray(airStrikeLaunchAudioClips.Length);
                AudioSource.PlayClipAtPoint(airStrikeLaunchAudioClips[randomIndex], Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Moves the pooled markers to the world origin without turning off their emitters.
    /// </summary>
    public void MoveAirStrikeHitPositionIndicatorsQuicklyAway()
    {
        if (airStrikeHitPositionIndicators != null && airStrikeHitPositionIndicators.Length > 0)
        {
            for (int i = 0; i < airStrikeHitPositionIndicators.Length; ++i)
            {
                airStrikeHitPositionIndicators[i].position = Vector3.zero;
            }
        }
    }

    IEnumerator WaitToSetHitPositionIndicatorOff(float seconds, Transform indicator)
    {
        yield return new WaitForSeconds(seconds);
        if (indicator.GetComponent<ParticleEmitter>() != null)
        {
            indicator.GetComponent<ParticleEmitter>().emit = false;
        }
    }

    /// <summary>
    /// After the delay, pushes the shell through its rigidbody with a force of magnitude 3000. It
    /// then schedules the flight sound after airStrikeAudioDelay.
    /// </summary>
    IEnumerator WaitToSetForce(float seconds, Transform ammo)
    {
        yield return new WaitForSeconds(seconds);
        ammo.rigidbody.AddRelativeForce(ammo.TransformDirection(Vector3.right * 3000.0f));
        StartCoroutine(WaitToPlayAudio(airStrikeAudioDelay, ammo));
    }

    /// <summary>
    /// Skips the sound if the shell was destroyed before the delay ended.
    /// </summary>
    IEnumerator WaitToPlayAudio(float seconds, Transform ammo)
    {
        yield return new WaitForSeconds(seconds);
        if (ammo != null)
        {
            ammo.audio.Play();
        }
    }
}
