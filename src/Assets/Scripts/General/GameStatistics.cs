/*
 * Keeps per-level play statistics in memory as a list of structs, one entry per level number. The
 * static AddStatics finds a level's entry, or appends a fresh zeroed one, and folds a single
 * attempt into it. GetLevelStatisticsValue then reads one chosen figure back as a string. Because
 * entries are structs, the struct's own AddStatics returns its updated copy and the caller writes
 * that copy back into the list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameStatistics {
	public enum GameLevelStatisticsValue {
	LevelNumber,
	Fails,
	Success,
	TotalPlayTime,
	SuccessTotalPlayTime,
	SuccessTimeAvarage,
	SuccessTimeBest,
	SuccessTimeWorst,
	TotalDeadSoldiers,
	SuccessTotalDeadSoldiers,
	SuccessDeadSoldiersAvarage
	}

	private struct GameLevelStatistics {
		public int levelNumber;
		public int levelFails;
		public int levelSuccess;
		public float levelTotalPlayTime;
		public float levelSuccessTotalPlayTime;
		public float levelSuccessTimeAvarage;
		public float levelSuccessTimeBest;
		public float levelSuccessTimeWorst;
		public int levelTotalDeadSoldiers;
		public int levelSuccessTotalDeadSoldiers;
		public int levelSuccessDeadSoldiersAvarage;
		
		/// <summary>
		/// Counts the attempt as a success or a fail and adds its play time and dead soldiers to
		/// the overall totals; success totals, best, worst and averages change only on success. For
		/// successes of 30 and 20 seconds the best is 20, the worst 30 and the average 50/2 = 25.
		/// </summary>
		public GameLevelStatistics AddStatics(int newLevelNumber, float playTime, int deadSoldiers, bool isSuccess) {
			levelNumber = newLevelNumber;
			if(isSuccess) {
				levelSuccess++;
				levelTotalPlayTime = levelTotalPlayTime+playTime;
				levelSuccessTotalPlayTime = levelSuccessTotalPlayTime+playTime;
				// Both being zero is read as no success recorded yet, so the first success sets
				// best and worst to the same time.
				if((levelSuccessTimeBest == 0)&&(levelSuccessTimeWorst == 0)) {
					levelSuccessTimeBest = playTime;
					levelSuccessTimeWorst = playTime;
				} else {
					// A new best is not also checked against worst; this holds because once both
					// are set best never exceeds worst.
					if(playTime < levelSuccessTimeBest) {
						levelSuccessTimeBest = playTime;
					} else if(playTime > levelSuccessTimeWorst) {
						levelSuccessTimeWorst = playTime;
					}
				}
				levelSuccessTimeAvarage = levelSuccessTotalPlayTime/levelSuccess;
				levelTotalDeadSoldiers = levelTotalDeadSoldiers+deadSoldiers;
				levelSuccessTotalDeadSoldiers = levelSuccessTotalDeadSoldiers+deadSoldiers;
				// Integer division truncates: 5 dead soldiers over 2 successes stores 2.
				levelSuccessDeadSoldiersAvarage = levelSuccessTotalDeadSoldiers/levelSuccess;
			} else {
				levelFails++;
				levelTotalPlayTime = levelTotalPlayTime+playTime;
				levelTotalDeadSoldiers = levelTotalDeadSoldiers+deadSoldiers;
			}
			// Returns the modified copy; the list indexer hands out copies, so the update is lost
			// unless the caller assigns this result back.
			return this;
		}
	}
	
	private static List<GameLevelStatistics> gameLevelStatistics = new List<GameLevelStatistics>();
	
	/// <summary>
	/// Linear search that stops at the first entry with a matching level number; with an empty list
	/// nothing is found and a new entry is appended below.
	/// </summary>
	public static void AddStatics(int levelNumber, float playTime, int deadSoldiers, bool isSuccess) {
		bool levelpresent = false;
		if(gameLevelStatistics.Count == 0) {
			levelpresent = false;
		} else {
		for(int i=0; i<gameLevelStatistics.Count; i++) {
			if(gameLevelStatistics[i].levelNumber == levelNumber) {
				levelpresent = true;
				gameLevelStatistics[i] = gameLevelStatistics[i].AddStatics(levelNumber, playTime, deadSoldiers, isSuccess);
				break;
			}
		}}
		if(!levelpresent) {
			// Appends a zeroed struct, then replaces it with the updated copy, since an element
			// read through the indexer cannot be changed in place.
			gameLevelStatistics.Add(new GameLevelStatistics());
			gameLevelStatistics[gameLevelStatistics.Count-1] = gameLevelStatistics[gameLevelStatistics.Count-1].AddStatics(levelNumber, playTime, deadSoldiers, isSuccess);
		}
	}
	
	/// <summary>
	/// Returns string.Empty when the level has no entry yet; numbers use default ToString
	/// formatting, so float times may show several decimals.
	/// </summary>
	public static string GetLevelStatisticsValue(int levelNumber, GameLevelStatisticsValue gameLevelStatisticsValue) {
		for(int i=0; i<gameLevelStatistics.Count; i++) {
			if(gameLevelStatistics[i].levelNumber == levelNumber) {
				switch(gameLevelStatisticsValue) {
				case(GameLevelStatisticsValue.LevelNumber):
					return gameLevelStatistics[i].levelNumber.ToString();
				case(GameLevelStatisticsValue.Fails):
					return gameLevelStatistics[i].levelFails.ToString();
				case(GameLevelStatisticsValue.Success):
					return gameLevelStatistics[i].levelSuccess.ToString();
				case(GameLevelStatisticsValue.TotalPlayTime):
					return gameLevelStatistics[i].levelTotalPlayTime.ToString();
				case(GameLevelStatisticsValue.SuccessTotalPlayTime):
					return gameLevelStatistics[i].levelSuccessTotalPlayTime.ToString();
				case(GameLevelStatisticsValue.SuccessTimeAvarage):
					return gameLevelStatistics[i].levelSuccessTimeAvarage.ToString();
				case(GameLevelStatisticsValue.SuccessTimeBest):
					return gameLevelStatistics[i].levelSuccessTimeBest.ToString();
				case(GameLevelStatisticsValue.SuccessTimeWorst):
					return gameLevelStatistics[i].levelSuccessTimeWorst.ToString();
				case(GameLevelStatisticsValue.TotalDeadSoldiers):
					return gameLevelStatistics[i].levelTotalDeadSoldiers.ToString();
				case(GameLevelStatisticsValue.SuccessTotalDeadSoldiers):
					return gameLevelStatistics[i].levelSuccessTotalDeadSoldiers.ToString();
				case(GameLevelStatisticsValue.SuccessDeadSoldiersAvarage):
					return gameLevelStatistics[i].levelSuccessDeadSoldiersAvarage.ToString();
				default:
					return string.Empty;
				}
			}
		}
		return string.Empty;
	}
}
