/*
 * Awards command points for one enemy, one juggernaut and one civilian kill, then checks the kill
 * counts by kind, the level's points and the wallet.
 */
using UnityEngine;
using Xunit;

public class ScoringTests
{
	[Fact]
	public void KillsAreCountedByKindAndPaidIntoTheLevelsCommandPoints()
	{
		Play.Start("splash");
		// Zeroes the level's counts and points so the asserts see only these three awards.
		LevelStatics.ResetLevelStatics();
		int wallet = CommandPoints.GetCommandPoints();
		LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Enemy), Vector3.zero, 0f, CommandPoints.CommandPointsType.Enemy);
		LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyJuggernaut), Vector3.zero, 0f, CommandPoints.CommandPointsType.EnemyJuggernaut);
		LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Civilian), Vector3.zero, 0f, CommandPoints.CommandPointsType.Civilian);

		// The enemy and the juggernaut both count as infantry, which makes two.
		Assert.Equal(2, LevelStatics.GetEnemyInfantryKillCount());
		Assert.Equal(1, LevelStatics.GetCivilianKillCount());
		int infantry = GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Enemy) + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyJuggernaut);
		Assert.Equal(infantry, LevelStatics.GetEnemyInfantryKillCP());
		int earned = infantry + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Civilian);
		Assert.Equal(earned, LevelStatics.GetCommandPoints());
		// The wallet grows by the level's earnings on top of what it held before.
		Assert.Equal(wallet + earned, CommandPoints.GetCommandPoints());
	}
}
