/*
 * Holds the availability flags and purchase logic for in-game support items. Setup waits until a
 * "Settings"-tagged object exists. Start tries once without setting isStarted, so Update's retry
 * still runs on the first frame, sets isStarted and fetches the handles again. FetchHandles caches
 * Paratroopers, Airsupport and LevelEndCheck, and ShowPauseMenu does nothing until isStarted is
 * true. Each Buy method charges command points through UseCommandPoints.buyItem and, only on
 * success, calls the delivery, plays the flyby sound and records the item and its price on
 * levelEndCheck.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    private const float buttonDimension = 0.08f;
    public Texture2D pauseBackGound;
    private bool isPauseMenuShowing = false;
    public bool paratroopersUsable = false;
    public bool medievacUsable = false;
    public bool airsupportUsable = false;
    /// <summary>
    /// Set by a successful BuyMedipack and never cleared here; InGameMenu uses it to keep the
    /// medipack from being bought again.
    /// </summary>
    public bool isMediPackUsed = false;

    private Paratroopers paraHandle;
    private Airsupport airsHandle;

    public GameObject BuyCommandPointsPrefab;
    public GameObject StoreKitEventListenerPrefab;
    public GameObject StoreKitManagerPrefab;

    private GameObject BuyCommandPointsGO;
    private GameObject StoreKitEventListenerGO;
    private GameObject StoreKitManagerGO;

    private bool needToCheckCPs = false;

    private LevelEndCheck levelEndCheck;
	
	private GameObject settings;
	private bool isStarted = false;
	
	void Start()
	{
		settings = GameObject.FindGameObjectWithTag("Settings");
		if (settings != null)
		{
			StartThis();
		}
	}
	
	void Update()
	{
		if (!isStarted)
		{
			settings = GameObject.FindGameObjectWithTag("Settings");
			if (settings != null)
			{
				isStarted = true;
				StartThis();
			}
		}
	}
	
	void StartThis()
	{
		FetchHandles();
	}
	
	/// <summary>
	/// Each handle stays null if its tagged object is missing; the Buy methods and
	/// CheckActivatedButtons dereference them without checks.
	/// </summary>
	void FetchHandles()
	{
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null)
		{
			paraHandle = features.GetComponent<Paratroopers>();
			airsHandle = features.GetComponent<Airsupport>();
		}
		GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
		if (levelEnd != null)
		{
			levelEndCheck = levelEnd.GetComponent<LevelEndCheck>();
		}
	}

    public AudioClip planeFlybyAudio;
    public float planeFlybyVolume = 1f;

    /// <summary>
    /// Creates each object only if it does not exist yet, so repeated calls reuse what is already
    /// there.
    /// </summary>
    private void InitBuyPrefabs()
    {
        if (BuyCommandPointsGO == null)
        {
            BuyCommandPointsGO = Instantiate(BuyCommandPointsPrefab) as GameObject;
        }
        if (StoreKitEventListenerGO == null)
        {
            StoreKitEventListenerGO = Instantiate(StoreKitEventListenerPrefab) as GameObject;
        }
        if (StoreKitManagerGO == null)
        {
            StoreKitManagerGO = Instantiate(StoreKitManagerPrefab) as GameObject;
        }
    }

    /// <summary>
    /// The fields are set to null right after Destroy because Destroy takes effect later. Without
    /// that, an InitBuyPrefabs call in the same frame would still see the old objects and skip
    /// creating new ones.
    /// </summary>
    private void DestroyBuyPrefabs()
    {
        if (BuyCommandPointsGO != null)
        {
            Destroy(BuyCommandPointsGO);
            BuyCommandPointsGO = null;
        }
        if (StoreKitEventListenerGO != null)
        {
            Destroy(StoreKitEventListenerGO);
            StoreKitEventListenerGO = null;
        }
        if (StoreKitManagerGO != null)
        {
            Destroy(StoreKitManagerGO);
            StoreKitManagerGO = null;
        }
    }

    public void BuyMoreCommandPoints()
    {
        InitBuyPrefabs();

        MenuProperties.showBuyCP = true;
        needToCheckCPs = true;
    }

    /// <summary>
    /// Both flags are false whenever the level is not running. Paratroopers are usable only below
    /// the cap, for example 3 of 4 soldiers gives true and 4 of 4 gives false. Airsupport mirrors
    /// IsAirsupportAvailable.
    /// </summary>
    public void CheckActivatedButtons()
    {
        if (LevelStatics.isLevelGameOn)
        {
            if (paraHandle.GetSoldierCount() < paraHandle.GetMaxSoldierCount())
            {
                paratroopersUsable = true;
            }
            else
            {
                paratroopersUsable = false;
            }
        }
        else
        {
            paratroopersUsable = false;
        }
        
        if (LevelStatics.isLevelGameOn)
        {
            if (airsHandle.IsAirsupportAvailable())
            {
                airsupportUsable = true;
            }
            else
            {
                airsupportUsable = false;
            }
        }
        else
        {
            airsupportUsable = false;
        }
    }

    /// <summary>
    /// Ignored before isStarted. levelEndCheck is looked up here if FetchHandles found none, and
    /// the flags are refreshed so InGameMenu.SetSelected reads current values.
    /// </summary>
    public void ShowPauseMenu()
    {
	if (isStarted)
	{
        PauseGame.Pause();
        CheckActivatedButtons();
        if (levelEndCheck == null)
        {
            levelEndCheck = GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>();
        }
        levelEndCheck.AddMenuUseToFlurry("PAUSE_MENU_USED_COUNT");
        isPauseMenuShowing = true;
	}
    }

    /// <summary>
    /// Removes any purchase objects created by BuyMoreCommandPoints and clears the showing flag. It
    /// does not unpause.
    /// </summary>
    public void HidePauseMenu()
    {
        DestroyBuyPrefabs();

        isPauseMenuShowing = false;
        GameObject.FindGameObjectWithTag("Features").GetComponent<SoldierMove>().DoNotTakeNextTouch();
    }

    public bool IsMenuShowing()
    {
        return isPauseMenuShowing;
    }

    public void PlayPlaneFlyby()
    {
        AudioSource.PlayClipAtPoint(planeFlybyAudio, Vector3.zero, planeFlybyVolume);
    }

    /// <summary>
    /// The price passed to AddCPUseToFlurry is read again from getPrice after the purchase, not
    /// taken from the charge itself.
    /// </summary>
    public void BuyParatrooper()
    {
        if (UseCommandPoints.buyItem("Paratrooper", true))
        {
            paraHandle.CallParatrooper();
            PlayPlaneFlyby();
            levelEndCheck.AddInGameBoughtToFlurry("PARATROOPER");
            levelEndCheck.AddCPUseToFlurry("CP_USED_IN_LEVEL", UseCommandPoints.getPrice("Paratrooper"));
        }
    }
    public void BuyMedipack()
    {
        if (UseCommandPoints.buyItem("Medipack", true))
        {
            airsHandle.CallMedpackDrop(false, Vector3.zero, 0);
            PlayPlaneFlyby();
            isMediPackUsed = true;
            levelEndCheck.AddInGameBoughtToFlurry("MEDIPACK");
            levelEndCheck.AddCPUseToFlurry("CP_USED_IN_LEVEL", UseCommandPoints.getPrice("Medipack"));
        }
    }
    public void BuyIntelpack()
    {
        if (UseCommandPoints.buyItem("Intelpack", true))
        {
            GameObject.FindGameObjectWithTag("Features").transform.GetComponent<Map>().SetShowAllEnemies();
            levelEndCheck.AddInGameBoughtToFlurry("INTELPACK");
            levelEndCheck.AddCPUseToFlurry("CP_USED_IN_LEVEL", UseCommandPoints.getPrice("Intelpack"));
        }
    }
    public void BuyGrenades()
    {
        if (UseCommandPoints.buyItem("Grenade", true))
        {
            airsHandle.CallGranadeDrop(false, Vector3.zero, 0);
            PlayPlaneFlyby();
            levelEndCheck.AddInGameBoughtToFlurry("GRENADE");
            levelEndCheck.AddCPUseToFlurry("CP_USED_IN_LEVEL", UseCommandPoints.getPrice("Grenade"));
        }
    }
    public void BuyBazooka()
    {
        if (UseCommandPoints.buyItem("Bazooka", true))
        {
            airsHandle.CallBazookaDrop(false, Vector3.zero, 0);
            PlayPlaneFlyby();
            levelEndCheck.AddInGameBoughtToFlurry("BAZOOKA");
            levelEndCheck.AddCPUseToFlurry("CP_USED_IN_LEVEL", UseCommandPoints.getPrice("Bazooka"));
        }
    }
    public void BuyAirStrike()
    {
        if (UseCommandPoints.buyItem("AirStrike", true))
        {
            airsHandle.CallAirStrikeDrop(false, Vector3.zero, 0);
            PlayPlaneFlyby();
            levelEndCheck.AddInGameBoughtToFlurry("AIR_STRIKE");
            levelEndCheck.AddCPUseToFlurry("CP_USED_IN_LEVEL", UseCommandPoints.getPrice("AirStrike"));
        }
    }

    /// <summary>
    /// Loads "Debrief" directly with Application.LoadLevel instead of going through the LevelLoad
    /// object.
    /// </summary>
    public void AbandonMission()
    {
        PauseGame.Unpause();
        GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>().AbandonMission();
        Application.LoadLevel("Debrief");
    }

}
