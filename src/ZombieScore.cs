/*
 * Holds a running score and a best score in static fields until reset; DidWeGetNewHighScore copies
 * the score into the best only when strictly higher, so a tie returns false.
 */
using UnityEngine;

public static class ZombieScore {

	private static int score = 0;
	private static int highScore = 0;

	public static void AddScore(int amount) {
		score = score + amount;
	}

	public static int GetScore() {
		return score;
	}

	public static void ResetScore() {
		score = 0;
	}

	public static int GetHighScore() {
		return highScore;
	}

	public static void SetHighScore(int newHighScore) {
		highScore = newHighScore;
	}

	public static bool DidWeGetNewHighScore() {
		if(score > highScore) {
			highScore = score;
			return true;
		}
		
		return false;
	}

}
