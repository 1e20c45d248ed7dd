using UnityEngine;

/// <summary>
/// Class that goes through all soldiers in the game and randomizes the idle animations.
/// </summary>
public class RandomIdleAnimation : MonoBehaviour 
{
	/// <summary>
    ///  Should this script be used in Late Update.
    /// </summary>
	public bool useLateUpdate = false;
	private bool isStarted = false;
	
	/// <summary>
    ///  Basic Idle animation encoded string.
    /// </summary>
	private string basicIdleCode = "FDKWJIIQO382ASL";
	
	/// <summary>
    ///  List of soldiers.
    /// </summary>
	private GameObject[] soldiers;
	
	/// <summary>
    ///  List of idle strings.
    /// </summary>
	private string[] randomIdles;
	
	void Start () 
	{
	
	}
	
	void LateUpdate () 
	{
		// Runs once, on the first LateUpdate with useLateUpdate set. isStarted stops later frames
		// from rolling the idles again.
		if(useLateUpdate && !isStarted)
		{
			isStarted = true;
			SetRandomIdles();	
		}
	}
	
	/// <summary>
    ///  Resets soldier instances and idle strings.
    /// </summary>
	public void ResetRandomIdles()
	{
		soldiers = null;
		randomIdles = null;	
	}
	
	/// <summary>
    ///  Adds new soldier to the list of soldiers.
    /// </summary>
	public void AddSoldier(Transform soldier)
	{
		// A null or empty array is replaced, not grown, so the first soldier goes to index 0.
		if(soldiers == null || soldiers.Length == 0)
		{
			soldiers = new GameObject[1];
			soldiers[0] = soldier.gameObject;
		}
		else
		{
			// The array grows by one on each call. It is copied out, reallocated at Length+1 and
			// copied back, and then the new soldier takes the last slot.
			GameObject[] tmp = new GameObject[soldiers.Length];
			for(int j=0;j<tmp.Length;j++)
			{
				tmp[j] = soldiers[j];
			}
			soldiers = new GameObject[soldiers.Length+1];
			for(int j=0;j<tmp.Length;j++)
			{
				soldiers[j] = tmp[j];
			}
			
			soldiers[soldiers.Length-1] = soldier.gameObject;
		}
	}
	
	/// <summary>
    ///  Method that sets idle strings to every soldier.
    /// </summary>
	public void SetRandomIdles()
	{
		if(useLateUpdate)
		{
			// In LateUpdate mode the tagged soldiers replace any added through AddSoldier.
			// Otherwise AddSoldier must have been called at least once, or soldiers.Length throws.
			soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		}
		randomIdles = new string[soldiers.Length];			
	
		for(int j=0;j<soldiers.Length;j++)
		{
			CharacterBase characterBase = soldiers[j].transform.GetComponent<CharacterBase>();
			
			if(characterBase.GetIdleAnimationCount() > 0)
			{
				randomIdles[j] = characterBase.SetRandomIdleAnimation();
				for(int k=0;k<randomIdles.Length;k++)
				{
					// If another soldier already has the same idle, j steps back so this soldier
					// rolls again. Retries only happen while j is below the idle count, so when
					// there are more soldiers than idles, duplicates are accepted.
					if(k!=j && randomIdles[k] == randomIdles[j] && j < characterBase.GetIdleAnimationCount())
					{
						j--;
						break;
					}
				}
			}
			else
			{
				// This is still called when there are no idle animations, but the shared basic
				// code is stored in place of its return value.
				characterBase.SetRandomIdleAnimation();
				randomIdles[j] = basicIdleCode;	
			}
		}
	}
}
