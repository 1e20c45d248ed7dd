/*
 * Shows a SpriteText notification that is localized, placed from screen coordinates, animated by
 * placement type, faded in and out, and then destroyed. Start converts positionInScreen into a
 * world position through the SpriteText's renderCamera and keeps the object's own z. While
 * PauseGame.IsPaused() is false, Update keeps assigning localizedString until the text matches,
 * then moves or scales the object for the placement type. It runs the same fade-in, WaitToHide
 * hold and fade-out cycle on the SpriteText color's alpha.
 */
using UnityEngine;
using System.Collections;

public class NotificationEZ : MonoBehaviour {
	public float visibleTime = 1.5f;
	private float fadeInTime = 0.3f;
	private float fadeOutTime = 1.3f;
	private bool fadeIn = true;
	private float maxAlpha = .8f;
	public float endScale = 1.5f;
	public Vector3 followPosition=Vector3.zero;
	private Transform myTransform;
	/// <summary>
	/// mySpriteText and spriteText both refer to this GameObject's SpriteText component. The fade
	/// uses the first one and positioning uses the second.
	/// </summary>
	private SpriteText mySpriteText;
	private SpriteText spriteText;
	private float animationSpeed=2.4f;
	private float followPositionRiseSpeed=40f;
	private float slideLeftToRightAnimationStopTime=4.5f;
	
	private bool localizationApplied;
	public string localizedString;
	private float fadeInTimeCounter;
	private float fadeOutTimeCounter;
	private bool fadeOut;
	private Color color;
	
	public NotificationPlacementTypeEZ notificationPlacementType;
	private Vector3 notificationNewPosition;
	public float yOffset;
	public float animationCounter;
	private bool slideLeftToRightAnimationFlag;
	private float slideLeftToRightAnimationStopTimeCounter;
	private float xLeft;
	private float xRight;
	public float delayTime;
	public Vector3 positionInScreen;
	private float zPosition;
	
	
	public enum NotificationPlacementTypeEZ
	{
		Static=0,
		FollowPosition=1,
		Expand=2,
		SlideLeftToRight=3,
	}
	
	void Awake()
	{
		myTransform = transform;
		mySpriteText = this.gameObject.GetComponent<SpriteText>();
	}
	
	void Start () 
	{
		spriteText = myTransform.GetComponent<SpriteText>();
		myTransform.gameObject.layer = LayerMask.NameToLayer("GUI");
		// Kept because ScreenToWorldPoint takes its depth from the screen point's z. Every
		// placement case restores this z after converting.
		zPosition = myTransform.position.z;
		
		fadeInTimeCounter = fadeInTime;
		fadeOutTimeCounter = fadeOutTime;
		slideLeftToRightAnimationStopTimeCounter = slideLeftToRightAnimationStopTime;
		
		switch(notificationPlacementType)
		{
		case NotificationPlacementTypeEZ.FollowPosition:
			myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(positionInScreen+new Vector3(0,yOffset,0));
			myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y,zPosition);
			
			if(yOffset!=0)
			{
				// Moves the followed world point up by yOffset pixels in main-camera screen space,
				// matching the offset already applied to the text.
				followPosition = Camera.mainCamera.ScreenToWorldPoint(Camera.mainCamera.WorldToScreenPoint(followPosition)+new Vector3(0,yOffset,0));
			}
			break;
			
		case NotificationPlacementTypeEZ.Expand:
			myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(positionInScreen);
			myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y,zPosition);
			break;
			
