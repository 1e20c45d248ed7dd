/*
 * Draws one button per label added in Start. A press calls MenuProperties.pushMenu and then loads
 * a scene.
 */
using UnityEngine;
using System.Collections;

public class MenuStartMission : MonoBehaviour
{	
	ArrayList menuItems = new ArrayList();
	void Start ()
	{
		menuItems.Add("Next Mission");
		menuItems.Add("Cards");
		menuItems.Add("Cemetary");
	}
	
	void Update ()
	{
		
	}
	
	void OnGUI()
	{
		for (int i=0; i<menuItems.Count; i++)
		{
			if(GUI.Button(new Rect(Screen.width / 2, Screen.height * 0.12f * (i+1), 
					0.3f * Screen.width, 0.1f* Screen.height ), (string)menuItems[i]))
			{
				MenuProperties.pushMenu();
				if ((string)menuItems[i] == "Next Mission")
				{
					Application.LoadLevel("Briefing");
				}
				else 
				{
					// Any label other than Next Mission maps to a scene by adding a prefix; for
					// example, "Cards" loads "MenuCards".
					Application.LoadLevel("Menu" + (string)menuItems[i]);
				}
			}
		}
		
		if(GUI.Button(new Rect(Screen.width - (0.2f * Screen.width), Screen.height - (0.2f * Screen.height), 
			0.1f * Screen.width, 0.1f* Screen.height ), "Back"))
		{
			MenuProperties.popMenu();
		}
	}
}
