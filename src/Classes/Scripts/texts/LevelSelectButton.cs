/*
 * Turns a click into level chapter*10+id+1, marks it as a single mission only if it is below the
 * newest unlocked level, and loads Briefing.
 */
using UnityEngine;

public class LevelSelectButton : MonoBehaviour
{
	public int id = -1;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnClick()
	{
		int chapterId = MenuProperties.selectedChapter;
		int levelId = chapterId * 10 + id;
		
		// E.g. chapter 1, id 3 gives levelId 13, which is played as campaign when levelProgress is
		// 14 or less.
		if (levelId >= MenuProperties.levelProgress - 1)
		{
			MenuProperties.isSingleMission = false;
		}
		else
		{
			MenuProperties.isSingleMission = true;			
		}
		
		MenuProperties.nextLevel = levelId + 1;
		
		MenuProperties.campaignProgress = MenuProperties.nextLevel;
		
		MenuProperties.pushMenu("ChapterSelect");
		Application.LoadLevel("Briefing");
	}
}