		case NotificationPlacementTypeEZ.SlideLeftToRight:
			myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(positionInScreen);
			myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y,zPosition);
			
			// These are the slide endpoints in screen pixels, half a screen beyond each edge. With
			// an 800-pixel screen, xLeft is -400, xRight is 1200 and the hold point is 400.
			xLeft = Screen.width*-.5f;
			xRight = Screen.width+(Screen.width*.5f);
			break;
		case NotificationPlacementTypeEZ.Static:
			myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(positionInScreen);
			myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y,zPosition);
			break;
		}
	}
	
	void Update () 
	{
		// Pausing freezes localization, movement and fading here, but this check does not cover
		// the WaitToHide coroutine.
		if(!PauseGame.IsPaused())
		{
		
		if(!localizationApplied)
		{
			// Once the text read back equals localizedString, localizationApplied is set; until
			// then the text is reassigned each frame. Text that already matches ends this on the
			// first frame.
			if(localizedString.CompareTo(this.GetComponent<SpriteText>().Text)==0)
			{
				localizationApplied = true;
			}
			else
			{
				this.GetComponent<SpriteText>().Text = localizedString;
			}
		}
		
		switch(notificationPlacementType)
		{
		case NotificationPlacementTypeEZ.FollowPosition:
			// Projects the followed point to the screen with the main camera, then back into the
			// world with renderCamera, so the text tracks a point seen by a different camera.
			myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(Camera.mainCamera.WorldToScreenPoint(followPosition));
			myTransform.position = new Vector3(myTransform.position.x,myTransform.position.y,zPosition);
			
			// Raises the followed point by followPositionRiseSpeed pixels per second in screen
			// space, for example 20 px in 0.5 s. The depth returned by WorldToScreenPoint is kept,
			// so the point stays at the same distance from the camera.
			followPosition = Camera.mainCamera.ScreenToWorldPoint(Camera.mainCamera.WorldToScreenPoint(followPosition)+new Vector3(0,Time.deltaTime*followPositionRiseSpeed,0));
			
			myTransform.localScale+=new Vector3(Time.deltaTime*1,Time.deltaTime*1,0);
			
			break;
			
		case NotificationPlacementTypeEZ.Expand:
			myTransform.localScale+=new Vector3(Time.deltaTime*.25f,Time.deltaTime*.25f,0);
			break;
			
		case NotificationPlacementTypeEZ.SlideLeftToRight:
			if(delayTime<=0)
			{
				animationCounter+=Time.deltaTime*animationSpeed;
			}
			else
			{
				delayTime-=Time.deltaTime;
			}
			
			Vector3 screenLocation;
			// Each slide step reads the current screen y and depth back from the position and
			// changes only screen x, so the vertical placement set in Start is kept.
			if(!slideLeftToRightAnimationFlag && animationCounter<=1)
			{
				screenLocation = spriteText.renderCamera.WorldToScreenPoint(myTransform.position);
				screenLocation = new Vector3(Mathf.Lerp(xLeft,Screen.width*.5f,animationCounter),screenLocation.y,screenLocation.z);
				myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(screenLocation);
			}
			else if(!slideLeftToRightAnimationFlag)
			{
				screenLocation = spriteText.renderCamera.WorldToScreenPoint(myTransform.position);
				screenLocation = new Vector3(Screen.width*.5f,screenLocation.y,screenLocation.z);
				myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(screenLocation);
				
				if(slideLeftToRightAnimationStopTimeCounter<=0)
				{
					animationCounter=0;
					slideLeftToRightAnimationFlag=true;
				}
				else
				{
					slideLeftToRightAnimationStopTimeCounter-=Time.deltaTime;
				}
			}
			
			if(slideLeftToRightAnimationFlag && animationCounter<=1)
			{
				screenLocation = spriteText.renderCamera.WorldToScreenPoint(myTransform.position);
				screenLocation = new Vector3(Mathf.Lerp(Screen.width*.5f,xRight,animationCounter),screenLocation.y,screenLocation.z);
				myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(screenLocation);
			}
			else if(slideLeftToRightAnimationFlag)
			{
				// Unlike the GUITexture version, this pins the position at xRight after the
				// slide-out ends.
				screenLocation = spriteText.renderCamera.WorldToScreenPoint(myTransform.position);
				screenLocation = new Vector3(xRight,screenLocation.y,screenLocation.z);
				myTransform.position = spriteText.renderCamera.ScreenToWorldPoint(screenLocation);
			}
			
			break;
		case NotificationPlacementTypeEZ.Static:
			// DO NOTHING
			break;
		}
		
		// Fade in/out with time
		if(fadeIn) 
		{
			// Alpha rises at 1/0.3 per second and reaches the 0.8 cap after 0.24 s of the 0.3 s
			// fade-in. The hold starts only when the counter runs out.
			if(fadeInTimeCounter<=0)
			{
				fadeInTimeCounter=fadeInTime;
				fadeIn=false;
				StartCoroutine(WaitToHide(visibleTime));
			}
			else
			{
				fadeInTimeCounter-=Time.deltaTime;
				color = mySpriteText.color;
				if(color.a<maxAlpha) 
				{
					color.a+=(Time.deltaTime*(1f/fadeInTime));
					if(color.a>maxAlpha) color.a=maxAlpha;
					mySpriteText.Color=color;
				}
			}
		}
		else if(fadeOut) 
		{
			// Starting from 0.8, alpha reaches 0 after about 1.04 s, but the object is destroyed
			// only once the full 1.3 s has passed.
			if(fadeOutTimeCounter<=0)
			{
				fadeOutTimeCounter=fadeOutTime;
				fadeOut=false;
				Destroy(myTransform.gameObject);
			}
			else
			{
				fadeOutTimeCounter-=Time.deltaTime;
				color = mySpriteText.color;
				if(color.a>0) 
				{
					color.a-=(Time.deltaTime*(1f/fadeOutTime));
					if(color.a<0) color.a=0;
					mySpriteText.Color=color;
				}
			}
		}
		
		}
	}
	
	IEnumerator WaitToHide (float seconds) 
	{
		yield return new WaitForSeconds(seconds);
		fadeOut=true;
	}
}
