/*
 * On its first Update it reads the idle animation name from the CharacterBase on the same object
 * and caches it in idleString; it does nothing more.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
	private CharacterBase characterBase;
	private bool isIdleString;
	private string idleString="idle";
	
	private float woundedAnimationCooldownCounter=3;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if(!isIdleString){
			isIdleString=true;
			idleString=transform.GetComponent<CharacterBase>().GetIdleAnimationName();
		}
		
	}
}
