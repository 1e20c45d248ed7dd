/*
 * Shows a rank icon over the parent soldier as a screen-space GUITexture that follows it on
 * screen. The icon fades out while the linked health bar is active and fades back in, up to alpha
 * 0.4, when it is not. Start sets the rank texture and makes the copy; Update tracks position and
 * fades that copy.
 */
using UnityEngine;


public class RankIndicator : MonoBehaviour {

	private Transform myTransform;
	
	public Transform rankIndicator;
	public Transform healthBar;
	
	private HealthBar healthBarScript;
	
	private float fadeInTimeCounter;
	private float fadeOutTimeCounter;
	
	private Color color;
	
	private bool fadeIn;
	private bool fadeOut;
	
	public float scaleFactor = 0.02f;
	
	private float fadeInTime = 0.7f;
	public float fadeOutTime = 0.7f;
	
	private float maxAlpha = 0.4f;
	
	void Awake() {
		myTransform = transform;
	}
	
	void Start ()
	{
		SoldierStorage.SoldierRanks rank = myTransform.parent.GetComponent<SoldierStatics>().GetRank();
		
		// The texture is set before Instantiate, so the copy made next carries it.
		rankIndicator.guiTexture.texture = RankTextureFetcher.GetTexture(rank, true);
		
		rankIndicator = Instantiate(rankIndicator, rankIndicator.position, rankIndicator.rotation) as Transform;
		
		Rect localPixelInset = rankIndicator.guiTexture.pixelInset;
		
		float aspect = (float)Screen.width / Screen.height;
		
		// Size scales with screen width: at 1280x720 and 0.02, height is 25.6 and width
		// 25.6*1.78≈45.5 pixels.
		localPixelInset.height = Screen.width * scaleFactor;
		localPixelInset.width = localPixelInset.height * aspect;
		
		// Negative half offsets center the icon on its position rather than anchoring its corner
		// there.
		localPixelInset.x = localPixelInset.width * -0.5f;
		localPixelInset.y = localPixelInset.height * -0.5f;
		
		rankIndicator.guiTexture.pixelInset = localPixelInset;

		Vector3 screenPoint = Camera.mainCamera.WorldToScreenPoint(myTransform.position);
		// GUITexture positions are in 0..1 viewport units, so pixel coordinates are divided by
		// screen size.
		screenPoint.x = screenPoint.x / Screen.width;
		screenPoint.y = screenPoint.y / Screen.height;
		// The z value here sets the icon's draw order among GUI elements, not its depth in the
		// world.
		screenPoint.z = GameSettings.zValueForRank;
		rankIndicator.position = screenPoint;
		
		healthBarScript = healthBar.GetComponent<HealthBar>();
	}
	
	void Update () {
		Vector3 screenPoint = Camera.mainCamera.WorldToScreenPoint(myTransform.position);
		screenPoint.x = screenPoint.x / Screen.width;
		screenPoint.y = screenPoint.y / Screen.height;
		screenPoint.z = GameSettings.zValueForRank;
		rankIndicator.position = screenPoint;
		
		if (healthBarScript.IsHealthBarActive()) {
			if (rankIndicator.guiTexture.color.a > 0) {
				fadeOut = true;    
			}
			
			if (fadeOut) {
				// With the counter at zero, this frame only restarts the counter and clears the
				// flag. Alpha still above zero raises the flag again next frame, so the fade
				// resumes.
				if (fadeOutTimeCounter <= 0) {
					fadeOutTimeCounter = fadeOutTime;  
					fadeOut = false;
				}
				else {
					fadeOutTimeCounter -= Time.deltaTime;
					color = rankIndicator.guiTexture.color;
					
					if (color.a > 0) {
						// Alpha falls by deltaTime/fadeOutTime each frame, so from 0.4 it reaches
						// zero in about 0.28 s when fadeOutTime is 0.7.
						color.a -= Time.deltaTime * (1 / fadeOutTime);
						if (color.a < 0) {
							color.a = 0;
						}
						rankIndicator.guiTexture.color = color;
					}
				}
			}
		}
		else {
			// Fade-in mirrors fade-out but is capped at maxAlpha, so the icon never becomes fully
			// opaque.
			if (rankIndicator.guiTexture.color.a < maxAlpha) {
				fadeIn = true;    
			}
			
			if (fadeIn) {
				if (fadeInTimeCounter <= 0) {
					fadeInTimeCounter = fadeInTime;  
					fadeIn = false;
				}
				else {
					fadeInTimeCounter -= Time.deltaTime;
					color = rankIndicator.guiTexture.color;
					
					if (color.a < maxAlpha) {
						color.a += Time.deltaTime * (1 / fadeInTime);
						if (color.a > maxAlpha) {
							color.a = maxAlpha;
						}
						rankIndicator.guiTexture.color = color;
					}
				}
			}
		}
	}


	// Destroy the instantiated marker together with this object.
	private void OnDestroy()
	{
		if( rankIndicator != null ) {
			Destroy( rankIndicator.gameObject );
		}
	}
}
