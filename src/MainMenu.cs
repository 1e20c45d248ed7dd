/*
 * Drives the main menu scene. Start does session-wide setup once, guarded by the static
 * MenuProperties.mainMenuLoaded flag. On every entry it then applies a profile reset or reload,
 * fills the item list and shows one-time popups. Button handlers and the optional OnGUI grid
 * switch scenes, several of them calling MenuProperties.pushMenu first. Escape opens the exit
 * dialog or, while the cursor prompt is open, quits at once.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	private const string twitterURL = "https://social.example/#!/studio";
	private const string facebookURL = "http://www.social.example/gamepage";

	/// <summary>
	/// Each entry is both a button label and the key OnGUI dispatches on; Start adds six of them.
	/// </summary>
	ArrayList menuItems = new ArrayList();
	public Transform CampaignButton;
	public Transform MissionsButton;

	int heightFactor;

	public bool useOnGUICursor = true;
	public bool useOnGUI = false;

	public GameObject settingsPrefab;

	public GameObject ExitDialog;

	void Awake () {
		Application.targetFrameRate = 60;
	}

	void Start () {
		// Cleared on every entry; the ChapterSelect item in OnGUI sets it again before loading
		// that scene.
		MenuProperties.levelSelector = false;

		// The static flag survives scene loads, so coming back to the menu skips reloading
		// language, saves and pools.
		if (!MenuProperties.mainMenuLoaded) {

			TextManager.LoadLanguage(ProfileCore.getLanguage());
			SaveSystem.Load();
			SaveSystem.LoadSoldiers();
			SaveSystem.LoadSettings();
			UseCommandPoints.Start();
			UseDogTags.Start();
			LevelStatics.gameMode = GameSettings.GameMode.Mission;
			PlayerPurchasedStuff.Start();
			SoldiersGlobalData.Start();
			NamePool.init();
			RankPool.init();

			MenuProperties.mainMenuLoaded = true;
			
			if(GameSettings.useHardwareCursor){
				GameObject init = GameObject.FindGameObjectWithTag("LevelInit");
				if(init != null){
					init.transform.GetComponent<MyDeviceOrientation>().InitCursor();
				}
			}
			
			AudioListener.volume = GameSettings.masterVolume;
			

		}
		

	
		// Checked on every entry, not only the first; a pending profile reset takes precedence
		// over a reload.
		if (ProfileCore.DoWeResetProfile()) {
			SaveSystem.Reset();
			SaveSystem.ResetSoldiers();
		}
		else if (ProfileCore.DoWeNeedReload()) {
			SaveSystem.Load();
			SaveSystem.LoadSoldiers();
		}

		menuItems.Add ("Zombie");
		menuItems.Add ("Campaign");
		menuItems.Add ("SingleMissions");
		menuItems.Add ("LevelSelect");
		menuItems.Add ("ChapterSelect");
		menuItems.Add ("Reset");

		// The flag is saved right away, so this popup is shown at most once.
		if (!PopupProperties.isNewGamePlusShown && MenuProperties.isNewGamePlus) {
			PopupNotificationEZ.ShowPopup(TextManager.GetText("POPUP_NEWGAMEPLUS"), PopupNotificationEZ.imageType.NewGamePlus);
			PopupProperties.isNewGamePlusShown = true;
			SaveSystem.Save();
		}
		// Shown on each menu entry until isCursorQuestionAsked is set, as RealQuit does when
		// quitting from the prompt.
		if (!GameSettings.isCursorQuestionAsked) {
			PopupNotificationEZ.ShowPopup(TextManager.GetText("HARDWARE_CURSOR_CONFIRM"), PopupNotificationEZ.imageType.Cursor);
		}
		MenuProperties.nextMissionIsZombie = false;
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(GameObject.Find("cursorprompt") != null){ //if cursor question is active
				RealQuit();
			}
			else
			{
				Quit ();//confirmation dialog, "sure to quit?"
			}
		}
	}
	
	public void Quit(){
		Instantiate(ExitDialog, new Vector3(0,0,-10),Quaternion.identity);
	}
	
	public void RealQuit(){
		// Quitting from the prompt counts as an answer: the hardware cursor is left off, the
		// question is marked as asked, and the settings are saved, so Start will not show the
		// prompt again.
		if(GameObject.Find("cursorprompt") != null){ //if cursor question is active
			GameSettings.isCursorQuestionAsked = true;
			GameSettings.useHardwareCursor = false; //default
			SaveSystem.SaveSettings();
		}
		Application.Quit();
	}
	
	// Guis
	void OnGUI () {
	
		if(useOnGUI){
			heightFactor = 0;
			for (int i=0; i<menuItems.Count; i++) {
				if (i%2==0) {
					heightFactor++;
				}
				
				// Even indices go to the left column and odd ones to the right, and heightFactor
				// rises on even indices so each pair shares a row. With Screen.width 1200, x is
				// 200 - 150 = 50 or 600 - 150 = 450, and items 0-1, 2-3 and 4-5 sit at 0.115, 0.23
				// and 0.345 of the height.
				if (GUI.Button(new Rect(Screen.width/((i %2 == 0) ? 6: 2)-0.125f*Screen.width,							//_xPos
	                      	              					Screen.height*(0.115f)*((float)heightFactor),		//_yPos
	                      	              					0.25f*Screen.width,									//_width	
	                      	              					0.1f*Screen.height),								//_height
				               (string)menuItems[i])) {															//_buttonText
					
					MenuProperties.pushMenu();
										
					// Names without a special case load "Menu" plus the name, so SingleMissions
					// loads MenuSingleMissions and Reset loads MenuReset; ChapterSelect also sets
					// levelSelector before loading.
					if ((string)menuItems[i] == "ChapterSelect"){
							MenuProperties.levelSelector = true;
							Application.LoadLevel((string)menuItems[i]);
					}else if ((string)menuItems[i] == "Campaign"){
						Application.LoadLevel("Briefing");
					}else if ((string)menuItems[i] == "LevelSelect"){
						Application.LoadLevel("LevelSelect");
					}else if ((string)menuItems[i] == "Zombie"){
						LoadZombie();
					}else{
						Application.LoadLevel("Menu"+(string)menuItems[i]);
					}
				}
			}
			
			
			//Achievement button
			if(GUI.Button(new Rect(Screen.width*0.35f, Screen.height*0.7f, 0.3f*Screen.width, 0.1f*Screen.height),
			              "Show achievements"))
			{
				AchievementAgent.ShowAchievements();
				
			}
		}
	}
	
	public void LoadCampaign (){

		MenuProperties.pushMenu();

		// Until the tutorial is done it takes the place of the campaign. After that, the chapter
		// one intro plays once when the next level is 1, marked as shown before loading; every
		// other case loads Briefing.
		if (!MenuProperties.isTutorialAccomplished) {
			LoadTutorial();
		}
		else {
			if (MenuProperties.nextLevel == 1 && !MenuProperties.isChapterIntroShown[0]) {
				MenuProperties.isChapterIntroShown[0] = true;
				Application.LoadLevel("chapter1_intro");
			}
			else {
				GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("Briefing");
			}
		}
	}

	public void LoadZombie(){

		LoadLevelWithLoadScreen.Level(48);
		MenuProperties.nextMissionIsZombie = true;
	}

	
	public void LoadMissions (){
		GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("ChapterSelect");
	}
                           
	                               
	public void LoadExtras (){
		
		MenuProperties.pushMenu();
		
		GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("MenuExtras");
		
	}

	void LoadTutorial () {

		LevelStatics.ResetLevelStatics();

		MenuProperties.pushMenu();
		
		LoadLevelWithLoadScreen.Level(31);

	}
	
	public void LoadSettings(){
	
		Instantiate(settingsPrefab,new Vector3(0, 0, -5),Quaternion.identity);
	
	}
	
	public void LoadQuit(){
		Quit();
	}
	
	public void TwitterLink()
	{
		// Only the stand-alone PC release opens the link popup; on other release types the call
		// does nothing.
		if(ReleaseType.getReleaseType() == ReleaseType.RELEASE_TYPE.STAND_ALONE_PC)
		{
			PopupNotificationStoreManager.currentPopup = PopupNotificationStoreManager.PopupType.Url;
			PopupNotificationStoreManager.ChangeUrl(twitterURL);
            PopupNotificationStoreManager.Launch(PopupNotificationStoreManager.currentPopup);
			
		}
		
	}
	public void FacebookLink()
	{
		if(ReleaseType.getReleaseType() == ReleaseType.RELEASE_TYPE.STAND_ALONE_PC)
		{
			PopupNotificationStoreManager.currentPopup = PopupNotificationStoreManager.PopupType.Url;
			PopupNotificationStoreManager.ChangeUrl(facebookURL);
            PopupNotificationStoreManager.Launch(PopupNotificationStoreManager.currentPopup);
			
		}
		
	}
}
