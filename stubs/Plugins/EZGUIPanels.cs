// Stands in for EZ GUI's panels and scroll list (Above and Beyond Software): a small working
// replacement. Panels and list items are the children of their manager or list; transitions are immediate.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel: an object whose subtree is shown or hidden as one.
/// </summary>
public class UIPanelBase : MonoBehaviour
{
}

public class UIPanel : UIPanelBase
{
	// Shows this panel; its manager is not told.
	public void BringIn()
	{
		gameObject.SetActiveRecursively(true);
	}
}

/// <summary>
/// Shows one of its child panels at a time, found by object name, and remembers the panels shown before.
/// </summary>
public class UIPanelManager : MonoBehaviour
{
	UIPanelBase curPanel;
	List<UIPanelBase> history = new List<UIPanelBase>();

	// Setting it only changes which panel counts as current.
	public UIPanelBase CurrentPanel
	{
		get { return curPanel; }
		set { curPanel = value; }
	}

	// The first child panel that is active when the scene wakes is the current one.
	void Awake()
	{
		if (curPanel != null)
			return;
		foreach (Transform t in transform)
		{
			UIPanelBase panel = t.gameObject.GetComponent<UIPanelBase>();
			if (panel != null && t.gameObject.active)
			{
				curPanel = panel;
				return;
			}
		}
	}

	public void BringIn(string panelName)
	{
		BringInImmediate(panelName);
	}

	// Hides the current panel (remembered for MoveBack), shows the named one and makes it current.
	public void BringInImmediate(string panelName)
	{
		UIPanelBase panel = FindPanel(panelName);
		if (panel == null)
		{
			Debug.LogWarning("UIPanelManager " + name + ": no panel " + panelName);
			return;
		}
		if (curPanel != null && curPanel != panel)
			Hide(curPanel);
		Show(panel);
	}

	public void Dismiss()
	{
		DismissImmediate();
	}

	// Hides the current panel (remembered for MoveBack); none is current after.
	public void DismissImmediate()
	{
		if (curPanel == null)
			return;
		Hide(curPanel);
		curPanel = null;
	}

	// Goes back to the panel shown before the current one. Nothing happens when there is none.
	public void MoveBack()
	{
		while (history.Count > 0)
		{
			UIPanelBase panel = history[history.Count - 1];
			history.RemoveAt(history.Count - 1);
			if (panel == null || panel == curPanel)
				continue;
			if (curPanel != null)
				curPanel.gameObject.SetActiveRecursively(false);
			Show(panel);
			return;
		}
	}

	UIPanelBase FindPanel(string panelName)
	{
		foreach (Transform t in transform)
		{
			if (t.gameObject.name == panelName)
			{
				UIPanelBase panel = t.gameObject.GetComponent<UIPanelBase>();
				if (panel != null)
					return panel;
			}
		}
		return null;
	}

	void Hide(UIPanelBase panel)
	{
		panel.gameObject.SetActiveRecursively(false);
		history.Add(panel);
	}

	void Show(UIPanelBase panel)
	{
		panel.gameObject.SetActiveRecursively(true);
		curPanel = panel;
	}
}

/// <summary>
/// An item of a UIScrollList.
/// </summary>
public interface IUIListObject
{
	int Index { get; }
}

/// <summary>
/// A scrolling list whose items are its child objects, in child order. Scrolling snaps at once.
/// </summary>
public class UIScrollList : MonoBehaviour
{
	class ListItem : IUIListObject
	{
		int index;

		public ListItem(int index)
		{
			this.index = index;
		}

		public int Index { get { return index; } }
	}

	public Vector2 viewableArea;

	int snappedIndex;

	public int Count
	{
		get { return transform.childCount; }
	}

	// The item in view; null when the list is empty.
	public IUIListObject SnappedItem
	{
		get
		{
			if (snappedIndex < 0 || snappedIndex >= Count)
				return null;
			return new ListItem(snappedIndex);
		}
	}

	// An index with no item changes nothing.
	public void ScrollToItem(int index, float scrollTime)
	{
		if (index < 0 || index >= Count)
			return;
		snappedIndex = index;
	}
}
