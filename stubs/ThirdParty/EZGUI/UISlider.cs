// Stand-in for EZ GUI (Above and Beyond Software): UISlider, a control holding a value from 0 to 1.
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
	protected float m_value;

	// Setting a new value raises the value-changed delegates, as dragging the knob does.
	public float Value
	{
		get { return m_value; }
		set
		{
			float old = m_value;
			m_value = Mathf.Clamp01(value);
			if (m_value != old && changeDelegate != null)
			{
				changeDelegate(this);
			}
		}
	}
}
