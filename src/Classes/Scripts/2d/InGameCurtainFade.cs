/*
 * Fades the renderer's material in: after StartFade, each frame raises alpha by 0.01 from 0 until
 * it reaches 0.85, keeping the RGB captured in Start.
 */
using UnityEngine;

public class InGameCurtainFade : MonoBehaviour
{
	private bool fading = false;
	private float fadeLevel = 0;
	private Color originalColor;
	private Color tempColor;

	// Use this for initialization
	void Start ()
	{
		originalColor = renderer.material.color;
	}
	
	void OnEnable()
	{
	}

	public void StartFade()
	{
		fading = true;
		fadeLevel = 0;
		tempColor = originalColor;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (fading == true)
		{
			// The step is per frame, not per second, so the fade takes about 85 frames at any
			// frame rate.
			if (fadeLevel < 0.85f)
			{
				fadeLevel = fadeLevel + 0.01f;
				tempColor.a = fadeLevel;
				
				renderer.material.color = tempColor;
			}
			else
			{
				fading = false;
			}
		}
	}
}
