/*
 * On the first LateUpdate, if the language is Chinese, switches this object's SpriteText to the
 * Chinese font from Resources. It also attaches the object tagged UICamera when no render camera
 * is set. runOnce is set whatever the language, so the check never repeats.
 */
using UnityEngine;

public class ChineseAssets : MonoBehaviour {
	
	public bool gradient = false;
	private TextAsset font;
	private bool runOnce = false;

	// Use this for initialization
	void Start () {
	}

	void LateUpdate()
	{
		if(runOnce == false)
		{
			if(TextManager.language == "Chinese")
			{
				if(transform.GetComponent<SpriteText>().RenderCamera == null)
				{
					GameObject camera = GameObject.FindGameObjectWithTag("UICamera");
					if(camera != null)
					{
						transform.GetComponent<SpriteText>().renderCamera = camera.GetComponent<Camera> ();
					}
				}
				// Text using an italic font gets the gradient material and a fixed tint. Other
				// text keeps its colour.
				if(transform.GetComponent<SpriteText>().font.name.Contains("italic"))
				{
					transform.GetComponent<SpriteText>().SetFont((TextAsset)Resources.Load("Chinese/chinese"), (Material)Resources.Load("Chinese/chinesematgradient"));
					transform.GetComponent<SpriteText>().SetColor(new Color(247f/256f, 145f/256f, 30f/256f));
				}
				else
				{
					transform.GetComponent<SpriteText>().SetFont((TextAsset)Resources.Load("Chinese/chinese"), (Material)Resources.Load("Chinese/chinesemat"));
				}
				transform.GetComponent<SpriteText>().CharacterSpacing = 1.0f;
			}
			runOnce = true;
		}
	}
}
