/*
 * Shows the dog tag count and a command point total as right-aligned digits on SpriteText arrays,
 * polling DogTags and CommandPoints each frame, or ZombieScore instead on levels whose scene name
 * contains "Zombie". Dog tags redraw at once when they change. The command point display instead
 * counts tempCommandPoints toward the real value in random steps every cooldown seconds. Start
 * must run first to pick the source and draw the starting values, and Hide/Show toggle the parent
 * object.
 */
using UnityEngine;

public class CommandPointsBarInGameButtons : MonoBehaviour {

	public SpriteText[] commandPointsSpriteTexts;
	public SpriteText[] dogTagsSpriteTexts;
	private int commandPoints;
	private int tempCommandPoints;
	private int dogTags;
	private int tempDogTags;
	/// <summary>
	/// Seconds between counting steps. Below 100 frames per second a single deltaTime exceeds it,
	/// so a step happens every other frame.
	/// </summary>
	private float cooldown = 0.01f;
	private float cooldownCounter;
	private int lowInt;
	private int highInt;
	/// <summary>
	/// Default step range when the gap is at most 1000; Random.Range with ints excludes its upper
	/// bound, so upward steps are 3 to 16 points.
	/// </summary>
	private int lowIntOriginal = 3;
	private int highIntOriginal = 17;
	private bool isHide = false;
	public Transform normalBar;
	public Transform zombieBar;
	private bool zombieLevel = false;
	
	void Start () {
		dogTags = DogTags.GetDogTags();
		SetDogTags(dogTags);
		commandPoints = CommandPoints.GetCommandPoints();
		if(Application.loadedLevelName.Contains("Zombie")){
			zombieLevel = true;
			commandPoints = ZombieScore.GetScore();
			normalBar.renderer.enabled = false;
			zombieBar.renderer.enabled = true;
			for(int i = 0; i < dogTagsSpriteTexts.Length; i++){
				dogTagsSpriteTexts[i].renderer.enabled = false;	
			}
			for(int i = 0; i < commandPointsSpriteTexts.Length; i++){
				commandPointsSpriteTexts[i].Color = new Color(72.0f/255.0f, 202.0f/255.0f, 164.0f/255.0f);
			}
		}
		// SetCommandPoints also sets tempCommandPoints, so the display starts at the current value
		// instead of counting up from zero.
		SetCommandPoints(commandPoints);
	}
	
