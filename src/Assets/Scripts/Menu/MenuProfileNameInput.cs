/*
 * Backs the name field in the create-profile dialog and keeps the Create button in step with what
 * has been typed. Start attaches focus, validation and commit callbacks to the UITextField on the
 * same object, and OnDestroy detaches them. On commit, a name with non-blank content triggers
 * MenuProfile.NewCreated on the object named "Logic".
 */
using System;
using UnityEngine;

public class MenuProfileNameInput : MonoBehaviour
{
	public GameObject createButton;

	private bool firstTouch;

	private void Start()
	{
		UITextField textField = (UITextField)base.GetComponent(typeof(UITextField));
		textField.SetCommitDelegate(new EZKeyboardCommitDelegate(this.MyCommitDelegate));
		textField.SetValidationDelegate(new UITextField.ValidationDelegate(this.MyValidator));
		textField.SetFocusDelegate(new UITextField.FocusDelegate(this.MyFocus));
	}

	private void MyFocus(UITextField field)
	{
		// Only the first focus clears the field, which removes the preset text while keeping later
		// edits.
		if (!this.firstTouch)
		{
			UITextField textField = (UITextField)base.GetComponent(typeof(UITextField));
			textField.Text = string.Empty;
			this.firstTouch = true;
		}
	}

	private void MyCommitDelegate(IKeyFocusable field)
	{
		// Whitespace-only input is rejected here, even though the validator enables the button for
		// any non-empty text.
		if (field.Content.Trim().Length > 0)
		{
			GameObject.Find("Logic").GetComponent<MenuProfile>().NewCreated();
		}
		else
		{
			this.createButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}

	private string MyValidator(UITextField field, string text)
	{
		if (text.Length > 0)
		{
			this.createButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			this.createButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		// Text is returned unchanged, so this validator only toggles the button and never alters
		// input.
		return text;
	}

	private void OnEnable()
	{
		// The button starts disabled each time the dialog is enabled, until the validator sees
		// text.
		this.createButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	private void OnDestroy()
	{
		UITextField textField = (UITextField)base.GetComponent(typeof(UITextField));
		textField.RemoveCommitDelegate(new EZKeyboardCommitDelegate(this.MyCommitDelegate));
		textField.RemoveValidationDelegate(new UITextField.ValidationDelegate(this.MyValidator));
		textField.RemoveFocusDelegate(new UITextField.FocusDelegate(this.MyFocus));
	}
}
