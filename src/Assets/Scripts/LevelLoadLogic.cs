/*
 * Shows a random loading tip, or the zombie tip before a zombie mission, then after three seconds
 * loads, in the background, the level stored by LoadLevelWithLoadScreen.
 */
using UnityEngine;
using System.Collections;

public class LevelLoadLogic : MonoBehaviour {

	
	// Total amount of tips in the game.
	private const int NUMBER_OF_TIPS = 9;
	
	private const string tipFetchString = "TIP_";
	
	private const string zombieTipFetchString = "ZOMBIETIP";
	
	private AsyncOperation LoadingAsync;
	
	private bool loadStarted;
	
	private GameObject tipTextGO;
	private SpriteText tipText;
	
	private string tipToShow = string.Empty;
	
	void Start()
	{
		FetchRandomTip();
		
		tipTextGO = GameObject.Find("TipText");
		tipText = tipTextGO.GetComponent<SpriteText>();
		
		// Tips of five characters or fewer are not shown; the scene's existing text stays.
		if(tipToShow.Length > 5)
			tipText.Text = tipToShow;
	}
	
	private void FetchRandomTip()
	{
		// The integer Random.Range excludes its maximum, so tipNum is 1 to 9.
		int tipNum = Random.Range(1, NUMBER_OF_TIPS + 1);
		
	
		tipToShow = TextManager.GetText(tipFetchString + tipNum);
		
		
		if( MenuProperties.nextMissionIsZombie ) 
		{
			tipToShow = TextManager.GetText(zombieTipFetchString);
		}
	}
	
	
	IEnumerator LoadNextLevel()
	{
		yield return new WaitForSeconds(3);
		
		LoadingAsync = Application.LoadLevelAsync(LoadLevelWithLoadScreen.GetLevel());
        while (!LoadingAsync.isDone)
        {
            yield return 0;
        }	
	}


	// Update is called once per frame
	void Update () 
	{
		// loadStarted makes the load coroutine start only once.
		if( !loadStarted )
		{
			loadStarted = true;
			
			StartCoroutine( LoadNextLevel() );
		}
	}
}
