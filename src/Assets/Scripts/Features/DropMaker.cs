using UnityEngine;

/// <summary>
/// Spawns at most one randomly chosen drop for an enemy when DropDrop is called.
/// </summary>
public class DropMaker : MonoBehaviour 
{ 
	// Used by enemies for after death drop.
	// This component can be disabled on each enemy prefab separately.
	
	private bool isDropped;		// Allow to drop only once, every time the character died.
	
	// For dropping script it gets only on drop every time.
	private DropTypes.DropType dropType;
	
	public bool canDrop = true; // On character you can set false on this variable.
	
	private Vector3 dropPosition = new Vector3(0f,2f,0f);
	
	//=========================================================================================

	void Start () 
	{
		CharacterEnemy enemyScr = transform.GetComponent<CharacterEnemy>();
		// canDrop is handed to the enemy here. This component removes itself right after, and
		// Unity carries out the Destroy once the current frame ends.
		if (enemyScr != null) enemyScr.InitDrop(canDrop);
		
		// Remove this component on start.
		Destroy(transform.GetComponent<DropMaker>());
	}
	
	//-----------------------------------------------------------------------------------------	

	public void DropDrop() 
	{
		if (!isDropped && canDrop)
		{
			// Set before rolling, so a None result still uses up the single chance.
			isDropped = true;
			
			dropType = DropManager.GetRandomDrop();
			if (dropType != DropTypes.DropType.None)
			{
				GameObject features = GameObject.FindGameObjectWithTag("Features");
				if (features != null)
				{
					Transform dropPrefab = features.GetComponent<DropTypes>().GetDropPrefab(dropType);
					// The drop appears 2 units above the enemy's pivot, per dropPosition.
					Instantiate(dropPrefab, transform.position + dropPosition, transform.rotation);
				}
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
}
