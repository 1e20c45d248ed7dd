/*
 * Draws a three-layer health bar (front fill, back, border) on screen that follows this object's
 * screen position, fades in when shown, stays for a set time, then fades out and switches off.
 * Start clones the three assigned GUI textures, sizes them from the screen, gives them separate z
 * values and makes them fully transparent. Update then moves them each frame and runs the fade,
 * driven by the fadeInHealthBar and fadeOutHealthBar flags and three countdown timers. Callers use
 * ShowHealthBar to restart the visible period and UpdateHealthBar to set the fill width from a 0–1
 * fraction, and OnDestroy removes the clones.
 */
using UnityEngine;
using System.Collections;

public class HealthBar : MonoBehaviour {
	
	/// <summary>
	/// Fractions of the screen size: on a 1024×768 screen these give a bar about 35.84 by 3.84
	/// pixels.
	/// </summary>
	public float widthFactor = 0.035f;
	public float heightFactor = 0.005f;
	/// <summary>
	/// Pixels the border reaches past the bar on each side.
	/// </summary>
	private float borderSize = 1.0f;
	/// <summary>
	/// Seconds the bar stays up after ShowHealthBar before the fade-out starts; DeathHealthBar cuts
	/// this to 1.
	/// </summary>
	private float healthBarVisibleTime = 4.0f;
	private float healthBarFadeInTime = 0.4f;
	public float healthBarFadeOutTime = 1.5f;
	
	private Transform myTransform;
	
	public Transform healthBarBack;
	public Transform healthBarFront;
	public Transform healthBarBorder;
	/// <summary>
	/// Full-health fill width stored in Start; UpdateHealthBar always scales from this, because the
	/// current inset width has already been shrunk.
	/// </summary>
	private float healthBarOriginalWidth;
	
	public bool isHealthBarAlwaysVisible = false;
	/// <summary>
	/// True from ShowHealthBar until the fade-out ends; only while it is set does Update move the
	/// bar and count down the visible time.
	/// </summary>
	private bool isHealthBarVisible = false;
	
	private float healthBarVisibleTimeCounter;
	private float healthBarFadeInTimeCounter;
	private float healthBarFadeOutTimeCounter;
	
	private bool fadeInHealthBar = false;
	private bool fadeOutHealthBar = false;
	
	/// <summary>
	/// Opacity caps the fade-in climbs to; each layer stops at its own cap.
	/// </summary>
	private float maxBackAlpha = 0.32f;
	private float maxFrontAlpha = 0.4f;
	private float maxBorderAlpha = 0.4f;
	
	private Color color;
	
