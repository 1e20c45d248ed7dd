/*
 * Flashes four screen-edge overlays (top, right, bottom, left) when FlashIndicators is called.
 * Their alpha rises from minAlpha toward maxAlpha during the first fadeInRatio of
 * timeToShowIndicator, then falls back toward minAlpha for the rest. Start clones the four
 * assigned textures and lays them along the edges, and Update runs the fade only while the game is
 * not paused. Everything is skipped when GameSettings reports a low iPhone generation.
 */
using UnityEngine;

public class HitIndicator : MonoBehaviour {
	
	public Transform[] indicators;
	
	public float timeToShowIndicator = 0.4f;
	private bool fadeIn = true;
	private float timeToSetOffCounter;
	
	public float fadeInRatio = 0.2f;
	private float timeToFadeIn;
	private float timeToFadeInCounter;
	public float maxAlpha = 0.3f;
	
	private bool showIndicators = false;
	
	public float minAlpha;
	
	private Color tempColor;
	
	
	void Start() {
		if (GameSettings.IsLowiPhoneGeneration() == false) {
			timeToSetOffCounter = timeToShowIndicator;
			
			// 0.2 × 0.4 s gives 0.08 s of fade-in, leaving 0.32 s for the fade-out.
			timeToFadeIn = fadeInRatio * timeToShowIndicator;
			timeToFadeInCounter = timeToFadeIn;
			
			// Clones are placed at viewport (0, 1), the top-left corner, so the insets below use
			// negative y values to reach down into the screen; the array needs at least four
			// entries.
			indicators[0] = (Transform)Instantiate(indicators[0], new Vector3(0.0f, 1.0f, 0.0f), indicators[0].rotation);
			indicators[1] = (Transform)Instantiate(indicators[1], new Vector3(0.0f, 1.0f, 0.0f), indicators[1].rotation);
			indicators[2] = (Transform)Instantiate(indicators[2], new Vector3(0.0f, 1.0f, 0.0f), indicators[2].rotation);
			indicators[3] = (Transform)Instantiate(indicators[3], new Vector3(0.0f, 1.0f, 0.0f), indicators[3].rotation);
			
			// On a 1024-wide screen, the top and bottom strips span x 63 to 961 (width 898) and
			// meet the side strips exactly there; the extra 3 pixels push every strip slightly
			// past its screen edge.
			float marginTop = 66.0f;
			float marginRight = 66.0f;
			float marginBottom = 66.0f;
			float marginLeft = 66.0f;
			float extraMargin = 3.0f;
			
			// top
			Rect options = new Rect(0.0f + marginLeft - extraMargin, -marginTop + extraMargin, 
				Screen.width - marginRight - marginLeft + 2.0f * extraMargin, marginTop);
			indicators[0].guiTexture.pixelInset = options;
			
			// right
			options = new Rect(Screen.width - marginRight + extraMargin, -Screen.height, 
				marginRight, Screen.height);
			indicators[1].guiTexture.pixelInset = options;
			
			// bottom
			options = new Rect(0.0f + marginLeft - extraMargin, -Screen.height - extraMargin, 
				Screen.width - marginRight - marginLeft + 2.0f * extraMargin, marginBottom);
			indicators[2].guiTexture.pixelInset = options;
			
			// left
			options = new Rect(0.0f - extraMargin, -Screen.height, marginLeft, Screen.height);
			indicators[3].guiTexture.pixelInset = options;
			
			for (int i = 0; i < indicators.Length; i++) {
				Color tempColor = indicators[i].guiTexture.color;
				tempColor.a = minAlpha;
				indicators[i].guiTexture.color = tempColor;
			}
		}
	}
	
	
	void Update() {
		if (GameSettings.IsLowiPhoneGeneration() == false) {
			if (PauseGame.IsPaused() == false) {
				if (showIndicators) {
					// When the show time has run out, the counters are reset and every alpha drops
					// straight to minAlpha.
					if (timeToSetOffCounter <= 0.0f) {
						timeToSetOffCounter = timeToShowIndicator;
						timeToFadeInCounter = timeToFadeIn;
						showIndicators = false;
						
						for (int i = 0; i < indicators.Length; i++) {
							tempColor = indicators[i].guiTexture.color;
							tempColor.a = minAlpha;
							indicators[i].guiTexture.color = tempColor;
						}
					}
					else {
						timeToSetOffCounter -= Time.deltaTime;
						
						// Once fadeIn is off it stays off until FlashIndicators sets it again.
						if (timeToFadeInCounter <= 0.0f) {
							fadeIn = false;
						}
						else {
							timeToFadeInCounter -= Time.deltaTime;
						}
						
						for (int i = 0; i < indicators.Length; i++) {
							tempColor = indicators[i].guiTexture.color;
							
							if (fadeIn) {
								if (tempColor.a < maxAlpha) {
									// The rate is 1/timeToFadeIn: at 0.08 s that is 12.5 per
									// second, so starting from an alpha of 0 the 0.3 cap is
									// reached in about 0.024 s.
									tempColor.a += Time.deltaTime * (1.0f / timeToFadeIn);
									
									if (tempColor.a > maxAlpha) {
										tempColor.a = maxAlpha;
									}
									
									indicators[i].guiTexture.color = tempColor;
								}
							}
							else {
								if (tempColor.a > minAlpha) {
									// The fade-out is spread over the remaining time: 1/0.32 is
									// about 3.1 per second, so 0.3 falls to 0 in about 0.1 s.
									tempColor.a -= Time.deltaTime * (1.0f / (timeToShowIndicator - timeToFadeIn));
									
									if (tempColor.a < minAlpha) {
										tempColor.a = minAlpha;
									}
									
									indicators[i].guiTexture.color = tempColor;
								}
							}
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Restarts the flash from its fade-in even while one is running; the current alphas are kept,
	/// so a fading flash brightens again.
	/// </summary>
	public void FlashIndicators() {
		if (GameSettings.IsLowiPhoneGeneration() == false) {
			for (int i = 0; i < indicators.Length; i++) {
				indicators[i].guiTexture.enabled = true;
			}
			
			showIndicators = true;
			fadeIn = true;
			timeToSetOffCounter = timeToShowIndicator;
			timeToFadeInCounter = timeToFadeIn;
		}
	}
}
