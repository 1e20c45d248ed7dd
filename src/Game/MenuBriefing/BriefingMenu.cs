/*
 * Builds the pre-mission briefing screen and lets the player act on it. Start fills in the level
 * title, briefing text, collected-dogtag counter, map image and background scale, then lays out
 * the squad and shows any pending popups (difficulty hint, referral reward, at most one newly
 * unlocked specialist). UpdateSoldiers rebuilds the squad row; when called with false it first
 * shows each soldier's rank from oldRanks and then runs the chain WaitToPromote, WaitToChangeRank,
 * WaitToPlayPromotionEffectAudio to animate promotions. The remaining methods start the mission,
 * open the upgrades scene, go back, or move the store panel.
 */
using UnityEngine;
using System.Collections;

public class BriefingMenu : MonoBehaviour {

	
	private string title;
	private string body;
	

	// soldiers
	public Transform levelStartSoldier;
	public Transform deltaForce;
	public Transform machineGunner;
	public Transform medic; 
	public Transform airborne;
	public Transform grenadier;
	
	/// <summary>
	/// Prefab for the rank badge placed above each living soldier; its texture is swapped on
	/// promotion.
	/// </summary>
	public Transform rank;

    public GameObject randomIdleAnimation;
    private RandomIdleAnimation randomIdleAnimationScript;
	/// <summary>
	/// Delay before a soldier snaps to attention; with both delays at 0.5 the badge texture changes
	/// 1.0 s after UpdateSoldiers(false) and the effect sound follows promotionEffectAudioDelay
	/// later (1.25 s by default).
	/// </summary>
	private float waitTimeToPromote = 0.5f;
	private float waitTimeToChangeRank = 0.5f;
	public float promotionEffectAudioDelay = 0.25f;

    /// <summary>
    /// Ranks captured by SetOldRanks, indexed like SoldierStorage.activeSoldiers.
    /// UpdateSoldiers(false) shows these and promotes any soldier whose current rank differs.
    /// </summary>
    public SoldierStorage.SoldierRanks[] oldRanks;
	
	public Transform promoteRankParticle;
	
	/// <summary>
	/// Keeps the promotion fanfare to one play per UpdateSoldiers(false) pass even if several
	/// soldiers are promoted; SetOldRanks clears it.
	/// </summary>
	private bool isPromotionAudioSetToPlay = false;
	
	public AudioClip promotionAudio;
	public AudioClip promotionEffectAudio;
	
	/// <summary>
	/// StartMission stores this as the last difficulty selection and passes it plus one to
	/// SetLevelStars, so the default 1 gives 2.
	/// </summary>
	public int selectedDifficultyLevel = 1;
	
	/// <summary>
	/// Records which specialist unlock popup Start showed, if any.
	/// </summary>
	public PlayerPurchasedStuff.ItemType showedPopup;

    private bool showNotificationAboutFriendCodeUsed = false;

	private bool storeHidden = true;
	
	// awake
	void Awake() {
	}

