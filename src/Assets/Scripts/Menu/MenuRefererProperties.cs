/*
 * Holds referral-program state in static fields, and Reset restores every field to its initializer
 * value.
 */
using UnityEngine;

public static class MenuRefererProperties
{
	public static bool isRegisted = false;

	public static bool isFriendUsed = false;

	public static bool isOwnUsed = false;

	public static bool waitingForReward = false;

	public static string idCode = "empty12";

	public static void Reset()
	{
		MenuRefererProperties.isRegisted = false;
		MenuRefererProperties.idCode = "empty12";
		MenuRefererProperties.isFriendUsed = false;
		MenuRefererProperties.isOwnUsed = false;
		MenuRefererProperties.waitingForReward = false;
	}
}
