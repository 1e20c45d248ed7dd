/*
 * A plain animal whose behaviour is entirely AnimalBase's idle-and-walk wandering.
 */
using UnityEngine;

public class Chicken : AnimalBase
{
	protected override void Start ()
	{
		base.Start();
	}
	
	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
	}
}