	void Update () {
		if(dogTags != DogTags.GetDogTags()){
			dogTags = DogTags.GetDogTags();
			tempDogTags = dogTags;
			if(dogTags < 0)
				tempDogTags = 0;
			else if(dogTags > 99)
				tempDogTags = 99;
				
			// Digits fill the array from its last element leftward, e.g. 42 puts '2' in the last
			// sprite and '4' in the one before; the clamp to 99 keeps this at two digits, so the
			// array needs at least two elements.
			char[] cpText = tempDogTags.ToString().ToCharArray();
			
			for(int i = 0; i < dogTagsSpriteTexts.Length; i++){
				dogTagsSpriteTexts[i].renderer.enabled = false;
			}
			
			int counter = 1;
			for(int i = cpText.Length - 1; i >= 0; i--){
				dogTagsSpriteTexts[dogTagsSpriteTexts.Length - counter].Text = cpText[i].ToString();
				dogTagsSpriteTexts[dogTagsSpriteTexts.Length - counter].renderer.enabled = true;
				counter++;
			}	
		}
		
		
		if(!zombieLevel){
			if(commandPoints != CommandPoints.GetCommandPoints()){
				commandPoints = CommandPoints.GetCommandPoints();
			}
		}else if(commandPoints != ZombieScore.GetScore()){
			commandPoints = ZombieScore.GetScore();
		}
		
		if(tempCommandPoints != commandPoints){
			// Trace at 60 fps: a step sets the counter to 0.01, the next frame subtracts about
			// 0.017 and leaves it negative, and the frame after steps again.
			if(cooldownCounter <= 0){
				cooldownCounter = cooldown;
				if(tempCommandPoints < commandPoints){
					
						// Gaps over 1000 scale the step to 3%-9% of the gap, e.g. a gap of 2000
						// gives lowInt 60 and highInt 180, so the step grows with the gap.
						if((commandPoints - tempCommandPoints) > 1000){
							lowInt = (int)((commandPoints - tempCommandPoints) * 0.03f);
							highInt = (int)((commandPoints - tempCommandPoints) * 0.09f);
						}else{
							lowInt = lowIntOriginal;
							highInt = highIntOriginal;
						}
						
						tempCommandPoints += Random.Range(lowInt, highInt);
						
						// Overshoot is clamped so the count lands exactly on the target, and the
						// outer inequality then stops further steps.
						if(tempCommandPoints > commandPoints){
							tempCommandPoints = commandPoints;
						}
					
				}else if(tempCommandPoints > commandPoints){
					if((tempCommandPoints - commandPoints) > 1000){
						lowInt = (int)(-((tempCommandPoints - commandPoints) * 0.03f));
						highInt = (int)(-((tempCommandPoints - commandPoints) * 0.09f));
					}else{
						lowInt = -lowIntOriginal;
						highInt = -highIntOriginal;
					}
					
					tempCommandPoints += Random.Range(lowInt, highInt);
					
					if(tempCommandPoints < commandPoints){
						tempCommandPoints = commandPoints;
					}
				}
				
				
				// A negative value shows a single '0' in the rightmost sprite and skips the digit
				// layout.
				if(tempCommandPoints < 0){
					for(int i = 0; i < commandPointsSpriteTexts.Length; i++){
						commandPointsSpriteTexts[i].renderer.enabled = false;
					}
					commandPointsSpriteTexts[commandPointsSpriteTexts.Length - 1].Text = "0";
					commandPointsSpriteTexts[commandPointsSpriteTexts.Length - 1].renderer.enabled = true;
					
					return;
				}
				
				// Values beyond eight digits show '9' in every sprite of the array.
				if(tempCommandPoints > 99999999){
					for(int i = 0; i < commandPointsSpriteTexts.Length; i++){
						commandPointsSpriteTexts[i].renderer.enabled = false;
					}
					for(int i = 0; i < commandPointsSpriteTexts.Length; i++){
						commandPointsSpriteTexts[i].Text = "9";
						commandPointsSpriteTexts[i].renderer.enabled = true;
					}
					return;
				}
				
				char[] cpText = tempCommandPoints.ToString().ToCharArray();
				
				for(int i = 0; i < commandPointsSpriteTexts.Length; i++){
					commandPointsSpriteTexts[i].renderer.enabled = false;
				}
				
				int counter = 1;
				for(int i = cpText.Length - 1; i >= 0; i--){
					commandPointsSpriteTexts[commandPointsSpriteTexts.Length - counter].Text = cpText[i].ToString();
					commandPointsSpriteTexts[commandPointsSpriteTexts.Length - counter].renderer.enabled = true;
					counter++;
				}	
				
			}else{
				cooldownCounter -= Time.deltaTime;
			}
		}
	}
	
	
	/// <summary>
	/// Clamps to 0..99999999 before drawing, so up to eight digits may be written and the array
	/// needs at least that many elements.
	/// </summary>
	public void SetCommandPoints(int cp){
		tempCommandPoints = cp;
		if(tempCommandPoints < 0)
			tempCommandPoints = 0;
		else if(tempCommandPoints > 99999999)
			tempCommandPoints = 99999999;
			
		char[] cpText = tempCommandPoints.ToString().ToCharArray();
		
		for(int i = 0; i < commandPointsSpriteTexts.Length; i++){
			commandPointsSpriteTexts[i].renderer.enabled = false;
		}
		
		int counter = 1;
		for(int i = cpText.Length - 1; i >= 0; i--){
			commandPointsSpriteTexts[commandPointsSpriteTexts.Length - counter].Text = cpText[i].ToString();
			commandPointsSpriteTexts[commandPointsSpriteTexts.Length - counter].renderer.enabled = true;
			counter++;
		}	
	}
	
	public void SetDogTags(int dt){
		tempDogTags = dt;
		if(tempDogTags < 0)
			tempDogTags = 0;
		else if(tempDogTags > 99)
			tempDogTags = 99;
			
		char[] cpText = tempDogTags.ToString().ToCharArray();
		
		for(int i = 0; i < dogTagsSpriteTexts.Length; i++){
			dogTagsSpriteTexts[i].renderer.enabled = false;
		}
		
		int counter = 1;
		for(int i = cpText.Length - 1; i >= 0; i--){
			dogTagsSpriteTexts[dogTagsSpriteTexts.Length - counter].Text = cpText[i].ToString();
			dogTagsSpriteTexts[dogTagsSpriteTexts.Length - counter].renderer.enabled = true;
			counter++;
		}	
	}
	
	/// <summary>
	/// isHide keeps repeated calls from reapplying the change; the whole parent hierarchy is
	/// deactivated, not just this object.
	/// </summary>
	public void Hide(){
		if(!isHide){
			transform.parent.gameObject.SetActiveRecursively(false);
			isHide = true;
		}
	}
	
	public void Show(){
		if(isHide){
			transform.parent.gameObject.SetActiveRecursively(true);
			isHide = false;
		}
	}
}
