/*
 * Gives one pointer interface over touch and mouse. With multi-touch enabled it reports the
 * touches; otherwise it reports a single mouse pointer. Update must be called each frame for Count
 * to see the left button held.
 */
using UnityEngine;

public static class Pointer {  
	
	private static bool isMouseDown = false;	
	
	public static void Update()  
	{
		if(Input.GetMouseButtonDown(0))
		{
			isMouseDown = true;
		}
		if(Input.GetMouseButtonUp(0))
		{
			isMouseDown = false;
		}
	}
	
	public static int Count()
	{
		if(Input.multiTouchEnabled)
		{
			return Input.touchCount;
		}
		else if(isMouseDown)
		{
			return 1;
		}
		return 0; 
	} 

	/// <summary>
	/// pointer must be below Input.touchCount. With mouse input the index is ignored.
	/// </summary>
	public static Vector2 Position(int pointer)
	{
		if(Input.multiTouchEnabled)
		{
			return Input.touches[pointer].position;
		}
		else
		{
			return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
	}
	
	public static Vector2 AvgPosition()
	{
		float x=0f, y=0f;
		Vector2 result = new Vector2();
		if(Input.multiTouchEnabled)
		{
			for(int i=0; i<Input.touchCount; ++i)
			{
				x += Input.touches[i].position.x;
				y += Input.touches[i].position.y;
			}
			
			// With zero touches both sums are 0, and the float division yields NaN.
			result.x = x/Input.touchCount;
			result.y = y/Input.touchCount;
		}
		else
		{
			return Position(0);
		} 
		return result;
	}
	
}
