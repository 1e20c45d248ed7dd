using UnityEngine;

// Data of the campaign levels shared by the briefing and the level start.
public static class SoldiersGlobalData {

	public const int MAX_LEVEL_COUNT = MenuProperties.MAXLEVELCOUNT;

	// Squad size (soldiers from the reserve) per level, index = level number - 1. A level has five soldier
	// spawn points (SpawnSoldiersToStart places at most five), one is kept for the extra soldier bought
	// in the briefing; the first five levels start with a smaller squad.
	public static int[] soldierCountInLevel;

	private static bool isStarted = false;

	public static void Start() {
		// Only the first call fills the table; later calls return early and keep any changes made
		// to it since.
		if (isStarted)
			return;
		isStarted = true;

		soldierCountInLevel = new int[MAX_LEVEL_COUNT];
		for (int i = 0; i < MAX_LEVEL_COUNT; i++) {
			// Indices 0-4 (levels 1-5) get 3 soldiers, every later level gets 4.
			soldierCountInLevel[i] = (i < 5) ? 3 : 4;
		}
	}
}
