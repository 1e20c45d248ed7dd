/*
 * A collectable that awards WMD command points once, when an object tagged "Soldier" enters its
 * trigger. One-time items record wmdID in WMDs, and on a later load Start destroys any item
 * already collected.
 */
using UnityEngine;
public class WMD : MonoBehaviour 
{
	public Transform effect;
	public AudioClip collectedAudio;
	
	public int wmdID;
	
	private bool isTriggered = false;
	
	public float commandPointsYIncrement = 5f;
	
	// If we allow collect one time then intel IS NOT CLONED, BUT destroyed !!!
	public bool onlyOneTimeCollectable = true;	
	
	//=========================================================================================

	void Start() 
	{
		// Runs in Start and removes an already collected WMD before it can be triggered.
		if (onlyOneTimeCollectable && WMDs.IsCollectedWmd(wmdID))
			Destroy(transform.gameObject); // needs to be in start()!
	}

	//-----------------------------------------------------------------------------------------
	
	private void OnTriggerEnter(Collider other) 
	{
		if (!isTriggered && other.transform.tag == "Soldier")
		{
			isTriggered = true;		// prevent many multiple triggers on different soldiers
			// Disabling the collider stops repeat trigger callbacks before Destroy takes effect.
			collider.enabled = false;
		
		    LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.WMD), 
				                          transform.position, commandPointsYIncrement,
				                          CommandPoints.CommandPointsType.WMD);
			// Items that are not one-time are never recorded, so they come back on the next load.
			if (onlyOneTimeCollectable)		    
			    WMDs.AddWmdToIsCollected(wmdID);
	
			AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero);
			Instantiate(effect, transform.position, transform.rotation);	
			Destroy(transform.gameObject);
		}
	}

	//-----------------------------------------------------------------------------------------
}
