/*
 * Runs the zombie-mode end screen. After spawning and sizing a black backdrop, it parks its parent
 * far off-screen on the first LateUpdate until Launch brings it back. Launch shows the panel,
 * saves and announces a new high score or picks a rank message, and fills in the score, high score
 * and wave texts. Replay restores the buttons, restarts the level through other scene objects, and
 * clears isMoved, so the next LateUpdate hides the panel again.
 */
using UnityEngine;

public class ZombieDebrief : MonoBehaviour {

	public Transform score;//! <summary>all textmesh with alway same format       xx,xxx</summary>
	public Transform highScore;

	public Transform newHighScoreText;
	public Transform newHighScoreImage;

	public Transform scoreText;
	public Transform waveText;

	public Transform objectRoot;
	
	public Transform blackPlanePrefab;
	/// <summary>
	/// Reset by Start and Replay; Launch reads the elapsed time from it.
	/// </summary>
	private float startTime;

	private bool isMoved;

	// Use this for initialization
	void Awake () {
		// The two button children stay hidden until Launch enables them.
		objectRoot.FindChild("ButtonMainMenu").GetChild(0).renderer.enabled = false;
		objectRoot.FindChild("ButtonReplay").GetChild(0).renderer.enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		startTime = Time.time;

		if (blackPlanePrefab != null) {
			Transform blackPlane = Instantiate (blackPlanePrefab, Vector3.zero, blackPlanePrefab.rotation) as Transform;
			blackPlane.parent = transform.parent;
			// Local z of -90 places the backdrop apart from the panel's own elements along the
			// depth axis.
			blackPlane.localPosition = new Vector3(0, 0, -90);
			// 100.1 % makes the backdrop one tenth of a percent wider and taller than the camera's
			// view.
			float desireWidthPercentage = 100.1f;
			float desireHeightPercentage = 100.1f;

			if (blackPlane.collider != null) {
				GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
				if (uiCamera != null) {
					// Scale goes back to 1 before each measurement, so each ratio is taken against
					// the plane's size at unit scale.
					blackPlane.localScale = new Vector3(1, 1, 1);
					float cameraWidth = Mathf.Abs(uiCamera.camera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x-uiCamera.camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x);
					Vector2 blackPlaneSize = new Vector2(blackPlane.collider.bounds.size.x, blackPlane.collider.bounds.size.y);
					// With a camera width of 20 units and a plane width of 10, the width scale
					// becomes 2 × 1.001 = 2.002.
					float scaleDiff = cameraWidth/blackPlaneSize.x;
					float tempConstantScaleDiff = desireWidthPercentage*0.01f;
					float scaleUpX = scaleDiff*tempConstantScaleDiff;
					blackPlane.localScale = new Vector3(scaleUpX, scaleUpX, 1);
					float distanceX = scaleUpX;

					blackPlane.localScale = new Vector3(1, 1, 1);
					float cameraHeight = Mathf.Abs(uiCamera.camera.ScreenToWorldPoint(new Vector3(0, 0, 0)).y-uiCamera.camera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y);
					blackPlaneSize = new Vector2(blackPlane.collider.bounds.size.x, blackPlane.collider.bounds.size.y);
					scaleDiff = cameraHeight/blackPlaneSize.y;
					tempConstantScaleDiff = desireHeightPercentage*0.01f;
					scaleUpX = scaleDiff*tempConstantScaleDiff;
					// X comes from the width pass and y and z from the height pass.
					blackPlane.localScale = new Vector3(distanceX, scaleUpX, scaleUpX);
				}
			}

		}
	}

	void LateUpdate () {
		if (!isMoved) {
			// Runs once per show cycle; Launch moves the parent back to the origin.
			transform.parent.transform.localPosition = new Vector3(999, 999, 999);
			isMoved = true;
		}
	}

