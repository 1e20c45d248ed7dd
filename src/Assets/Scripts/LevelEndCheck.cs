/*
 * Decides when a mission is won or lost and runs the ending sequence. Update is throttled by a
 * cooldown. On each check it first tests whether any player soldiers remain, then runs one check
 * per configured end mode; each check sets a completion flag and shows an objective notification.
 * Once every flag is set, the level either ends after a fixed delay or waits until the soldiers
 * reach a landing zone spawned at this object's position. It then freezes enemies, plays the
 * soldiers' end animation and loads the debrief scene after a wait. Alongside this it keeps
 * replay, death, fail-position and spending counts and sends them as analytics events through
 * FlurryBinding when the level ends or is abandoned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects a SphereCollider on the same object: CheckLandingZone casts this object's collider to
/// that type, and OnTriggerEnter only fires if the collider raises trigger events.
/// </summary>
public class LevelEndCheck : MonoBehaviour {

	/// <summary>
	/// When true, meeting all objectives ends the level after instantlyEndDelay seconds with no
	/// landing zone. When false, the landing zone is spawned and the soldiers must reach it before
	/// the success sequence starts.
	/// </summary>
	public bool isInstantlyEnd = true;
    public float instantlyEndDelay = 4f;
    /// <summary>
    /// Guards the instant-end branch in Update so that WaitToInstantlyEnd is started only once.
    /// </summary>
    private bool isInstantlyEndCalled = false;

    private Transform myTransform;
    public float waitToShowFailNotificationTime = 1.5f;
    public float waitToShowSuccessNotificationTime = 1.5f;
    /// <summary>
    /// Seconds between a win and loading the debrief scene. The hostage and journalist failures use
    /// 1.35 times this value, e.g. 3 gives 4.05 seconds.
    /// </summary>
    public float levelEndTime = 3f;
    /// <summary>
    /// Objectives that must all be met. An empty array makes CheckEndLevel return true on the first
    /// check. Only the first entry decides whether reaching the landing zone shows the
    /// GoToExtractionPoint notification.
    /// </summary>
    public LevelEndModes[] levelEndMode;
    /// <summary>
    /// Update subtracts frame time from cooldownCounter and runs the checks only when it reaches
    /// zero. With the default of 1, the objective checks run about once per second instead of every
    /// frame.
    /// </summary>
    public float cooldown = 1f; // in seconds
    private float cooldownCounter = 0f; // in seconds
    private bool isEnded = false;
    public int nextLevelNumber;
    /// <summary>
    /// Delay mode only: the wait after wave i is spawned is entry i. Waves past the end of this
    /// array reuse its last entry.
    /// </summary>
    public float[] enemySpawnCooldowns; // in seconds
    /// <summary>
    /// Counts down every frame in CooldownCounter but is compared only during the throttled check.
    /// It starts at zero, so the first Delay check spawns wave 0 at once.
    /// </summary>
    private float enemySpawnCooldownCounter = 0f; // in seconds
    public Transform[] waves;
    /// <summary>
    /// Index of the next wave to trigger. Once it equals waves.Length, CheckDelay stops spawning
    /// and switches to the all-enemies-dead test.
    /// </summary>
    private int wavesIndex = 0;
	
	/// <summary>
	/// Set by ActivateCivilianSoldierEndPoint; until then OnTriggerEnter ignores civilian soldiers.
	/// </summary>
	private bool isCivilianSoldiersFree = false;
	/// <summary>
	/// Set once every civilian soldier found at trigger time has been sent to the end point. After
	/// that, further civilian entries into the trigger are ignored.
	/// </summary>
	private bool isCivilianSoldiersTriggeredToGoEnd = false;
    /// <summary>
    /// Holds the prefab until a zone is activated. It is then overwritten with the spawned
    /// instance, so the later lookups of the "rings" child work on that instance.
    /// </summary>
    public Transform landingZonePrefab;
    /// <summary>
    /// Shared once-only guard for both activation methods. It also keeps Update from calling
    /// ActivateLandingZone again, and it gates isSoldierInEnd in OnTriggerEnter.
    /// </summary>
    private bool isLandingZoneActivated = false;
    public float landingZoneYOffset = 0.5f;
    /// <summary>
    /// Set when a soldier enters the trigger after the zone is active. It makes CheckLandingZone
    /// succeed without the averaged-position test.
    /// </summary>
    private bool isSoldierInEnd = false;
    /// <summary>
    /// Position of the first Soldier found at the most recent check where any existed. When all
    /// soldiers are gone, this becomes the reported fail position.
    /// </summary>
    private Vector3 lastSoldiersPosition = Vector3.zero;
    /// <summary>
    /// Grid string from the Map component. Only CheckSoldiers sets it, through
    /// AddFailPositionToFlurry, and SaveFlurryData reports it on failure.
    /// </summary>
    private string failPosition = string.Empty;
    /// <summary>
    /// One completion flag per end mode. Each is set by the matching Check method and read by
    /// CheckEndLevel and IsLevelEndModeCompleted. Once a flag is true, Update skips that mode's
    /// check, so the flag stays true and its ObjectiveMet notification is not repeated.
    /// </summary>
    private bool isEndKillAllEnemies = false;
    private bool isEndDestroyAllEnemyBuildings = false;
    private bool isEndDestroyAllEnemyVehicles = false;
    private bool isEndEliminate = false;
    private bool isEndResque = false;
    private bool isEndBodyguard = false;
    private bool isEndHitRun = false;
    private bool isEndDelay = false;
    private bool isEndGoToExtractionPoint = false;
    private bool isEndDestroyAllEnemyMissiles = false;
    /// <summary>
    /// Ensures the mission-fail notification appears once, even when more than one fail path starts
    /// WaitToShowFailNotification.
    /// </summary>
    private bool isFailShown = false;

    public bool showGizmo = true;

    /// <summary>
    /// Snapshot taken in Start, so civilians spawned later are not in it. Destroyed entries compare
    /// equal to null under Unity's object equality, which the rescue checks rely on.
    /// </summary>
    private GameObject[] civilianSoldiers;

    private LevelSettings levelSettings;
    public GameObject levelEndWinAudio;
    public GameObject levelEndLoseAudio;
    /// <summary>
    /// Running totals keyed by name, created in StartFlurry with all six keys at zero.
    /// AddCountValueToFlurry adds only to keys already present, so unknown keys are dropped.
    /// </summary>
    private Dictionary<string, int> flurryCountValues;
    /// <summary>
    /// Makes StartFlurry run its body once. It is called both from a delayed coroutine and lazily
    /// from AddCountValueToFlurry.
    /// </summary>
    private bool isFlurryStarted = false;
    /// <summary>
    /// Object tagged "Features" that carries the NotificationManagerEZ, SoldierShoot and Map
    /// components used throughout this class.
    /// </summary>
    private GameObject features;

    /// <summary>
    /// Zombie and None have no check of their own. Update and CheckEndLevel send them to the
    /// default branch, which treats them as KillAllEnemies, and IsLevelEndModeCompleted reports
    /// false for them.
    /// </summary>
    public enum LevelEndModes
    {
		KillAllEnemies,
        DestroyAllEnemyBuildings,
        DestroyAllEnemyVehicles,
		Eliminate,
		Resque,
		Bodyguard,
		HitRun,
		Delay,
        GoToExtractionPoint,
        DestroyAllEnemyMissiles,
        Zombie,
        None
    }

    void Start() {
        myTransform = transform;

        // Starting the counter at the full cooldown delays the first objective and soldier check
        // by one interval.
        cooldownCounter = cooldown;
        // Found once here and reused by CheckResque and CheckBodyguard for the rest of the level.
        civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");

        StartCoroutine(WaitToShowMissionStart(1f));
        StartCoroutine(WaitToStartFlurry(0.5f));

        // Assigned after the two coroutines start, but both wait at least half a second, so
        // features is set before WaitToShowMissionStart uses it.
        features = GameObject.FindGameObjectWithTag("Features");

		LevelStatics.isLevelStarted = true;
    }

    /// <summary>
    /// Frees the civilian soldiers to react to this trigger and spawns the landing zone; because of
    /// the flag, repeat calls do nothing. Since it sets isLandingZoneActivated, Update will not
    /// call ActivateLandingZone later, so the go-to-extraction notification is not shown in this
    /// case.
    /// </summary>
    public void ActivateCivilianSoldierEndPoint()
    {
        if (!isLandingZoneActivated)
        {
			isCivilianSoldiersFree = true;
			
            isLandingZoneActivated = true;
            landingZonePrefab = (Transform)Instantiate(landingZonePrefab, myTransform.position, myTransform.rotation);
            // Bit mask with only the Ground layer's bit set, so the raycast ignores every other
            // layer.
            int layerMask = 1 << LayerMask.NameToLayer("Ground");
            RaycastHit hit;
            // The ray starts 100 units above this object and reaches 1000 units down, so ground
            // from 100 above to 900 below is found. On a miss, the zone stays at this object's
            // position.
            Vector3 rayPoint = myTransform.position + new Vector3(0f, 100f, 0f);
            if (Physics.Raycast(rayPoint, Vector3.down, out hit, 1000f, layerMask))
            {
                landingZonePrefab.position = hit.point + new Vector3(0f, landingZoneYOffset, 0f);
            }
        }
    }

    /// <summary>
    /// Opens the timed level event and builds the counters. If no "Settings" object or
    /// LevelSettings component exists, the dictionary stays null; counter updates are then skipped,
    /// and SaveFlurryData sends nothing because levelSettings is null.
    /// </summary>
    public void StartFlurry()
    {
        if (!isFlurryStarted)
        {
            isFlurryStarted = true;

            GameObject tempSettings = GameObject.FindGameObjectWithTag("Settings");
            if (tempSettings != null)
            {
                levelSettings = tempSettings.GetComponent<LevelSettings>();
                if (levelSettings != null)
                {
                    Dictionary<string, string> flurryValues = new Dictionary<string,string>();

                    flurryCountValues = new Dictionary<string, int>();
                    
                    string value = "Started";
                    flurryValues.Add("SUCCESS", value);

                    flurryCountValues.Add("REPLAY_COUNTER", 0);
                    flurryCountValues.Add("DEAD_SOLDIERS_COUNT", 0);
                    flurryCountValues.Add("LEVEL_FAIL_POSITION", 0);
                    flurryCountValues.Add("CP_USED_BEFORE_LEVEL", 0);
                    flurryCountValues.Add("CP_USED_IN_LEVEL", 0);
                    flurryCountValues.Add("CP_USED_TOTAL", 0);

                    // The true argument opens this as a timed event. SaveFlurryData closes it with
                    // endTimedEvent under the same name, passing the final SUCCESS value.
                    FlurryBinding.logEventWithParameters("Level_" + levelSettings.levelNumber, flurryValues, true);
                }
            }

            // Campaign only. MenuProperties.replayCounter persists across attempts and EndLevel
            // clears it on a win. Adding it to the zeroed count therefore makes REPLAY_COUNTER the
            // attempt number, e.g. 3 on the third try of the same level.
            if (!MenuProperties.isSingleMission)
            {
                MenuProperties.replayCounter += 1;
                AddCountValueToFlurry("REPLAY_COUNTER", MenuProperties.replayCounter);
            }
        }
    }

    /// <summary>
    /// Sends the end-of-level events and then closes the timed level event. levelSettings is
    /// non-null only when StartFlurry also built flurryCountValues with every key, so the
    /// dictionary lookups below always find their keys.
    /// </summary>
    private void SaveFlurryData(bool isSuccess, bool isAbandon)
    {
        if (levelSettings != null)
        {
            // End timed player used ability.
            Dictionary<string, string> flurryValues = new Dictionary<string, string>();

            // End Level Action
            string value;
            // The value chosen here is sent last, with endTimedEvent, after the other events.
            if (isSuccess)
            {
                value = "Victory";
            }
            else
            {
                value = "Fail";
            }
            flurryValues.Add("SUCCESS", value);

            // Replay Counter
            if (isSuccess && flurryCountValues["REPLAY_COUNTER"] > 0)
            {
                // Only wins with a count above zero log Replays, so single missions, which never
                // raise the count, are left out. Counts 1 to 5 get their own key, and anything
                // higher, e.g. 7, goes to FIFTH_OR_MORE_TRY.
                Dictionary<string, string> flurryValues1 = new Dictionary<string, string>();

                if (flurryCountValues["REPLAY_COUNTER"] == 1)
                {
                    value = "Level_" + levelSettings.levelNumber;
                    flurryValues1.Add("FIRST_TRY", value);
                }
                else if (flurryCountValues["REPLAY_COUNTER"] == 2)
                {
                    value = "Level_" + levelSettings.levelNumber;
                    flurryValues1.Add("SECOND_TRY", value);
                }
                else if (flurryCountValues["REPLAY_COUNTER"] == 3)
                {
                    value = "Level_" + levelSettings.levelNumber;
                    flurryValues1.Add("THIRD_TRY", value);
                }
                else if (flurryCountValues["REPLAY_COUNTER"] == 4)
                {
                    value = "Level_" + levelSettings.levelNumber;
                    flurryValues1.Add("FOURTH_TRY", value);
                }
                else if (flurryCountValues["REPLAY_COUNTER"] == 5)
                {
                    value = "Level_" + levelSettings.levelNumber;
                    flurryValues1.Add("FIFTH_TRY", value);
                }
                else
                {
                    value = "Level_" + levelSettings.levelNumber;
                    flurryValues1.Add("FIFTH_OR_MORE_TRY", value);
                }

                FlurryBinding.logEventWithParameters("Replays", flurryValues1, false);
            }

            // Abandon action
            if (isAbandon)
            {
                // Send log
                Dictionary<string, string> flurryValues3 = new Dictionary<string, string>();
                // An abandoned level sends the Abandon event instead of the fail-position event,
                // while the SUCCESS value later sent with endTimedEvent is still Fail.
                value = "Level_" + levelSettings.levelNumber;
                flurryValues3.Add("ABANDON_LEVEL", value);
                FlurryBinding.logEventWithParameters("Abandon", flurryValues3, false);
            }
            // Level Fail Position
            else if (!isSuccess)
            {
                Dictionary<string, string> flurryValues2 = new Dictionary<string, string>();
                // Hostage and journalist failures do not update failPosition, so this reports
                // whatever CheckSoldiers last stored, if anything.
                value = failPosition;
                flurryValues2.Add("LEVEL_FAIL_POSITION", value);
                FlurryBinding.logEventWithParameters("Level_" + levelSettings.levelNumber + "_Deads", flurryValues2, false);
            }

            // Dead Soldier Count
            Dictionary<string, string> flurryValues4 = new Dictionary<string, string>();
            // Exact counts 0 to 3 map to DEAD_SOLDIERS_0 through DEAD_SOLDIERS_3; e.g. 6 deaths
            // gives DEAD_SOLDIERS_4+. It is sent under the same event name as the fail position.
            switch (flurryCountValues["DEAD_SOLDIERS_COUNT"])
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    value = "DEAD_SOLDIERS_" + flurryCountValues["DEAD_SOLDIERS_COUNT"].ToString();
                    flurryValues4.Add("DEAD_COUNT", value);
                    break;
                default:
                    value = "DEAD_SOLDIERS_4+";
                    flurryValues4.Add("DEAD_COUNT", value);
                    break;
            }
            FlurryBinding.logEventWithParameters("Level_" + levelSettings.levelNumber + "_Deads", flurryValues4, false);

            // CP Use Counters
            Dictionary<string, string> flurryValuesCP = new Dictionary<string, string>();
            // Used before level
            if (flurryCountValues["CP_USED_BEFORE_LEVEL"] == 0)
            {
                // Each of the three counts is bucketed into the same ranges, with inclusive upper
                // bounds. For example, 7500 gives "1 - 7500", 7501 gives "7501 - 15000", and
                // 250000 gives "200001 - xxx".
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "0");
            }
            else if (flurryCountValues["CP_USED_BEFORE_LEVEL"] > 0 && flurryCountValues["CP_USED_BEFORE_LEVEL"] <= 7500)
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "1 - 7500");
            }
            else if (flurryCountValues["CP_USED_BEFORE_LEVEL"] > 7500 && flurryCountValues["CP_USED_BEFORE_LEVEL"] <= 15000)
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "7501 - 15000");
            }
            else if (flurryCountValues["CP_USED_BEFORE_LEVEL"] > 15000 && flurryCountValues["CP_USED_BEFORE_LEVEL"] <= 22500)
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "15001 - 22500");
            }
            else if (flurryCountValues["CP_USED_BEFORE_LEVEL"] > 22500 && flurryCountValues["CP_USED_BEFORE_LEVEL"] <= 30000)
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "22501 - 30000");
            }
            else if (flurryCountValues["CP_USED_BEFORE_LEVEL"] > 30000 && flurryCountValues["CP_USED_BEFORE_LEVEL"] <= 60000)
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "30001 - 60000");
            }
            else if (flurryCountValues["CP_USED_BEFORE_LEVEL"] > 60000 && flurryCountValues["CP_USED_BEFORE_LEVEL"] <= 100000)
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "60001 - 100000");
            }
            else if (flurryCountValues["CP_USED_BEFORE_LEVEL"] > 100000 && flurryCountValues["CP_USED_BEFORE_LEVEL"] <= 150000)
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "100001 - 150000");
            }
            else if (flurryCountValues["CP_USED_BEFORE_LEVEL"] > 150000 && flurryCountValues["CP_USED_BEFORE_LEVEL"] <= 200000)
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "150001 - 200000");
            }
            else
            {
                flurryValuesCP.Add("CP_USED_BEFORE_LEVEL", "200001 - xxx");
            }

            // Used in level
            if (flurryCountValues["CP_USED_IN_LEVEL"] == 0)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "0");
            }
            else if (flurryCountValues["CP_USED_IN_LEVEL"] > 0 && flurryCountValues["CP_USED_IN_LEVEL"] <= 7500)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "1 - 7500");
            }
            else if (flurryCountValues["CP_USED_IN_LEVEL"] > 7500 && flurryCountValues["CP_USED_IN_LEVEL"] <= 15000)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "7501 - 15000");
            }
            else if (flurryCountValues["CP_USED_IN_LEVEL"] > 15000 && flurryCountValues["CP_USED_IN_LEVEL"] <= 22500)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "15001 - 22500");
            }
            else if (flurryCountValues["CP_USED_IN_LEVEL"] > 22500 && flurryCountValues["CP_USED_IN_LEVEL"] <= 30000)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "22501 - 30000");
            }
            else if (flurryCountValues["CP_USED_IN_LEVEL"] > 30000 && flurryCountValues["CP_USED_IN_LEVEL"] <= 60000)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "30001 - 60000");
            }
            else if (flurryCountValues["CP_USED_IN_LEVEL"] > 60000 && flurryCountValues["CP_USED_IN_LEVEL"] <= 100000)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "60001 - 100000");
            }
            else if (flurryCountValues["CP_USED_IN_LEVEL"] > 100000 && flurryCountValues["CP_USED_IN_LEVEL"] <= 150000)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "100001 - 150000");
            }
            else if (flurryCountValues["CP_USED_IN_LEVEL"] > 150000 && flurryCountValues["CP_USED_IN_LEVEL"] <= 200000)
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "150001 - 200000");
            }
            else
            {
                flurryValuesCP.Add("CP_USED_IN_LEVEL", "200001 - xxx");
            }

            // Used total
            if (flurryCountValues["CP_USED_TOTAL"] == 0)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "0");
            }
            else if (flurryCountValues["CP_USED_TOTAL"] > 0 && flurryCountValues["CP_USED_TOTAL"] <= 7500)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "1 - 7500");
            }
            else if (flurryCountValues["CP_USED_TOTAL"] > 7500 && flurryCountValues["CP_USED_TOTAL"] <= 15000)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "7501 - 15000");
            }
            else if (flurryCountValues["CP_USED_TOTAL"] > 15000 && flurryCountValues["CP_USED_TOTAL"] <= 22500)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "15001 - 22500");
            }
            else if (flurryCountValues["CP_USED_TOTAL"] > 22500 && flurryCountValues["CP_USED_TOTAL"] <= 30000)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "22501 - 30000");
            }
            else if (flurryCountValues["CP_USED_TOTAL"] > 30000 && flurryCountValues["CP_USED_TOTAL"] <= 60000)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "30001 - 60000");
            }
            else if (flurryCountValues["CP_USED_TOTAL"] > 60000 && flurryCountValues["CP_USED_TOTAL"] <= 100000)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "60001 - 100000");
            }
            else if (flurryCountValues["CP_USED_TOTAL"] > 100000 && flurryCountValues["CP_USED_TOTAL"] <= 150000)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "100001 - 150000");
            }
            else if (flurryCountValues["CP_USED_TOTAL"] > 150000 && flurryCountValues["CP_USED_TOTAL"] <= 200000)
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "150001 - 200000");
            }
            else
            {
                flurryValuesCP.Add("CP_USED_TOTAL", "200001 - xxx");
            }

            // All three bucketed counts are sent together in one event.
            FlurryBinding.logEventWithParameters("Level_" + levelSettings.levelNumber + "_CPUse", flurryValuesCP, false);
            
            // Must run after the other events so that the level's timed event closes last, with
            // the Victory or Fail value.
            FlurryBinding.endTimedEvent("Level_" + levelSettings.levelNumber, flurryValues);
        }
    }

    /// <summary>
    /// Starts analytics after the given delay. If AddCountValueToFlurry is called first, it starts
    /// them earlier and this call finds isFlurryStarted already set.
    /// </summary>
    private IEnumerator WaitToStartFlurry(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        StartFlurry();
    }

    private IEnumerator WaitToShowMissionStart(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Passes the whole levelEndMode array so the start notification can list every objective.
        features.GetComponent<NotificationManagerEZ>().ShowNotificationMissionStart(NotificationManagerEZ.NotificationTypeEZ.MissionStart,
                                                                                GameSettings.notificationMissionStartVisibleTime,
                                                                                levelEndMode);
    }

	// Update
	void Update() {

		// Both conditions stop the checks. The success and soldier-loss paths clear isLevelGameOn,
		// and every ending path sets isEnded.
		if (LevelStatics.isLevelGameOn && !isEnded) {
			CooldownCounter();
			if (cooldownCounter <= 0) {
                // Reset before checking, so the next pass comes one full cooldown later no matter
                // how long the checks take.
                cooldownCounter = cooldown; // Don't do this check every frame...
                // Runs before the objective checks. If it ends the level, the loop's !isEnded
                // condition stops before any mode is checked, and the end test below is skipped.
                CheckSoldiers();
				// The !isEnded condition also stops the loop mid-way when a Resque or Bodyguard
				// check fails the level.
				for (int i = 0; i < levelEndMode.Length && !isEnded; i++)
                {
					switch(levelEndMode[i])
					{
					    case LevelEndModes.KillAllEnemies:
					        if (!isEndKillAllEnemies) 
							{
					            CheckKillAllEnemies();
					        }
						    break;
                        case LevelEndModes.DestroyAllEnemyBuildings: 
					        if (!isEndDestroyAllEnemyBuildings) 
							{
					            CheckDestroyAllEnemyBuildings();
					        }
					        break;
                        case LevelEndModes.DestroyAllEnemyVehicles:
					        if (!isEndDestroyAllEnemyVehicles) 
							{
					            CheckDestroyAllEnemyVehicles();
					        }
						    break;
                        case LevelEndModes.Eliminate:
					        if (!isEndEliminate) 
							{
					            CheckEliminate();
					        }
						    break;
                        case LevelEndModes.Resque:
                            if (!isEndResque)
							{
                                CheckResque();
                            }
					        break;
                        case LevelEndModes.Bodyguard:
                            if (!isEndBodyguard)
							{
                                CheckBodyguard();
                            }
						    break;
                        case LevelEndModes.HitRun:
                            if (!isEndHitRun)
							{
                                CheckHitRun();  
                            }
						    break;
                        case LevelEndModes.Delay:
                            if (!isEndDelay)
							{
                                CheckDelay();                            
                            }
						    break;
                        // Has no test of its own: it is marked done at the first check, and
                        // CheckEndLevel never waits on it. Reaching the zone is judged by
                        // CheckLandingZone instead.
                        case LevelEndModes.GoToExtractionPoint:
                            if (!isEndGoToExtractionPoint)
                            {
                                isEndGoToExtractionPoint = true;
                            }
                            break;
                        case LevelEndModes.DestroyAllEnemyMissiles:
                            if (!isEndDestroyAllEnemyMissiles)
                            {
                                CheckDestroyAllEnemyMissiles();
                            }
                            break;
                        // Zombie and None run the KillAllEnemies check and share its flag.
                        default:
                            if (!isEndKillAllEnemies)
                            {
                                CheckKillAllEnemies();          
                            }
                            break;
					}
				}
				
				// The !isEnded part covers a check above having already failed the level in this
				// same pass.
				if (CheckEndLevel() && !isEnded)
                {					
                    // In landing-zone mode, the zone is spawned the first time all objectives are
                    // met. CheckLandingZone runs in the same pass, so soldiers already inside the
                    // radius end the level at once.
                    if (!isInstantlyEnd && !isLandingZoneActivated) 
                    {
                        ActivateLandingZone();
                    }
                    if (isInstantlyEnd) 
                    {
                        // Setting isEnded now stops further checks while WaitToInstantlyEnd waits
                        // instantlyEndDelay, e.g. 4 seconds, before running the success sequence.
                        if (!isInstantlyEndCalled) 
                        {
                            isInstantlyEndCalled = true;
                        
                            SetOwnHitPoints();
                            
                            isEnded = true;
                            StartCoroutine(WaitToInstantlyEnd(instantlyEndDelay));
                        }
					}
                    else if (CheckLandingZone())
                    {
                        // StartSoldiersEndAnimation clears isLevelGameOn, and isEnded is set too,
                        // so this branch runs once. The notification and the debrief load then
                        // follow on their own timers.
                        StartSoldiersEndAnimation();
                        
                        SetOwnHitPoints();
                        
                        StartCoroutine(WaitToShowSuccessNotification(waitToShowSuccessNotificationTime));
                        isEnded = true;
						StartCoroutine(WaitToEndLevel(levelEndTime, true));
                    }
				}
			}
		}
	}

    /// <summary>
    /// At a win, sets hit points to 10000000 on every Soldier and CivilianSoldier whose
    /// CharacterBase is not dead. Dead ones keep their state, and destroyed array entries are
    /// skipped by the null test.
    /// </summary>
    private void SetOwnHitPoints()
    {
        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        for (int i = 0; i < soldiers.Length; i++) 
        {
            if (soldiers[i] != null) 
            {
                if(!soldiers[i].transform.GetComponent<CharacterBase>().isDead) 
				{
                    soldiers[i].transform.GetComponent<Health>().SetHitPoints(10000000f);
                }
            }
        }
		 
		GameObject[] soldiersCommando = GameObject.FindGameObjectsWithTag("CivilianSoldier");
        for (int i = 0; i < soldiersCommando.Length; i++) 
        {
            if (soldiersCommando[i] != null) 
            {
                if(!soldiersCommando[i].transform.GetComponent<CharacterBase>().isDead) 
				{
                    soldiersCommando[i].transform.GetComponent<Health>().SetHitPoints(10000000f);
                }
            }
        }		
    }

    /// <summary>
    /// The level is lost only when no Soldier and no SoldierParatrooper objects remain. While any
    /// Soldier exists, the first one found updates lastSoldiersPosition for the fail report.
    /// </summary>
    private void CheckSoldiers()
    {
        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        if (soldiers.Length == 0) 
        {
            GameObject[] paratroopers = GameObject.FindGameObjectsWithTag("SoldierParatrooper");
            if (paratroopers.Length == 0) 
            {
                HideMapAndHQButtons();

                // Lose audio is played by spawning the assigned prefab.
                Instantiate(levelEndLoseAudio);


                // Clearing this flag stops Update's checks from the next frame on, alongside
                // isEnded below.
                LevelStatics.isLevelGameOn = false;

                AddFailPositionToFlurry(lastSoldiersPosition);

                // For each building with children, calls DeactivateBarracks on the first
                // EnemySpawnTrigger found with GetComponentInChildren. Buildings without children,
                // or without a trigger, are skipped.
                GameObject[] barracks = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding"); 
                for (int i = 0; i < barracks.Length; i++) 
                {
                    if (barracks[i] != null) 
                    {
                        if (barracks[i].transform.childCount > 0) 
						{
                            if(barracks[i].GetComponentInChildren<EnemySpawnTrigger>() != null)
                            {
                                barracks[i].GetComponentInChildren<EnemySpawnTrigger>().DeactivateBarracks();
                            }
                            
                        }
                    }
                }

                // The notification and the level end use separate timers: the fail notice comes
                // after waitToShowFailNotificationTime, and the debrief load after
                // GameSettings.destroyTimeAfterDeathWaitMedi.
                StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));
                isEnded = true;
                StartCoroutine(WaitToEndLevel(GameSettings.destroyTimeAfterDeathWaitMedi, false));
            }
        }
        else
        {
            lastSoldiersPosition = soldiers[0].transform.position;
        }
    }

    private void HideMapAndHQButtons()
    {
        // Both buttons are hidden only when both are found; if either lookup fails, neither is
        // hidden.
        GameObject mapButton = GameObject.Find("MapButton");
        GameObject hqButton = GameObject.Find("HqButton");
        if (mapButton != null && hqButton != null) 
        {
            mapButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.HIDDEN);
            hqButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.HIDDEN);
        }
	}


    /// <summary>
    /// Success sequence shared by the instant and landing-zone paths. It clears isLevelGameOn,
    /// silences enemies and turrets, closes the camera and starts the soldiers' end animations.
    /// </summary>
    private void StartSoldiersEndAnimation()
    {
		
		HideMapAndHQButtons();

        Instantiate(levelEndWinAudio);

        LevelStatics.isLevelGameOn = false;

        // After activation, landingZonePrefab refers to the spawned instance, so this stops the
        // instance's "rings" particles.
        if (landingZonePrefab != null) 
        {
            Transform landingZoneRings = landingZonePrefab.FindChild("rings");
            if (landingZoneRings != null && landingZoneRings.particleSystem != null) 
            { 
                landingZoneRings.particleSystem.Stop(); 
            }
        }

        // Enemy logic..
        GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
        // The same five CharacterEnemy flags are cleared for objects tagged Enemy, Eliminate and
        // EnemyGuard. Objects without that component are skipped.
        for (int i = 0; i < enemys.Length; i++) 
        {
            CharacterEnemy tempEnemyScript = enemys[i].GetComponent<CharacterEnemy>();
            if(tempEnemyScript != null)
            {
                tempEnemyScript.isAutoShootingOn = false;
                tempEnemyScript.isObserving = false;
                tempEnemyScript.isShooting = false;
                tempEnemyScript.isMoving = false;
                tempEnemyScript.canShoot = false;
            }
        }
        
        // Eliminate enemy logic..
        GameObject[] enemy = GameObject.FindGameObjectsWithTag("Eliminate");
        for (int i = 0; i < enemy.Length; i++) 
        {
            CharacterEnemy tempEnemyScript = enemy[i].GetComponent<CharacterEnemy>();
            if(tempEnemyScript != null)
            {
                tempEnemyScript.isAutoShootingOn = false;
                tempEnemyScript.isObserving = false;
                tempEnemyScript.isShooting = false;
                tempEnemyScript.isMoving = false;
                tempEnemyScript.canShoot = false;
            }
        }
       
        // Enemy Guard logic..
        GameObject[] guard = GameObject.FindGameObjectsWithTag("EnemyGuard");
        for (int i = 0; i < guard.Length; i++) 
        {
            CharacterEnemy tempEnemyScript = guard[i].GetComponent<CharacterEnemy>();
            if(tempEnemyScript != null)
            {
                tempEnemyScript.isAutoShootingOn = false;
                tempEnemyScript.isObserving = false;
                tempEnemyScript.isShooting = false;
                tempEnemyScript.isMoving = false;
                tempEnemyScript.canShoot = false;
            }
        }
        
        // Tank turret logic..
        GameObject[] tankTurrets = GameObject.FindGameObjectsWithTag("TankTurret");
        // Turrets only have isShooting cleared; objects lacking the matching script are skipped.
        for (int i = 0; i < tankTurrets.Length; i++) 
        {
            TankTurret tempTankTurretScript = tankTurrets[i].GetComponent<TankTurret>();
            if(tempTankTurretScript != null)
            {
                tempTankTurretScript.isShooting = false;
            }
        }
        
        // Technical turret logic..
        GameObject[] technicalTurrets = GameObject.FindGameObjectsWithTag("TechnicalTurret");
        for (int i = 0; i < technicalTurrets.Length; i++) 
        {
            TechnicalTurret tempTechnicalTurretScript = technicalTurrets[i].GetComponent<TechnicalTurret>();
            if(tempTechnicalTurretScript != null)
            {
                tempTechnicalTurretScript.isShooting = false;
            }
        }
        
        // Same DeactivateBarracks pass as in the loss path of CheckSoldiers.
        GameObject[] barracks = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
        for (int i = 0; i < barracks.Length; i++) 
        {
            if (barracks[i] != null) 
            {
                if (barracks[i].transform.childCount > 0) 
				{
                    if(barracks[i].GetComponentInChildren<EnemySpawnTrigger>() != null)
                    {
                        barracks[i].GetComponentInChildren<EnemySpawnTrigger>().DeactivateBarracks();
                    }
                    
                }
            }
        }

        // Close camera..
        Camera.mainCamera.transform.GetComponent<CameraFollowTarget>().centerDistance = 0f;
        Camera.mainCamera.transform.GetComponent<CameraZoom>().SetCameraNear(true);
        // Start soldiers animation
        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        // Set random delay to animation start
        for (int i = 0; i < soldiers.Length; i++) {
            // Each soldier starts its end animation after its own delay of 0 to 1.5 seconds,
            // because Random.value lies between 0 and 1.
            StartCoroutine(WaitToStartAnimation(Random.value * 1.5f, soldiers[i])); 
        }
    }


    /// <summary>
    /// Runs the same success steps as the landing-zone branch of Update, after the given delay.
    /// isEnded was already set when this coroutine started, so the repeated assignment changes
    /// nothing.
    /// </summary>
    private IEnumerator WaitToInstantlyEnd(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        StartSoldiersEndAnimation();
        SetOwnHitPoints();
        StartCoroutine(WaitToShowSuccessNotification(waitToShowSuccessNotificationTime));
        isEnded = true;
        StartCoroutine(WaitToEndLevel(levelEndTime, true));
    }

    
	private IEnumerator WaitToStartAnimation(float seconds, GameObject soldier)
    {
        yield return new WaitForSeconds(seconds);

        // Needs a CharacterSoldier component on every Soldier-tagged object that still exists when
        // the delay ends.
        soldier.transform.GetComponent<CharacterSoldier>().StartEndAnimation();
    }
    
    private IEnumerator WaitToShowSuccessNotification(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        features.GetComponent<NotificationManagerEZ>().ShowNotification(NotificationManagerEZ.NotificationTypeEZ.MissionSuccess,
                                                                        GameSettings.notificationMissionFailOrSuccessTime);
    }

    private IEnumerator WaitToShowFailNotification(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // The first caller to get here shows the notice; later calls only wait and return.
        if (!isFailShown) 
        { 
            isFailShown = true;
            features.GetComponent<NotificationManagerEZ>().ShowNotification(NotificationManagerEZ.NotificationTypeEZ.MissionFail,
                                                                            GameSettings.notificationMissionFailOrSuccessTime);
        }
    }
    

    /// <summary>
    /// Chooses an achievement by the build index of the loaded scene: 10, 20 and 30 each submit
    /// one, and any other index submits nothing.
    /// </summary>
    private void CheckLevelEndSuccessAchievements() {
        if (Application.loadedLevel == 10) {
            AchievementAgent.SubmitAchievement(AchievementAgent.AchievementType.INTO_THE_FREY);
        }
        else if (Application.loadedLevel == 20) {
            AchievementAgent.SubmitAchievement(AchievementAgent.AchievementType.OVER_THE_HILL);
        }
        else if (Application.loadedLevel == 30) {
            AchievementAgent.SubmitAchievement(AchievementAgent.AchievementType.COMING_HOME);
        }
    }

    private void CheckLevelEndFailAchievements() {
        // Only the scene with build index 1 has a failure achievement.
        if (Application.loadedLevel == 1) {
            AchievementAgent.SubmitAchievement(AchievementAgent.AchievementType.ARE_YOU_TRYING);
        }
    }

    /// <summary>
    /// Achievements and the MenuProperties fail flag are applied as soon as the coroutine starts.
    /// Only EndLevel waits for the delay.
    /// </summary>
    private IEnumerator WaitToEndLevel(float seconds, bool isSuccess) 
    {
        if (isSuccess) {
            CheckLevelEndSuccessAchievements();
        } else {
            CheckLevelEndFailAchievements();
        }
        
        if (!isSuccess) {
            MenuProperties.didLastMissionFail = true;
        }
        
        yield return new WaitForSeconds(seconds);
        EndLevel(isSuccess);
    }

    /// <summary>
    /// A soldier counts only if it enters after the zone is active. One already standing inside
    /// when the zone appears raises no new enter event, so it is picked up by the averaged-position
    /// test in CheckLandingZone.
    /// </summary>
    void OnTriggerEnter(Collider other) 
    {
        if (other.transform.tag == "Soldier") 
        {
            if (isLandingZoneActivated)
            {
                isSoldierInEnd = true;
            }
        }

		// Civilian handling needs a rescue mission, civilians freed by
		// ActivateCivilianSoldierEndPoint, and not every civilian already sent on.
		if (other.transform.tag == "CivilianSoldier" && !isCivilianSoldiersTriggeredToGoEnd && isCivilianSoldiersFree && IsResqueMission()) 
        {

			// The local array, refetched here, hides the civilianSoldiers field within this
			// method.
			GameObject[] civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier"); 
			CharacterCivilianSoldier civilianSoldier = other.transform.GetComponent<CharacterCivilianSoldier>();
			
			// Civilians already sent to the end point are skipped, so each one hands off its
			// followers only once.
			if(!civilianSoldier.isTriggeredToGoEndPoint)
			{
				// Any civilian following the arriving one is redirected, so none keeps following a
				// civilian that has left for the end point. If the arriving civilian was itself
				// following another civilian, followers take its target; otherwise they pick a new
				// soldier.
				for(int i=0; i<civilianSoldiers.Length; i++)
				{
					CharacterCivilianSoldier civilianSoldier2 = civilianSoldiers[i].transform.GetComponent<CharacterCivilianSoldier>();
                    if (civilianSoldier2.targetToFollow == other.transform.gameObject)
                    {
						if(civilianSoldier != null && civilianSoldier.isFollowOtherCivilian)
						{
                            civilianSoldier2.SetNewCivilianToFollow(civilianSoldier.targetToFollow);
						}
						else
						{
							civilianSoldier2.FindNewSoldierToFollow();
						}
                    }
				}
                civilianSoldier.EndFollowingAndGoToEndPoint();
                civilianSoldier.isTriggeredToGoEndPoint = true;

                // True only when every civilian found now has been sent on; e.g. with three
                // civilians, the third arrival sets it.
                bool isAll = true;
                for (int i = 0; i < civilianSoldiers.Length; i++) 
                {
                    if (!civilianSoldiers[i].transform.GetComponent<CharacterCivilianSoldier>().isTriggeredToGoEndPoint) 
					{
                        isAll = false;
                        break;
                    }
                }
				
				if(isAll)
				{
                    if (landingZonePrefab != null) 
                    {
                        Transform landingZoneRings = landingZonePrefab.FindChild("rings");
                        if (landingZoneRings != null && landingZoneRings.particleSystem != null) 
                        { 
                            landingZoneRings.particleSystem.Stop(); 
                        }
                    }
					
					
					// From here on, later civilian entries into the trigger are ignored.
					isCivilianSoldiersTriggeredToGoEnd = true;
				}
			}
        }
    }

    /// <summary>
    /// Both counters use the same frame time, so the wave countdown keeps running between the
    /// throttled checks.
    /// </summary>
    private void CooldownCounter()
    {
        float deltaTime = Time.deltaTime;
        enemySpawnCooldownCounter -= deltaTime;
        cooldownCounter -= deltaTime;
    }
	
    /// <summary>
    /// Returns true only when every configured mode's flag is set. GoToExtractionPoint never
    /// blocks, and an empty levelEndMode array returns true. For example, [KillAllEnemies, HitRun]
    /// with only HitRun done returns false.
    /// </summary>
    private bool CheckEndLevel()
    {
        bool isLevelEnd = true;
        for (int i = 0; i < levelEndMode.Length; i++)
        {
            switch(levelEndMode[i])
            {
                case LevelEndModes.KillAllEnemies:
                    if (!isEndKillAllEnemies) 
                    {
                        isLevelEnd = false;
                    }
                    break;
                case LevelEndModes.DestroyAllEnemyBuildings: 
                    if (!isEndDestroyAllEnemyBuildings) 
                    {
                        isLevelEnd = false;
                    }
                    break;
                case LevelEndModes.DestroyAllEnemyVehicles:
                    if (!isEndDestroyAllEnemyVehicles) 
                    {
                        isLevelEnd = false;
                    }
                    break;
                case LevelEndModes.Eliminate:
                    if (!isEndEliminate) 
                    {
                        isLevelEnd = false;
                    }
                    break;
                case LevelEndModes.Resque:
                    if (!isEndResque) 
                    {
                        isLevelEnd = false;
                    }
                    break;
                case LevelEndModes.Bodyguard:
                    if (!isEndBodyguard) 
                    {
                        isLevelEnd = false;
                    }
                    break;
                case LevelEndModes.HitRun:
                    if (!isEndHitRun) 
                    {
                        isLevelEnd = false;
                    }
                    break;
                case LevelEndModes.Delay:
                    if (!isEndDelay) 
                    {
                        isLevelEnd = false;
                    }
                    break;
                case LevelEndModes.GoToExtractionPoint:
                    break;
                case LevelEndModes.DestroyAllEnemyMissiles:
                    if (!isEndDestroyAllEnemyMissiles)
                    {
                        isLevelEnd = false;
                    }
                    break;
                default:
                    if (!isEndKillAllEnemies)
                    {
                        isLevelEnd = false;
                    }
                    break;
            }
        }
        return isLevelEnd;
    }

    /// <summary>
    /// Rewards, the MissionPlayedSuccessfully flag and the replay reset apply only on success.
    /// Clearing isLevelStarted, saving analytics and loading the debrief scene happen on both
    /// outcomes.
    /// </summary>
    private void EndLevel(bool isSuccess)
    {
        if (isSuccess) 
        {
            LevelStatics.isMissionPlayedSuccessfully = true;
            LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.LevelEnd),
                                          new Vector3(0f,0f,0f),
                                          0f,
                                          CommandPoints.CommandPointsType.LevelEnd);
            SoldierStorage.AddXPToActiveSoldiers(GameSettings.levelEndXP);
            
            if (!MenuProperties.isSingleMission) 
            {
                // Resetting here makes StartFlurry count the next campaign level's first attempt
                // as 1.
                MenuProperties.replayCounter = 0;
            }
        }
        LevelStatics.isLevelStarted = false;

        // Analytics are sent before the scene load below, while levelSettings and the counters
        // still exist.
        SaveFlurryData(isSuccess, false);

        // Stop all soldiers animations..
        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        for (int i = 0; i < soldiers.Length; i++)
        {
            // Uses the legacy animation property of each remaining Soldier object.
            soldiers[i].animation.Stop();
        }
        // Disable soldier shooting..
        features.GetComponent<SoldierShoot>().ResetCursor();
		// Hands the switch to the "Debrief" scene, with no extra delay, to the LevelLoad component
		// on the object tagged LevelLoader.
		GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("Debrief", 0f);

    }

    /// <summary>
    /// Sends the abandon analytics only; it neither ends the level nor loads a scene.
    /// </summary>
    public void AbandonMission()
    {
        SaveFlurryData(false, true);
    }


    /// <summary>
    /// Returns true when a soldier has entered the trigger, or when the averaged position of all
    /// Soldier objects lies within the sphere radius. The ObjectiveMet notification is shown only
    /// when the first configured mode is GoToExtractionPoint.
    /// </summary>
    private bool CheckLandingZone()
    {
        if (isSoldierInEnd)
        {
            if (levelEndMode[0] == LevelEndModes.GoToExtractionPoint)
            {
                features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.GoToExtractionPoint);
            }
            return true;
        }

        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        if (soldiers != null && soldiers.Length > 0)
        {
            // Averages the positions, e.g. soldiers at (0,0,0) and (4,0,0) give (2,0,0). With this
            // object at the origin and a radius of 3, the distance is 2, so the test passes.
            Vector3 iCenter = soldiers[0].transform.position;
            for (int i = 1; i < soldiers.Length; ++i)
            {
                iCenter += soldiers[i].transform.position;
            }
            iCenter /= soldiers.Length;

            SphereCollider myCollider = (SphereCollider)this.collider;
            if (Vector3.Distance(iCenter, myTransform.position) < myCollider.radius)
            {
                if (levelEndMode[0] == LevelEndModes.GoToExtractionPoint)
                {
                    features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime
                                                                                , LevelEndModes.GoToExtractionPoint);
                }
                return true;
            }

        }

        

        return false;
    }

    /// <summary>
    /// Same spawn and ground snap as ActivateCivilianSoldierEndPoint, but also shows the
    /// go-to-extraction notification. Update calls it only when the zone is not yet active.
    /// </summary>
    private void ActivateLandingZone()
    {
        features.GetComponent<NotificationManagerEZ>().ShowNotificationGoToExtraction(NotificationManagerEZ.NotificationTypeEZ.GoToExtraction,
                                                                        GameSettings.notificationGoToExtractionTime,
                                                                                LevelEndModes.None);
        isLandingZoneActivated = true;
        landingZonePrefab = (Transform)Instantiate(landingZonePrefab, myTransform.position, myTransform.rotation);
        int layerMask = 1 << LayerMask.NameToLayer("Ground");
        RaycastHit hit;
        Vector3 rayPoint = myTransform.position + new Vector3(0f, 100f, 0f);
        if (Physics.Raycast(rayPoint, Vector3.down, out hit, 1000f, layerMask))
        {
            landingZonePrefab.position = hit.point + new Vector3(0f, landingZoneYOffset, 0f);
        }

    }

    /// <summary>
    /// Wounded enemies are skipped, so they do not block completion even when not dead. With no
    /// Enemy-tagged objects at all, the objective is met at the first check.
    /// </summary>
    private void CheckKillAllEnemies()
    {
        bool isAllDead = true;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemies.Length != 0) 
        {
            for (int i = 0; i < enemies.Length; i++) 
            {
                CharacterBase tempCharacter = enemies[i].transform.GetComponent<CharacterBase>();
                if (tempCharacter.isWounded) 
                {
                    continue;
                }
                if (!tempCharacter.isDead) 
                {
                    isAllDead = false;
                    break;
                }
            }
        }

        if (isAllDead) 
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.KillAllEnemies); 
            isEndKillAllEnemies = true;
        }
    }

    /// <summary>
    /// Met when no object tagged EnemyDestructibleBuilding remains.
    /// </summary>
    private void CheckDestroyAllEnemyBuildings() 
    {
        GameObject[] emenyDestructibleBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding"); 
        if (emenyDestructibleBuildings.Length == 0) 
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.DestroyAllEnemyBuildings); 
            isEndDestroyAllEnemyBuildings = true;
        }
    }

    /// <summary>
    /// Needs both the Tank and the Technical tag to have no objects left.
    /// </summary>
    private void CheckDestroyAllEnemyVehicles() 
    {
        GameObject[] emenyTanks = GameObject.FindGameObjectsWithTag("Tank");
        GameObject[] emenyTechnicals = GameObject.FindGameObjectsWithTag("Technical");
        if (emenyTanks.Length == 0 && emenyTechnicals.Length == 0) 
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.DestroyAllEnemyVehicles); 
            isEndDestroyAllEnemyVehicles = true;
        }
    }
    
    /// <summary>
    /// Same rule as CheckKillAllEnemies, applied to objects tagged Eliminate: wounded targets are
    /// skipped, and none left means success.
    /// </summary>
    private void CheckEliminate() 
    {
        bool isAllDead = true;
        GameObject[] emenies = GameObject.FindGameObjectsWithTag("Eliminate");
        if (emenies.Length != 0) 
        {
            for (int i = 0; i < emenies.Length; i++) 
            {
                CharacterBase tempCharacter = emenies[i].transform.GetComponent<CharacterBase>();
                if (tempCharacter.isWounded) 
                {
                    continue;
                }
                if (!tempCharacter.isDead) 
                {
                    isAllDead = false;
                    break;
                }
            }
        }

        if (isAllDead) 
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.Eliminate); 
            isEndEliminate = true;
        }
    }

    /// <summary>
    /// Fails the level when the hostages are gone or dead, and sets isEndResque when every
    /// remaining hostage has reached its end point. Works on the civilianSoldiers snapshot taken in
    /// Start.
    /// </summary>
    private void CheckResque() 
    {
        bool isAllInEndAndAlive = true;
        bool isAllDead = true;
        
        // Check alive civilian soldiers.. if all are dead then level fail..
        if (civilianSoldiers != null && civilianSoldiers.Length > 0) 
        {
            // Any entry not yet destroyed clears isAllDead. The first one whose CharacterCivilian
            // is not at its end point clears isAllInEndAndAlive and stops the loop; entries
            // without that component do not block.
            for (int i = 0; i < civilianSoldiers.Length; i++) 
            {
                if (civilianSoldiers[i] != null) 
                {
                    isAllDead = false;

                    CharacterCivilian tempCivilianScript = civilianSoldiers[i].transform.GetComponent<CharacterCivilian>();
                    if (tempCivilianScript != null) 
                    {
                        if (!tempCivilianScript.isInEndPoint) 
                        {
                            isAllInEndAndAlive = false;
                            break;
                        }
                    }
                }
            }
        }
        
        // Extra checks..
        bool isRecheckDeath = true; // This is needed to check when hostages die.
        // Second pass: the level counts as lost when every remaining entry reports isDead, or when
        // none remain or the snapshot is empty. For example, with two hostages, one destroyed and
        // one dead, the level fails.
        for (int i = 0; i < civilianSoldiers.Length; i++) 
        {
            if (civilianSoldiers[i] != null) 
            {
                if (!civilianSoldiers[i].GetComponent<CharacterBase>().isDead) 
                {
                    isRecheckDeath = false;
                    break;
                }
            }
        }
        if (isRecheckDeath) 
        {
            isAllDead = true;
        }

        if (isAllDead) 
        {
            // Shows HostagesKilled now, MissionFail after waitToShowFailNotificationTime, and
            // loads the debrief after 1.35 times levelEndTime.
            features.GetComponent<NotificationManagerEZ>().ShowNotification(NotificationManagerEZ.NotificationTypeEZ.HostagesKilled,
                                                                            GameSettings.notificationMissionFailOrSuccessTime);
            StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));
            isEnded = true;
            StartCoroutine(WaitToEndLevel(levelEndTime * 1.35f, false));
            
        } 
        else if (isAllInEndAndAlive) 
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.Resque);
        }
        // Assigned on every check. Once it is true, Update stops calling this method, so it stays
        // true.
        isEndResque = isAllInEndAndAlive;
	}

	/// <summary>
	/// Same rules as CheckResque on the same civilian snapshot, but shows JournalistsKilled on
	/// failure and sets isEndBodyguard.
	/// </summary>
	private void CheckBodyguard() 
	{		
		bool isAllInEndAndAlive = true;
        bool isAllDead = true;
		
		// Check alive civilian soldiers.. if all are dead then level fail..
		if (civilianSoldiers != null && civilianSoldiers.Length > 0) 
		{
			for (int i = 0; i < civilianSoldiers.Length; i++) 
			{
				if (civilianSoldiers[i] != null) 
				{
                    isAllDead = false;

					CharacterCivilian tempCivilianScript = civilianSoldiers[i].transform.GetComponent<CharacterCivilian>();
					if (tempCivilianScript != null) 
					{
						if (!tempCivilianScript.isInEndPoint) 
						{
							isAllInEndAndAlive = false;
							break;
						}
					}
				}
			}
		}

        // Extra checks..
        bool isRecheckDeath = true; // This is needed to check when hostages die.
        for (int i = 0; i < civilianSoldiers.Length; i++) 
        {
            if (civilianSoldiers[i] != null) 
            {
                if (!civilianSoldiers[i].GetComponent<CharacterBase>().isDead) 
                {
                    isRecheckDeath = false;
                    break;
                }
            }
        }
        if (isRecheckDeath) 
        {
            isAllDead = true;
        }

        if (isAllDead) 
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotification(NotificationManagerEZ.NotificationTypeEZ.JournalistsKilled,
                                                                            GameSettings.notificationMissionFailOrSuccessTime);
            StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));
            isEnded = true;
            StartCoroutine(WaitToEndLevel(levelEndTime * 1.35f, false));
        } 
        else if (isAllInEndAndAlive) 
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.Bodyguard); 
        }
        isEndBodyguard = isAllInEndAndAlive;
	}

    /// <summary>
    /// Met when no object tagged Destroy remains.
    /// </summary>
    private void CheckHitRun() 
    {
        GameObject[] destroyObjects = GameObject.FindGameObjectsWithTag("Destroy");
        if (destroyObjects == null || destroyObjects.Length == 0) 
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.HitRun); 
            isEndHitRun = true;
        }
    }

	/// <summary>
	/// Spawns the waves in order, one per expired countdown, and then waits for every non-wounded
	/// Enemy to die. With 3 waves and cooldowns {20, 30}, wave 0 spawns at once and waits 20 s,
	/// wave 1 waits 30 s, and wave 2 reuses 30 s; after that the all-dead test runs.
	/// </summary>
	private void CheckDelay() 
	{
        bool isAllDead = true;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        if (waves.Length == wavesIndex) 
        {
            if (enemies.Length != 0) 
            {
                for (int i = 0; i < enemies.Length; i++) 
                {
                    CharacterBase tempCharacter = enemies[i].transform.GetComponent<CharacterBase>();
                    if (tempCharacter.isWounded) 
                    {
                        continue;
                    }
                    if (!tempCharacter.isDead) 
                    {
                        isAllDead = false;
                        break;
                    }
                }
            }

            if (isAllDead) 
            {
                    features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.Delay); 
                isEndDelay = true;
            }
        } 
        else 
        {
            // With no enemies left, the countdown is zeroed so the next wave spawns on this check
            // instead of waiting.
            if (enemies.Length == 0) 
            {
                enemySpawnCooldownCounter = 0;
            }
            if (enemySpawnCooldownCounter <= 0) 
            {
                if (enemySpawnCooldowns.Length > wavesIndex) 
                {
                    enemySpawnCooldownCounter = enemySpawnCooldowns[wavesIndex];
                } 
                else 
                {
                    enemySpawnCooldownCounter = enemySpawnCooldowns[enemySpawnCooldowns.Length - 1];
                }
                if (waves.Length > wavesIndex) 
                {
                    EnemyWave enemyWaveScript = waves[wavesIndex].GetComponent<EnemyWave>();
                    if (enemyWaveScript != null) 
                    {
                        enemyWaveScript.TriggerSpawnPoints();
                    }
                    wavesIndex += 1;
                }
            }
        }
    }

    /// <summary>
    /// Met when no object tagged EnemyDestructibleBuilding remains, or when none of the remaining
    /// ones has a BuildingState whose commandPointsType is EnemyMissiles. Other enemy buildings may
    /// still stand.
    /// </summary>
    private void CheckDestroyAllEnemyMissiles()
    {
        GameObject[] enemyDestructibleBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");

        if (enemyDestructibleBuildings.Length == 0)
        {
            features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.DestroyAllEnemyMissiles);
            isEndDestroyAllEnemyMissiles = true;
        }
        else
        {
            bool destroyCompleted = true;

            for (int i = 0; i < enemyDestructibleBuildings.Length; ++i)
            {
                BuildingState buildingState = enemyDestructibleBuildings[i].transform.GetComponent<BuildingState>();
                if (buildingState != null && buildingState.commandPointsType == CommandPoints.CommandPointsType.EnemyMissiles)
                {
                    destroyCompleted = false;
                    break;
                }
            }

            if (destroyCompleted)
            {
                features.GetComponent<NotificationManagerEZ>().ShowNotificationObjectiveMet(NotificationManagerEZ.NotificationTypeEZ.ObjectiveMet,
                                                                                GameSettings.notificationObjectiveMetTime,
                                                                                LevelEndModes.DestroyAllEnemyMissiles);
                isEndDestroyAllEnemyMissiles = true;
            }
        }
    }

    /// <summary>
    /// Read access to the landing-zone flag shared by both activation methods.
    /// </summary>
    public bool IsLandingZoneActivated()
    {
        return isLandingZoneActivated;
    }


    /// <summary>
    /// Starts analytics on demand if the counters do not exist yet. Keys missing from the
    /// dictionary are ignored, and values are added to the running total rather than replacing it.
    /// </summary>
    private void AddCountValueToFlurry(string myKey, int myValue)
    {
        if (flurryCountValues == null)
        {
            StartFlurry();
        }

        if (flurryCountValues != null && flurryCountValues.ContainsKey(myKey))
        {
            flurryCountValues[myKey] += myValue;
        }
    }

    /// <summary>
    /// Logs the reason at once as its own event, and adds one to the dead-soldier count bucketed in
    /// SaveFlurryData.
    /// </summary>
    public void AddDeathReasonToFlurry(string myKey)
    {
        Dictionary<string, string> flurryValuesDA = new Dictionary<string, string>();
        flurryValuesDA.Add("DEAD_REASON", myKey);

        FlurryBinding.logEventWithParameters("Dead_Reasons", flurryValuesDA, false);

        AddCountValueToFlurry("DEAD_SOLDIERS_COUNT", 1);
    }

    /// <summary>
    /// Logs the purchase at once, with two entries: IN_GAME_PURCHASE maps to the key, and the key
    /// maps to the level. Dictionary.Add throws if myKey is itself "IN_GAME_PURCHASE".
    /// </summary>
    public void AddInGameBoughtToFlurry(string myKey)
    {
        // Add IN_GAME_PURCHASE log event
        Dictionary<string, string> flurryValuesIP = new Dictionary<string, string>();
        flurryValuesIP.Add("IN_GAME_PURCHASE", myKey);
        flurryValuesIP.Add(myKey, "Level_" + levelSettings.levelNumber);

        FlurryBinding.logEventWithParameters("In_Game_Purchases", flurryValuesIP, false);
    }

    public void AddMenuUseToFlurry(string myKey)
    {
        // Counts one use; only keys created in StartFlurry are kept.
        AddCountValueToFlurry(myKey, 1);
    }

    /// <summary>
    /// Adds the amount to the given key and also to CP_USED_TOTAL. For example,
    /// ("CP_USED_IN_LEVEL", 500) raises both by 500.
    /// </summary>
    public void AddCPUseToFlurry(string myKey, int myValue)
    {
        AddCountValueToFlurry(myKey, myValue);
        AddCountValueToFlurry("CP_USED_TOTAL", myValue);
    }

    /// <summary>
    /// Stores the Map component's grid string for the position, which SaveFlurryData sends when the
    /// level fails.
    /// </summary>
    public void AddFailPositionToFlurry(Vector3 position)
    {
        failPosition = features.GetComponent<Map>().PositionToGridString(position);
	}
	
	/// <summary>
	/// Builds one "- " line per mode, from the text stored under "END_" plus the mode name, joined
	/// by newlines with none after the last. For example, [KillAllEnemies, HitRun] gives two lines,
	/// and an empty array gives an empty string.
	/// </summary>
	public string GetLevelEndModeString()
	{
		string text = string.Empty;
		for(int i=0; i<levelEndMode.Length; i++)
		{
			text = text + "- " + TextManager.GetText("END_" + levelEndMode[i].ToString());
			if(i<levelEndMode.Length-1)
			{
				text += "\n";
			}
		}
		return text;
	}

	/// <summary>
	/// The parameter hides the levelEndMode array field inside this method. Modes without a flag,
	/// Zombie and None, return false even though they share KillAllEnemies' flag in Update.
	/// </summary>
	public bool IsLevelEndModeCompleted(LevelEndModes levelEndMode)
	{
		switch(levelEndMode)
		{
            case LevelEndModes.KillAllEnemies: return isEndKillAllEnemies; 
            case LevelEndModes.DestroyAllEnemyBuildings: return isEndDestroyAllEnemyBuildings; 
            case LevelEndModes.DestroyAllEnemyVehicles: return isEndDestroyAllEnemyVehicles; 
            case LevelEndModes.Eliminate: return isEndEliminate; 
            case LevelEndModes.Resque: return isEndResque; 
            case LevelEndModes.Bodyguard: return isEndBodyguard; 
            case LevelEndModes.HitRun: return isEndHitRun; 
            case LevelEndModes.Delay: return isEndDelay; 
            case LevelEndModes.GoToExtractionPoint: return isEndGoToExtractionPoint; 
            case LevelEndModes.DestroyAllEnemyMissiles: return isEndDestroyAllEnemyMissiles;
            default: return false;
        }
	}

    /// <summary>
    /// True when any configured mode is Resque. OnTriggerEnter uses it to limit civilian handling
    /// to rescue missions.
    /// </summary>
    public bool IsResqueMission()
    {
        for (int i = 0; i < levelEndMode.Length; ++i)
        {
            if (levelEndMode[i] == LevelEndModes.Resque)
            {
                return true;
            }
        }

        return false;
    }
}
