// Stand-in for EZ GUI (Above and Beyond Software): UIScrollList and its items (IUIListObject, UIListItemContainer), kept in order.
using System.Collections.Generic;
using UnityEngine;

public interface IUIListObject
{
	int Index { get; set; }
	UIScrollList List { get; set; }
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public int Index { get; set; }
	public UIScrollList List { get; set; }
}

public class UIScrollList : MonoBehaviour, IUIObject
{
	public Vector2 viewableArea;
	public float itemSpacing;   // when above 0, items are placed one under another this far apart (list space)
	protected List<IUIListObject> items = new List<IUIListObject>();
	protected float scrollPos;
	protected bool m_controlIsEnabled = true;
	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject GetItem(int index)
	{
		return items[index];
	}

	public float ScrollPosition
	{
		get { return scrollPos; }
		set { scrollPos = value; }
	}

	public bool IsDragging
	{
		// Always false, as this stub has no drag scrolling; EZ GUI's list reports whether it is
		// being dragged.
		get { return false; }
	}

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public void AddItem(GameObject itemGO)
	{
		IUIListObject item = (IUIListObject)itemGO.GetComponent(typeof(IUIListObject));
		if (item == null)
		{
			Debug.LogWarning("GameObject \"" + itemGO.name + "\" does not contain any list item component suitable to be added to scroll list \"" + name + "\".");
			return;
		}
		AddItem(item);
	}

	public void AddItem(IUIListObject item)
	{
		((Component)item).transform.parent = transform;
		item.Index = items.Count;
		item.List = this;
		if (itemSpacing > 0f)
		{
			((Component)item).transform.localPosition = new Vector3(0f, -item.Index * itemSpacing, 0f);
		}
		items.Add(item);
	}

	public void ClearList(bool destroy)
	{
		if (destroy)
		{
			foreach (IUIListObject item in items)
			{
				if ((Component)item != null)
				{
					Destroy(((Component)item).gameObject);
				}
			}
		}
		items.Clear();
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

	public void OnInput(ref POINTER_INFO ptr)
	{
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
	}

	public bool HostClick()
	{
		if (!m_controlIsEnabled || !gameObject.activeInHierarchy)
		{
			return false;
		}
		EZInput.Click(this, Vector3.zero);
		return true;
	}
}
