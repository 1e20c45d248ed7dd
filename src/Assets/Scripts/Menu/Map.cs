/*
 * Draws mission markers over a map screen with Unity's immediate-mode GUI. ActivateMap or
 * SetShowAllEnemies takes a snapshot. It finds soldiers, the level end and objective objects by
 * tag, converts their world x/z positions into screen coordinates inside the given map rectangle
 * through GetPositionInMap, and caches them in position fields. OnGUI then redraws those cached
 * points on every GUI pass, picking which sets to draw from the level's end modes and animating
 * them with a counter that Update advances from real time. Positions are not refreshed between
 * those calls, so moving objects keep their old markers until the map is activated again.
 */
using UnityEngine;

/// <summary>
/// The map area comes from this GameObject: its transform position is the top-left corner in world
/// x/z and its collider bounds give the extent, and both GetPositionInMap and PositionToGridString
/// depend on that.
/// </summary>
public class Map : MonoBehaviour
{
    private Transform myTransform;
    public Texture soldierIndicator;
    public Texture prisonersIndicator;
    public Texture enemyCharacterIndicator;
    public Texture objectiveIndicator;
    public Texture vehicleIndicator;
    public Texture buildingIndicator;
    public Texture endPointIndicator;
    public Texture collectableIndicator;
    /// <summary>
    /// Objective markers are drawn 1.5 times the base indicator size, so the rotating marker is
    /// larger than the static icon drawn beneath it.
    /// </summary>
    private float objectivesIndicatorSizeFactor = 1.5f;

    /// <summary>
    /// Base indicator size in pixels, set in Start to 8% of the screen height; the width equals the
    /// height, so icons are square.
    /// </summary>
    private float indicatorsHeight;
    private float indicatorsWidth;

    /// <summary>
    /// Screen-space positions already offset into the map rectangle, filled by
    /// SetSoldiersAndObjectivesPositionsInMap and read by OnGUI; each objective array is only
    /// created for an end mode the level uses, and OnGUI reads it under that same mode.
    /// </summary>
    private Vector2 soldiersPosition;
    private Vector2 levelEndPosition;
    private Vector2[] enemyPositions;
    private Vector2[] eliminatesPositions;
    private Vector2 resquesPosition;
    private Vector2 bodyguardsPosition;
    private Vector2[] hitrunsPositions;
    private Vector2[] buildingPositions;
    private Vector2[] tankPositions;
    private Vector2[] technicalPositions;
    private Vector2[] missilesPositions;
    private Vector2[] collectablesPositions;

    /// <summary>
    /// isActive means the map was opened through ActivateMap and keeps the animation counter
    /// running; isMapActive only controls drawing and can be toggled while isActive stays set.
    /// </summary>
    private bool isActive;
    private bool isMapActive;

    private bool isShowAnimating = false;
    private float showOrHideAnimationStartTime = 0;
    public float showAnimationUpdateSpeed = 30;
    private bool isHideAnimating = false;
    public float hideAnimationUpdateSpeed = 30;
    public float maxAlpha = 0.75f;
    private Color color;
    private float animationUpdateSpeed = 8;

    private GameObject levelEnd;
    private LevelEndCheck levelEndCheck;
    /// <summary>
    /// Real-time phase shared by BeatIndicator, as a sine argument, and RotateIndicator, scaled to
    /// degrees.
    /// </summary>
    private float animationCounter;
    /// <summary>
    /// Scratch values reused by the drawing helpers on each call.
    /// </summary>
    private Rect rect;
    private Vector2 pivot;
    private Matrix4x4 matrixBackup;

    public bool showAllEnemies;
    /// <summary>
    /// Cleared in SetSoldiersAndObjectivesPositionsInMap when the same objects are already drawn as
    /// objectives, so the show-all layer does not draw them twice.
    /// </summary>
    private bool showEnemyBuildingsInShowAllEnemies = true;
    private bool showEnemyVehiclesInShowAllEnemies = true;

    /// <summary>
    /// Set false when neither soldiers nor a soldier start point exist, so OnGUI skips the soldier
    /// marker instead of drawing it where the world origin maps.
    /// </summary>
    private bool drawSoldierIndicator = true;

