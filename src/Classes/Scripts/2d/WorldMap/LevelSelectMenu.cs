/*
 * Draws an immediate-mode level select screen that fills the window, with one button per level up
 * to MAX_LEVEL_COUNT in rows of five, plus Back and a debug toggle. Choosing a level marks it as a
 * single mission and loads the Briefing scene.
 */
using UnityEngine;

public class LevelSelectMenu : MonoBehaviour
{
	/// <summary>
	/// While on, every level gets a button; the bottom toggle switches to showing only the current
	/// level and the earlier ones to replay.
	/// </summary>
	bool debugMode = true;
	int currentProgress = 1;

	private void Start()
	{
		currentProgress = MenuProperties.levelProgress;
	}
	
	private void Update()
	{
	}

	void OnGUI()
	{
		GUI.Box(new Rect(Screen.width*0, Screen.height*0, Screen.width, Screen.height), "Level Select");

		float levelButtonX = 0.1f;
		float levelButtonY = 0.0f;

		int maxLevel = SoldiersGlobalData.MAX_LEVEL_COUNT;
		for (int i = 0; i < maxLevel; i++)
		{
			// Every fifth index starts a new row 0.11 of the screen height lower at x 0.1, and the
			// others shift right by 0.16. E.g. i=4 sits at (0.74, 0.11) and i=5 at (0.1, 0.22).
			if (i % 5 == 0)
			{
				levelButtonX = 0.1f;
				levelButtonY += (0.11f);
			}
			else
			{
				levelButtonX = levelButtonX + 0.16f;
			}
			
			if (debugMode == true)
			{
				if (GUI.Button(new Rect(Screen.width * levelButtonX, Screen.height * levelButtonY, Screen.width * 0.14f, Screen.height * 0.10f), ""+(i+1)))
				{
					MenuProperties.isSingleMission = true;
					MenuProperties.nextLevel = i+1;
					Application.LoadLevel("Briefing");
				}
			}
			else
			{
				// A level equal to levelProgress gets a plain number, lower ones get "Replay n",
				// and higher ones get no button but still use up their slot.
				if (currentProgress == (i+1))
				{
					if (GUI.Button(new Rect(Screen.width * levelButtonX, Screen.height * levelButtonY, Screen.width * 0.14f, Screen.height * 0.115f), ""+(i+1)))
					{
						MenuProperties.nextLevel = i+1;
						MenuProperties.isSingleMission = true;

						Application.LoadLevel("Briefing");
					}
				}
				else if (currentProgress > (i + 1))
				{
					if (GUI.Button(new Rect(Screen.width * levelButtonX, Screen.height * levelButtonY, Screen.width * 0.14f, Screen.height * 0.115f), "Replay "+(i+1)))
					{
						MenuProperties.nextLevel = i+1;
						MenuProperties.isSingleMission = true;

						Application.LoadLevel("Briefing");
					}
				}				
			}
		}

		if (GUI.Button(new Rect(Screen.width - 0.22f * Screen.width, Screen.height - 0.20f * Screen.height, 0.1f * Screen.width, 0.10f * Screen.height), "Back"))
		{
			MenuProperties.popMenu();
		}
		
		if (debugMode == true)
		{
			if (GUI.Button(new Rect(0.1f*Screen.width, 0.8f*Screen.height, 0.25f*Screen.width, 0.1f*Screen.height), "Debug mode is ON"))
			{
				debugMode = !debugMode;
			}
		}
		else
		{
			if (GUI.Button(new Rect(0.1f*Screen.width, 0.8f*Screen.height, 0.25f*Screen.width, 0.1f*Screen.height), "Debug mode is OFF"))
			{
				debugMode = !debugMode;
			}
		}
	}
}
