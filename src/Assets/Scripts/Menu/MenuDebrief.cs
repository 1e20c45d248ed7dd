/*
 * Runs the debrief screen shown after a mission. Start runs once: it grants command points for
 * stars newly beaten on this level, records the new star count, fills in the title and score rows,
 * spawns a row of soldier and specialist models with rank badges, advances campaign progress and
 * saves. Update then animates only the stars earned beyond the previous best. Each star launch
 * starts a coroutine that switches Update into counting the difficulty bonus row up toward its
 * total. Promotion coroutines wait out the star animation before swapping rank badges. The button
 * methods pick the next scene from the flags Start set.
 */
using UnityEngine;
using System.Collections;

public class MenuDebrief : MonoBehaviour 
{
	/// <summary>
	/// Set by Start when the campaign wraps past the last level, and read by ContinueButton to load
	/// the outro scene instead of the briefing.
	/// </summary>
	private bool showOutro = false;
	/// <summary>
	/// Base delay before promotions start. DrawSoldiers adds the star delay to it, so badges change
	/// only after the new stars have bounced in.
	/// </summary>
	private float waitTimeToPromote = 1.15f; 
	private float waitTimeToChangeRank = 0.5f; 
	/// <summary>
	/// Extra promotion delay per newly earned star. For example, going from 1 to 3 stars adds 0.9
	/// twice, so waitTimeToPromote becomes 1.15 + 1.8 = 2.95 seconds.
	/// </summary>
	private float waitDelayPromote = 0.9f;
	private const string facebookImageURL = "http://tinytroopers.example/images/screenshot_2.jpg";
	public AudioClip starSound;
	public Transform levelStartSoldier, deltaForce, machineGunner, medic, airborne, grenadier, tombStone, rank;
	/// <summary>
	/// Ranks at level start, filled by ProcessSoldiers and indexed in parallel with
	/// SoldierStorage.activeSoldiers in DrawSoldiers.
	/// </summary>
	public SoldierStorage.SoldierRanks[] oldRanks;
	private float waitDelayTimeToPromoteFromStars = 0f;
	private bool isFirstPromotion = true;
	public Transform promoteRankParticle; 
	private bool isPromotionAudioSetToPlay = false;
	public AudioClip promotionAudio;
	public AudioClip promotionEffectAudio;
	public float promotionEffectAudioDelay = 0.25f;
	public AudioClip difficultyBonusAudio;
	/// <summary>
	/// Command points granted in Start for the newly beaten star tiers only. Update uses it as a
	/// second ceiling for the animated bonus counter.
	/// </summary>
	private int difficultyBonusPoints = 0;
	private int levelEndBonusPoints = 0;
	
	private const string tinyTroopersURL = "http://tinytroopers.example/";
	
	private bool isEasyDifficultyBonus = false;
	private bool isMediumDifficultyBonus = false;
	private bool isHardDifficultyBonus = false;
	private float difficultyBonusTextDelay = 0.1f;
	/// <summary>
	/// Running value shown in the difficulty bonus row while it counts up. It is shared across
	/// stars, so each new star continues from where the previous one stopped.
	/// </summary>
	private int tempDifficultyBonusPoints = 0;
	private int tempTotalPoints;
	/// <summary>
	/// Sum of the bonus values of every star launched so far, added in WaitToSetDiffiCultyBonus. It
	/// caps the animated counter.
	/// </summary>
	private int difficultyMaxPoints;
	private float difficultyBonusTextCooldown = .02f;
	private float difficultyBonusTextCooldownCounter = 0f;
	private SpriteText difficultuBonusSpriteText, totalPointsSpriteText;
	private int starsGotThisLevel;
	private int starsAlready;
	
	/// <summary>
	/// Per-tick counter step as a fraction of the current tier's bonus. A bonus of 500 gives steps
	/// from 35 up to 54, since the integer Random.Range excludes highInt, so the count takes about
	/// ten ticks.
	/// </summary>
	private float lowIntFactor = 0.07f;
	private float highIntFactor = 0.11f;
	private int lowInt = 17;
	private int highInt = 29;
	/// <summary>
	/// Launch time of each star slot in Update's shifted clock. A value of 0 means the star has not
	/// launched yet, which LaunchStar and Update both test.
	/// </summary>
	private float[] launchedStars = new float[3];
	