    /// <summary>
    /// Screen rectangle of the map passed to ActivateMap; GetPositionInMap scales world offsets
    /// into it.
    /// </summary>
    private float mapXOffset;
    private float mapYOffset;
    private float mapWidth;
    private float mapHeight;

    private bool isPause = false;//map has multiple pause. if unpause is called and map is paused from outside, the map won't unpause

    private void Awake()
    {
        myTransform = transform;
    }

    void Start()
    {
        // Example: at a screen height of 1080 the indicators are 86.4 pixels square; this runs
        // once in Start, so a later resolution change does not resize them.
        indicatorsHeight = Screen.height * 0.08f;
        indicatorsWidth = indicatorsHeight;

        FindGameObjects();
    }

    void FindGameObjects()
    {
        //level end
        levelEnd = GameObject.Find("LevelEnd");

        // levelEndCheck stays null when no object named LevelEnd exists, and
        // SetSoldiersAndObjectivesPositionsInMap calls this lookup again in that case.
        if (levelEnd != null)
        {
            levelEndCheck = (LevelEndCheck)levelEnd.GetComponent(typeof(LevelEndCheck));
        }
    }

    void Update()
    {
        if (isActive)
        {
            // realtimeSinceStartup ignores Time.timeScale, so markers keep pulsing and turning
            // while the game is paused by time scale; at speed 8 the sine in BeatIndicator
            // completes a cycle about every 0.79 seconds.
            animationCounter = Time.realtimeSinceStartup * animationUpdateSpeed;
        }
    }

