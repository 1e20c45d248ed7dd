/*
 * Switches the soldier's active ammunition to this object's ammoType whenever its UI control
 * reports a single-finger touch drag.
 */
using UnityEngine;

public class InGameButtonSpecialDrag : MonoBehaviour 
{
	private SoldierShoot soldierShoot;

	public Ammunition.AmmunitionType ammoType;

	void MyDelegate(ref POINTER_INFO ptr) 
	{
		// Mouse pointers and multi-touch are ignored, so only one finger dragging changes the
		// weapon.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && ptr.type != POINTER_INFO.POINTER_TYPE.MOUSE && Input.touchCount == 1) 
		{
			soldierShoot.activeAmmunition = ammoType;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// The delegate is registered here and removed in OnDestroy, so the UI control does not
		// keep calling a destroyed component.
		IUIObject obj = (IUIObject)GetComponent(typeof(IUIObject));
		
		obj.AddInputDelegate(MyDelegate);

		GameObject features = GameObject.FindGameObjectWithTag("Features");
		
		if (features != null) 
		{
			soldierShoot = features.GetComponent<SoldierShoot>();
		}
	

	}

	void OnDestroy () {
		IUIObject obj = (IUIObject)GetComponent(typeof (IUIObject));
		obj.RemoveInputDelegate (MyDelegate);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
