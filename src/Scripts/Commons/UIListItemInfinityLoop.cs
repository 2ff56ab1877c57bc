/*
 * Makes a horizontal list wrap around endlessly. Each item watches its own distance from the
 * panel's center. When the item sits between half a cell and one cell off center, and is
 * ListItemIndexSideOffset places from an end of the list, the item at the opposite end is moved
 * across. That item gets a new x position and a new place in UIList.Items, so the panel's
 * scrollbars are refreshed. Start must have found both the panel and the list before Update runs.
 */
using UnityEngine;

public class UIListItemInfinityLoop : MonoBehaviour
{
	private UIDraggablePanel m_dragPanel = null;
	private UIList m_list = null;
	public float CELL_WIDTH = 540f;
	public int ListItemIndexSideOffset = 1;

	public bool IsInCenter { get { return CenterDistanceX < CELL_WIDTH / 2f; } }
	public float CenterDistanceX {
		get {
			if (m_dragPanel == null) {
				// With no panel, a very large distance is returned, so IsInCenter is false for
				// ordinary cell widths.
				return 1e+08f;
			}
			return Mathf.Abs(m_dragPanel.transform.localPosition.x + transform.localPosition.x);
		}
	}

	private void Start()
	{
		m_dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		m_list = NGUITools.FindInParents<UIList>(gameObject);
	}

	private void Update()
	{
		float dist = m_dragPanel.transform.localPosition.x + transform.localPosition.x;
		// Acts only in the band from half a cell to one cell. With CELL_WIDTH 540, a distance of
		// 300 acts, while 200 or 600 returns.
		if (Mathf.Abs(dist) < CELL_WIDTH / 2f || CELL_WIDTH < Mathf.Abs(dist)) {
			return;
		}
	
		int myIdx = m_list.Items.FindIndex(i => i.gameObject == gameObject);
		if (dist < 0f) {
			// Example: with 5 items and offset 1, an item left of center at index 3 sends the
			// first item to the right end.
			if (myIdx + ListItemIndexSideOffset == m_list.Items.Count - 1) {
				MoveListItemFromLtoR();
			}
		}
		else {
			if (myIdx - ListItemIndexSideOffset == 0) {
				MoveListItemFromRtoL();
			}
		}
	}
	
	public void MoveListItemFromLtoR()
	{
		UIListItem firstItem = m_list.Items[0];
		UIListItem lastItem = m_list.Items[m_list.Items.Count - 1];
		
		Vector3 tmpFirstPos = firstItem.transform.localPosition;
		// The first item is placed one cell past the last item. It then moves to the end of Items,
		// so the list order matches the positions.
		tmpFirstPos.x = lastItem.transform.localPosition.x + lastItem.LocalCellWidth;
		firstItem.transform.localPosition = tmpFirstPos;
		
		m_list.Items.Remove(firstItem);
		m_list.Items.Add(firstItem);
		
		m_dragPanel.UpdateScrollbars(true); 
	}
	
	public void MoveListItemFromRtoL()
	{
		UIListItem lastItem = m_list.Items[m_list.Items.Count - 1];
		UIListItem firstItem = m_list.Items[0];
		
		Vector3 tmpLastPos = lastItem.transform.localPosition;
		// The last item goes one cell left of the first item, measured by its own width, and
		// becomes index 0.
		tmpLastPos.x = firstItem.transform.localPosition.x - lastItem.LocalCellWidth;
		lastItem.transform.localPosition = tmpLastPos;
		
		m_list.Items.Remove(lastItem);
		m_list.Items.Insert(0, lastItem);
		
		m_dragPanel.UpdateScrollbars(true);
	}
}
