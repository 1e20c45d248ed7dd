/*
 * Counts down from 5 through LifeTime notifications at this object's position: ShowLifeTime finds
 * the NotificationManager on the object tagged Features, shows 5 after 1 second and each lower
 * number 2.5 seconds later, and stops after showing 1.
 */
using UnityEngine;
using System.Collections;

public class LifeTime : MonoBehaviour {
	
	private Transform myTransform;
	
	private int timeLeft;
	
	private NotificationManager notificationManager;


	void Awake() {
		myTransform = transform;
	}
	
	
	void Start() {
		timeLeft = 5;
	}
	
	
	public void ShowLifeTime() {
		notificationManager = GameObject.FindGameObjectWithTag("Features").GetComponent<NotificationManager>();
		StartCoroutine(WaitToShowNextNumber(1.0f));
	}
	
	
	private IEnumerator WaitToShowNextNumber(float seconds) {
		yield return new WaitForSeconds(seconds);
		
		notificationManager.ShowNotificationLifeTime(NotificationManager.NotificationType.LifeTime, GameSettings.notificationLifeTimeVisibleTime, myTransform.position, timeLeft);
		--timeLeft;
		
		if (timeLeft >= 1) {
			StartCoroutine(WaitToShowNextNumber(2.5f));
		}
	}
}
