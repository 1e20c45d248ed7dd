// Stand-in for EZ GUI / SpriteManager 2 (Above and Beyond Software): SpriteText, a text drawn with a bitmap font.
using UnityEngine;

/// <summary>
/// Stores the text, font, colour and camera but builds no glyph mesh, unlike EZ GUI's SpriteText,
/// which lays its text out as a mesh.
/// </summary>
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public float characterSpacing = 1f;
	public TextAsset font;
	public Camera renderCamera;
	protected bool m_hidden;
	protected int lineBreaks;

	void Awake()
	{
		if (renderer == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
	}

	public string Text
	{
		get { return text; }
		set
		{
			text = value ?? "";
			lineBreaks = text.Split('\n').Length - 1;
		}
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	public float CharacterSpacing
	{
		get { return characterSpacing; }
		set { characterSpacing = value; }
	}

	public Camera RenderCamera
	{
		get { return renderCamera; }
		set { renderCamera = value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		font = newFont;
		if (renderer != null && fontMaterial != null)
		{
			renderer.material = fontMaterial;
		}
	}

	public void SetCamera(Camera c)
	{
		renderCamera = c;
	}

	public void UpdateCamera()
	{
	}

	public void Hide(bool tf)
	{
		m_hidden = tf;
		if (renderer != null)
		{
			renderer.enabled = !tf;
		}
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	// The line breaks of the text since the last reset.
	public int GetLineBreaksCount()
	{
		return lineBreaks;
	}

	public void ResetLineBreaksCount()
	{
		lineBreaks = 0;
	}
}
