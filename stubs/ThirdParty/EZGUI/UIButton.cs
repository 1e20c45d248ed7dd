// Stand-in for EZ GUI (Above and Beyond Software): UIButton and UIActionBtn, buttons that call a script's method when tapped.
using System.Reflection;
using UnityEngine;

/// <summary>
/// A tap calls methodToInvoke on scriptWithMethodToInvoke at once, through reflection. The button's
/// state is only stored, and its look never changes. EZ GUI's UIButton instead switches the sprite
/// frames shown for each control state.
/// </summary>
public class UIButton : AutoSpriteControlBase
{
	// EZ GUI's states, and the other names the game's scripts use for them.
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED,
		HIDDEN,
		Normal = NORMAL,
		HIGHLIGHTED = OVER,
		Pressed = ACTIVE,
		Hidden = HIDDEN
	}

	static readonly string[] stateNames = { "NORMAL", "OVER", "ACTIVE", "DISABLED", "HIDDEN" };

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;
	bool pressedByInput;

	public CONTROL_STATE controlState
	{
		get { return m_ctrlState; }
	}

	public string StateName
	{
		get { return stateNames[(int)m_ctrlState]; }
	}

	public override bool controlIsEnabled
	{
		get { return m_ctrlState != CONTROL_STATE.DISABLED; }
		set { SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED); }
	}

	public virtual void SetControlState(CONTROL_STATE s)
	{
		m_ctrlState = s;
	}

	public override bool IsHidden()
	{
		return m_hidden || m_ctrlState == CONTROL_STATE.HIDDEN;
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled || IsHidden())
		{
			return;
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && m_ctrlState != CONTROL_STATE.ACTIVE)
		{
			SetControlState(CONTROL_STATE.ACTIVE);
			pressedByInput = true;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && pressedByInput)
		{
			if (m_ctrlState == CONTROL_STATE.ACTIVE)
			{
				SetControlState(CONTROL_STATE.NORMAL);
			}
			pressedByInput = false;
		}
		base.OnInput(ref ptr);
		if (ptr.evt == whenToInvoke)
		{
			InvokeMethod();
			if (changeDelegate != null)
			{
				changeDelegate(this);
			}
		}
	}

	// Calls methodToInvoke on scriptWithMethodToInvoke, as the button's inspector set it.
	protected void InvokeMethod()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
		{
			return;
		}
		for (System.Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null)
			{
				object result = m.Invoke(scriptWithMethodToInvoke, null);
				if (result is System.Collections.IEnumerator)
				{
					scriptWithMethodToInvoke.StartCoroutine((System.Collections.IEnumerator)result);
				}
				return;
			}
		}
		Debug.LogWarning("UIButton " + name + ": no method " + methodToInvoke + " on " + scriptWithMethodToInvoke.GetType().Name);
	}
}

public class UIActionBtn : UIButton
{
}
