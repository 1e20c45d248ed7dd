/*
 * Drives a GUITexture notification through an optional placement animation and a timed fade, then
 * destroys its GameObject. Start sets the first position or pixel inset for the chosen placement
 * type and saves the base inset in originalPixelInset. Update rebuilds the inset from that saved
 * inset every frame. The fade has three steps: Update raises alpha for fadeInTime, the WaitToHide
 * coroutine holds it for visibleTime, and Update lowers it for fadeOutTime before the object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class Notification : MonoBehaviour {
	public float visibleTime = 1.5f;
	private float fadeInTime = 0.5f;
	private float fadeOutTime = 2f;
	private bool fadeIn = true;
	private float maxAlpha = .4f;
	private float scale = 1f;
	public float endScale = 1.5f;
	public Vector3 followPosition=Vector3.zero;
	private Transform myTransform;
	private float animationSpeed=2.4f;
	private float slideLeftToRightAnimationStopTime=4.5f;
	
	private float fadeInTimeCounter;
	private float fadeOutTimeCounter;
	private bool fadeOut;
	private Color color;
	
	public NotificationPlacementType notificationPlacementType;
	private Vector3 notificationNewPosition;
	private Rect originalPixelInset;
	private Rect newPixelInset;
	public float yOffset;
	/// <summary>
	/// This is the slide's interpolation factor. It grows at animationSpeed per second, so each
	/// slide phase lasts about 1/2.4 ≈ 0.42 s, and it is reset to 0 between the slide-in and the
	/// slide-out.
	/// </summary>
	public float animationCounter;
	private bool slideLeftToRightAnimationFlag;
	private float slideLeftToRightAnimationStopTimeCounter;
	public float delayTime;
	
	
	public enum NotificationPlacementType
	{
		Static=0,
		FollowPosition=1,
		Expand=2,
		SlideLeftToRight=3,
	}
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void Start () 
	{
		fadeInTimeCounter = fadeInTime;
		fadeOutTimeCounter = fadeOutTime;
		slideLeftToRightAnimationStopTimeCounter = slideLeftToRightAnimationStopTime;
		
		switch(notificationPlacementType)
		{
		case NotificationPlacementType.Static:
			// DO NOTHING
			break;
			
		case NotificationPlacementType.FollowPosition:
			
			// For GUItexture, must use Camera.WorldToScreenPoint and then normalize the vector by screen size  
			notificationNewPosition = Camera.mainCamera.WorldToScreenPoint(followPosition);
			// Dividing by the screen size gives 0–1 viewport coordinates. For example, a point at
			// (512, 384) on a 1024×768 screen becomes (0.5, 0.5).
			notificationNewPosition.x=notificationNewPosition.x/Screen.width;
			notificationNewPosition.y=notificationNewPosition.y/Screen.height;
			myTransform.position = notificationNewPosition;
			originalPixelInset = myTransform.guiTexture.pixelInset;
			break;
			
		case NotificationPlacementType.Expand:
			originalPixelInset = myTransform.guiTexture.pixelInset;
			break;
			
		case NotificationPlacementType.SlideLeftToRight:
			originalPixelInset = myTransform.guiTexture.pixelInset;
			// Moves the inset fully past the left edge. With an 800-pixel screen and a
			// 200-pixel-wide texture, x becomes -1000.
			originalPixelInset.x=-Screen.width-originalPixelInset.width;
			myTransform.guiTexture.pixelInset = originalPixelInset;
			break;
		}
	}
	
	void Update () 
	{
		switch(notificationPlacementType)
		{
		case NotificationPlacementType.Static:
			// DO NOTHING
			break;
			
		case NotificationPlacementType.FollowPosition:
			
			// For GUItexture, must use Camera.WorldToScreenPoint and then normalize the vector by screen size  
			notificationNewPosition = Camera.mainCamera.WorldToScreenPoint(followPosition);
			notificationNewPosition.x=notificationNewPosition.x/Screen.width;
			// Unlike Start, this adds yOffset in pixels before normalizing, so the notification
			// sits that many screen pixels higher. z is zeroed so only x and y place the texture.
			notificationNewPosition.y=(notificationNewPosition.y+yOffset)/Screen.height;
			notificationNewPosition.z=0;
			myTransform.position = notificationNewPosition;
			
			// scale starts at 1 and grows by 2 per second, so after 0.5 s it is 2. The inset is
			// always scaled from originalPixelInset, not from the previous frame's inset.
			scale+=Time.deltaTime*2f;
			newPixelInset.x=originalPixelInset.x*scale;
			newPixelInset.width=originalPixelInset.width*scale;
			newPixelInset.y=originalPixelInset.y*-scale;
			newPixelInset.height=originalPixelInset.height*scale;
			
			myTransform.guiTexture.pixelInset = newPixelInset;
			break;
			
		case NotificationPlacementType.Expand:
			// This grows at a quarter of the FollowPosition rate. y is copied unscaled, so that
			// edge stays fixed while width and height grow.
			scale+=Time.deltaTime*.5f;
			newPixelInset.x=originalPixelInset.x*scale;
			newPixelInset.width=originalPixelInset.width*scale;
			newPixelInset.y=originalPixelInset.y;
			newPixelInset.height=originalPixelInset.height*scale;
			
			myTransform.guiTexture.pixelInset = newPixelInset;
			break;
			
		case NotificationPlacementType.SlideLeftToRight:
			newPixelInset = originalPixelInset;
			
			if(delayTime<=0)
			{
				animationCounter+=Time.deltaTime*animationSpeed;
			}
			else
			{
				delayTime-=Time.deltaTime;
			}
			
			if(!slideLeftToRightAnimationFlag && animationCounter<=1)
			{
				newPixelInset.x = Mathf.Lerp(-Screen.width-originalPixelInset.width,-originalPixelInset.width*.5f,animationCounter);
				myTransform.guiTexture.pixelInset = newPixelInset;
			}
			else if(!slideLeftToRightAnimationFlag)
			{
				// When the slide-in passes 1, x is pinned at -width/2 (-100 in the example above).
				// It stays there for slideLeftToRightAnimationStopTime (4.5 s), then the counter
				// resets and the slide-out begins.
				newPixelInset.x=-originalPixelInset.width*.5f;
				myTransform.guiTexture.pixelInset = newPixelInset;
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
			
			// The slide-out runs from -width/2 to Screen.width + width (1000 in the example). Once
			// the counter passes 1, no branch writes the inset, so it keeps its last value.
			if(slideLeftToRightAnimationFlag && animationCounter<=1)
			{
				newPixelInset.x = Mathf.Lerp(-originalPixelInset.width*.5f,Screen.width+originalPixelInset.width,animationCounter);
				myTransform.guiTexture.pixelInset = newPixelInset;
			}
			break;
		}
		
		// Fade in/out with time
		if(fadeIn) 
		{
			// Fade-in always lasts the full fadeInTime. Alpha rises at 1/fadeInTime per second and
			// is capped at maxAlpha, so starting from 0 it reaches 0.4 after 0.2 s of the 0.5 s.
			if(fadeInTimeCounter<=0)
			{
				fadeInTimeCounter=fadeInTime;
				fadeIn=false;
				StartCoroutine(WaitToHide(visibleTime));
			}
			else
			{
				fadeInTimeCounter-=Time.deltaTime;
				color = myTransform.guiTexture.color;
				if(color.a<maxAlpha) 
				{
					color.a+=(Time.deltaTime*(1f/fadeInTime));
					if(color.a>maxAlpha) color.a=maxAlpha;
					myTransform.guiTexture.color=color;
				}
			}
		}
		else if(fadeOut) 
		{
			// Starting from 0.4, alpha reaches 0 after 0.8 s, but the object is destroyed only
			// once the full 2 s has passed.
			if(fadeOutTimeCounter<=0)
			{
				fadeOutTimeCounter=fadeOutTime;
				fadeOut=false;
				Destroy(myTransform.gameObject);
			}
			else
			{
				fadeOutTimeCounter-=Time.deltaTime;
				color = myTransform.guiTexture.color;
				if(color.a>0) 
				{
					color.a-=(Time.deltaTime*(1f/fadeOutTime));
					if(color.a<0) color.a=0;
					myTransform.guiTexture.color=color;
				}
			}
		}
	}
	
	/// <summary>
	/// Started when fade-in ends; it only sets fadeOut, and Update does the fading.
	/// </summary>
	IEnumerator WaitToHide (float seconds) 
	{
		yield return new WaitForSeconds(seconds);
		fadeOut=true;
	}
}
