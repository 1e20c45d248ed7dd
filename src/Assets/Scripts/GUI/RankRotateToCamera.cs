/*
 * Each frame sets this object's world rotation to -90 degrees about x.
 */
using UnityEngine;

public class RankRotateToCamera : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {

		transform.rotation = Quaternion.Euler( -90f, 0, 0);
	}
}