    void OnGUI()
    {
        // All three must hold: opened through ActivateMap, not hidden by SetMapInactive, and not
        // paused.
        if (isActive && isMapActive && !isPause)
        {
            if (soldierIndicator != null && drawSoldierIndicator)
            {
                BeatIndicator(soldiersPosition, soldierIndicator);
            }

            // The boot camp level shows its landing zone from the BootCamp component on the object
            // tagged LevelEnd, separately from the LevelEndCheck logic below.
            if (Application.loadedLevelName == "boot_camp")
            {
                BootCamp bootCamp = (BootCamp)GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent(typeof(BootCamp));

                if (bootCamp != null && bootCamp.IsLandingZoneActive())
                {
                    BeatIndicator(levelEndPosition, endPointIndicator);
                }
            }

            //mission features

            if (levelEndCheck != null && levelEndCheck.levelEndMode != null && levelEndCheck.levelEndMode.Length > 0)
            {
                //if presence mode is landing zone
                if (levelEndCheck != null && levelEndCheck.IsLandingZoneActivated())
                {
                    BeatIndicator(levelEndPosition, endPointIndicator);
                }

                // A level may have several end modes and each adds its own markers; objective
                // targets get a static icon with the larger rotating objective marker drawn over
                // it.
                for (int i = 0; i < levelEndCheck.levelEndMode.Length; i++)
                {
                    switch (levelEndCheck.levelEndMode[i])
                    {
                        case LevelEndCheck.LevelEndModes.Eliminate:
                            for (int eliminatesCounter = 0; eliminatesCounter < eliminatesPositions.Length; eliminatesCounter++)
                            {
                                ShowStaticIndicator(eliminatesPositions[eliminatesCounter], enemyCharacterIndicator);
                                RotateIndicator(eliminatesPositions[eliminatesCounter], objectiveIndicator);
                            }
                            break;
                        case LevelEndCheck.LevelEndModes.Resque:
                            BeatIndicator(resquesPosition, prisonersIndicator);
                            break;
                        case LevelEndCheck.LevelEndModes.Bodyguard:
                            BeatIndicator(bodyguardsPosition, prisonersIndicator);
                            break;
                        case LevelEndCheck.LevelEndModes.HitRun:
                            for (int hitcounter = 0; hitcounter < hitrunsPositions.Length; hitcounter++)
                            {
                                ShowStaticIndicator(hitrunsPositions[hitcounter], enemyCharacterIndicator);
                                RotateIndicator(hitrunsPositions[hitcounter], objectiveIndicator);
                            }
                            break;
                        case LevelEndCheck.LevelEndModes.DestroyAllEnemyBuildings:
                            for (int buildCounter = 0; buildCounter < buildingPositions.Length; buildCounter++)
                            {
                                ShowStaticIndicator(buildingPositions[buildCounter], buildingIndicator);
                                RotateIndicator(buildingPositions[buildCounter], objectiveIndicator);
                            }
                            break;
                        case LevelEndCheck.LevelEndModes.DestroyAllEnemyMissiles:
                            for (int buildCounter = 0; buildCounter < missilesPositions.Length; buildCounter++)
                            {
                                // Missile sites use the building icon; their positions were
                                // filtered to buildings whose BuildingState type is EnemyMissiles.
                                ShowStaticIndicator(missilesPositions[buildCounter], buildingIndicator);
                                RotateIndicator(missilesPositions[buildCounter], objectiveIndicator);
                            }
                            break;
                        case LevelEndCheck.LevelEndModes.DestroyAllEnemyVehicles:
                            for (int tankCounter = 0; tankCounter < tankPositions.Length; tankCounter++)
                            {
                                ShowStaticIndicator(tankPositions[tankCounter], vehicleIndicator);
                                RotateIndicator(tankPositions[tankCounter], objectiveIndicator);
                            }
                            // Tanks and technicals share the vehicle icon and are both marked for
                            // this objective.
                            for (int technicalCounter = 0; technicalCounter < technicalPositions.Length; technicalCounter++)
                            {
                                ShowStaticIndicator(technicalPositions[technicalCounter], vehicleIndicator);
                                RotateIndicator(technicalPositions[technicalCounter], objectiveIndicator);
                            }
                            break;
                    }
                }
                // The show-all layer sits inside the end-mode check, so it draws nothing on a
                // level without end modes; vehicles and buildings already marked as objectives are
                // skipped through the two flags.
                if (showAllEnemies)
                {
                    for (int enemyCounter = 0; enemyCounter < enemyPositions.Length; enemyCounter++)
                    {
                        ShowStaticIndicator(enemyPositions[enemyCounter], enemyCharacterIndicator);
                    }
                    if (showEnemyVehiclesInShowAllEnemies)
                    {
                        for (int tankCounter = 0; tankCounter < tankPositions.Length; tankCounter++)
                        {
                            ShowStaticIndicator(tankPositions[tankCounter], vehicleIndicator);
                        }
                    }
                    if (showEnemyVehiclesInShowAllEnemies)
                    {
                        for (int technicalCounter = 0; technicalCounter < technicalPositions.Length; technicalCounter++)
                        {
                            ShowStaticIndicator(technicalPositions[technicalCounter], vehicleIndicator);
                        }
                    }
                    if (showEnemyBuildingsInShowAllEnemies)
                    {
                        for (int buildCounter = 0; buildCounter < buildingPositions.Length; buildCounter++)
                        {
                            ShowStaticIndicator(buildingPositions[buildCounter], buildingIndicator);
                        }
                    }
                    // Cards, WMDs and intel were merged into this one array and all use the
                    // collectable icon.
                    for (int collectableCounter = 0; collectableCounter < collectablesPositions.Length; collectableCounter++)
                    {
                        ShowStaticIndicator(collectablesPositions[collectableCounter], collectableIndicator);
                    }
                }
            }
        }
    }

    private void RotateIndicator(Vector2 target, Texture indicatorTexture)
    {
        // The rect is centred on target and scaled by objectivesIndicatorSizeFactor; with
        // 86.4-pixel indicators it is 129.6 pixels square, its corner 64.8 pixels up and left of
        // target.
        rect = new Rect(target.x - (indicatorsWidth * objectivesIndicatorSizeFactor * 0.5f), target.y - (indicatorsHeight * objectivesIndicatorSizeFactor * 0.5f), (indicatorsWidth * objectivesIndicatorSizeFactor), (indicatorsHeight * objectivesIndicatorSizeFactor));
        pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
        // GUI.matrix is saved and restored so the rotation applies only to this texture and not to
        // anything drawn after it in the same OnGUI pass.
        matrixBackup = GUI.matrix;
        // animationCounter grows by 8 per real second, so the marker turns 80 degrees per second.
        GUIUtility.RotateAroundPivot(animationCounter * 10, pivot);
        GUI.DrawTexture(rect, indicatorTexture);
        GUI.matrix = matrixBackup;
    }