	private void Start()
	{
		Screen.showCursor = true;
		var missionName = "--";
		var topic = "--";
		missionName = MenuProperties.nextLevel + ". " + TextManager.GetText("LEVEL_" + MenuProperties.nextLevel + "_TITLE");
		// This is read before SetLevelStars below overwrites the stored value. Update relies on it
		// to skip stars earned in earlier plays.
		starsAlready = MenuProperties.levelStars[MenuProperties.nextLevel-1];
		if (LevelStatics.isMissionPlayedSuccessfully)
		{
			starsGotThisLevel = LevelStatics.GetLevelStars();
			
			// Points are granted only when this play beats the stored star count. Each case adds
			// the bonus for every tier between the old count and the new one, plus one promote
			// delay per tier.
			if (MenuProperties.levelStars[MenuProperties.nextLevel-1] < LevelStatics.GetLevelStars()) // Harvest and send cp's to Command Point
			{
				var cpCount = 0;
				switch(LevelStatics.GetLevelStars())
				{
					case 3:
						// From 0 to 3 stars, the easy, medium and hard bonuses are all added, with
						// three delays. From 1 to 3, medium and hard are added. From 2 to 3, only
						// hard is added.
						if (MenuProperties.levelStars[MenuProperties.nextLevel-1] == 0)
						{
							cpCount += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusEasy);
							cpCount += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusMedium);
							waitDelayTimeToPromoteFromStars += waitDelayPromote * 2f;
						}
						else if (MenuProperties.levelStars[MenuProperties.nextLevel-1] == 1)
						{
							cpCount += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusMedium);
							waitDelayTimeToPromoteFromStars += waitDelayPromote;
						}
						cpCount += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusHard);
						waitDelayTimeToPromoteFromStars += waitDelayPromote;
					break;
					
