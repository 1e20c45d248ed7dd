/*
 * Finds the object tagged Features once in Start, then passes each command point amount, position
 * and type to its notification manager with the configured display time.
 */
using UnityEngine;

public class ShowCommandPoints : MonoBehaviour {

	private GameObject features;

	void Start () {
		features = GameObject.FindGameObjectWithTag("Features");
	}

	public void InstantiateCommandPointsText(int amount, Vector3 position, float yIncrement, CommandPoints.CommandPointsType commandPointsType) {
		features.GetComponent<NotificationManagerEZ>().ShowNotificationCommandPoints (NotificationManagerEZ.NotificationTypeEZ.CommandPoints, GameSettings.notificationCommandPointsVisibleTime, position, commandPointsType, amount);
	}
}
