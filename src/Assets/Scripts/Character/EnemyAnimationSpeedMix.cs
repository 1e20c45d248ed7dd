/*
 * Waits 1.4 seconds after Start, then gives every Enemy-tagged object that has a
 * CharacterEnemyCharge and a move clip a random change in move speed.
 */
using UnityEngine;
using System.Collections;

public class EnemyAnimationSpeedMix : MonoBehaviour
{
    void Start()
    {
		StartCoroutine( WaitToSetAnimationSpeed( 1.4f ) );
    }
	
	IEnumerator WaitToSetAnimationSpeed (float seconds)
	{
	    yield return new WaitForSeconds( seconds );
	    
		GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
		
		// Only enemies present at that moment are affected; each gets its own change between -0.07
		// and +0.07.
		for( int index = 0; index < enemies.Length; index++ )
		{
			CharacterEnemyCharge chargeScript = enemies[index].transform.GetComponent<CharacterEnemyCharge>();
			
			if( chargeScript != null && chargeScript.animation["move"] != null )
			{
				chargeScript.animation["move"].speed += Random.Range( -0.07f, 0.07f );
			}
		}
    }
}
