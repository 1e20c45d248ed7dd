using UnityEngine;

/// <summary>
/// Only one and three stars have names here.
/// </summary>
public static class LevelResultProperties {
	// The stars (difficulty) a level is played and ended with, as LevelStatics.GetLevelStars() returns them.
	public static class LEVEL_STARS {
		public const int ONE = 1;	// easy
		public const int THREE = 3;	// hard
	}
}
