/*
 * While no level is running or the game is paused, colours the child text of this object's action
 * button each frame: grey when the button is disabled, a light tone otherwise.
 */
using UnityEngine;

public class InactiveTextColor : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}

	Transform myTransform;
	
	// Update is called once per frame
	void Update () {
		if(LevelStatics.isLevelStarted && PauseGame.IsPaused() == false)
		{
			return;
		}

		UIActionBtn tb = transform.GetComponent<UIActionBtn>();
		if(tb != null)
		{
			SpriteText text = transform.GetComponentInChildren<SpriteText>();
			if(text != null) 
			{
				if(tb.controlState == UIButton.CONTROL_STATE.DISABLED)
				{
					text.SetColor(Color.grey); 
				} 
				else 
				{ 
					text.SetColor(new Color(0.97f, 0.95f, 0.905f));
				}
			}
		}
	}
}