	/// <summary>
	/// Makes DeathHealthBar act only once.
	/// </summary>
	private bool isDead = false;
	
	
	void Awake() {
		myTransform = transform;
	}
	
	
	void Start () {
		// Cloning swaps each reference for a new scene copy, so the later size, position and
		// colour changes leave the originally assigned objects as they were.
		healthBarFront = (Transform)Instantiate(healthBarFront, healthBarFront.position, healthBarFront.rotation);
		healthBarBack = (Transform)Instantiate(healthBarBack, healthBarBack.position, healthBarBack.rotation);
		healthBarBorder = (Transform)Instantiate(healthBarBorder, healthBarBorder.position, healthBarBorder.rotation);
		
		// set size
		Rect healthBarFrontOptions = healthBarFront.guiTexture.pixelInset;
		healthBarFrontOptions.width = Screen.width * widthFactor;
		healthBarFrontOptions.height = Screen.height * heightFactor;
		// Negative half-size offsets centre the inset on the texture's position.
		healthBarFrontOptions.x = healthBarFrontOptions.width * -0.5f;
		healthBarFrontOptions.y = healthBarFrontOptions.height * -0.5f;
		
		healthBarOriginalWidth = healthBarFrontOptions.width;
		
		healthBarFront.guiTexture.pixelInset = healthBarFrontOptions;
		// The back uses the same rect, so it shows behind wherever the front has shrunk.
		healthBarBack.guiTexture.pixelInset = healthBarFrontOptions;
		
		// Grows the rect by borderSize on every side: a 35.84×3.84 bar gets a 37.84×5.84 border,
		// with x and y moved out by 1.
		healthBarFrontOptions.width += 2.0f * borderSize;
		healthBarFrontOptions.height += 2.0f * borderSize;
		healthBarFrontOptions.x -= borderSize;
		healthBarFrontOptions.y -= borderSize;
		
		healthBarBorder.guiTexture.pixelInset = healthBarFrontOptions;
		
		if (isHealthBarAlwaysVisible) {
			healthBarFront.guiTexture.enabled = true;
			healthBarBack.guiTexture.enabled = true;
			healthBarBorder.guiTexture.enabled = true;
		}
		
		// Separate z values order the layers: front at base plus 5, back at plus 2.5, border at
		// the base value; Update repeats these.
		Vector3 currentPosition = healthBarFront.position;
		currentPosition.z = GameSettings.zValueForHealthBar + 5.0f;
		healthBarFront.position = currentPosition;
		
		currentPosition = healthBarBack.position;
		currentPosition.z = GameSettings.zValueForHealthBar + 2.5f;
		healthBarBack.position = currentPosition;
		
		currentPosition = healthBarBorder.position;
		currentPosition.z = GameSettings.zValueForHealthBar;
		healthBarBorder.position = currentPosition;
		
		// All three layers start fully transparent; the fade-in raises them.
		color = healthBarFront.guiTexture.color;
		color.a = 0.0f;
		healthBarFront.guiTexture.color = color;
		color = healthBarBack.guiTexture.color;
		color.a = 0.0f;
		healthBarBack.guiTexture.color = color;
		color = healthBarBorder.guiTexture.color;
		color.a = 0.0f;
		healthBarBorder.guiTexture.color = color;
		
		healthBarFadeInTimeCounter = healthBarFadeInTime;
		healthBarFadeOutTimeCounter = healthBarFadeOutTime;
	}
	
	
	void Update() {
		
		if (isHealthBarVisible) {
			// WorldToScreenPoint returns pixels, and dividing by the screen size turns them into
			// the 0–1 coordinates the GUI textures are placed in: x 512 on a 1024-wide screen
			// becomes 0.5.
			Vector3 newPosition = Camera.mainCamera.WorldToScreenPoint(myTransform.position);
			newPosition.x = newPosition.x / Screen.width;
			newPosition.y = newPosition.y / Screen.height;
			
			newPosition.z = GameSettings.zValueForHealthBar + 5.0f;
			healthBarFront.position = newPosition;
			
			newPosition.z = GameSettings.zValueForHealthBar + 2.5f;
			healthBarBack.position = newPosition;
			
			newPosition.z = GameSettings.zValueForHealthBar;
			healthBarBorder.position = newPosition;
		}
		
		if (isHealthBarAlwaysVisible == false) {
			if (isHealthBarVisible) {
				healthBarVisibleTimeCounter -= Time.deltaTime;
				
				// The !fadeOutHealthBar check starts the fade-out once, instead of restarting its
				// timer on every frame after the visible time has run out.
				if (healthBarVisibleTimeCounter <= 0.0f && !fadeOutHealthBar) {
					healthBarFadeInTimeCounter = healthBarFadeInTime;
					fadeInHealthBar = false;
					
					healthBarFadeOutTimeCounter = healthBarFadeOutTime;
					fadeOutHealthBar = true;
				}
			}
			
			// Only one fade runs at a time: starting the fade-out clears fadeInHealthBar, and
			// ShowHealthBar clears fadeOutHealthBar.
			if (fadeInHealthBar) {
				// When the fade-in timer runs out, each alpha is set to its cap, covering any
				// shortfall from the per-frame steps.
				if (healthBarFadeInTimeCounter <= 0.0f) {
					healthBarFadeInTimeCounter = healthBarFadeInTime;
				
					fadeInHealthBar = false;
					
					color = healthBarFront.guiTexture.color;
					color.a = maxFrontAlpha;
					healthBarFront.guiTexture.color = color;
					
					color = healthBarBack.guiTexture.color;
					color.a = maxBackAlpha;
					healthBarBack.guiTexture.color = color;
					
					color = healthBarBorder.guiTexture.color;
					color.a = maxBorderAlpha;
					healthBarBorder.guiTexture.color = color;
				}
				else {
					healthBarFadeInTimeCounter -= Time.deltaTime;
					
					color = healthBarFront.guiTexture.color;
					if (color.a < maxFrontAlpha) {
						// The rate is 1/healthBarFadeInTime per second: with 0.4 s that is 2.5 per
						// second, so the front's 0.4 cap is reached after about 0.16 s, before the
						// timer ends.
						color.a += Time.deltaTime * (1.0f / healthBarFadeInTime);
						
						if (color.a > maxFrontAlpha) {
							color.a = maxFrontAlpha;
						}
						
						healthBarFront.guiTexture.color = color;
					}
					
					color = healthBarBack.guiTexture.color;
					if (color.a < maxBackAlpha) {
						color.a += Time.deltaTime * (1.0f / healthBarFadeInTime);
						
						if (color.a > maxBackAlpha) {
							color.a = maxBackAlpha;
						}
						
						healthBarBack.guiTexture.color = color;
					}
					
					color = healthBarBorder.guiTexture.color;
					if (color.a < maxBorderAlpha) {
						color.a += Time.deltaTime * (1.0f / healthBarFadeInTime);
						
						if (color.a > maxBorderAlpha) {
							color.a = maxBorderAlpha;
						}
						
						healthBarBorder.guiTexture.color = color;
					}
				}
			}
			else if (fadeOutHealthBar) {
				// When the fade-out timer ends, the textures are switched off and the bar stops
				// following the object until it is shown again.
				if (healthBarFadeOutTimeCounter <= 0.0f) {
					healthBarFadeOutTimeCounter = healthBarFadeOutTime;
					
					fadeOutHealthBar = false;
					
					healthBarFront.guiTexture.enabled = false;
					healthBarBack.guiTexture.enabled = false;
					healthBarBorder.guiTexture.enabled = false;
					isHealthBarVisible = false;
				}
				else {
					healthBarFadeOutTimeCounter -= Time.deltaTime;
					
					color = healthBarFront.guiTexture.color;
					if (color.a > 0.0f) {
						// With 1.5 s the alpha drops by about 0.67 per second, so the front's 0.4
						// is gone after about 0.6 s.
						color.a -= Time.deltaTime * (1.0f / healthBarFadeOutTime);
						
						if (color.a < 0.0f) {
							color.a = 0.0f;
						}
						
						healthBarFront.guiTexture.color = color;
					}
					
					color = healthBarBack.guiTexture.color;
					if (color.a > 0.0f) {
						color.a -= Time.deltaTime * (1.0f / healthBarFadeOutTime);
						
						if (color.a < 0.0f) {
							color.a = 0.0f;
						}
						
						healthBarBack.guiTexture.color = color;
					}
					
					color = healthBarBorder.guiTexture.color;
					if (color.a > 0.0f) {
						color.a -= Time.deltaTime * (1.0f / healthBarFadeOutTime);
						
						if (color.a < 0.0f) {
							color.a = 0.0f;
						}
						
						healthBarBorder.guiTexture.color = color;
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// The fraction is clamped to 0–1 and only the width changes, so the bar shrinks toward its
	/// left edge: 0.5 of a 35.84 width gives 17.92.
	/// </summary>
	public void UpdateHealthBar(float hpPercentage) {
		if (hpPercentage < 0.0f) {
			hpPercentage = 0.0f;
		}
		else if (hpPercentage > 1.0f) {
			hpPercentage = 1.0f;
		}
		
		Rect healthBarFrontOptions = healthBarFront.guiTexture.pixelInset;
		healthBarFrontOptions.width = healthBarOriginalWidth * hpPercentage;
		healthBarFront.guiTexture.pixelInset = healthBarFrontOptions;
	}


	public void ShowHealthBar() {
		healthBarFront.guiTexture.enabled = true;
		healthBarBack.guiTexture.enabled = true;
		healthBarBorder.guiTexture.enabled = true;
		
		fadeInHealthBar = true;
		fadeOutHealthBar = false;
		
		healthBarFadeInTimeCounter = healthBarFadeInTime;
		// Adding the difference sets the counter to exactly healthBarVisibleTime, so each call
		// restarts the full visible period instead of adding to it; alphas carry on from their
		// current values.
		healthBarVisibleTimeCounter += (healthBarVisibleTime - healthBarVisibleTimeCounter);
		isHealthBarVisible = true;
	}
	
	
	/// <summary>
	/// Only switches the textures off; flags and timers stay as they are.
	/// </summary>
	public void HideHealthBarImmediately() {
		healthBarFront.guiTexture.enabled = false;
		healthBarBack.guiTexture.enabled = false;
		healthBarBorder.guiTexture.enabled = false;
	}
	
	
	/// <summary>
	/// Shows the bar one last time with a 1-second visible period; isDead stops repeat calls.
	/// </summary>
	public void DeathHealthBar() {
		if (!isDead) {
			healthBarVisibleTime = 1.0f;
			
			ShowHealthBar();
			isDead = true;
		}
	}
	
	
	/// <summary>
	/// Starts the fade-out after a delay, in the same way Update does when the visible time runs
	/// out.
	/// </summary>
	private IEnumerator WaitToHideHealthBar(float seconds) {
		yield return new WaitForSeconds(seconds);
		
		healthBarFadeOutTimeCounter = healthBarFadeOutTime;
		fadeOutHealthBar = true;
	}
	
	
	/// <summary>
	/// Counts the bar as active only while both back and front have some opacity; the border is not
	/// checked.
	/// </summary>
	public bool IsHealthBarActive() {
		if (healthBarBack.guiTexture.color.a > 0.0f) {
			if (healthBarFront.guiTexture.color.a > 0.0f) {
				return true;
			}
		}
		
		return false;
	}


	/// <summary>
	/// The clones made in Start are separate objects, so they are destroyed here along with this
	/// component.
	/// </summary>
	void OnDestroy() {
		if (healthBarBack != null) {
			Destroy(healthBarBack.gameObject);
		}
		
		if (healthBarFront != null) {
			Destroy(healthBarFront.gameObject);
		}
		
		if (healthBarBorder != null) {
			Destroy(healthBarBorder.gameObject);
		}
	}
}
