/*
 * Sets the scroll list's viewable area to 91.5% of screen width and 90% of screen height.
 */
using UnityEngine;

public class ScrollListSize : MonoBehaviour 
{
	void Start () 
	{
		UIScrollList list = transform.GetComponent<UIScrollList>();
		list.viewableArea = new Vector2(Screen.width* 0.915f, Screen.height* 0.9f);
	}

	void Update () 
	{
	
	}
}
