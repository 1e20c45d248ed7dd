using UnityEngine;
using System.Collections;

/// <summary>
/// Learning object that shows the text on screen
/// </summary>
public class Learning : MonoBehaviour
{
	//Own transform
	private Transform myTransform;
	
	//The background separate from the original background to be used
	//as an utility to "auto-align" the text window to be facing the camera
	public Transform background;
	
	//Header object
	public Transform header;
	
	//Body text object
	public Transform text;
	
	//Original background
	private Transform learningBackground;
	
	//The scale factor of the window
	private float scaleFactor;
	
	private bool isActive;
	private bool isStarted;
	
	//Animation variables;
	private float showAnimationTime = 10.0f;
	public float showAnimationUpdateSpeed = 30.0f;
	private float hideAnimationTime = 10.0f;
	public float hideAnimationUpdateSpeed = 30.0f;
	private float animationUpdateSpeed = 8.0f;
	
	//start window
	private float animationStartPositionX;
	
	//end window
	private float animationEndPositionX;
	
	//start window
	private float animationStartPositionY;
	
	//end window
	private float animationEndPositionY;
	
	//Animation currently running?
	private bool isShowAnimating;
	
	private float showOrHideAnimationStartTime = 0.0f;
	
	private bool isHideAnimating;
	
	private float animationCounter = 0.0f;
	
	//The background color(alpha component) used in the animation
	public float maxAlpha = 0.75f;
	private Color color;
	
	//Array to check if scripts are started
	private EZScreenPlacement[] screenPlacementScriptsInChilds;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void Start()
	{
		// The copy waits far off screen until a learning box is shown and goes back there on hide.
		background = (Transform)Instantiate(background, new Vector3(999,999,999) , (Camera.mainCamera.transform.rotation));
		
		
		//Get the screen placement script components from the childobjects
		screenPlacementScriptsInChilds = myTransform.parent.GetComponentsInChildren<EZScreenPlacement>();
	}
	
