/*
 * Stores a level index and opens the loading scene, which reads it back through GetLevel.
 */
using UnityEngine;

public static class LoadLevelWithLoadScreen  {
	
	private static int levelNumber;
	
	public static int GetLevel()
	{
		return levelNumber;
	}
	
	public static void Level(int level)
    {
		levelNumber = level;
        Application.LoadLevel("LevelLoadingScene");
    }

}
