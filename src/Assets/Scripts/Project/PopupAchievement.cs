using UnityEngine;

public class PopupAchievement : MonoBehaviour 
{
	// Popup "Notifications/PopupAchievement" that AchievementAgent instantiates when an achievement is earned.
	// Shows the achievement's description and goes away after visibleTime.
	
	public float visibleTime = 4f;
	
	//=========================================================================================
	
	void Start()
	{
		Destroy(gameObject, visibleTime);
	}
	
	//-----------------------------------------------------------------------------------------
	
	public void SetText(string text)
	{
		SpriteText spriteText = GetComponentInChildren<SpriteText>();
		if (spriteText != null)
		{
			spriteText.Text = text;
		}
	}
	
	//-----------------------------------------------------------------------------------------
}
