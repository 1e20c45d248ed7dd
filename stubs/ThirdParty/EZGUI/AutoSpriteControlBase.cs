// Stand-in for EZ GUI (Above and Beyond Software): AutoSpriteControlBase, the base of the input controls.
using UnityEngine;

public class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public SpriteText spriteText;
	protected string m_text = "";
	protected bool m_controlIsEnabled = true;
	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;

	public virtual string Text
	{
		get { return spriteText != null ? spriteText.Text : m_text; }
		set
		{
			m_text = value ?? "";
			if (spriteText != null)
			{
				spriteText.Text = m_text;
			}
		}
	}

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		if (spriteText != null)
		{
			spriteText.Hide(tf);
		}
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate -= del;
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
	}

	public virtual bool HostClick()
	{
		if (!controlIsEnabled || IsHidden() || !gameObject.activeInHierarchy)
		{
			return false;
		}
		EZInput.Click(this, Vector3.zero);
		return true;
	}
}
