/*
 * Shows a level-select grid with one button per unlocked level. Pressing a button stores that
 * level number in MenuProperties, flags a single mission and loads the Briefing scene. Back calls
 * popMenu.
 */
using UnityEngine;
public class MenuSingleMission : MonoBehaviour
{	int currentProgress = 1;
	void Start ()
	{
		currentProgress = MenuProperties.levelProgress;
	}
	
	void Update ()
	{
	
	}
	 void OnGUI()
	{
		
		
		
		GUI.Box(new Rect(0 * Screen.width, 0 * Screen.height, Screen.width, Screen.height),
				"Single Missions - Level Select");
		float xposition = 0.1f;
		float yposition = 0f;
		for (int i =0; i<currentProgress; i++)
		{
			// Rows hold five buttons. For example, i=0 starts a row at x=0.1, y=0.11, i=4 reaches
			// x=0.74, and i=5 wraps to x=0.1, y=0.22.
			if (i%5 ==0)
			{
				xposition = 0.1f;
				yposition += 0.11f;
			}
			else 
			{
				xposition += 0.16f;
			}
			
			if(GUI.Button(new Rect(Screen.width * xposition, Screen.height * yposition, Screen.width * 0.14f, Screen.height * 0.1f),
					string.Empty + (i+1)))
			{
					MenuProperties.nextLevel = i+1;
					MenuProperties.isSingleMission = true;
					Application.LoadLevel("Briefing");
			}
		}
		
		if(GUI.Button(new Rect(Screen.width - (0.22f * Screen.width), Screen.height - (0.2f * Screen.height), 
			0.1f * Screen.width, 0.1f* Screen.height ), "Back"))
		{
			MenuProperties.popMenu();
		}
	}
}
