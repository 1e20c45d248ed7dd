// Stand-in for EZ GUI / SpriteManager 2 (Above and Beyond Software): SpriteRoot, the base of the drawn controls.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public Color color = Color.white;
	public Camera renderCamera;
	protected bool m_hidden;

	public Camera RenderCamera
	{
		get { return renderCamera; }
		set { renderCamera = value; }
	}

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
		if (renderer != null)
		{
			renderer.enabled = !tf;
		}
	}

	public virtual bool IsHidden()
	{
		return m_hidden;
	}

	public virtual void SetColor(Color c)
	{
		// This stub only stores the color, while SpriteRoot in EZ GUI also recolors the sprite's
		// mesh.
		color = c;
	}

	public virtual void SetCamera(Camera c)
	{
		renderCamera = c;
	}

	public virtual void UpdateCamera()
	{
	}
}
