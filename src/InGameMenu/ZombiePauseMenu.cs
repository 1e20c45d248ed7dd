using UnityEngine;

/// <summary>
///  Pause menu in game play Zombie level.
/// </summary>
public class ZombiePauseMenu : MonoBehaviour
{
	public GameObject abortDialog;
	public GameObject replayDialog;
	
	public GameObject scoreTextGO;
	public GameObject highScoreTextGo;
	public GameObject waveTextGO;
	
	//handle hotkeys
	private float firstPossibleHotkeyClose = 0.5f;
	
	private void Start()
	{
		//Pause the "game"
		PauseGame.Pause();
		scoreTextGO.GetComponent<SpriteText>().Text = ZombieScore.GetScore().ToString();
		highScoreTextGo.GetComponent<SpriteText>().Text = ZombieScore.GetHighScore().ToString();
		
		waveTextGO.GetComponent<SpriteText>().Text =  TextManager.GetText("ZOMBIE_WAVE") + ": " + 
			GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<ZombieEndCheck>().GetZombieWaveNumber();
		
		// The hotkey can't close the menu until 0.5 s of real time after it opens, so a quick
		// repeat press doesn't close it right away.
		firstPossibleHotkeyClose += Time.realtimeSinceStartup;
	}
	
	private void Update()
	{
		if(Input.GetButtonDown(GameSettings.supportHotkey) && firstPossibleHotkeyClose < Time.realtimeSinceStartup)
		{
			Close();
		}
	}
	
	/// <summary>
    ///  Close pause zombie menu.
    /// </summary>
	public void Close()
	{
		//Set new icon positions
		InGameButtons script = GameObject.FindGameObjectWithTag("InGameButtons").GetComponentInChildren<InGameButtons>();
		// Buttons are restored and the game unpaused before the menu destroys itself. In this
		// class, only this method unpauses.
		script.ShowHiddenedButtons();	
		
		//Unpause game
		PauseGame.Unpause();
		
		Destroy(gameObject);
	}
	
	/// <summary>
    ///  Show abort dialog.
    /// </summary>
	public void ShowAbortDialog()
	{
		Instantiate(abortDialog, GameObject.FindWithTag("InGameButtons").transform.position, 
			GameObject.FindWithTag("InGameButtons").transform.rotation);
	}
	
	/// <summary>
    ///  Show replay dialog.
    /// </summary>
	public void Replay()
	{
		Instantiate(replayDialog, GameObject.FindWithTag("InGameButtons").transform.position, 
			GameObject.FindWithTag("InGameButtons").transform.rotation);
	}
}
