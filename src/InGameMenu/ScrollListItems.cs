/*
 * Looks up the UIScrollList on its own object at start.
 */
using UnityEngine;

public class ScrollListItems : MonoBehaviour 
{
	public GameObject itemObj;
	
	void Start () 
	{
		UIScrollList list = transform.GetComponent<UIScrollList>();
	}
	
	void Update ()
	{
	
	}
}
