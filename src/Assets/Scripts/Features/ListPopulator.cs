/*
 * Fills a UIScrollList with store entries laid out two per row. Each AddNewItem call writes one
 * entry into slot A or B of a row container, setting its button id, material, price text,
 * purchased mark and lock mark. It appends the row to the list once the row is full or the last
 * entry is placed. A running counter picks the slot and decides when a new row is made, so
 * ClearList must run before each new fill to reset it along with the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListPopulator : MonoBehaviour
{
	/// <summary>
	/// Index of the next entry; its parity picks slot A (even) or B (odd), and it also becomes the
	/// button id.
	/// </summary>
	int counter = 0;
	UIListItemContainer activeContainer;
	/// <summary>
	/// The list item.
	/// </summary>
	public UIListItemContainer[] listItem = new UIListItemContainer[6];
	
	/// <summary>
	/// Clears the list.
	/// </summary>
	/// <param name="list">List.</param>
	public void ClearList(UIScrollList list)
	{
		counter = 0;
		list.ClearList(true);
	}
	
    /// <summary>
    /// Determines whether item is bought.
    /// </summary>
    /// <returns><c>true</c> is bought; otherwise, <c>false</c>.</returns>
    /// <param name="name">Name.</param>
    bool isBought(string name)
    {
        // Removes every occurrence of Store from the material name before the lookup, e.g.
        // StoreScope becomes Scope.
        string n = name.Replace("Store", string.Empty);

        return PlayerPurchasedStuff.IsUpgradeBought(n);
    }

    /// <summary>
    /// Determines whether item is locked.
    /// </summary>
    /// <returns><c>true</c> if this instance is locked the specified name; otherwise, <c>false</c>.</returns>
    /// <param name="name">Name.</param>
    bool isLocked(string name)
    {
        string n = name.Replace("Store", string.Empty);

        return !PlayerPurchasedStuff.isUnlocked(n);
    }
	
    /// <summary>
    /// Adds an item to the list, two items per row container.
    /// </summary>
	public void AddNewItem(UIScrollList list, string name, Material mat, int totalCount)
	{
        // An even index starts a new row, and when it is also the last entry the second template
        // is used; e.g. totalCount 3 gives a listItem[0] row for entries 0 and 1 and a listItem[1]
        // row for entry 2.
        if (counter % 2 == 0)
        {
            if (counter == totalCount - 1)
            {
                activeContainer = (UIListItemContainer)Instantiate(listItem[1]);
            }
            else
            {
                activeContainer = (UIListItemContainer)Instantiate(listItem[0]);
            }
        }

        Transform tempObj = null;

        if (counter % 2 == 0)
        {
            tempObj = activeContainer.transform.FindChild("A");
        }
        else
        {
            tempObj = activeContainer.transform.FindChild("B");
        }
        tempObj.FindChild("BtnLogic").GetComponent<BriefingStoreButton>().id = counter;
        tempObj.renderer.material = mat;

        int price = UseCommandPoints.getPrice(name);
        // -1 means the name is not in the command-point table, so the dog-tag price is shown
        // instead; if that table lacks the name too, the text reads -1.
        if (price != -1)
        {
            tempObj.FindChild("Name").GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(price.ToString());
            tempObj.FindChild("NameDG").GetComponent<SpriteText>().Text = string.Empty;
        }
        else
        {
            tempObj.FindChild("Name").GetComponent<SpriteText>().Text = string.Empty;
            tempObj.FindChild("NameDG").GetComponent<SpriteText>().Text = UseDogTags.GetPrice(name).ToString();
        }

        if (isBought(mat.name))
            tempObj.FindChild("Purchased").transform.localScale = Vector3.one;
        else
        {
            // Scaling to 0.001 hides the purchased mark; the lock mark is only resized for items
            // not bought.
            tempObj.FindChild("Purchased").transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            if (isLocked(mat.name))
            {
                tempObj.FindChild("Lock").transform.localScale = new Vector3(0.65f, 1f, 1f);
            }
        }
        tempObj.FindChild("Purchased").tag = "Purchased";
        tempObj.parent = activeContainer.transform;

        // A row is added after its B slot is filled, or after its A slot when that entry is the
        // last one.
        if (counter % 2 != 0)
        {
            list.AddItem(activeContainer);
        }
        else if (counter == totalCount - 1)
        {
            list.AddItem(activeContainer);
        }

        ++counter;
    }

	/// <summary>
	/// Item link.
	/// </summary>
	private struct ItemLink
	{
		public string name;
		public PlayerPurchasedStuff.ItemType type;
		public ItemLink(string n, PlayerPurchasedStuff.ItemType t)
		{
			name = n;
			type = t;
		}
	}
}
