/*
 * Slides the menu (this object's parent) up from below the screen and back down, while fading a
 * background quad set in front of the camera. ShowHQ starts the show animation after a delay,
 * HideHQ starts the hide animation, and Update moves whichever one is running. Timing uses
 * Time.realtimeSinceStartup, which Time.timeScale does not affect. Update skips its first frame,
 * then waits until every enabled EZScreenPlacement child has started before it records the end
 * position. When the hide finishes, the game is unpaused, the hidden in-game buttons come back,
 * and the map opens if ShowMapOnUpdate was called.
 */
using UnityEngine;
using System.Collections;

public class InGameMenuMove : MonoBehaviour 
{
	/// <summary>
	/// Counts skipped frames, so Update does nothing on its first call.
	/// </summary>
	private int runStack = 0;
	
	private Transform myTransform;
	
	public Transform background;
	
	private float animationStartPositionX;
	private float animationEndPositionX;
	private float animationStartPositionY;
	private float animationEndPositionY;
	
	/// <summary>
	/// Durations are in scaled units, meaning real seconds times the update speed, so 10 units at
	/// speed 30 is about 0.33 seconds.
	/// </summary>
	private float showAnimationTime = 10.0f;
	public float showAnimationUpdateSpeed = 30.0f;
	
	private bool isShowAnimating;
	private float showOrHideAnimationStartTime;
	
	private float hideAnimationTime = 10.0f;
	public float hideAnimationUpdateSpeed = 30.0f;
	private bool isHideAnimating;
	
	private float animationUpdateSpeed = 8.0f;
	private float animationCounter;
	
	private bool isStarted;
	
	public float maxAlpha = 0.75f;
	
	private bool isActive;
	
	private Color color;
	
	private EZScreenPlacement[] screenPlacementScriptsInChilds;
	
	private GameObject features;
	
	private bool showMap = false;
	
	private void Awake()
	{
		myTransform = transform;
	}
	
	private void Start () 
	{
		// Clones the assigned prefab and parks the clone at (999, 999, 999) until it is shown;
		// from here on the field refers to the clone.
		background = (Transform)Instantiate(background, new Vector3(999.0f, 999.0f, 999.0f), Camera.mainCamera.transform.rotation);
		
		screenPlacementScriptsInChilds = myTransform.parent.GetComponentsInChildren<EZScreenPlacement>();
		
		features = GameObject.FindGameObjectWithTag("Features");
	}
	
