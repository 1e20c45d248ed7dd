using System;
using System.Collections;
using UnityEngine;

// Class to sort soldiers by the geometry of the level by their X position
public class StructComparer : IComparer
{
	public int Compare(object x, object y)
	{
		// Non-Transform arguments compare as equal instead of throwing. Order is ascending world
		// X.
		if(!(x is Transform) || !(y is Transform))
			return 0;
		
		Transform soldier1 = (Transform)x;
		Transform soldier2 = (Transform)y;
		return soldier1.position.x.CompareTo(soldier2.position.x);
	}
}