	public void Launch () {
		// The panel is returned to view first, then the in-game buttons are hidden.
		transform.parent.transform.localPosition = Vector3.zero;
		InGameButtons inGameButtons = objectRoot.parent.GetComponentInChildren<InGameButtons>();
		inGameButtons.HideAllButtons();

		int childs = objectRoot.GetChildCount();
		for (int i = 0; i < childs; i++) {
			if (objectRoot.GetChild(i).renderer != null) {
				objectRoot.GetChild(i).renderer.enabled = true;
			}

		}
		
		objectRoot.FindChild("ButtonMainMenu").GetChild(0).renderer.enabled = true;
		objectRoot.FindChild("ButtonReplay").GetChild(0).renderer.enabled = true;
		
		// The high score is saved before the texts are filled, so the high-score label below shows
		// the new value.
		if (ZombieScore.DidWeGetNewHighScore()) {
			ZombieScore.SetHighScore(ZombieScore.GetScore());

			newHighScoreText.renderer.enabled = true;
			newHighScoreImage.renderer.enabled = true;
			
			iTween.ScaleFrom(newHighScoreImage.gameObject, iTween.Hash("x", 0, "y", 0, "time", 1.2, "easeType", iTween.EaseType.easeOutElastic));
			iTween.ScaleFrom(newHighScoreText.gameObject, iTween.Hash("x", 0, "y", 0, "time", 1.4, "easeType", iTween.EaseType.easeOutBounce));
			scoreText.GetComponent<SpriteText>().Text = TextManager.GetText("ZOMBIE_SCORE_MESSAGE_HIGH");
		} else {
			int score = ZombieScore.GetScore();
			int rank = 4;
			// Zero scale hides the high-score badge when no record was set.
			newHighScoreImage.localScale = new Vector3(0, 0, 1);
			newHighScoreText.localScale = new Vector3(0, 0, 1);
			// Thresholds choose the message suffix: 30000 gives rank 2 and
			// "ZOMBIE_SCORE_MESSAGE2", and 100000 or more keeps rank 4.
			if (score < 15000) {
				rank = 1;
			} else if (score < 50000) {
				rank = 2;
			} else if (score < 100000) {
				rank = 3;
			}

			scoreText.GetComponent<SpriteText>().Text = TextManager.GetText("ZOMBIE_SCORE_MESSAGE"+rank);
		}

		score.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ZombieScore.GetScore().ToString());
		highScore.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ZombieScore.GetHighScore().ToString());
		// The wave number comes from the ZombieEndCheck on the object tagged "LevelEnd".
		waveText.GetComponent<SpriteText>().Text = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<ZombieEndCheck>().GetZombieWaveNumber().ToString();
		
		int minute = Mathf.FloorToInt(Time.time-startTime);

	}

	private void ExitToMain () {
		// Loads the "MenuMain" level through the LevelLoad on the object tagged "LevelLoader".
		GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load("MenuMain", 0);
	}

	public void Replay () {
		InGameButtons inGameButtons = objectRoot.parent.GetComponentInChildren<InGameButtons>();
		inGameButtons.ShowHiddenedButtons();

		// Cleared so the next LateUpdate parks the panel off-screen again.
		isMoved = false;

		GameObject pauseMenu = GameObject.FindGameObjectWithTag("ZombiePauseMenu");
		if (pauseMenu != null) {
			pauseMenu.GetComponent<ZombiePauseMenu>().Close();
		}
		
		GameObject win = GameObject.FindGameObjectWithTag("LevelEnd");
		if (win != null) {
			ZombieEndCheck endCheck = win.transform.GetComponent<ZombieEndCheck>();
			if (endCheck != null) {
				endCheck.Replay();
			}
		}
		
		GameObject winMusic = GameObject.FindGameObjectWithTag("LevelEndMusic");
		if (winMusic != null) {
			LevelEndAudioAgent agent = winMusic.transform.GetComponent<LevelEndAudioAgent>();
			if (agent != null) {
				agent.DestroyLevelEndAudio();
			}
		}
		
		startTime = Time.time;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
