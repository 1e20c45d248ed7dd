using UnityEngine;

public class BriefingShopTab : MonoBehaviour {
	public int id = -1;
	private bool setActive = false;
	private int counter = 0;
	
	// Use this for initialization
	void Start () {
		
		// add a standard delaget to say it's active
		GetComponent<UIActionBtn>().SetInputDelegate(new EZInputDelegate(this.ButtonInputDelegate));
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	

	// Or set the active one after each update
	void LateUpdate() {
		// This runs after the button's own update each frame, so the selected tab stays
		// highlighted.
		if (id == transform.parent.parent.parent.GetComponent<BriefingStore>().selectedTab) {
			GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.ACTIVE);
		}

	}
	
	
	// input delegate for menu buttons
	void ButtonInputDelegate(ref POINTER_INFO ptr)
	{
		// if its an OnClick event do...
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// check if current selected tab is not this tab
			// reset BuyStuff only if this tab is not selected currently
			if (transform.parent.parent.parent.GetComponent<BriefingStore>().selectedTab != id) {
				transform.parent.parent.parent.FindChild("BuyStuff").GetComponent<BriefingBuyStuff>().ResetSelection(id);
			}
			transform.parent.parent.parent.GetComponent<BriefingStore>().selectedTab = id;
			
			// make all other buttons unselected
			Transform parent = transform.parent;
			for (int i = 0; i < parent.GetChildCount(); i++) {
				if (parent.GetChild(i).GetComponent<BriefingShopTab>() != null && id != parent.GetChild(i).GetComponent<BriefingShopTab>().id) {
					parent.GetChild(i).GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
		}
	}	
}