    private void BeatIndicator(Vector2 target, Texture indicatorTexture)
    {
        // The scale 1 + 0.1 * sin(animationCounter) ranges from 0.9 to 1.1, and subtracting half
        // the scaled size keeps the pulse centred on target; at sin = 1 with 86.4-pixel indicators
        // the icon is 95.04 pixels wide.
        GUI.DrawTexture(new Rect(target.x - (indicatorsWidth * (1 + (Mathf.Sin(animationCounter) * 0.1f))) * 0.5f, target.y - (indicatorsHeight * (1 + (Mathf.Sin(animationCounter) * 0.1f))) * 0.5f, (indicatorsWidth * (1 + (Mathf.Sin(animationCounter) * 0.1f))), (indicatorsHeight * (1 + (Mathf.Sin(animationCounter) * 0.1f)))), indicatorTexture);
    }

    private void ShowStaticIndicator(Vector2 target, Texture indicatorTexture)
    {
        // Drawn at the base indicator size, centred on target, without animation.
        rect = new Rect(target.x - (indicatorsWidth * 0.5f), target.y - (indicatorsHeight * 0.5f), indicatorsWidth, indicatorsHeight);
        GUI.DrawTexture(rect, indicatorTexture);
    }

    /// <summary>
    /// Until this is called nothing is drawn: it stores the map rectangle, clears any pause and
    /// takes the position snapshot OnGUI draws. Calling it again refreshes markers after objects
    /// move.
    /// </summary>
    public void ActivateMap(float xOffset, float yOffset, float width, float height)
    {
        isPause = false;
        mapXOffset = xOffset;
        mapYOffset = yOffset;
        mapWidth = width;
        mapHeight = height;
        isActive = true;
        isMapActive = true;

        SetSoldiersAndObjectivesPositionsInMap();
    }

    public void PauseMapIndicators()
    {
        // A pause requested while the map is not active is ignored, and ActivateMap clears the
        // pause anyway.
        if (isActive)
        {
            isPause = true;
        }
    }

    /// <summary>
    /// Only shows drawing again; isActive, the cached positions and the animation counter are
    /// untouched, so the same snapshot reappears.
    /// </summary>
    public void SetMapActive()
    {
        isMapActive = true;
    }

    /// <summary>
    /// Hides drawing only; the cached positions are kept for SetMapActive.
    /// </summary>
    public void SetMapInactive()
    {
        isMapActive = false;
    }

    public void UnpauseMapIndicators()
    {
        isPause = false;
    }

    /// <summary>
    /// Positions are recomputed right away because the enemy, collectable, vehicle and building
    /// arrays for the show-all layer are only filled while showAllEnemies is true.
    /// </summary>
    public void SetShowAllEnemies()
    {
        showAllEnemies = true;
        SetSoldiersAndObjectivesPositionsInMap();
    }

    /// <summary>
    /// Clearing both flags stops drawing and the animation counter; the cached positions stay until
    /// the next ActivateMap replaces them.
    /// </summary>
    public void DeactivateMap()
    {
        isActive = false;
        isMapActive = false;
    }

