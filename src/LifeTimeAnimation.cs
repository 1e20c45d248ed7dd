/*
 * Animates a 15-second timer icon: as time runs out, the MainIcon child shrinks along z and the
 * Overlay child grows to fill the rest. Their positions and texture offset and scale move
 * together, so the two meet at cutPoint. Start stores the duration, turns endTime into an absolute
 * time and gives the object a fixed scale of 0.35.
 */
using UnityEngine;

public class LifeTimeAnimation : MonoBehaviour {
	
	private float showTime;
	private float endTime = 15.0f;
	
	private float finalScale = 0.35f;
	
	private GameObject iconPlane;
	private GameObject overlayPlane;
	private float originalScale;
	
	private float cutPoint;
	
	
	void Start () {
		showTime = endTime;
		endTime += Time.time;
		
		iconPlane = transform.Find("MainIcon").gameObject;
		overlayPlane = transform.Find("Overlay").gameObject;
		
		originalScale = iconPlane.transform.localScale.z;
		
		transform.localScale = new Vector3(finalScale, finalScale, finalScale);
		cutPoint = 1.0f;
	}
	
	
	void Update () {
		float timeLeft = endTime - Time.time;
		
		if (timeLeft > 0.0f) {
			// cutPoint falls from 1 to 0: with 6 of 15 seconds left it is 0.4, so the icon covers
			// 0.4 and the overlay covers 0.6.
			cutPoint = timeLeft / showTime;
			
			iconPlane.transform.localScale = new Vector3(1.0f, 1.0f, cutPoint);
			overlayPlane.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f - cutPoint);
			
			iconPlane.transform.localPosition = new Vector3(0.0f, (1.0f - cutPoint) * -5.0f, 0.0f);
			overlayPlane.transform.localPosition = new Vector3(0.0f, cutPoint * 5.0f, 0.0f);

			iconPlane.transform.renderer.material.mainTextureOffset = new Vector2(0.0f, 1.0f - cutPoint);
			iconPlane.transform.renderer.material.mainTextureScale = new Vector2(1.0f, cutPoint);
			overlayPlane.transform.renderer.material.mainTextureScale = new Vector2(1.0f, 1.0f - cutPoint);

			transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		}
	}
}
