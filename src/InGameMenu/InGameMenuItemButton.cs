/*
 * Drives one item button in the paused in-game store. It greys out items that can't be used right
 * now or can't be afforded, and keeps the ACTIVE highlight on the item whose id equals
 * InGameMenu.selectedItemId. Start caches PauseMenu and InGameMenu, Update re-checks colours only
 * while the game is paused, and OnClick stores the selection in InGameMenu and resets the other
 * buttons in the list to NORMAL. ListPopulatorInGame sets id to the item's list position right
 * after adding this component.
 */
using UnityEngine;

public class InGameMenuItemButton : MonoBehaviour 
{
	private PauseMenu pauseMenu;
	
	//The reference to the InGameMenu script
	private InGameMenu inGameMenu;
	
	private bool bootCampLevel = false;
	
	/// <summary>
	/// Lets Update clear every highlight once the selection returns to -1, and OnClick sets it
	/// again.
	/// </summary>
	private bool resetSelection = true;
	
	public int id = -1;
	
	private void CheckPrices()
	{
		string checkPriceString = transform.parent.FindChild("Name").GetComponent<SpriteText>().Text;
		checkPriceString = checkPriceString.Replace(" ", string.Empty);
	
		string materialName = transform.parent.renderer.sharedMaterial.name; 
		
		Color col = Color.white;
		
		// Items with an id below 4 depend on air support being usable.
		if(id < 4)
		{
			if(!pauseMenu.airsupportUsable)
			{
				col = Color.grey;
			}	
		}
		if(materialName.Contains("StoreParatrooper"))
		{
			if(!pauseMenu.paratroopersUsable)
			{
				col = Color.grey;
			}	
		}
		
		if(materialName.Contains("StoreMedipack"))
		{
			if(pauseMenu.isMediPackUsed)
			{
				col = Color.grey;
			}	
		}
		
		// Level "boot_camp"
		if(bootCampLevel)
		{
			if(!materialName.Contains("StoreGrenade"))
			{
				col = Color.grey;
			}		
		}
		
		//if price is empty, don't check for color
		if(checkPriceString != string.Empty)
		{
			// This parses the price text with its spaces removed, and an empty price skips the
			// affordability check; text that is not numeric would make Convert.ToInt32 throw.
			int checkPrice = System.Convert.ToInt32(checkPriceString);
		
			if(checkPrice > CommandPoints.GetCommandPoints())
			{
				col = Color.grey;
			}
		}
		
		
		// A visible Purchased marker (scale 1, against the 0.001 used to hide it) overrides every
		// grey check above, so bought items stay white.
		if(transform.parent.FindChild("Purchased").localScale.x > 0.1f)
		{
			col = Color.white;
		}
		
		
		//set Name and button color
		transform.parent.FindChild("Name").GetComponent<SpriteText>().SetColor( col );
		transform.parent.GetComponent<UIActionBtn>().SetColor( col );
	}
	
	
	void Start()
	{
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		
		if(features != null)
		{
			pauseMenu = features.GetComponent<PauseMenu>();
		}
		
		if(Application.loadedLevelName.Contains("boot_camp"))
		{
			bootCampLevel = true;
		}
	
		CheckPrices();
		
		inGameMenu = GameObject.Find("StoreLogic").GetComponent<InGameMenu>();
	}
	
	void Update()
	{
		//only update when game is paused
		if(PauseGame.IsPaused())
		{
			//go and check the prices
			CheckPrices();
			
			// A button that is not yet nested three levels deep in a list has no siblings to
			// update, so only the colour check runs.
			if(transform.parent.parent.parent == null)
				return;
			
			if(inGameMenu.selectedItemId == id)
			{
				transform.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			}
			if(resetSelection && inGameMenu.selectedItemId == -1)
			{
				resetSelection = false;
				Transform part = transform.parent.parent.parent;
				// Walks list, then row container, then A/B item, and sets each button to NORMAL.
				// Clearing resetSelection first makes this happen once instead of every paused
				// frame.
				for(int i=0; i<part.GetChildCount(); i++)
				{
				    Transform childChild = part.GetChild(i);
				    for(int j=0; j<childChild.GetChildCount(); j++)
					{
				 		childChild.GetChild(j).GetComponentInChildren<InGameMenuItemButton>().transform.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
					}
				}	
			}
		}
	}
	
	private void OnClick()
	{
		inGameMenu.selectedItemId = id;
		
		inGameMenu.SetSelected(transform.parent.renderer.material.name);
		
		resetSelection = true;
		
		// Uses the same list, container and item path to deselect every other item, so only the
		// clicked one stays highlighted.
		Transform part = transform.parent.parent.parent;
		for(int i=0; i<part.GetChildCount(); i++)
		{
		    Transform childChild = part.GetChild(i);
		    for(int j=0; j<childChild.GetChildCount(); j++)
			{
				if(childChild.GetChild(j).GetComponentInChildren<InGameMenuItemButton>().id != id)
		 			childChild.GetChild(j).GetComponentInChildren<InGameMenuItemButton>().transform.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		}		
	}
}
