// Stand-in for EZ GUI (Above and Beyond Software): the pointer event, the delegates and the control interface.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }
	public enum POINTER_TYPE { MOUSE, TOUCHPAD }

	public INPUT_EVENT evt;
	public POINTER_TYPE type;
	public Vector3 devicePos;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public interface IUIObject
{
	bool controlIsEnabled { get; set; }
	void OnInput(ref POINTER_INFO ptr);
	void SetInputDelegate(EZInputDelegate del);
	void AddInputDelegate(EZInputDelegate del);
	void RemoveInputDelegate(EZInputDelegate del);
	void AddValueChangedDelegate(EZValueChangedDelegate del);
	void RemoveValueChangedDelegate(EZValueChangedDelegate del);
	// Host: a mouse click on the control (PRESS, TAP, RELEASE); false when it is disabled or hidden.
	bool HostClick();
}

public interface IKeyFocusable
{
	string Content { get; set; }
	void Commit();
}

// Host: sends a whole click (PRESS, TAP, RELEASE) through a control's OnInput.
public static class EZInput
{
	public static void Click(IUIObject control, Vector3 screenPos)
	{
		POINTER_INFO.INPUT_EVENT[] events = { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP, POINTER_INFO.INPUT_EVENT.RELEASE };
		foreach (POINTER_INFO.INPUT_EVENT evt in events)
		{
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = evt;
			ptr.type = POINTER_INFO.POINTER_TYPE.MOUSE;
			ptr.devicePos = screenPos;
			Dispatch(() => control.OnInput(ref ptr));
		}
	}

	// Runs the game's handling of an input as EZ GUI's manager does in its Update: an exception in it is logged and the game goes on.
	public static void Dispatch(System.Action handler)
	{
		try
		{
			handler();
		}
		catch (System.Exception e)
		{
			Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
		}
	}
}
