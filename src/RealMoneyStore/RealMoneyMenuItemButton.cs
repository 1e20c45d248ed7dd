using UnityEngine;

/// <summary>
/// Logic that happens on click similar to "BriefingStoreButton" script.
/// </summary>
public class RealMoneyMenuItemButton : MonoBehaviour 
{
	//id to hold state between scenes
	public static int selectedId = -1;
	public static int oldId = -1;
	public int id = -1;
	
	private void Start()
	{
		oldId = selectedId;
		selectedId = -1;
	}
	
	private void Update()
	{
		if(selectedId == id)
		{
			transform.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.ACTIVE);
		}
		
		// The button that lost the selection resets itself once, then clears oldId so no other
		// button acts on it.
		if(oldId == id)
		{
			oldId = -1;
			transform.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}
	
	/// <summary>
	/// On click method.
	/// </summary>
	private void OnClick()
	{
		// The previous id is kept so that its button goes back to NORMAL on its next Update.
		oldId = selectedId;
		selectedId = id;
		//set material, shop prices etc on click
		GameObject.Find("BuyCommandPoints(Clone)").GetComponent<MenuRealMoneyStoreHide>().SetSelected(transform.parent.renderer.material.name);
		
	}
}