					case 2:
						if (MenuProperties.levelStars[MenuProperties.nextLevel-1] == 0)
						{
							cpCount += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusEasy);
							waitDelayTimeToPromoteFromStars += waitDelayPromote;
						}
						cpCount += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusMedium);
						waitDelayTimeToPromoteFromStars += waitDelayPromote;
					break;
					
					case 1:
						cpCount += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusEasy);
						waitDelayTimeToPromoteFromStars += waitDelayPromote;
					break;
				}
				
				difficultyBonusPoints = cpCount;
				
				CommandPoints.AddCommandPoints(cpCount);
				MenuProperties.SetLevelStars(MenuProperties.nextLevel-1, LevelStatics.GetLevelStars());
			}
			topic = TextManager.GetText("MISSION_SUCCESS");
			levelEndBonusPoints = GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.LevelEnd);
		}
		else
		{
			topic = TextManager.GetText("MISSION_FAILED");
			// On failure, the title turns red and every child of the share group moves to the
			// Disabled layer.
			transform.parent.FindChild("Topic").GetComponent<SpriteText>().Color = Color.red;
			var shareText = transform.parent.FindChild("Share");
			for (var i = 0; i < shareText.GetChildCount(); i++)
			{
				shareText.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Disabled");
			}
		}
		transform.parent.FindChild("MissionName").GetComponent<SpriteText>().Text = missionName;
		transform.parent.FindChild("Topic").GetComponent<SpriteText>().Text = topic;
		// These two Score texts are cached because Update rewrites them each tick while counting
		// the bonus.
		difficultuBonusSpriteText = transform.parent.FindChild("LevelStats").FindChild("LevelStat2").FindChild("Score").GetComponent<SpriteText>();
		totalPointsSpriteText = transform.parent.FindChild("LevelStats").FindChild("LevelStat3").FindChild("Score").GetComponent<SpriteText>();
		// ProcessSoldiers must run before DrawSoldiers, which indexes oldRanks. SetStars and
		// SetStatTexts set the initial values that Update later animates.
		ProcessSoldiers();
		SetStars();
		SetStatTexts();
		DrawSoldiers();
		
 		// Clear all player bought items.
		PlayerPurchasedStuff.clearSpendables();
		
		// Progress if success.
		if (LevelStatics.isMissionPlayedSuccessfully && !MenuProperties.isSingleMission)
		{
			MenuProperties.nextLevel++;
			MenuProperties.campaignProgress++;
			if (MenuProperties.levelProgress < MenuProperties.nextLevel)
			{
				MenuProperties.levelProgress = MenuProperties.nextLevel;
			}
			// Past the last level, the campaign restarts at level 1 and showOutro tells
			// ContinueButton to load the outro.
			if (MenuProperties.nextLevel > SoldiersGlobalData.MAX_LEVEL_COUNT)
			{
				showOutro = true;
				MenuProperties.nextLevel = 1;
				MenuProperties.campaignProgress = 1;
			}
		}
		
		// Allow menu control.
		MenuProperties.clearStack();
		MenuProperties.menuStack.Push("MenuMain");
		
		// Transfer soldiers from active to living.
		if (!MenuProperties.isSingleMission)
		{
			SoldierStorage.MoveActiveSoldiersToLiving();
		}
		else
		{
			SoldierStorage.EmptyActiveSoldiers();
		}
		
		SaveSystem.Save(); // Save progress.
		SaveSystem.SaveSoldiers();
	}
	
	private void Update()
	{
		var starCount = starsGotThisLevel;
		var time = Time.timeSinceLevelLoad;
		float factor = 0.9375f; // Height / width of star.
		float delayInBetween = 0.75f; // In seconds.
		float scale = 7;
		float delayBeforeFirst = 0.5f;
		float delayAfterBounce = 0.4f;
		
		// The clock is shifted by one full star slot (1.15 s) per star already held, so the first
		// new star still launches 0.5 s after load. With 1 star held and 3 earned, star 1 launches
		// at 0.5 s real time and star 2 at 1.65 s.
		time += (delayInBetween + delayAfterBounce) * starsAlready;
		
		for (var i = starsAlready; i < starCount; i++)
		{
			// LaunchStar ignores repeat calls, so testing every frame launches each star only
			// once.
			if (time > (i * (delayInBetween + delayAfterBounce) + delayBeforeFirst))
				LaunchStar(i, time);
		}
	
		for (var i = starsAlready; i < starCount; i++)
		{
			if (launchedStars[i] > 0)
			{
				// Elapsed shifted time is scaled by 0.75 and capped at the 0.75 duration, so
				// bounceOut sees a normalised time from 0 to 1 over one real second, ending at
				// full size.
				var factorTime = (time - launchedStars[i]) * delayInBetween;
				if (factorTime > (delayInBetween)) factorTime = delayInBetween;
				scale = bounceOut(factorTime, 0, 1, delayInBetween) * scale;
			}
			else
			{
				// A star that has not launched has zero scale, so it stays invisible even though
				// SetStars enabled its renderer.
				scale = 0;
			}
			transform.parent.FindChild("Stars").FindChild("Star" + i).localScale = new Vector3(scale, scale * factor, scale);
		}
		
		// Difficulty Bonus textt
		if (isEasyDifficultyBonus)
		{
			if (tempDifficultyBonusPoints < difficultyMaxPoints  && tempDifficultyBonusPoints < difficultyBonusPoints)
			{
				if (difficultyBonusTextCooldownCounter <= 0)
				{
					difficultyBonusTextCooldownCounter = difficultyBonusTextCooldown;
					// Random.Range with integer arguments excludes highInt, so the step is lowInt
					// up to highInt - 1.
					tempDifficultyBonusPoints += Random.Range(lowInt, highInt);
					
					if (tempDifficultyBonusPoints > difficultyMaxPoints)
						tempDifficultyBonusPoints = difficultyMaxPoints;
					
					difficultuBonusSpriteText.Text = Functions.GetSpaceToCPAmount(tempDifficultyBonusPoints.ToString());
					totalPointsSpriteText.Text = Functions.GetSpaceToCPAmount((tempTotalPoints + tempDifficultyBonusPoints).ToString());
				}
				else
				{
					difficultyBonusTextCooldownCounter -= Time.deltaTime;
				}
			}
		}
		else
		{
			// The medium and hard branches repeat the easy branch. Only the step sizes differ, and
			// WaitToSetDiffiCultyBonus sets those before raising the flag.
			if (isMediumDifficultyBonus)
			{
				if (tempDifficultyBonusPoints < difficultyMaxPoints  && tempDifficultyBonusPoints < difficultyBonusPoints)
				{
					if (difficultyBonusTextCooldownCounter <= 0)
					{
						difficultyBonusTextCooldownCounter = difficultyBonusTextCooldown;
						tempDifficultyBonusPoints += Random.Range(lowInt, highInt);
						
						if (tempDifficultyBonusPoints > difficultyMaxPoints)
							tempDifficultyBonusPoints = difficultyMaxPoints;
						
						difficultuBonusSpriteText.Text = Functions.GetSpaceToCPAmount(tempDifficultyBonusPoints.ToString());
						totalPointsSpriteText.Text = Functions.GetSpaceToCPAmount((tempTotalPoints + tempDifficultyBonusPoints).ToString());
					}
					else
					{
						difficultyBonusTextCooldownCounter -= Time.deltaTime;
					}
				}
			}
			else
			{
				if (isHardDifficultyBonus)
				{
					if (tempDifficultyBonusPoints < difficultyMaxPoints  && tempDifficultyBonusPoints < difficultyBonusPoints)
					{
						if (difficultyBonusTextCooldownCounter <= 0)
						{
							difficultyBonusTextCooldownCounter = difficultyBonusTextCooldown;
							tempDifficultyBonusPoints += Random.Range(lowInt, highInt);
							
							if (tempDifficultyBonusPoints > difficultyMaxPoints)
								tempDifficultyBonusPoints = difficultyMaxPoints;
							
							difficultuBonusSpriteText.Text = Functions.GetSpaceToCPAmount(tempDifficultyBonusPoints.ToString());
							totalPointsSpriteText.Text = Functions.GetSpaceToCPAmount((tempTotalPoints + tempDifficultyBonusPoints).ToString());
						}
						else
						{
							difficultyBonusTextCooldownCounter -= Time.deltaTime;
						}
					}
				}
			}
		}
	}
	
	private void LaunchStar(int index, float time)
	{
		// Records the launch time and fires the star's particle effect and sound. It also
		// schedules the bonus counter for this tier 0.1 s later.
		if (launchedStars[index] <= 0)
		{
			launchedStars[index] = time;
			transform.parent.FindChild("Stars").FindChild("particle_star_earned" + index).GetComponent<ParticleSystem>().Play();
			
			StartCoroutine("PlayStarSound");
			
			StartCoroutine(WaitToSetDiffiCultyBonus(difficultyBonusTextDelay, index));
		}
	}
	
	/// <summary>
	/// Star index 0, 1 or 2 maps to the easy, medium or hard bonus. It raises that tier's ceiling,
	/// makes it the active counting branch in Update, and sizes the count-up steps from that tier's
	/// value. The total baseline is reset to the mission points plus the level-end bonus.
	/// </summary>
	private IEnumerator WaitToSetDiffiCultyBonus(float seconds, int index)
	{
		yield return new WaitForSeconds(seconds);
		
		switch(index)
		{
			case 0:
				tempTotalPoints = LevelStatics.GetAllSummedCP() + levelEndBonusPoints;
				difficultyMaxPoints += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusEasy);
				isEasyDifficultyBonus = true;
				isMediumDifficultyBonus = false;
				isHardDifficultyBonus = false;
				
				lowInt = (int)(lowIntFactor * GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusEasy));
				highInt = (int)(highIntFactor * GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusEasy));
				
				if (difficultyBonusAudio != null)
					AudioSource.PlayClipAtPoint(difficultyBonusAudio, Vector3.zero);
			break;
			
			case 1:
				tempTotalPoints = LevelStatics.GetAllSummedCP() + levelEndBonusPoints;
				difficultyMaxPoints += GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusMedium);
				isEasyDifficultyBonus = false;
				isMediumDifficultyBonus = true;
				isHardDifficultyBonus = false;
				
				lowInt = (int)(lowIntFactor * GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusMedium));
				highInt = (int)(highIntFactor * GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusMedium));
				
				if (difficultyBonusAudio != null)
					AudioSource.PlayClipAtPoint(difficultyBonusAudio, Vector3.zero);
			break;
			
			case 2:
				tempTotalPoints = LevelStatics.GetAllSummedCP() + levelEndBonusPoints;
				difficultyMaxPoints +=  GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusHard);
				isEasyDifficultyBonus = false;
				isMediumDifficultyBonus = false;
				isHardDifficultyBonus = true;
				
				lowInt = (int)(lowIntFactor *  GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusHard));
				highInt = (int)(highIntFactor *  GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DifficultyBonusHard));
				
				if (difficultyBonusAudio != null)
					AudioSource.PlayClipAtPoint(difficultyBonusAudio, Vector3.zero);
			break;
		}
	}
	
	// A slight delay because this play method is too imprecise to play along with particle effect.
	private IEnumerator PlayStarSound()
	{
		yield return new WaitForSeconds(0.2f);
		AudioSource.PlayClipAtPoint(starSound, Vector3.zero);
	}
	
	/// <summary>
	/// Fills the four stat rows with the mission points, the level-end bonus, a bonus of 0 for
	/// Update to count up, and their sum without the bonus.
	/// </summary>
	private void SetStatTexts()
	{
		for (int i = 0; i < 4; i++)
		{
			transform.parent.FindChild("LevelStats").FindChild("LevelStat" + i).FindChild("Name").GetComponent<SpriteText>().Text = TextManager.GetText("DEBRIEF_EVENT_" + (i + 1));
			var score = "-1";
			switch(i)
			{
				case 0: score = Functions.GetSpaceToCPAmount(LevelStatics.GetAllSummedCP().ToString()); break;
				case 1: score = Functions.GetSpaceToCPAmount(levelEndBonusPoints.ToString()); break;
				case 2: score = "0"; break;
				case 3: score = Functions.GetSpaceToCPAmount((LevelStatics.GetAllSummedCP() + levelEndBonusPoints).ToString());break;
			}
			transform.parent.FindChild("LevelStats").FindChild("LevelStat" + i).FindChild("Score").GetComponent<SpriteText>().Text = score.ToString();
		}
	}
	
	/// <summary>
	/// Standard bounce-out easing. The time is divided by duration and mapped through four
	/// parabolic segments that rise to start + delta at the end. At normalised time 1, the last
	/// segment gives 7.5625 × (1 − 2.625/2.75)² + 0.984375 = 1.
	/// </summary>
	public static float bounceOut (float time, float start, float delta, float duration) 
	{
    	if ((time=time/duration) < (1/2.75f)) {
    		return delta*(7.5625f*time*time) + start;
    	} else if (time < (2/2.75f)) {
    		return delta*(7.5625f*(time-=(1.5f/2.75f))*time + .75f) + start;
    	} else if (time < (2.5f/2.75f)) {
    		return delta*(7.5625f*(time-=(2.25f/2.75f))*time + .9375f) + start;
    	} else {
    		return delta*(7.5625f*(time-=(2.625f/2.75f))*time + .984375f) + start;
    	}
    }
	
	/// <summary>
	/// Enables the meshes for the higher of the old and new star counts. On a failed mission
	/// starsGotThisLevel stays 0, so only previously earned stars show, and Update animates none of
	/// them.
	/// </summary>
	private void SetStars()
	{
		var starCount = starsGotThisLevel;
		if (starCount < starsAlready)
			starCount = starsAlready;

		for (var i = 0; i < starCount; i++)
		{
			transform.parent.FindChild("Stars").FindChild("Star" + i).GetComponent<MeshRenderer>().enabled = true;
		}
	}
	
	private Transform DrawModel(Transform model, int counter, int totalCount)
	{
		// The row is centred on x = 0 with 30 units between models. For 5 models, counter 0 to 4
		// gives x = −60, −30, 0, 30, 60.
		Transform x = Instantiate(model, new Vector3(30 * (-(totalCount-1) / 2f + counter), -76, -160), Quaternion.identity) as Transform;
		// Turns the model half a turn (π) around a nearly vertical axis so it faces the camera.
		x.transform.RotateAroundLocal(new Vector3(0, 1, -0.06f), Mathf.PI);
		x.transform.localScale = new Vector3(7, 7, 7);
		if (x.transform.animation != null) 
		{
			foreach(AnimationState state in x.transform.animation) 
			{
				// Random animation speeds between 0.4 and 1.2 keep the spawned models from moving
				// in step.
				state.speed = Random.Range(0.4f, 1.2f);
    		}
		}
		return x;
	}
	
	private void DrawSoldiers()
	{
		// Without active soldiers the whole row, specialists included, is skipped.
		if (SoldierStorage.activeSoldiers == null)
		{
			return;
		}
		
		// Counter used for draw position offsetting.
		int counter = 0;
		
		// Draw soldiers.
		SoldierStorage.SoldierData[] soldiers = SoldierStorage.activeSoldiers;
		// The layout width comes from the total soldier count, while the loop below runs over
		// activeSoldiers. The specialists continue the same counter, so they share one centred
		// row.
		var count = SoldierStorage.GetTotalSoldierCount();
		
		// Every soldier's promotion waits the same time, pushed back by the star animation delay
		// built in Start.
		waitTimeToPromote += waitDelayTimeToPromoteFromStars;
		
		var soldiersCount = soldiers.Length;
		for (var i = 0; i < soldiersCount; i++) 
		{
			var x = 30 * (-(count-1) / 2f + counter);
			Transform soldier;
			if (!soldiers[i].isDead)
			{
				soldier = DrawModel(levelStartSoldier, counter, count);
	 		 	// Finds the face material on the Cylinder002 child and gives it the texture loaded
	 		 	// from Resources for this soldier's faceId.
	 		 	for (var j = 0; j < soldier.Find("Cylinder002").renderer.materials.Length; j++)
	        	{
	            	if ((soldier.Find("Cylinder002").renderer.materials[j]).name.Contains("soldier_face"))
	           		{
	               		soldier.Find("Cylinder002").renderer.materials[j].mainTexture =
	               		(Texture2D)Resources.Load("SoldierFace/soldier_face" + soldiers[i].faceId, typeof(Texture2D));
	           		}
	        	}
			}
			else
			{
				soldier = DrawModel(tombStone, counter, count);
				// Tombstones are raised 4 units to stand on the same line as the soldier models.
				soldier.transform.Translate(new Vector3(0f, 4f, 0f));
			}
			counter++;
			

			// The rank badge shows the rank held at level start. WaitToPromote later swaps it if
			// the rank computed from the current XP differs.
			var _rank = Instantiate(rank, new Vector3(x, -26, -160), rank.transform.rotation) as Transform;
			_rank.renderer.material.SetTexture("_MainTex", RankTextureFetcher.GetTexture(oldRanks[i], false));
			StartCoroutine(WaitToPromote(waitTimeToPromote, soldier, _rank, oldRanks[i], SoldierStorage.GetRank(soldiers[i].xp)));
			
			// The promotion fanfare is scheduled once, for the first living model whose rank
			// changed. It plays 0.5 s before the promotion, or at once if the promotion delay is
			// 0.5 s or less.
			if (!isPromotionAudioSetToPlay && soldier.GetComponent<CharacterBase>() != null && oldRanks[i] != SoldierStorage.GetRank(soldiers[i].xp))
			{
				isPromotionAudioSetToPlay = true;
				StartCoroutine(WaitToPlayPromotionAudio(waitTimeToPromote > 0.5f ? waitTimeToPromote - 0.5f : 0f));
			}
				
			if (!MenuProperties.isSingleMission)
			{
				// Soldier names are shown only in campaign play. Single missions leave the badge
				// text blank.
				_rank.GetComponentInChildren<SpriteText>().Text = soldiers[i].name;			
			}
			else
			{
				_rank.GetComponentInChildren<SpriteText>().Text = string.Empty;
			}
		}
		
		// Draw specialists.
		var specialistCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce);
		if (specialistCount > 0)
		{
			Transform x;
			// Each specialist type uses a fixed slot in specialistData: 0 for delta force, 1 for
			// machine gunner, 2 for medic, 4 for airborne and 5 for grenadier. A model is drawn
			// only when the player bought that item.
			if (SoldierStorage.specialistData[0].alive)
			{
				x = DrawModel(deltaForce, counter, count);
			}
			else
			{
				x = DrawModel(tombStone, counter, count);
				x.transform.Translate(new Vector3(0f, 4f, 0f));
			}
			counter++; 
		}
		// The machine gunner is drawn once per unit counted in its slot, and all copies share that
		// slot's alive flag.
		for (int i = 0; i < SoldierStorage.specialistData[1].count; i++)
		{
			specialistCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner);
			if (specialistCount > 0)
			{
				Transform x;
				if (SoldierStorage.specialistData[1].alive)
				{
					x = DrawModel(machineGunner, counter, count);
				}
				else
				{
					x = DrawModel(tombStone, counter, count);
					x.transform.Translate(new Vector3(0f, 4f, 0f));
				}
				counter++; 
			}
		}
		specialistCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic);
		if (specialistCount > 0)
		{
			Transform x;
			if (SoldierStorage.specialistData[2].alive)
			{
				x = DrawModel(medic, counter, count);
			}
			else
			{
				x = DrawModel(tombStone, counter, count);
				x.transform.Translate(new Vector3(0f, 4f, 0f));
			}
			counter++; 
		}

		specialistCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne);
		if (specialistCount > 0)
		{
			Transform x;
			if (SoldierStorage.specialistData[4].alive)
			{
				x = DrawModel(airborne, counter, count);
			}
			else
			{
				x = DrawModel(tombStone, counter, count);
				x.transform.Translate(new Vector3(0f, 4f, 0f));
			}
			counter++; 
		}
		specialistCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier);
		if (specialistCount > 0)
		{
			Transform x;
			if (SoldierStorage.specialistData[5].alive)
			{
				x = DrawModel(grenadier, counter, count);
			}
			else
			{
				x = DrawModel(tombStone, counter, count);
				x.transform.Translate(new Vector3(0f, 4f, 0f));
			}
			counter++; 
		}
	}
	
	private IEnumerator WaitToPromote(float seconds, Transform soldier, Transform rankTransform, SoldierStorage.SoldierRanks oldRank, SoldierStorage.SoldierRanks newRank)
	{
		// When the rank has not changed, the coroutine just ends after the wait and nothing is
		// shown.
		yield return new WaitForSeconds(seconds);
		
		if (oldRank != newRank)
		{
			if (isFirstPromotion)
			{
				isFirstPromotion = false;
				waitTimeToPromote -= waitDelayTimeToPromoteFromStars;
			}
				
			if (soldier != null)
			{
				// The attention clip runs once on layer 200 so it overrides the idle animation,
				// through a cross-fade. Models without CharacterBase or without that clip are
				// skipped.
				if (soldier.GetComponent<CharacterBase>() != null && soldier.transform.animation["attention"] != null)
				{
					soldier.transform.animation["attention"].wrapMode = WrapMode.Once;
					soldier.transform.animation["attention"].layer = 200;
					soldier.transform.animation.CrossFade("attention");
				}
			}
				
			// The badge swap follows the attention animation by 0.5 s. Its particle and effect
			// sound come after that.
			StartCoroutine(WaitToChangeRank(waitTimeToChangeRank, rankTransform, newRank));
		}
	}
	
	private IEnumerator WaitToChangeRank(float seconds, Transform rankTransform, SoldierStorage.SoldierRanks newRank)
	{
		yield return new WaitForSeconds(seconds);
		
		// The promotion particle spawns at the badge, offset by −5 on z.
		Instantiate(promoteRankParticle, rankTransform.position + new Vector3(0f, 0f, -5f), promoteRankParticle.rotation);
		rankTransform.renderer.material.SetTexture("_MainTex", RankTextureFetcher.GetTexture(newRank, false));
		
		StartCoroutine(WaitToPlayPromotionEffectAudio(promotionEffectAudioDelay));
	}
	
	private IEnumerator WaitToPlayPromotionAudio(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (promotionAudio != null)
			AudioSource.PlayClipAtPoint(promotionAudio, Vector3.zero);
	}
	
	private IEnumerator WaitToPlayPromotionEffectAudio(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (promotionEffectAudio != null)
			AudioSource.PlayClipAtPoint(promotionEffectAudio, Vector3.zero);
	}
	
	private void ProcessSoldiers()
	{
		// Captures the ranks recorded at level start before DrawSoldiers compares them with the
		// ranks derived from current XP.
		SoldierStorage.SoldierRanks[] ranks = LevelStatics.GetSoldierRanksInLevelStart();
		
		oldRanks = ranks;
	}
	
	private void ContinueButton()
	{
		// In the campaign, nextLevel has already been advanced by Start. The outro takes priority,
		// then the one-time chapter 2 and 3 intros at levels 11 and 21, then the briefing.
		if (!MenuProperties.isSingleMission)
		{
			if (showOutro)
			{
				// Clears the intro-shown flags and turns on new game plus before saving, so the
				// next pass through the campaign shows the chapter intros again.
				MenuProperties.ResetIsChapterIntroShown();
				MenuProperties.isNewGamePlus = true;
				SaveSystem.Save();
				SaveSystem.SaveSoldiers();
				GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("chapter4_intro", -550);
			}
			else if (MenuProperties.nextLevel == 11 && MenuProperties.isChapterIntroShown[1] == false)
			{
				// The flag is set and saved before loading, so the chapter intro plays only once.
				MenuProperties.isChapterIntroShown[1] = true;
				SaveSystem.Save();
				SaveSystem.SaveSoldiers();
				GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("chapter2_intro", -550);
			}
			else if (MenuProperties.nextLevel == 21 && MenuProperties.isChapterIntroShown[2] == false)
			{
				MenuProperties.isChapterIntroShown[2] = true;
				SaveSystem.Save();
				SaveSystem.SaveSoldiers();
				GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("chapter3_intro", -550);
			}
			else
			{
				GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("Briefing", -550);
			}
		}
		else
		{
			// A won single mission returns to chapter select and leaves single-mission mode. A
			// lost one goes back to the briefing.
			if (LevelStatics.isMissionPlayedSuccessfully)
			{
				MenuProperties.isSingleMission = false;
				GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("ChapterSelect", -550);
			}
			else
			{
				GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("Briefing", -550);
			}
		}
	}
	
	private void BackButton()
	{
		// Loads the main menu directly, bypassing the LevelLoader object that ContinueButton uses.
		Application.LoadLevel("MenuMain");
	}
	
	/* Social Networking Part */
	
	private void FacebookButton()
	{
		// Posts the localised message, game name and caption with the game's link and screenshot.
		SocialNetworking.PostMessageWithLinkAndLinkToImageFacebook(TextManager.GetText("FACEBOOK_MESSAGE"),
																   tinyTroopersURL,
																   TextManager.GetText("GAME_NAME"),
																   facebookImageURL,
																   TextManager.GetText("FACEBOOK_CAPTION"));
	}
	
	private void TwitterButton()
	{
		SocialNetworking.PostMessageTwitter(TextManager.GetText("TWITTER_MESSAGE"));
	}
}
