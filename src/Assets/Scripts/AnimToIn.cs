/*
 * Holds the object at its scene position plus origin until startTime seconds into the level, then
 * eases it back to that position.
 */
using UnityEngine;

public class AnimToIn : MonoBehaviour {

	public Vector3 origin = Vector2.zero;
	public float time = 1f;
	public float startTime = 0f;
	
	bool started = false;
	
	Vector3 target;
	
	void Start () {
		target = transform.position;
	}
	
	void Update () {
		if(!started && (Time.timeSinceLevelLoad > startTime)) {
			// Only origin.x is animated back; any y or z offset in origin is dropped at the snap.
			float tempTo = target.x + origin.x;
			transform.position = target;
			iTween.MoveFrom(gameObject, iTween.Hash(
				"x", tempTo,
				"time", time,
				"easetype", iTween.EaseType.easeInOutQuart
				));
			started = true;
		}
		if(!started) {
			transform.position = target + origin;
		}
	}
}
