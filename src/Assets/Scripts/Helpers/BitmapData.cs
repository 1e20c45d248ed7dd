using UnityEngine;

public class BitmapData
{
	public int width;
	public int height;
	
	private Color[] pixels;
	
	
	public BitmapData(Texture2D texture)
	{
		height = texture.height;
		width = texture.width;
		
		pixels = texture.GetPixels();
	}
	
	
	/// <summary>
	/// Out-of-range coordinates clamp to the nearest edge pixel, so (-3, height) reads (0, height -
	/// 1). Pixels are row-major, y * width + x.
	/// </summary>
	public Color getPixelColor(int x, int y)
	{
		if (x >= width)
		{
			x = width - 1;
		}
			
		if (y >= height)
		{
			y = height - 1;
		}
		
		if (x < 0)
		{
			x = 0;
		}
		
		if (y < 0)
		{
			y = 0;
		}
		
		return pixels[y * width + x];
	}
}