	private void Update () 
	{
		if(runStack < 1)
		{
			runStack++;
			return;
		}
		else
		{
			if(!isStarted)
			{
				//if screenPlacementScripts is currently enabled and it is not started then wait
				for(int i=0;i<screenPlacementScriptsInChilds.Length;i++)
				{
					// Returns every frame until the enabled layout scripts have started, so the
					// end position recorded below is the one after layout.
					if(screenPlacementScriptsInChilds[i].enabled && !screenPlacementScriptsInChilds[i].IsStarted())
						return;
				}
				
				isStarted = true;
				
				animationStartPositionX = myTransform.parent.localPosition.x;
				animationEndPositionX = myTransform.parent.localPosition.x;
				
				//compute animation start and end positions X and Y
				animationStartPositionY = -Screen.height * 1.3f;
				// The end position is wherever layout left the menu and the start is 1.3 screen
				// heights below it, so the menu slides straight up with x unchanged.
				animationEndPositionY = myTransform.parent.localPosition.y;
				
				//set object to the start position
				Vector3 put = myTransform.parent.localPosition;
				put.y = animationStartPositionY;
				myTransform.parent.localPosition = put;
				
				//activate renderers, so they would be visible
				SetRendererEnabledRecursively(myTransform.parent);
			}
			
			//while showing animation
			if(isShowAnimating == true)
			{
				animationCounter = Time.realtimeSinceStartup * showAnimationUpdateSpeed;
				
				//if animation done, dirty fix, because of the (*)
				if(animationCounter - showOrHideAnimationStartTime > showAnimationTime)
				{
					// Once past the duration, the menu snaps exactly to the end and the alpha is
					// set to maxAlpha, because the last interpolated frame can stop short of both.
					Vector3 putEverythingAtEnd = myTransform.parent.localPosition;
					putEverythingAtEnd.x = animationEndPositionX;
					putEverythingAtEnd.y = animationEndPositionY;
					myTransform.parent.localPosition = putEverythingAtEnd;
					
					color = background.renderer.material.color;
					color.a = maxAlpha;
					background.renderer.material.color = color;
					
					isShowAnimating = false;
					isActive = true;
				}
				else // animating...
				{
					// Progress runs from 0 to 1; for example, 5 units into a 10-unit show gives
					// 0.5, so the menu is halfway up.
					float currentI = (animationCounter - showOrHideAnimationStartTime) / showAnimationTime;
					
					Vector3 newPosition = myTransform.parent.localPosition;
					newPosition.x = Mathf.Lerp(animationStartPositionX, animationEndPositionX, currentI);
					newPosition.y = Mathf.Lerp(animationStartPositionY, animationEndPositionY, currentI);
				
					myTransform.parent.localPosition = newPosition;
					
					color = background.renderer.material.color;
					
					if(color.a < maxAlpha)
					{
						// Alpha follows progress but is capped at maxAlpha, and once it reaches
						// the cap the outer check stops further writes.
						color.a = currentI;
						if(color.a > maxAlpha)
							color.a = maxAlpha; //(*)
						background.renderer.material.color = color;
					}
				}
			}
			else if(isHideAnimating == true)
			{
				animationCounter = Time.realtimeSinceStartup * hideAnimationUpdateSpeed;
				
				//if animation done, dirty fix, because of the (*)
				if(animationCounter - showOrHideAnimationStartTime > hideAnimationTime)
				{
					// Snaps the menu back to its start below the screen and makes the background
					// fully transparent.
					Vector3 putEverythingAtEnd = myTransform.parent.localPosition;
					putEverythingAtEnd.x = animationStartPositionX;
					putEverythingAtEnd.y = animationStartPositionY;
					myTransform.parent.localPosition = putEverythingAtEnd;
					
					color = background.renderer.material.color;
					color.a = 0;
					background.renderer.material.color = color;
					
					isHideAnimating = false;
					
					// Unpausing waits until the slide-out ends, so the game stays paused during
					// the whole hide animation.
					PauseGame.Unpause();
					InGameButtons script = GameObject.Find("ButtonActions").GetComponent<InGameButtons>();

					script.ShowHiddenedButtons();	
					
					if(Application.loadedLevelName == "boot_camp")
					{
						BootCamp bScript = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
						
						bScript.ShowTextAndBackground();
					}
					
					// The background is parked far away again until the next ShowHQ.
					background.position = new Vector3(999.0f, 999.0f, 999.0f);
					if(showMap)
					{
						showMap = false;
						script.MapClicked();
					}
				}
				else // animating...
				{
					// Progress runs backwards from 1 to 0; for example, 2.5 units into a 10-unit
					// hide gives 0.75, so the same Lerp calls move the menu back down.
					float currentI = (hideAnimationTime-(animationCounter - showOrHideAnimationStartTime)) / hideAnimationTime;
					
					Vector3 newPosition = myTransform.parent.localPosition;
					newPosition.x = Mathf.Lerp(animationStartPositionX, animationEndPositionX, currentI);
					newPosition.y = Mathf.Lerp(animationStartPositionY, animationEndPositionY, currentI);
				
					myTransform.parent.localPosition = newPosition;
					
					// Alpha is only written once progress falls to maxAlpha, so with maxAlpha 0.75
					// the fade starts from the shown level instead of jumping up to it.
					if(currentI <= maxAlpha)
					{
						color = background.renderer.material.color;
						
						if(color.a > 0.0f)
						{
							color.a = currentI;
							if(color.a < 0.0f)
								color.a = 0.0f;
							
							background.renderer.material.color = color;
						}
					}
				}
			}
			else if(isActive)
			{
				animationCounter = Time.realtimeSinceStartup * animationUpdateSpeed;
			}
		}
	}
	
	private void SetRendererEnabledRecursively(Transform t)
	{	
		// The menu has already been moved to its start position below the screen, so turning these
		// renderers on makes it visible only there.
		if(t.renderer != null)
		{
		   t.renderer.enabled = true;
		}
		
		int childCount = t.GetChildCount();
		for (int i = 0; i < childCount; i++)
		{
			SetRendererEnabledRecursively(t.GetChild(i));
		}
	}
	
	/// <summary>
	/// Shows HQ.
	/// </summary>
	/// <param name="delay">
	/// Delay in seconds before it is showing action.
	/// </param>
	public void ShowHQ(float delay)
	{
		StartCoroutine(WaitToShow(delay));
	}
	
	private IEnumerator WaitToShow(float seconds)
    {
		yield return new WaitForSeconds(seconds);
        isShowAnimating = true;
		
		// The start time uses the same scaled units as animationCounter, so their difference can
		// be compared directly with showAnimationTime.
		showOrHideAnimationStartTime = Time.realtimeSinceStartup * showAnimationUpdateSpeed;
		background.position = Camera.mainCamera.transform.position + Camera.mainCamera.transform.forward * 3.0f;
		
		//rotate to top
		background.LookAt(Camera.mainCamera.transform.position);
		background.Rotate(90.0f,0.0f,0.0f);
    }
	
	public void HideHQ()
	{
		// If this is called while the show animation is still running, Update keeps running the
		// show branch until it ends, because that branch is checked first.
		isActive = false;
		isHideAnimating = true;
		showOrHideAnimationStartTime = Time.realtimeSinceStartup * hideAnimationUpdateSpeed;
		//to make sure we do not give a new order to soldier when he is paused
		features.GetComponent<SoldierMove>().DoNotTakeNextTouch();
	}
	
	public void ShowMapOnUpdate()
	{
		// This only records the request; the map opens when the hide animation finishes.
		showMap = true;
	}
}
