/*
 * Fills the real-money store's UIScrollList two items per row, pairing them the same way as the
 * in-game list, but with RealMoneyMenuItemButton as the click handler. Each item shows how many
 * command points or dogtags its pack gives, shortened with k or M, a fixed price label, and a
 * Purchased marker for one-time items already bought. The counter decides whether an item goes in
 * slot A or B and when a row is added, and ClearList resets it.
 */
using UnityEngine;

/// <summary>
/// Class to create a scroll list in RealMoney Store
/// </summary>
public class ListPopulatorRealMoney : MonoBehaviour 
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
	/// Matches on the material name: CPx2, XPx2 and Unlock are checked against
	/// PlayerPurchasedStuff, and any other item is never marked bought.
	/// </summary>
	private bool isBought(string name)
	{
		if(name.Contains("CPx2"))
		{
			if(PlayerPurchasedStuff.IsCPx2Bought())
			{
				return true;
			}
			
			return false;
		}
		if(name.Contains("XPx2"))
		{
			if(PlayerPurchasedStuff.IsXPx2Bought())
			{
				return true;
			}
			
			return false;
		}
		if(name.Contains("Unlock"))
		{
			if(PlayerPurchasedStuff.IsUnlockSpecialistsBought())
			{
				return true;
			}
			
			return false;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Only whole trailing groups of zeros are shortened, so 2000000 gives 2M and 5000 gives 5k,
	/// but 1500 stays 1500 and 0 stays 0.
	/// </summary>
	private string ConvertIntToMk(int number)
	{
		string numberS = number.ToString();
		
		if(numberS.EndsWith("000000"))
		{
			numberS = numberS.Substring(0, numberS.Length-6) + "M";
		}	
		else if(numberS.EndsWith("000"))
		{
			numberS = numberS.Substring(0, numberS.Length-3) + "k";
		}	
		
		return numberS;
	}
	
	
	private int FindAmount(string inputName)
	{
		string name = inputName;
		
		if(name.Contains("Unlock"))
		{
			return -1;
		}
		
		// The pack number is the name's last character, e.g. a name ending in 3 selects the third
		// GameSettings amount. A last character that is not a digit makes Convert.ToInt32 throw,
		// and Unlock items return before this parse.
		int lastChar = System.Convert.ToInt32(name.Substring(name.Length-1, 1));
		
		// Stays -1 when the name contains neither Command nor Dogtags, or when the digit is
		// outside 1 to 5.
		int returnNumber = -1;
		if(inputName.Contains("Command"))
		{
			switch(lastChar)
			{
			 case 1:
				returnNumber = GameSettings.realMoneyMenuCommandPoints1;
				break;
			
			 case 2:
				returnNumber = GameSettings.realMoneyMenuCommandPoints2;
				break;
			
			 case 3:
				returnNumber = GameSettings.realMoneyMenuCommandPoints3;
				break;
			
			 case 4:
				returnNumber = GameSettings.realMoneyMenuCommandPoints4;
				break;
			
			 case 5:
				returnNumber = GameSettings.realMoneyMenuCommandPoints5;
				break;
			}				
		}
		else if(inputName.Contains("Dogtags"))
		{
			switch(lastChar)
			{
			 case 1:
				returnNumber = GameSettings.realMoneyMenuDogTags1;
				break;
			
			 case 2:
				returnNumber = GameSettings.realMoneyMenuDogTags2;
				break;
			
			 case 3:
				returnNumber = GameSettings.realMoneyMenuDogTags3;
				break;
			
			 case 4:
				returnNumber = GameSettings.realMoneyMenuDogTags4;
				break;
			
			 case 5:
				returnNumber = GameSettings.realMoneyMenuDogTags5;
				break;
			}				
		}
		
		return returnNumber;
	}
	
	public void AddNewItem(UIScrollList list, string name, Material mat, int totalCount)
	{
		if(counter%2==0)
		{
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
			
		
		Destroy(item.FindChild("BtnLogic").GetComponent<BriefingStoreButton>());
		Destroy(item.FindChild("Name").GetComponent<SpriteTextLocalization>());
		item.FindChild("BtnLogic").gameObject.AddComponent<RealMoneyMenuItemButton>();
		item.FindChild("BtnLogic").GetComponent<RealMoneyMenuItemButton>().id = counter;
		
		
		//Texture
		item.renderer.material = mat;
		//Text
		if(FindAmount(name)>0)
		{
			item.FindChild("Name").GetComponent<SpriteText>().Text = ConvertIntToMk(FindAmount(name));
		}
		else
		{
			item.FindChild("Name").GetComponent<SpriteText>().Text = string.Empty;	
		}
		
		// The amount label is raised by 35.8 local units, applied once per item as it is filled.
		item.FindChild("Name").localPosition += new Vector3(0.0f, 35.8f, 0.0f);
		
		// Every item gets the same fixed price label.
		item.FindChild("NameDG").GetComponent<SpriteText>().Text = "0.99";
	
		
	  	//Script
		item.GetComponent<UIActionBtn>().scriptWithMethodToInvoke = item.FindChild("BtnLogic").GetComponent<RealMoneyMenuItemButton>();
		
		
		//Purchased
		if(isBought(mat.name))
		{
			item.FindChild("Purchased").transform.localScale = Vector3.one;
		}
		else 
		{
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
