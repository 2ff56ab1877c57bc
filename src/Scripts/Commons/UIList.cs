/*
 * Keeps an ordered Items list of UIListItem objects and lays them end to end along one axis.
 * Horizontal layouts grow rightward from x 0; vertical layouts grow downward from y 0. Reposition
 * waits until Start has run, then records the parent UIDraggablePanel's position in mInitDragPos.
 * ScrollAt and CorrectMoveVec later measure panel movement from that recorded point. AddItem,
 * CreateItem and the removal methods only edit Items, so the caller must call Reposition to lay
 * the items out again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple list implementation -- attach to the parent object of the list items.
/// Repositions the items along a dimension by their cell sizes.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/List (Grid)")]
public class UIList : MonoBehaviour
{
	public enum Arrangement {
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// The list order is the layout order. The list is created in Awake, so other members can use
	/// it before Start.
	/// </summary>
	public List<UIListItem> Items { get; private set; }

	/// <summary>
	/// Whether to hide inactive children.
	/// </summary>
	public bool hideInactive = true;

	/// <summary>
	/// Control grid items arrangement.
	/// </summary>
	public Arrangement arrangement;

	/// <summary>
	/// If we should resposition the children
	/// </summary>
	public bool repositionNow = false;
	/// <summary>
	/// When set, Start replaces Items with the UIListItem components found under this object.
	/// </summary>
	public bool IsFindListItemInChildren;

	private UIDraggablePanel m_draggablePanel;
	/// <summary>
	/// Looked up lazily and cached. While no panel is found, the search is repeated on each access.
	/// </summary>
	public UIDraggablePanel DraggablePanel {
		get {
			if (m_draggablePanel == null) {
				m_draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			}
			return m_draggablePanel;
		}
	}

	private bool mStarted = false;
	private Vector3 mInitDragPos = new Vector3();

	/// <summary>
	/// True while any item is pressed; false for an empty list.
	/// </summary>
	public bool IsTapping {
		get {
			foreach (UIListItem item in Items) {
				if (item.IsTapping) {
					return true;
				}
			}
			return false;
		}
	}

	public bool IsEnableTap {
	    set {
	        foreach (UIListItem item in Items) {
				// Both the collider and the component are switched, so the item gets no hits and
				// its OnPress and OnDrag return early.
				item.collider.enabled = value;
	            item.enabled = value;
	        }
	    }
	}

	void Awake ()
	{
		Items = new List<UIListItem>();
	}
	
	void Start ()
	{
		// Before this flag is set, Reposition only raises repositionNow. Update then performs that
		// layout on the next frame.
		mStarted = true;

		if (IsFindListItemInChildren) {
			Items.Clear();
			foreach(var item in GetComponentsInChildren<UIListItem>()) Items.Add(item);
		}

		Reposition(true);
	}
	
	void Update ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void ClearItems(bool bDestroyed = true)
	{
		if (bDestroyed) {
			foreach (UIListItem item in Items) {
				Destroy(item.gameObject);
			}
		}

		Items.Clear();
	}

	public void Reposition(bool bResetPosition = true)
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		
		// Arrange items
		float x = 0f;
		for (int i = 0; i < Items.Count; ++i)
		{
			var item = Items[i];
			
			// With hideInactive set, inactive items are skipped and take no space. Without it,
			// they keep their slot.
			if (!NGUITools.GetActive(item.gameObject) && hideInactive) {
				continue;
			}

			Transform t = item.transform;

			// Only x and y are laid out; each item keeps its own z.
			float depth = t.localPosition.z;
			
			// Example: three items with 200 width at scale 1 get x 0, 200 and 400. In a vertical
			// list with 100 height they get y 0, -100 and -200.
			if (arrangement == Arrangement.Horizontal) {
				t.localPosition = new Vector3(x, 0f, depth);
				x += item.LocalCellWidth;
			}
			else {
				t.localPosition = new Vector3(0f, x, depth);
				x -= item.LocalCellHeight;
			}
		}
		
		UIDraggablePanel drag = DraggablePanel;
		if (drag != null)
		{
			drag.UpdateScrollbars(true);

			if (bResetPosition) {
				drag.ResetPosition();
			}

			// This is the baseline that ScrollAt and CorrectMoveVec measure panel movement from.
			mInitDragPos = drag.gameObject.transform.localPosition;
		}
	}

	public UIListItem AddItem(UIListItem item)
	{
		MCUIManager.AddChild(gameObject, item.gameObject);
		Items.Add(item);
		return item;
	}

	public UIListItem CreateItem(GameObject prefab)
	{
		UIListItem item = MCUIManager.CreateChild(gameObject, prefab).GetComponent<UIListItem>();
		Items.Add(item);
		return item;
	}
	
	public void InsertItem(int idx, UIListItem item)
	{
		// The new item is not laid out here. The panel is shifted by the item's cell size along
		// the list axis, and scrollbars are refreshed.
		bool bIsExistItems = Items.Count >= idx;
		Items.Insert(idx, item);

		UIDraggablePanel draggablePanel = DraggablePanel;
		if (draggablePanel == null) {
			return;
		}

		if (bIsExistItems) {
			draggablePanel.MoveRelative(arrangement == Arrangement.Horizontal ? new Vector3(item.LocalCellWidth, 0f, 0f) : new Vector3(0f, item.LocalCellHeight, 0f));
		}
		
		draggablePanel.UpdateScrollbars(true);
	}
	
	public void RemoveAt(int idx, bool bDestroy)
	{
		// An out-of-range index is ignored.
		if (idx < 0 || Items.Count <= idx) {			return;
		}

		if (bDestroy) {
			Destroy(Items[idx].gameObject);
		}
		
		Items.RemoveAt(idx);
	}
	
	public void RemoveRange(int idx, int count, bool bDestroy)
	{
		// Example: idx 2 with count 3 gives endIdx 4, which needs at least 5 items. Removal runs
		// 4, 3, 2, back to front, so the indices still to be removed stay valid.
		int endIdx = idx + count - 1;
		if (idx < 0 || count <= 0 || Items.Count <= endIdx) {
			return;
		}
		
		for (int i = endIdx; idx <= i; --i) {
			RemoveAt(i, bDestroy);
		}
	}

	//Only Drag Panel.
	public void ScrollAt(int idx, bool isAnimation = false)
	{
		if (idx < 0 || Items.Count <= idx) {
			return;
		}

		UIDraggablePanel drag = DraggablePanel;
		if (drag == null) {
			return;
		}

		// If all visible items fit inside the clip width or height, there is nothing to scroll and
		// the call returns.
		float totalSize = GetTotalItemSize();
		float clipRange = (arrangement == Arrangement.Horizontal) ? drag.panel.clipRange.z : drag.panel.clipRange.w;
		if (totalSize <= clipRange) {
			return;
		}

		Vector3 moveVec;
		if (arrangement == Arrangement.Horizontal) {
			float targetPosX = Items[idx].gameObject.transform.localPosition.x;
			// The item's position is offset by how far the panel has already moved from the
			// baseline recorded in Reposition.
			targetPosX += drag.gameObject.transform.localPosition.x - mInitDragPos.x;
			moveVec = new Vector3(targetPosX, 0f, 0f);
		}
		else {
			float targetPosY = Items[idx].gameObject.transform.localPosition.y;
			targetPosY += drag.gameObject.transform.localPosition.y - mInitDragPos.y;
			moveVec = new Vector3(0f, - targetPosY, 0f);
		}

		// Without animation the panel jumps at once, and RestrictWithinBounds clamps it.
		if (! isAnimation) {
			drag.MoveRelative(moveVec);
			drag.RestrictWithinBounds(false);
			return;
		}
		
		// The animated path clamps the target itself and tweens the panel to its current position
		// plus the corrected move.
		moveVec = CorrectMoveVec(moveVec, drag);
		Vector3 panelVec = drag.gameObject.transform.localPosition;
		TweenPosition.Begin(drag.gameObject, 0.2f, new Vector3(moveVec.x + panelVec.x,
		                                                       moveVec.y + panelVec.y,
		                                                       moveVec.z + panelVec.z));
		drag.RestrictWithinBounds(false);

		Vector4 range = drag.panel.clipRange;
		// The clip range is shifted opposite to the move.
		range.x -= moveVec.x;
		range.y -= moveVec.y;
		drag.panel.clipRange = range;
	}

	/// <summary>
	/// Clamps the panel's destination between the baseline and the point where the last item's far
	/// edge meets the clip edge. Example, horizontal: last item at x 800 with width 200, clip width
	/// 600 and baseline 0 give max 400. A destination of 550 is cut to 400. ScrollAt's index check
	/// means Items is not empty here.
	/// </summary>
	private Vector3 CorrectMoveVec(Vector3 moveVec, UIDraggablePanel drag)
	{
		Vector3 panelVec = drag.gameObject.transform.localPosition;
		UIListItem lastItem = Items[Items.Count - 1];
		float min, max;

		if (arrangement == Arrangement.Horizontal) {
			min = mInitDragPos.x;
			max = lastItem.transform.localPosition.x + lastItem.LocalCellWidth - drag.panel.clipRange.z + mInitDragPos.x;

			//Correct move position if out of bounds.
			if (moveVec.x + panelVec.x < min) {
				moveVec.x = min - panelVec.x;
			}
			else if (moveVec.x + panelVec.x > max) {
				moveVec.x = max - panelVec.x;
			}
		}
		else {
			min = mInitDragPos.y;
			max = - lastItem.transform.localPosition.y + lastItem.LocalCellHeight - drag.panel.clipRange.w + mInitDragPos.y;
			
			if (moveVec.y + panelVec.y < min) {
				moveVec.y = min - panelVec.y;
			}
			else if (moveVec.y + panelVec.y > max) {
				moveVec.y = max - panelVec.y;
			}
		}

		return moveVec;
	}

	/// <summary>
	/// Sums the visible cell sizes along the list axis, using the same skip rule as Reposition.
	/// </summary>
	private float GetTotalItemSize()
	{
		float totalSize = 0;

		for (int i = 0, cnt = Items.Count; i < cnt; ++i) {
			UIListItem item = Items[i];

			if (!NGUITools.GetActive(item.gameObject) && hideInactive) {
				continue;
			}

			if (arrangement == Arrangement.Horizontal) {
				totalSize += item.LocalCellWidth;
			}
			else {
				totalSize += item.LocalCellHeight;
			}
		}

		return totalSize;
	}
}