    private void SetSoldiersAndObjectivesPositionsInMap()
    {
        // Stays at the world origin only when drawSoldierIndicator ends false, so that position is
        // computed but never drawn.
        Vector3 soldiersWorldPosition = Vector3.zero;

        // The marker goes at the group's centre when tagged soldiers exist, otherwise at the
        // soldier start point.
        if (GameObject.FindGameObjectsWithTag("Soldier").Length > 0)
        {
            drawSoldierIndicator = true;
            soldiersWorldPosition = CharacterSoldierGroup.GetSoldiersCenterPosition();
        }
        else
        {
            GameObject starPoint = GameObject.FindGameObjectWithTag("SoldierStartPoint");
            if (starPoint != null)
            {
                drawSoldierIndicator = true;
                soldiersWorldPosition = starPoint.transform.position;
            }
            else
            {
                drawSoldierIndicator = false;
            }
        }

        soldiersPosition = GetPositionInMap(soldiersWorldPosition);

        // levelEndPosition is only updated when the boot camp landing zone is active at the time
        // of this call.
        if (Application.loadedLevelName == "boot_camp")
        {
            BootCamp bootCamp = (BootCamp)GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent(typeof(BootCamp));

            if (bootCamp != null && bootCamp.IsLandingZoneActive())
            {
                levelEndPosition = GetPositionInMap(levelEnd.transform.position);
            }
        }

        //objectives
        if (levelEndCheck != null)
        {
            if (levelEndCheck != null &&
                levelEndCheck.levelEndMode != null &&
                levelEndCheck.levelEndMode.Length > 0)
            {

                // The landing zone position comes from the LevelEnd object found in
                // FindGameObjects.
                if (levelEndCheck.IsLandingZoneActivated())
                {
                    levelEndPosition = GetPositionInMap(levelEnd.transform.position);
                }

                for (int i = 0; i < levelEndCheck.levelEndMode.Length; i++)
                {
                    switch (levelEndCheck.levelEndMode[i])
                    {
                        case LevelEndCheck.LevelEndModes.Eliminate:
                            // Each objective array is rebuilt at the exact count of objects found
                            // now, so objects gone since the last call drop off the map.
                            GameObject[] eliminatesObjs = GameObject.FindGameObjectsWithTag("Eliminate");
                            eliminatesPositions = new Vector2[eliminatesObjs.Length];
                            for (int counter = 0; counter < eliminatesPositions.Length; counter++)
                            {
                                eliminatesPositions[counter] = GetPositionInMap(eliminatesObjs[counter].transform.position);
                            }
                            break;
                        case LevelEndCheck.LevelEndModes.Resque:
                            GameObject[] civSoldiersResque = GameObject.FindGameObjectsWithTag("CivilianSoldier");

                            // The rescue marker goes at the average position of all civilian
                            // soldiers, e.g. (10,0,20) and (30,0,40) give (20,0,30); with none
                            // found it stays at the world origin, which GetPositionInMap still
                            // places inside the map.
                            Vector3 temporaryResquePosition = new Vector3(0, 0, 0);
                            //if there are more than one civilian solider get their central position
                            if (civSoldiersResque.Length > 0)
                            {
                                temporaryResquePosition = civSoldiersResque[0].transform.position;
                                for (int counter = 1; counter < civSoldiersResque.Length; counter++)
                                {
                                    temporaryResquePosition += civSoldiersResque[counter].transform.position;
                                }
                                temporaryResquePosition /= civSoldiersResque.Length;
                            }
                            resquesPosition = GetPositionInMap(temporaryResquePosition);
                            break;
                        case LevelEndCheck.LevelEndModes.Bodyguard:
                            // Bodyguard mode uses the same civilian soldier averaging as the
                            // rescue case.
                            GameObject[] civSoldiersBodyguard = GameObject.FindGameObjectsWithTag("CivilianSoldier");

                            Vector3 temporaryBodyguardPosition = new Vector3(0, 0, 0);
                            //if there are more than one civilian solider get their central position
                            if (civSoldiersBodyguard.Length > 0)
                            {
                                temporaryBodyguardPosition = civSoldiersBodyguard[0].transform.position;
                                for (int counter = 1; counter < civSoldiersBodyguard.Length; counter++)
                                {
                                    temporaryBodyguardPosition += civSoldiersBodyguard[counter].transform.position;
                                }
                                temporaryBodyguardPosition /= civSoldiersBodyguard.Length;
                            }
                            bodyguardsPosition = GetPositionInMap(temporaryBodyguardPosition);
                            break;
                        case LevelEndCheck.LevelEndModes.HitRun:
                            GameObject[] hitrunObjs = GameObject.FindGameObjectsWithTag("Destroy");
                            hitrunsPositions = new Vector2[hitrunObjs.Length];
                            for (int counter = 0; counter < hitrunsPositions.Length; counter++)
                            {
                                hitrunsPositions[counter] = GetPositionInMap(hitrunObjs[counter].transform.position);
                            }
                            break;
                        case LevelEndCheck.LevelEndModes.DestroyAllEnemyBuildings:
                            GameObject[] destructibleBuildingsObjs = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
                            buildingPositions = new Vector2[destructibleBuildingsObjs.Length];
                            for (int counter = 0; counter < buildingPositions.Length; counter++)
                            {
                                buildingPositions[counter] = GetPositionInMap(destructibleBuildingsObjs[counter].transform.position);
                            }
                            break;
                        case LevelEndCheck.LevelEndModes.DestroyAllEnemyMissiles:
                            GameObject[] destructibleBuildingsObjs1 = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
                            // Two passes: the first counts buildings whose BuildingState type is
                            // EnemyMissiles so the array can be sized exactly, the second fills
                            // it; objects without a BuildingState are left out of both.
                            int buildingCounter = 0;

                            for (int counter = 0; counter < destructibleBuildingsObjs1.Length; counter++)
                            {
                                BuildingState temp = (BuildingState)destructibleBuildingsObjs1[counter].transform.GetComponent(typeof(BuildingState));
                                if (temp != null && temp.commandPointsType == CommandPoints.CommandPointsType.EnemyMissiles)
                                {
                                    buildingCounter++;
                                }
                            }

                            missilesPositions = new Vector2[buildingCounter];

                            buildingCounter = 0;

                            for (int counter = 0; counter < destructibleBuildingsObjs1.Length; counter++)
                            {
                                BuildingState temp = (BuildingState)destructibleBuildingsObjs1[counter].transform.GetComponent(typeof(BuildingState));
                                if (temp != null && temp.commandPointsType == CommandPoints.CommandPointsType.EnemyMissiles)
                                {
                                    missilesPositions[buildingCounter] = GetPositionInMap(destructibleBuildingsObjs1[counter].transform.position);
                                    buildingCounter++;
                                }
                            }
                            break;
                        case LevelEndCheck.LevelEndModes.DestroyAllEnemyVehicles:
                            GameObject[] tankObjs = GameObject.FindGameObjectsWithTag("Tank");
                            tankPositions = new Vector2[tankObjs.Length];
                            for (int counter = 0; counter < tankPositions.Length; counter++)
                            {
                                tankPositions[counter] = GetPositionInMap(tankObjs[counter].transform.position);
                            }

                            GameObject[] technicalsObjs = GameObject.FindGameObjectsWithTag("Technical");
                            technicalPositions = new Vector2[technicalsObjs.Length];
                            for (int counter = 0; counter < technicalPositions.Length; counter++)
                            {
                                technicalPositions[counter] = GetPositionInMap(technicalsObjs[counter].transform.position);
                            }
                            break;
                    }
                }

                // Show-all data: every tagged enemy and collectable, plus vehicles and buildings
                // unless an objective already covers them.
                if (showAllEnemies)
                {
                    GameObject[] enemyObjs = GameObject.FindGameObjectsWithTag("Enemy");
                    enemyPositions = new Vector2[enemyObjs.Length];
                    for (int counter = 0; counter < enemyPositions.Length; counter++)
                    {
                        enemyPositions[counter] = GetPositionInMap(enemyObjs[counter].transform.position);
                    }

                    GameObject[] cardObjs = GameObject.FindGameObjectsWithTag("Card");
                    GameObject[] wmdsObjs = GameObject.FindGameObjectsWithTag("WMD");
                    GameObject[] intelsObjs = GameObject.FindGameObjectsWithTag("Intel");

                    // collectableCounter runs across all three loops so each kind is appended
                    // after the previous one; e.g. 2 cards, 1 WMD and 3 intel fill indexes 0-1, 2
                    // and 3-5.
                    collectablesPositions = new Vector2[cardObjs.Length + wmdsObjs.Length + intelsObjs.Length];

                    int collectableCounter = 0;
                    for (int counter = 0; counter < cardObjs.Length; counter++)
                    {
                        collectablesPositions[collectableCounter] = GetPositionInMap(cardObjs[counter].transform.position);
                        collectableCounter++;
                    }
                    for (int counter = 0; counter < wmdsObjs.Length; counter++)
                    {
                        collectablesPositions[collectableCounter] = GetPositionInMap(wmdsObjs[counter].transform.position);
                        collectableCounter++;
                    }
                    for (int counter = 0; counter < intelsObjs.Length; counter++)
                    {
                        collectablesPositions[collectableCounter] = GetPositionInMap(intelsObjs[counter].transform.position);
                        collectableCounter++;
                    }

                    // With a vehicles objective, the mode loop above already filled tankPositions
                    // and technicalPositions and OnGUI draws them with rotating markers, so
                    // show-all leaves them out.
                    showEnemyVehiclesInShowAllEnemies = true;
                    for (int i = 0; i < levelEndCheck.levelEndMode.Length; i++)
                    {
                        if (levelEndCheck.levelEndMode[i] == LevelEndCheck.LevelEndModes.DestroyAllEnemyVehicles)
                        {
                            showEnemyVehiclesInShowAllEnemies = false;
                        }
                    }

                    if (showEnemyVehiclesInShowAllEnemies)
                    {
                        GameObject[] tankObjs = GameObject.FindGameObjectsWithTag("Tank");
                        tankPositions = new Vector2[tankObjs.Length];
                        for (int counter = 0; counter < tankPositions.Length; counter++)
                        {
                            tankPositions[counter] = GetPositionInMap(tankObjs[counter].transform.position);
                        }

                        GameObject[] technicalObjs = GameObject.FindGameObjectsWithTag("Technical");
                        technicalPositions = new Vector2[technicalObjs.Length];
                        for (int counter = 0; counter < technicalPositions.Length; counter++)
                        {
                            technicalPositions[counter] = GetPositionInMap(technicalObjs[counter].transform.position);
                        }
                    }

                    showEnemyBuildingsInShowAllEnemies = true;
                    // With a missiles objective the missile sites are drawn as objectives, so the
                    // show-all building list below takes every building except those; with a
                    // buildings objective, show-all skips buildings altogether.
                    bool showEnemyMissilesInShowAllEnemies = false;
                    for (int i = 0; i < levelEndCheck.levelEndMode.Length; i++)
                    {
                        if (levelEndCheck.levelEndMode[i] == LevelEndCheck.LevelEndModes.DestroyAllEnemyBuildings)
                        {
                            showEnemyBuildingsInShowAllEnemies = false;
                        }

                        if (levelEndCheck.levelEndMode[i] == LevelEndCheck.LevelEndModes.DestroyAllEnemyMissiles)
                        {
                            showEnemyMissilesInShowAllEnemies = true;
                        }
                    }

                    if (showEnemyBuildingsInShowAllEnemies)
                    {
                        if (showEnemyMissilesInShowAllEnemies)
                        {
                            GameObject[] destructibleBuildingsObjs1 = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
                            int buildingCounter = 0;

                            for (int counter = 0; counter < destructibleBuildingsObjs1.Length; counter++)
                            {
                                BuildingState temp = (BuildingState)destructibleBuildingsObjs1[counter].transform.GetComponent(typeof(BuildingState));
                                // Inverse of the missiles filter: buildings without a
                                // BuildingState are excluded here, while the branch below takes
                                // every tagged building.
                                if (temp != null && temp.commandPointsType != CommandPoints.CommandPointsType.EnemyMissiles)
                                {
                                    buildingCounter++;
                                }
                            }

                            buildingPositions = new Vector2[buildingCounter];

                            buildingCounter = 0;

                            for (int counter = 0; counter < destructibleBuildingsObjs1.Length; counter++)
                            {
                                BuildingState temp = (BuildingState)destructibleBuildingsObjs1[counter].transform.GetComponent(typeof(BuildingState));
                                if (temp != null && temp.commandPointsType != CommandPoints.CommandPointsType.EnemyMissiles)
                                {
                                    buildingPositions[buildingCounter] = GetPositionInMap(destructibleBuildingsObjs1[counter].transform.position);
                                    buildingCounter++;
                                }
                            }
                        }
                        else
                        {
                            GameObject[] destructibleBuildingsObjs = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
                            buildingPositions = new Vector2[destructibleBuildingsObjs.Length];
                            for (int counter = 0; counter < buildingPositions.Length; counter++)
                            {
                                buildingPositions[counter] = GetPositionInMap(destructibleBuildingsObjs[counter].transform.position);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // With no LevelEndCheck yet, look it up again and, if it is found, rerun once; the
            // nested call then takes the branch above, so recursion stops at one level, and
            // soldier positions are recomputed in that rerun.
            FindGameObjects();
            if (levelEndCheck != null)
            {
                SetSoldiersAndObjectivesPositionsInMap();
            }
        }
    }

    public bool IsMenuShowing()
    {
        // Reports whether ActivateMap was called without a later DeactivateMap, whatever
        // SetMapInactive or pausing has done.
        return isActive;
    }

    /// <summary>
    /// Maps a world position to screen coordinates in the map rectangle. World x grows to the right
    /// from the transform, and world z decreasing from the transform grows downward. Targets left
    /// of or above that corner are pinned 2% inside the near edge, targets past the far edge 2%
    /// inside it, and with no collider the result is (0,0).
    /// </summary>
    private Vector2 GetPositionInMap(Vector3 targetPosition)
    {
        Vector2 result = new Vector2(0, 0);
        if (collider != null)
        {
            float x;
            float y;
            float offsetPercentage = 0.02f;

            if (targetPosition.x > myTransform.position.x)
            {
                x = targetPosition.x - myTransform.position.x;

                // Clamping applies only when the offset exceeds the full size, so an offset
                // exactly equal to it lands on the far edge.
                if (x > collider.bounds.size.x)
                {
                    x = collider.bounds.size.x - (collider.bounds.size.x * offsetPercentage);
                }
            }
            else
            {
                x = 0 + (collider.bounds.size.x * offsetPercentage);
            }

            if (targetPosition.z > myTransform.position.z)
            {
                y = 0 + (collider.bounds.size.z * offsetPercentage);
            }
            else
            {
                y = myTransform.position.z - targetPosition.z;

                if (y > collider.bounds.size.z)
                {
                    y = collider.bounds.size.z - (collider.bounds.size.z * offsetPercentage);
                }
            }

            // Worked example: bounds 200 by 100, map 400 by 200 at offset (50,30), transform at
            // (0,0,0), target at (50,0,-25): x = 50, y = 25, result = (50 + 50*2, 30 + 25*2) =
            // (150, 80).
            result.x = mapXOffset + (x * (mapWidth / collider.bounds.size.x));
            result.y = mapYOffset + (y * (mapHeight / collider.bounds.size.z));
        }

        return result;
    }

    /// <summary>
    /// Names the 4x4 grid cell holding a world position: a column letter a to d counted rightward
    /// from the transform's x, then " : " and a row digit from 4 for the lowest-z quarter to 1 for
    /// the quarter next to the transform's z. Each part is added only when the position lies
    /// strictly inside a cell, so a point on a border or outside the area gives a shorter or empty
    /// string; with no collider the result is empty.
    /// </summary>
    public string PositionToGridString(Vector3 myPosition)
    {
        string grid = string.Empty;

        if (collider != null)
        {
            int gridSize = 4;
            float xDelta = collider.bounds.size.x / gridSize;
            float zDelta = collider.bounds.size.z / gridSize;

            int counter = 1;
            char indicator = 'a';
            // Example: a bounds x of 100 gives xDelta 25; with the transform at x 0, a position at
            // x 30 misses the first cell and matches the second after indicator has advanced once,
            // giving 'b'.
            for (float i = 0; i < gridSize * xDelta; i += xDelta)
            {
                float originX = myTransform.position.x;

                if (myPosition.x > i + originX && myPosition.x < i + xDelta + originX)
                {
                    grid += indicator;
                    break;
                }
                counter++;
                indicator++;
            }

            counter = 1;
            indicator = '4';

            for (float i = 0; i < gridSize * zDelta; i += zDelta)
            {
                // Rows start at the lowest-z edge, so the first cell is '4' and each step counts
                // toward '1'; with bounds z 100 and the transform at z 0, z -30 lies in the third
                // cell and gives '2', for a full result of "b : 2".
                float originZ = myTransform.position.z - collider.bounds.size.z;

                if (myPosition.z > i + originZ && myPosition.z < i + zDelta + originZ)
                {
                    grid += " : " + indicator;
                    break;
                }
                counter++;
                indicator--;
            }
        }

        return grid;
    }
}
