using UnityEngine;

/// <summary>
/// The object that notifies the soldier is near him triggering the learning text.
/// </summary>
public class LearningTrigger : MonoBehaviour
{
	//Learning type
	public LearningCenter.LearningType learningType;
	
	//Is the trigger used by timer?
	public bool isTimedTrigger;
	
	//Is the learning triggered yet?
	private bool isTriggered;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		//Trigger the learning text only once or when a timer has passed
		if(isTimedTrigger && !isTriggered && LevelStatics.isLevelGameOn)
		{
			// Set before showing so the request is made at most once per trigger, even if the box
			// is never shown.
			isTriggered = true;
			ShowLearningScreen(GameSettings.learningDelayTimed);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		//Trigger the learning text only once
		if(!isTimedTrigger && !isTriggered && other.collider.transform.tag == "Soldier")
		{
			isTriggered = true;
			ShowLearningScreen(GameSettings.learningDelayTriggered);
		}
	}
	
	void ShowLearningScreen(float delay)
	{
		// Also skips types another trigger already showed.
		if(!LearningCenter.IsLearningTriggered(learningType))
		{
			LearningCenter.ShowLearning(learningType, true, true, delay);
		}
	}
}
