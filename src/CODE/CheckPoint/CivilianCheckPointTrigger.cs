/*
 * Acts on the base class's isTriggered flag for a civilian target. An end-point checkpoint only
 * marks the civilian as arrived, and any other checkpoint hands over its wait time and triggers
 * the civilian.
 */
using UnityEngine;

public class CivilianCheckPointTrigger : CheckPointTriggerBase
{
	public bool isEndPoint = false;
	
	public override void Update ()
	{
		base.Update();
		
		if (isActive && isTriggered && targetCharacter != null ) {
			CharacterCivilian civilian = targetCharacter.GetComponent<CharacterCivilian>();
			if (civilian != null) {
				if (isEndPoint) {
					civilian.isInEndPoint = true;
				} else {
					civilian.SetWaitTime(waitTime);
					civilian.TriggerCharacterInCheckPoint();
				}
			}
			
			// Clearing both flags makes each ActivateCheckPoint call act once, even when the
			// target has no CharacterCivilian component.
			isActive = false;
			isTriggered = false;
		}
	}
}
