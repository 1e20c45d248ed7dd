/*
 * A trigger under a suicide enemy: when a Soldier or CivilianSoldier enters, the living parent
 * stops and throws dynamite at that character. It can fire again on every later entry.
 */
using UnityEngine;

public class SuicideTrigger : MonoBehaviour {
	
	void OnTriggerEnter (Collider other)
	{
		if (other.transform.tag == "Soldier" || other.transform.tag == "CivilianSoldier") {
			CharacterEnemySuicide parent = transform.parent.GetComponent<CharacterEnemySuicide>();
			if (parent != null && !parent.isDead) {
				parent.StopAndThrowDynamite(other.transform);
			}
		}
	}
}
