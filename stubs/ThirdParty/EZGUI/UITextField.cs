// Stand-in for EZ GUI (Above and Beyond Software): UITextField, a text input with focus, validation and commit delegates.
using UnityEngine;

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	public delegate void FocusDelegate(UITextField field);
	public delegate string ValidationDelegate(UITextField field, string text);

	public int maxLength;
	protected FocusDelegate focusDelegate;
	protected ValidationDelegate validationDelegate;
	protected EZKeyboardCommitDelegate commitDelegate;
	static UITextField focused;

	// The field that has the keyboard focus (null when none).
	public static UITextField Focused
	{
		get { return focused != null && focused.gameObject.activeInHierarchy ? focused : null; }
	}

	public string Content
	{
		get { return Text; }
		set { Text = value; }
	}

	public void SetFocusDelegate(FocusDelegate del)
	{
		focusDelegate = del;
	}

	public void RemoveFocusDelegate(FocusDelegate del)
	{
		focusDelegate -= del;
	}

	public void SetValidationDelegate(ValidationDelegate del)
	{
		validationDelegate = del;
	}

	public void RemoveValidationDelegate(ValidationDelegate del)
	{
		validationDelegate -= del;
	}

	public void SetCommitDelegate(EZKeyboardCommitDelegate del)
	{
		commitDelegate = del;
	}

	public void RemoveCommitDelegate(EZKeyboardCommitDelegate del)
	{
		commitDelegate -= del;
	}

	public void Commit()
	{
		if (commitDelegate != null)
		{
			commitDelegate(this);
		}
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled || IsHidden())
		{
			return;
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			HostFocus();
		}
		base.OnInput(ref ptr);
	}

	// Host: gives this field the keyboard focus and raises its focus delegate.
	public void HostFocus()
	{
		focused = this;
		if (focusDelegate != null)
		{
			focusDelegate(this);
		}
	}

	// Host: types text into the field (focusing it first), runs the validation delegate on the new text and commits it.
	public void HostType(string typed)
	{
		if (Focused != this)
		{
			HostFocus();
		}
		string t = Text + typed;
		if (maxLength > 0 && t.Length > maxLength)
		{
			t = t.Substring(0, maxLength);
		}
		if (validationDelegate != null)
		{
			t = validationDelegate(this, t);
		}
		Text = t;
		Commit();
	}
}