	// Use this for initialization
	void Start () {
		
		// update the dogtag status
		transform.parent.FindChild("Briefing").FindChild("ListItemsPos").FindChild("CollectableDG").GetComponent<SpriteText>().Text = 
			(DogTags.GetDogTagsOriginalCountInLevel(MenuProperties.nextLevel) - DogTags.GetRemainingDogTagsInLevel(MenuProperties.nextLevel)) + "/" + DogTags.GetDogTagsOriginalCountInLevel(MenuProperties.nextLevel);
		
		// Widens the background to the screen aspect ratio at height 20; a 1920x1080 screen gives
		// an x scale of about 35.6.
		Transform background = transform.parent.FindChild("Background").transform;
		background.localScale = new Vector3((float)Screen.width/(float)Screen.height*20f , 1, 20);
		
		// The title is the level number, a period and the localized title, looked up by a key
		// built from the level number.
		title = "" + MenuProperties.nextLevel + ". " + TextManager.GetText("LEVEL_" + MenuProperties.nextLevel + "_TITLE");
		body = TextManager.GetText("LEVEL_" + MenuProperties.nextLevel + "_BRIEFING");
		
		// The last word of the briefing text, after its final space, is treated as a text key; if
		// the text has no space, LastIndexOf gives -1 and the whole body is taken.
		string temp = body.Substring(body.LastIndexOf(" ") + 1);
		string replacewith = "\n" + TextManager.GetText("LEVEL_BRIEFING_OBJECTIVE") + " " + TextManager.GetText(temp);
		// Replace swaps every occurrence of that last word, not only the final one, for a line
		// break, the objective label and the word's localized text.
		body = body.Replace(temp, replacewith);
		transform.parent.FindChild("TopBar").FindChild("TitlePos").FindChild("LabelTitle").GetComponent<SpriteText>().Text = title;
		
		transform.parent.FindChild("Briefing").FindChild("DescriptionPos").FindChild("LabelBriefing").GetComponent<SpriteText>().Text = body;

		Texture2D mapTexture = (Texture2D)Resources.Load("Maps/map_level" + MenuProperties.nextLevel,typeof(Texture2D));
		transform.parent.FindChild("Briefing").FindChild("ListItemsPos").FindChild("ImageMap").renderer.material.SetTexture("_MainTex",mapTexture);

        // Allocated empty before UpdateSoldiers so the array exists; the local call below reads
        // current ranks and never touches it.
        oldRanks = new SoldierStorage.SoldierRanks[10];

		UpdateSoldiers(true);
	
		// The difficulty hint is shown once; the flag is saved at once so it survives a restart.
		if (!PopupProperties.isDifficultyShown) {
			PopupNotificationEZ.ShowPopup(TextManager.GetText("POPUP_DIFFICULTY"), PopupNotificationEZ.imageType.Difficulty);
			PopupProperties.isDifficultyShown = true;
			SaveSystem.Save();
		}
        if (MenuRefererProperties.waitingForReward)
        {
            showNotificationAboutFriendCodeUsed = true;
            // The pending flag is cleared before the command points are granted, and both are
            // saved together, so the reward is paid once.
            MenuRefererProperties.waitingForReward = false;
            PopupNotificationEZ.ShowPopup(TextManager.GetText("POPUP_REFERER_UNLOCKED"), PopupNotificationEZ.imageType.CommandPoints);
            CommandPoints.AddCommandPoints(GameSettings.refererCommandPoints);
            SaveSystem.Save();
        }
        // The else-if chain shows at most one specialist popup per visit, in the order airborne,
        // delta force, grenadier, medic, machine gunner; any others still unseen wait for later
        // visits.
        if (!PlayerPurchasedStuff.IsUnlockSpecialistsBought())
        {
            bool popupShown = false;

            if ((PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.airborne))
                               && (!PopupProperties.isAirborneShown))
            {
                PopupNotificationEZ.ShowPopup(TextManager.GetText("POPUP_AIRBORNE_UNLOCKED"), PopupNotificationEZ.imageType.Airborne);
                PopupProperties.isAirborneShown = true;
                popupShown = true;
                showedPopup = PlayerPurchasedStuff.ItemType.airborne;
            }
            else if ((PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.deltaForce))
                && (!PopupProperties.isDeltaForceShown))
            {
                PopupNotificationEZ.ShowPopup(TextManager.GetText("POPUP_DELTAFORCE_UNLOCKED"), PopupNotificationEZ.imageType.DeltaForce);
                PopupProperties.isDeltaForceShown = true;
                popupShown = true;
                showedPopup = PlayerPurchasedStuff.ItemType.deltaForce;
            }
            else if ((PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.grenadier))
                && (!PopupProperties.isGrenadierShown))
            {
                PopupNotificationEZ.ShowPopup(TextManager.GetText("POPUP_GRENADIER_UNLOCKED"), PopupNotificationEZ.imageType.Granadier);
                PopupProperties.isGrenadierShown = true;
                popupShown = true;
                showedPopup = PlayerPurchasedStuff.ItemType.grenadier;
            }
            else if ((PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.medic))
                && (!PopupProperties.isMedicShown))
            {
                PopupNotificationEZ.ShowPopup(TextManager.GetText("POPUP_MEDIC_UNLOCKED"), PopupNotificationEZ.imageType.Medic);
                PopupProperties.isMedicShown = true;
                popupShown = true;
                showedPopup = PlayerPurchasedStuff.ItemType.medic;
            }
            else if ((PlayerPurchasedStuff.isSpecialistAvailable(PlayerPurchasedStuff.ItemType.machineGunner))
                && (!PopupProperties.isMachinegunnerShown))
            {
                PopupNotificationEZ.ShowPopup(TextManager.GetText("POPUP_MACHINEGUNNER_UNLOCKED"), PopupNotificationEZ.imageType.MachineGunner);
                PopupProperties.isMachinegunnerShown = true;
                popupShown = true;
                showedPopup = PlayerPurchasedStuff.ItemType.machineGunner;
            }
            // Marks the store's soldier tab as having new items; BriefingStore.SelectExtraSoldiers
            // clears this mark.
            if (popupShown)
            {
                BriefingBuyStuff buyStuff = transform.parent.FindChild("Store").FindChild("BuyStuff").GetComponent<BriefingBuyStuff>();
                buyStuff.isNewSoldiers = true;
                SaveSystem.Save();
            }
        }

	}
	
	/// <summary>
	/// Rebuilds the row of soldier models. With isLocalCall true each badge shows the soldier's
	/// current rank. With false it shows the rank saved in oldRanks and starts a promotion
	/// coroutine per soldier, so SetOldRanks must have been called before the XP change for the
	/// animation to compare old and new ranks.
	/// </summary>
	public void UpdateSoldiers(bool isLocalCall) {
		
		// updating the soldierdata / new Xp values
		GetComponent<LevelSoldiersBriefing>().UpdateSoldierData(false);
		
		Transform soldiersParent = transform.parent.FindChild("Soldiers");
		
		// Clears models and badges from the previous build; Destroy takes effect at the end of the
		// frame, so indexing children while looping still reaches each one.
		int total = soldiersParent.GetChildCount();
		for (int i = 0; i < total; i++) {
			Destroy(soldiersParent.GetChild(i).gameObject);
		}

        // The idle animator is reset here and receives each new model below; SetRandomIdles runs
        // once all of them are added.
        if (randomIdleAnimation != null)
        {
            this.randomIdleAnimationScript = randomIdleAnimation.transform.GetComponent<RandomIdleAnimation>();
            this.randomIdleAnimationScript.ResetRandomIdles();
        }

        // Instantiate soldiers pictures
        int soldierCounter = 0;
		SoldierStorage.SoldierData[] activeSoldiers = SoldierStorage.activeSoldiers;
		// soldierCount sets the row centering, while soldierCounter advances for every model
		// placed, including the purchased specialists further down.
		int soldierCount = SoldierStorage.GetTotalSoldierCount();

        for (int i = 0; i < activeSoldiers.Length; i++)
        {
			if (!activeSoldiers[i].isDead) {
				// Spaces models 30 units apart around x = 0; with soldierCount 3 the positions are
				// -30, 0 and 30.
				float xPos = 30f*(-(float)(soldierCount-1)/2f+soldierCounter++);
				
				Transform tempSoldier = (Transform)Instantiate(levelStartSoldier,
					new Vector3(xPos, -76f, 70f),
					Quaternion.identity);
				
				// Finds the face material on the model's Cylinder002 mesh and loads the texture
				// for this soldier's faceId.
				for(int j = 0; j < tempSoldier.Find("Cylinder002").renderer.materials.Length; j++)
				{
					if (tempSoldier.Find("Cylinder002").renderer.materials[j].name.Contains("soldier_face"))
					{
						tempSoldier.Find("Cylinder002").renderer.materials[j].mainTexture =
						(Texture2D)Resources.Load("SoldierFace/soldier_face"+activeSoldiers[i].faceId,typeof(Texture2D));
					} 

				}
				
								
							
				tempSoldier.transform.parent = soldiersParent;
				
				// Turns the model half a turn around a slightly tilted up axis so it faces the
				// camera, then scales it up.
				tempSoldier.transform.RotateAroundLocal (new Vector3(0, 1, -0.06f), Mathf.PI);
				tempSoldier.transform.localScale = new Vector3(7,7,7);
	
				Transform tempRank = (Transform)Instantiate(rank,
					new Vector3(xPos, -26f, 0f),
					rank.transform.rotation);
				// In the non-local branch the badge starts at the old rank; WaitToPromote later
				// swaps it only if the rank changed.
				if (isLocalCall) {
					tempRank.renderer.material.SetTexture("_MainTex",
						RankTextureFetcher.GetTexture(SoldierStorage.GetRank(activeSoldiers[i].xp),false));
					tempRank.parent = soldiersParent;
				} else {
					tempRank.renderer.material.SetTexture("_MainTex",
						RankTextureFetcher.GetTexture(this.oldRanks[i],false));
					tempRank.parent = soldiersParent;
					StartCoroutine(WaitToPromote(waitTimeToPromote, tempSoldier, tempRank, this.oldRanks[i],SoldierStorage.GetRank(activeSoldiers[i].xp)));
					// The fanfare delay is waitTimeToPromote minus 0.5, floored at 0; the default
					// 0.5 gives 0, so it plays immediately.
					if (!this.isPromotionAudioSetToPlay && this.oldRanks[i] != SoldierStorage.GetRank(activeSoldiers[i].xp)) {
						this.isPromotionAudioSetToPlay = true;
						StartCoroutine(WaitToPlayPromotionAudio((waitTimeToPromote > 0.5f) ? waitTimeToPromote - 0.5f : 0f));
					}
				}
				// Resets the local z to 0 after parenting, so the badge sits in the parent's plane
				// whatever the world z.
				tempRank.localPosition = new Vector3(tempRank.localPosition.x, tempRank.localPosition.y, 0);
				
				// Names appear under the badges only in campaign play; in a single mission the
				// label is emptied.
				if (!MenuProperties.isSingleMission) {
					tempRank.GetComponentInChildren<SpriteText> ().Text = activeSoldiers[i].name;
				} else {
					tempRank.GetComponentInChildren<SpriteText> ().Text = string.Empty;
				}
				
				// Random playback speeds keep the idle animations out of step with each other.
				foreach (AnimationState state in tempSoldier.transform.animation) {
					state.speed = Random.Range(0.4f, 1f);
				}

                if (this.randomIdleAnimationScript != null)
                {
                    this.randomIdleAnimationScript.AddSoldier(tempSoldier);
                }
			}
		}
		// Instantiate purchased special soldiers, if any of them are bought
		
		int bought = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce);
		// Each purchased specialist type adds one model, in the order delta force, machine gunner,
		// medic, airborne, grenadier, continuing the same spacing after the regular soldiers. No
		// rank badge is created for these.
		if (bought > 0)
		{
			Transform tempSoldier = (Transform)Instantiate(deltaForce,
				new Vector3(30f*(-(float)(soldierCount-1)/2f+soldierCounter++), -76f, 70f),
				Quaternion.identity);
			tempSoldier.transform.RotateAroundLocal (new Vector3(0, 1, -0.06f), Mathf.PI);
			tempSoldier.transform.localScale = new Vector3(7,7,7);
			foreach (AnimationState state in tempSoldier.transform.animation) {
				state.speed = Random.Range(0.4f, 1.2f);
			}
			tempSoldier.transform.parent = soldiersParent;
            if (this.randomIdleAnimationScript != null)
            {
                this.randomIdleAnimationScript.AddSoldier(tempSoldier);
            }

			
		}
		bought = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner);
		if (bought > 0)
		{
			Transform tempSoldier = (Transform)Instantiate(machineGunner,
				new Vector3(30f*(-(float)(soldierCount-1)/2f+soldierCounter++), -76f, 70f),
				Quaternion.identity);
			tempSoldier.transform.RotateAroundLocal (new Vector3(0, 1, -0.06f), Mathf.PI);
			tempSoldier.transform.localScale = new Vector3(7,7,7);
			foreach (AnimationState state in tempSoldier.transform.animation) {
				state.speed = Random.Range(0.4f, 1f);
			}
			tempSoldier.transform.parent = soldiersParent;

            if (this.randomIdleAnimationScript != null)
            {
                this.randomIdleAnimationScript.AddSoldier(tempSoldier);
            }
		}
		bought = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic);
		if (bought > 0)
		{
			Transform tempSoldier = (Transform)Instantiate(medic,
				new Vector3(30f*(-(float)(soldierCount-1)/2f+soldierCounter++), -76f, 70f),
				Quaternion.identity);
			tempSoldier.transform.RotateAroundLocal (new Vector3(0, 1, -0.06f), Mathf.PI);
			tempSoldier.transform.localScale = new Vector3(7,7,7);
			foreach (AnimationState state in tempSoldier.transform.animation) {
				state.speed = Random.Range(0.4f, 1f);
			}
			tempSoldier.transform.parent = soldiersParent;

            if (this.randomIdleAnimationScript != null)
            {
                this.randomIdleAnimationScript.AddSoldier(tempSoldier);
            }
		}
		bought = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne);
		if (bought > 0)
		{
			Transform tempSoldier = (Transform)Instantiate(airborne,
				new Vector3(30f*(-(float)(soldierCount-1)/2f+soldierCounter++), -76f, 70f),
				Quaternion.identity);
			tempSoldier.transform.RotateAroundLocal (new Vector3(0, 1, -0.06f), Mathf.PI);
			tempSoldier.transform.localScale = new Vector3(7,7,7);
			foreach (AnimationState state in tempSoldier.transform.animation) {
				state.speed = Random.Range(0.4f, 1f);
			}
			tempSoldier.transform.parent = soldiersParent;

            if (this.randomIdleAnimationScript != null)
            {
                this.randomIdleAnimationScript.AddSoldier(tempSoldier);
            }
		}
		bought = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier);
		if (bought > 0)
		{
			Transform tempSoldier = (Transform)Instantiate(grenadier,
				new Vector3(30f*(-(float)(soldierCount-1)/2f+soldierCounter++), -76f, 70f),
				Quaternion.identity);
			tempSoldier.transform.RotateAroundLocal (new Vector3(0, 1, -0.06f), Mathf.PI);
			tempSoldier.transform.localScale = new Vector3(7,7,7);
			foreach (AnimationState state in tempSoldier.transform.animation) {
				state.speed = Random.Range(0.4f, 1f);
			}
			tempSoldier.transform.parent = soldiersParent;

            if (this.randomIdleAnimationScript != null)
            {
                this.randomIdleAnimationScript.AddSoldier(tempSoldier);
            }
		}

        if (this.randomIdleAnimationScript != null)
        {
            this.randomIdleAnimationScript.SetRandomIdles();
        }
    }
	
	/// <summary>
	/// After the delay, if the rank changed, plays the "attention" clip once on a high layer so it
	/// overrides the idle animation, then schedules the badge swap. Unchanged ranks end here with
	/// nothing shown.
	/// </summary>
	IEnumerator WaitToPromote(float seconds, Transform soldier, Transform rankTransform, SoldierStorage.SoldierRanks oldRank, SoldierStorage.SoldierRanks newRank)
	{
		yield return new WaitForSeconds(seconds);
		//Check if animations are enabled, if not, just change the texture
		if (oldRank != newRank) {
			if (soldier.transform.animation["attention"] != null) {
                soldier.transform.animation["attention"].wrapMode = WrapMode.Once;
                soldier.transform.animation["attention"].layer = 200;
                soldier.transform.animation.CrossFade ("attention");
			}
			// The badge swap waits another waitTimeToChangeRank seconds so it follows the salute.
			StartCoroutine(WaitToChangeRank(waitTimeToChangeRank, rankTransform, newRank));
		}
		
	}
	
	/// <summary>
	/// Spawns the promotion particle 5 units in front of the badge, swaps the badge texture to the
	/// new rank and schedules the effect sound.
	/// </summary>
	IEnumerator WaitToChangeRank(float seconds, Transform rankTransform, SoldierStorage.SoldierRanks newRank)
	{
		yield return new WaitForSeconds(seconds);
		// Unity objects destroyed by a later UpdateSoldiers compare equal to null, so a stale
		// coroutine skips the swap.
		if (rankTransform != null) {
			Instantiate(promoteRankParticle, 
				rankTransform.position + new Vector3(0,0,-5),
				promoteRankParticle.rotation);
			rankTransform.renderer.material.SetTexture("_MainTex",
				RankTextureFetcher.GetTexture(newRank,false));
			StartCoroutine(WaitToPlayPromotionEffectAudio(promotionEffectAudioDelay));
		}
	}
	
	IEnumerator WaitToPlayPromotionAudio(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (promotionAudio != null) {
		    AudioSource.PlayClipAtPoint(this.promotionAudio,Vector3.zero);
		}
	}

	IEnumerator WaitToPlayPromotionEffectAudio(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (promotionEffectAudio != null) {
		    AudioSource.PlayClipAtPoint(this.promotionEffectAudio,Vector3.zero);
		}
	}
	
	/// <summary>
	/// Captures each active soldier's current rank into oldRanks and re-arms the fanfare; the loop
	/// writes one slot per active soldier, so oldRanks must have at least that many entries.
	/// </summary>
	public void SetOldRanks() {
		this.isPromotionAudioSetToPlay = false;
		SoldierStorage.SoldierData[] activeSoldiers = SoldierStorage.activeSoldiers;
		for (int i = 0; i < activeSoldiers.Length; i++) {
			this.oldRanks[i] = SoldierStorage.GetRank(activeSoldiers[i].xp);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// Hands the screen over to the shop by setting BriefingManager's activeMenu to 1.
	/// </summary>
	void ChangeToShop() {
		transform.parent.GetComponent<BriefingManager>().activeMenu = 1;		
	}
	
	/// <summary>
	/// Resets the briefing state, stores the difficulty as stars and last selection, then loads the
	/// next level; single missions also reset their saved face ids first.
	/// </summary>
	void StartMission() {
		// set BriefingState
		MenuProperties.briefingState = 0;
		
		// set difficulty to stars
		LevelStatics.SetLevelStars(selectedDifficultyLevel+1);
		// save the new last state for selection of difficult
		MenuProperties.lastDifficultSelection = selectedDifficultyLevel;
		if (!MenuProperties.isSingleMission) {
			LoadLevelWithLoadScreen.Level(MenuProperties.nextLevel);
		} else {
			SingleMissionFaceIds.ResetSingleMissionFaceIds();
			LoadLevelWithLoadScreen.Level(MenuProperties.nextLevel);
		}
	}
	
	/// <summary>
	/// Store visibility is controlled only by position: x = 0 puts it in place, and HideStoreInMenu
	/// moves it to x = 300.
	/// </summary>
	void ShowStoreInMenu() {
		GameObject.Find("Store").transform.position = new Vector3(0,0,0);
	}
	
	void HideStoreInMenu() {
		GameObject.Find("Store").transform.position = new Vector3(300,0,0);
	}
	
	/// <summary>
	/// Before leaving for the upgrades scene, campaign play returns the active squad to the living
	/// pool, while a single mission saves its face ids and empties the active squad. pushMenu runs
	/// before LoadLevel so the menu stack can return here.
	/// </summary>
	void StoreInMenu() {
		
		if (!MenuProperties.isSingleMission) {
			SoldierStorage.MoveActiveSoldiersToLiving();
		} else {
			SingleMissionFaceIds.SaveSingleMissionFaceIds(SoldierStorage.activeSoldiers);
			SoldierStorage.EmptyActiveSoldiers();
		}
		MenuProperties.pushMenu();
		Application.LoadLevel ("MenuUpgrades");
	}
	
	/// <summary>
	/// Going back releases the active squad in the same way as StoreInMenu, saves progress and
	/// soldiers, and pops the menu stack. A single mission also resets its face ids and clears the
	/// single-mission flag before saving, so the flag is not stored as set.
	/// </summary>
	void BackInMenu() {			
		if (!MenuProperties.isSingleMission) {
			SoldierStorage.MoveActiveSoldiersToLiving();
			SaveSystem.Save();
			SaveSystem.SaveSoldiers();
			MenuProperties.popMenu();
		} else {
			SingleMissionFaceIds.ResetSingleMissionFaceIds();
			SoldierStorage.EmptyActiveSoldiers();
			MenuProperties.isSingleMission = false;
			SaveSystem.Save();
			SaveSystem.SaveSoldiers();
			MenuProperties.popMenu();
		}
	}
	

}
