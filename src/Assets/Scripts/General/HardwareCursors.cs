using UnityEngine;

// The mouse cursors of the levels (normal, shoot, special weapon), loaded from .cur files. Setting the
// operating system's cursor is the host's part: the current cursor is kept here and each change is logged.
public static class HardwareCursors {

	public enum HardwareCursorType {
		NORMAL = 0,
		SHOOT = 1,
		SPECIAL_WEAPON = 2
	}

	private static string[] cursorPaths = new string[3];
	private static HardwareCursorType currentCursor = HardwareCursorType.NORMAL;
	private static bool isCursorSet = false;

	public static void InitializeCursor(int cursorType, string path) {
		cursorPaths[cursorType] = path;
	}

	public static void SetCurrentCursor(HardwareCursorType cursorType) {
		if (isCursorSet && cursorType == currentCursor)
			return;
		isCursorSet = true;
		currentCursor = cursorType;
		Debug.Log("Hardware cursor: " + cursorType + " (" + cursorPaths[(int)cursorType] + ")");
	}
}
