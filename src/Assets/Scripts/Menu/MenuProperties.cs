/*
 * Holds menu and campaign state shared across scenes in static fields, so it lasts for as long as
 * the app runs. It also keeps a stack of scene names for back navigation: pushMenu records a scene
 * and popMenu loads the most recent one.
 */
using System.Collections;
using UnityEngine;

public static class MenuProperties
{
	public const int MAXLEVELCOUNT = 30;

	public static int nextLevel = 1;

	public static bool levelSelector = false;

	public static int replayCounter = 0;

	public static int levelProgress = 1;

	public static int campaignProgress = 1;

	public static bool isSingleMission = false;

	/// <summary>
	/// Stars per level, indexed from 0, with MAXLEVELCOUNT entries.
	/// </summary>
	public static int[] levelStars = new int[MAXLEVELCOUNT];

	public static Stack menuStack = new Stack();

	public static bool showBuyCP = false;

	public static bool mainMenuLoaded = false;

	public static int selectedChapter = 0;

	public static int briefingState = 0;
	public static class BriefingState { public const int BRIEFING = 0; }

	public static bool lastBriefingSingleMission = false;

	public static bool isTutorialAccomplished = false;

	public static bool[] isChapterIntroShown = new bool[3];

	public static bool didLastMissionFail = false;

	public static int lastDifficultSelection = -1;

	public static bool isNewGamePlus = false;

	public static bool nextMissionIsZombie = false;

	public static void pushMenu()
	{
		// Pushes the current scene's name so that a later popMenu returns to it.
		MenuProperties.menuStack.Push(Application.loadedLevelName);
	}

	public static void pushMenu(string menuName)
	{
		MenuProperties.menuStack.Push(menuName);
	}

	public static void clearStack()
	{
		MenuProperties.menuStack.Clear();
	}

	public static void popMenu(float z)
	{
		// This goes through the LevelLoad component on the object tagged "LevelLoader" and passes
		// z along, while the parameterless overload loads the scene directly. Both require a
		// non-empty stack, because Stack.Pop throws on empty.
		GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().Load((string)MenuProperties.menuStack.Pop(), z);
	}

	public static void popMenu()
	{
		Application.LoadLevel((string)MenuProperties.menuStack.Pop());
	}

	public static void ResetLevelStars()
	{
		for (int i = 0; i < MAXLEVELCOUNT; i++)
		{
			MenuProperties.levelStars[i] = 0;
		}
	}

	public static void SetLevelStars(int levelNumber, int stars)
	{
		// Stars can only rise: with 2 stored, SetLevelStars(n, 1) leaves 2, and indices of
		// MAXLEVELCOUNT or more are ignored.
		if (levelNumber < MenuProperties.levelStars.Length && MenuProperties.levelStars[levelNumber] < stars)
		{
			MenuProperties.levelStars[levelNumber] = stars;
		}
	}

	public static int GetLevelStars(int levelNumber)
	{
		return MenuProperties.levelStars[levelNumber];
	}

	public static void ResetIsChapterIntroShown()
	{
		for (int i = 0; i < MenuProperties.isChapterIntroShown.Length; i++)
		{
			MenuProperties.isChapterIntroShown[i] = false;
		}
	}
}
