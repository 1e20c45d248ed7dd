/*
 * Shows a whole-second countdown from 15 in a TextMesh, rewriting the text only when the truncated
 * value changes, and keeps the text pointing the same way the main camera faces.
 */
using UnityEngine;

public class LifeTimeText : MonoBehaviour {
	
	private float endTime = 15.0f;
	private int shownTime = 15;


	void Start () {
		endTime += Time.time;
	}
	
	
	void Update () {
		float timeLeft = endTime - Time.time;
		
		if (timeLeft > 0.0f) {
			if ((int)timeLeft != shownTime) {
				shownTime = (int)timeLeft;
				GetComponent<TextMesh>().text = shownTime.ToString();
			}
			
			transform.forward = Camera.mainCamera.transform.forward;
		}
	}
}