	void Update()
	{
		//Is the object started?
		if(!isStarted)
		{
			//Are the necessary scripts started?
			for(int i = 0; i < screenPlacementScriptsInChilds.Length; i++)
			{
				// Layout waits for every placement script under the parent, since the positions
				// read below are only final after they start.
				if(!screenPlacementScriptsInChilds[i].IsStarted())
				{
					return;
				}
			}
			
			//Get the start and end positions for the animation
			isStarted = true;
			animationStartPositionX = myTransform.localPosition.x;
			// Start and end X are equal, so the window only slides vertically.
			animationEndPositionX = myTransform.localPosition.x;
			// Starts twice the window's height below, out of view.
			animationStartPositionY = -myTransform.collider.bounds.size.y * 2;
			animationEndPositionY = myTransform.localPosition.y;
			Vector3 scriptTransformPos = myTransform.parent.localPosition;
			scriptTransformPos.y = animationStartPositionY;
			myTransform.parent.localPosition = scriptTransformPos;
			int count = myTransform.parent.GetChildCount();
			for(int i = 0; i < count; i++)
			{
				myTransform.parent.GetChild(i).renderer.enabled = true;
			}
		}
		
		//Is the open/close animation running?
		if(isShowAnimating)
		{
			// Real time is unaffected by Time.timeScale, so the slide still runs while the game is
			// paused. With showAnimationTime 10 and speed 30 it lasts 10 / 30, about 0.33 seconds.
			animationCounter = Time.realtimeSinceStartup * showAnimationUpdateSpeed;
			
			//End the animation and set the final position straight
			if(animationCounter - showOrHideAnimationStartTime > showAnimationTime)
			{
				Vector3 scriptTransformPos = myTransform.parent.localPosition;
				scriptTransformPos.x = animationEndPositionX;
				scriptTransformPos.y = animationEndPositionY;
				myTransform.parent.localPosition = scriptTransformPos;
				isShowAnimating = false;
				isActive = true;
			}
			//Update the position
			else
			{
				//Get the percentage of how the animation should look like (ease)
				float actualPosPerc = (animationCounter - showOrHideAnimationStartTime) / showAnimationTime;
				Vector3 scriptTransformPos = myTransform.parent.localPosition;
				scriptTransformPos.x = Mathf.Lerp(animationStartPositionX, animationEndPositionX, actualPosPerc);
				scriptTransformPos.y = Mathf.Lerp(animationStartPositionY, animationEndPositionY, actualPosPerc);
				myTransform.parent.localPosition = scriptTransformPos;
				
				color = background.renderer.material.color;
				
				//background
				if(color.a < maxAlpha)
				{
					// Alpha follows progress until it reaches maxAlpha, e.g. 0.5 at half way, then
					// is clamped to 0.75 and left alone.
					color.a = actualPosPerc;
					
					if(color.a > maxAlpha)
					{
						color.a = maxAlpha;
					}
					
					background.renderer.material.color = color;
				}
			
			
			}
		}
		else if(isHideAnimating)
		{
			animationCounter = Time.realtimeSinceStartup * hideAnimationUpdateSpeed;
			
			//End the animation and set the final position straight
			if(animationCounter - showOrHideAnimationStartTime > hideAnimationTime)
			{
				Vector3 scriptTransformPos = myTransform.parent.localPosition;
				scriptTransformPos.x = animationStartPositionX;
				scriptTransformPos.y = animationStartPositionY;
				myTransform.parent.localPosition = scriptTransformPos;
				isHideAnimating = false;
				//Unpause the game
				PauseGame.Unpause();
				//Show the ingame buttons again
				GameObject.Find("ButtonActions").GetComponent<InGameButtons>().ShowHiddenedButtons();
				
				background.position = new Vector3(999,999,999);
			}
			//Update the position
			else
			{
				//Get the percentage of how the animation should look like (ease)
				float actualPosPerc = (hideAnimationTime - (animationCounter - showOrHideAnimationStartTime)) / hideAnimationTime;
				
				Vector3 scriptTransformPos = myTransform.parent.localPosition;
				scriptTransformPos.x = Mathf.Lerp(animationStartPositionX, animationEndPositionX, actualPosPerc);
				scriptTransformPos.y = Mathf.Lerp(animationStartPositionY, animationEndPositionY, actualPosPerc);
				myTransform.parent.localPosition = scriptTransformPos;
				
				// The fade starts only once progress falls to maxAlpha, i.e. a quarter of the way
				// into the hide with 0.75.
				if(actualPosPerc <= maxAlpha)
				{
					//background
				
					color = background.renderer.material.color;
				
					if(color.a > 0.0f)
					{
						color.a = actualPosPerc;
						
						if(color.a < 0.0f)
						{
							color.a = 0.0f;
						}
						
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
	
	void OnGUI()
	{
	}
	
	public void ShowLearningScreen(string header, string text, float delay, bool setTriggered, LearningCenter.LearningType learningType)
	{
		StartCoroutine(WaitToShow(delay, header, text, setTriggered, learningType));
	}
	
	private IEnumerator WaitToShow(float seconds, string header, string text, bool setTriggered, LearningCenter.LearningType learningType)
	{
		yield return new WaitForSeconds(seconds);
		
		//Don't show the learning box if there are no soldiers
		bool showFlag = true;
		if(GameObject.FindGameObjectsWithTag("Soldier").Length == 0 && learningType != LearningCenter.LearningType.Medevac)
		{
			showFlag = false;
		}
		
		showFlag = false; //For held beta release debug
		
		if(showFlag)
		{
			isShowAnimating = true;
			// Stored in the same scaled units as animationCounter so the two can be subtracted.
			showOrHideAnimationStartTime = Time.realtimeSinceStartup * showAnimationUpdateSpeed;
			
			if(setTriggered)
			{
				// The type is marked only when the box is actually shown, after the delay, not
				// when it is requested.
				LearningCenter.SetLearningTriggered(learningType);
			}
			
			this.header.GetComponent<SpriteText>().Text = header;
			this.text.GetComponent<SpriteText>().Text = text;
			background.position = Camera.mainCamera.transform.position + Camera.mainCamera.transform.forward * 3;
			background.LookAt(Camera.mainCamera.transform.position);
			// Turns the quad, which LookAt left edge-on, to face the camera.
			background.Rotate(90.0f,0,0);
			
			//Hide all ingame buttons
			GameObject.Find("ButtonActions").GetComponent<InGameButtons>().HideAllButtons();
			
			//Play sound
			GameObject.FindGameObjectWithTag("MaximizeAudio").audio.Play();
			
			//Pause the game
			PauseGame.Pause();
		}
	}
	
	public void HideLearningScreen()
	{
		//Set flags
		isActive = false;
		isHideAnimating = true;
		showOrHideAnimationStartTime = Time.realtimeSinceStartup * hideAnimationUpdateSpeed;
		
		
		//Play sound
		GameObject.FindGameObjectWithTag("MinimizeAudio").audio.Play();
		
		//Tell features that we haven't taken the clicking from the learning box yet.
		GameObject.FindGameObjectWithTag("Features").GetComponent<SoldierMove>().DoNotTakeNextTouch();
	}
}
