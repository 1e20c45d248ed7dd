/*
 * Recolours the attached SpriteText with a normal or a grey faded tint; without a SpriteText, both
 * methods do nothing.
 */
using UnityEngine;

public class ChapterSelectNumber : MonoBehaviour
{
	public void UseNormalNumber()
	{
		if (gameObject.GetComponent<SpriteText>() != null)
		{
			gameObject.GetComponent<SpriteText>().SetColor(new Color(1f,1f,0.8666667f));
		}
	}
	
	public void UseFadedNumber()
	{
		if (gameObject.GetComponent<SpriteText>() != null)
		{
			gameObject.GetComponent<SpriteText>().SetColor(new Color(108f/255f,108f/255f,108f/255f));
		}
	}
}
