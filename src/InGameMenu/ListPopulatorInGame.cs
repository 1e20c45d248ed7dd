/*
 * Fills a UIScrollList with in-game store items, two per row. An even counter creates a row
 * container and fills slot A; an odd counter fills slot B and adds the row to the list. Each
 * item's store button logic is replaced with InGameMenuItemButton, and its price text and
 * Purchased marker are set. ClearList resets the counter so the pairing starts over.
 */
using UnityEngine;

public class ListPopulatorInGame : MonoBehaviour 
{
	/*******   populator   *************/
	
	private int counter = 0;
	private UIListItemContainer activeContainer;
	
	public UIListItemContainer[] listItem; // object Container
	
	public void ClearList(UIScrollList list)
	{
		counter = 0;
		list.ClearList(true);
	}
	 
	/// <summary>
	/// Only Intel items can count as bought, and only while the Features object's Map is showing
	/// all enemies.
	/// </summary>
	private bool isBought(string name)
	{
		if (name.Contains("Intel"))
		{
			if(GameObject.FindGameObjectWithTag("Features") != null)
			{
				Transform features = GameObject.FindGameObjectWithTag("Features").transform;
				if(features.GetComponent<Map>().showAllEnemies)
				{
					return true;
				}
				return false;
				
			}
			
			return false;
		}
		
		return false;
	}
	
	public void AddNewItem(UIScrollList list, string name, Material mat, int totalCount)
	{
		if(counter%2==0)
		{
			// A final item at an even index gets the single-slot container listItem[1]; for
			// example, with 5 items, the fifth (counter 4) gets it and is added alone.
			if(counter == totalCount-1) // last ONE - item list A
				activeContainer = (UIListItemContainer)Instantiate(listItem[1]);	
			else // item list A
				activeContainer = (UIListItemContainer)Instantiate(listItem[0]);
		}
		
		Transform item;
		
		if(counter%2==0)
			item = activeContainer.transform.FindChild("A");
		else
			item = activeContainer.transform.FindChild("B");
			
		
		// Destroy takes effect at the end of the frame, so the old components still exist briefly
		// alongside the added button.
		Destroy(item.FindChild("BtnLogic").GetComponent<BriefingStoreButton>());
		Destroy(item.FindChild("Name").GetComponent<SpriteTextLocalization>());
		item.FindChild("BtnLogic").gameObject.AddComponent<InGameMenuItemButton>();
		item.FindChild("BtnLogic").GetComponent<InGameMenuItemButton>().id = counter;
		
		
		//Texture
		item.renderer.material = mat;
		//Text
		int priceNuumber = UseCommandPoints.getPrice(name);
		item.FindChild("Name").GetComponent<SpriteText>().Text =  Functions.GetSpaceToCPAmount(priceNuumber.ToString() );
		
		item.FindChild("NameDG").GetComponent<SpriteText>().Text = string.Empty;
	
		
	  	//Script
		item.GetComponent<UIActionBtn>().scriptWithMethodToInvoke = item.FindChild("BtnLogic").GetComponent<InGameMenuItemButton>();
		
		
		//Purchased
		if(isBought(mat.name))
		{
			item.FindChild("Purchased").transform.localScale = Vector3.one;
		}
		else 
		{
			// The Purchased marker is hidden by shrinking it, not by disabling it, and
			// InGameMenuItemButton reads this scale to tell bought items apart.
			item.FindChild("Purchased").transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);	
		}
		
		item.FindChild("Purchased").tag = "Purchased";
		
		//Create all
		item.parent = activeContainer.transform;
		if (counter%2 != 0) // item list B - odd
		{
			list.AddItem(activeContainer);	
		}
		else if(counter == totalCount-1) // last ONE - item list A
		{
			list.AddItem(activeContainer);	
		}
		
		counter ++;
	}
}
