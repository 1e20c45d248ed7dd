/*
 * Acts on the base class's isTriggered flag for an enemy target. It passes the checkpoint's wait
 * time to the enemy and triggers it, then clears both flags so the action happens once per
 * activation.
 */
using UnityEngine;

public class EnemyCheckPointTrigger : CheckPointTriggerBase
{	
	public override void Update ()
	{
		base.Update();
		
		if (isActive && isTriggered && targetCharacter != null ) {
			CharacterEnemy enemy = targetCharacter.GetComponent<CharacterEnemy>();
			if (enemy != null) {
				enemy.SetWaitTime(waitTime);
				enemy.TriggerCharacterInCheckPoint();
			}
			
			isActive = false;
			isTriggered = false;
		}
	}
}
