/*
 * An intel table or small dog tag that awards command points when a CharacterSoldier touches it.
 * One-time tables record their intelID in Intels, and on a later load Start destroys any table
 * already collected. Dog tags also count toward an achievement and are never recorded.
 */
using UnityEngine;
public class Intel : MonoBehaviour 
{
	public enum IntelType
	{
		IntelTable = 0,
		DogTagSmall = 1,
	}
	
	// Templates for collectable intels or smaller collectables like dog tags in desks
	private Transform myTransform;
	
	public IntelType intelType;
	
	public AudioClip collectedAudio;
	public Transform effect;
	
	/// <summary>
	/// Index into Intels' collected flags. IDs outside the array are not recorded.
	/// </summary>
	public int intelID;
	
	private bool isTriggered	= false;
	public float commandPointsYIncrement = 5f;
	
	// If we allow collect one time then intel IS NOT CLONED, BUT destroyed !!!
	public bool onlyOneTimeCollectable	= true;	
	
	//=========================================================================================
	
	private void Awake () 
	{
		myTransform = transform;
	}

	//-----------------------------------------------------------------------------------------
	
	private void Start () 
	{
		// Runs in Start, after Awake, and removes an already collected intel before it can be
		// triggered.
		if (onlyOneTimeCollectable && Intels.IsCollectedIntel(intelID))
		   Destroy(transform.gameObject); // needs to be in start()!
	}
	
	//-----------------------------------------------------------------------------------------
	

	private void OnTriggerEnter(Collider other) 
	{
		if (!isTriggered)
		{
			// Detects a soldier by its CharacterSoldier component rather than by tag.
			CharacterSoldier player = other.transform.GetComponent<CharacterSoldier>();
			if (player != null)
			{
				isTriggered = true;		// prevent many multiple triggers on different soldiers		
		
				if (intelType == IntelType.IntelTable)
				{
					LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Intelligence), 
						                          transform.position, commandPointsYIncrement, 
						                          CommandPoints.CommandPointsType.Intelligence);
					// Only tables are recorded, so dog tags appear again on every load.
					if (onlyOneTimeCollectable)
						Intels.AddIntelToIsCollected(intelID);
				}
				else
				{
					LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SmallDogTags), 
						                          transform.position, commandPointsYIncrement, 
						                          CommandPoints.CommandPointsType.SmallDogTags);
					AchievementAgent.DogTagsGot(1);
				}
			
				AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero);
				Instantiate(effect, transform.position, transform.rotation);	
				// A dog tag destroys its parent, so it must sit under a parent object; a table
				// destroys itself.
				if (intelType == IntelType.IntelTable)
				   Destroy(myTransform.gameObject);
				else
				   Destroy(myTransform.parent.gameObject);
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
}
