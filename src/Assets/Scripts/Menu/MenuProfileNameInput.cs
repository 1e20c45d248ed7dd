using System;
using UnityEngine;

public class MenuProfileNameInput : MonoBehaviour
{
	public GameObject createButton;

	private bool firstTouch;

	private void Start()
	{
		UITextField uITextField = (UITextField)base.GetComponent(typeof(UITextField));
		uITextField.SetCommitDelegate(new EZKeyboardCommitDelegate(this.MyCommitDelegate));
		uITextField.SetValidationDelegate(new UITextField.ValidationDelegate(this.MyValidator));
		uITextField.SetFocusDelegate(new UITextField.FocusDelegate(this.MyFocus));
	}

	private void MyFocus(UITextField field)
	{
		if (!this.firstTouch)
		{
			UITextField uITextField = (UITextField)base.GetComponent(typeof(UITextField));
			uITextField.Text = string.Empty;
			this.firstTouch = true;
		}
	}

	private void MyCommitDelegate(IKeyFocusable field)
	{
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
		return text;
	}

	private void OnEnable()
	{
		this.createButton.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	private void OnDestroy()
	{
		UITextField uITextField = (UITextField)base.GetComponent(typeof(UITextField));
		uITextField.RemoveCommitDelegate(new EZKeyboardCommitDelegate(this.MyCommitDelegate));
		uITextField.RemoveValidationDelegate(new UITextField.ValidationDelegate(this.MyValidator));
		uITextField.RemoveFocusDelegate(new UITextField.FocusDelegate(this.MyFocus));
	}
}
