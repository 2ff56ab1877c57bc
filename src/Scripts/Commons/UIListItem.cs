using UnityEngine;
using System;

/// <summary>
/// Attaching this script to an object lets you make it react to drag motion, exactly like the class
/// 'DragDropContents' does. The only difference is that it will manipulate the scroll view's scroll
/// bars instead of moving the panel around.
/// </summary>

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("NGUI/Interaction/ListItem (Drag Panel Contents)")]
[ExecuteInEditMode]
public class UIListItem : UIDragPanelContents
{
	public float CellWidth = 200f;
	public float CellHeight = 200f;
	public Func<UIListItem, Vector2, Vector2> AdjustDragInputFunc;
	public Action<UIListItem, bool> DidTapEvent;
	public Action<UIListItem, Vector2> DidDragEvent;

	public bool IsTapping { get; private set;}

	/// <summary>
	/// The cell size follows the local scale. CellWidth 200 at scale 0.5 gives 100.
	/// </summary>
	public float LocalCellWidth { get { return CellWidth * transform.localScale.x; } }
	public float LocalCellHeight { get { return CellHeight * transform.localScale.y; } }

	private void OnDestroy()
	{
		// Drops the callbacks so the destroyed item no longer holds their targets.
		AdjustDragInputFunc = null;
		DidTapEvent = null;
		DidDragEvent = null;
	}

    void OnPress(bool pressed)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
		// UIList.IsTapping reads this press state.
		IsTapping = pressed;
        if (draggablePanel != null) {
            draggablePanel.Press(pressed);
        }

		if (DidTapEvent != null) {
			DidTapEvent(this, pressed);
		}
    }

    void OnDrag(Vector2 delta)
    {
		if (!enabled || !NGUITools.GetActive(gameObject) || draggablePanel == null) return;
		if (AdjustDragInputFunc != null) {
			// The adjusted delta is what both the panel and DidDragEvent receive.
			delta = AdjustDragInputFunc(this, delta);
		}
		draggablePanel.Drag(delta);

		if (DidDragEvent != null) {
			DidDragEvent(this, delta);
		}
    }
}
