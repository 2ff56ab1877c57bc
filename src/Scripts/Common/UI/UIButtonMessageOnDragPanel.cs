/*
 * A UIButtonMessage that forwards presses and drags to the enclosing UIDraggablePanel, so a list
 * can scroll from a button. It suppresses the button's message once the pointer has moved past
 * DragThreshold.
 */
using UnityEngine;

/// <summary>
/// スクロールするリストの中に置くボタン.
/// 押して動かした分はリスト(上の UIDraggablePanel)のドラッグとして渡し、
/// ドラッグになった時はタップのメッセージを送らない.
/// </summary>
public class UIButtonMessageOnDragPanel : UIButtonMessage
{
	/// <summary>これ以上動かしたらドラッグとみなす(画面単位)</summary>
	public float DragThreshold = 10f;

	UIDraggablePanel m_draggablePanel;

	bool m_bPressed;

	/// <summary>
	/// Sum of |dx|+|dy| over every drag event since the last press; e.g. deltas (6,0) and (3,4)
	/// give 13, which is above the default 10.
	/// </summary>
	float m_dragLength;

	bool IsDragged
	{
		get { return m_dragLength > DragThreshold; }
	}

	void Start()
	{
		m_draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (!enabled)
		{
			return;
		}

		if (isPressed)
		{
			// Reset only here, so OnClick and OnDoubleClick that arrive after the release still
			// see the drag.
			m_dragLength = 0f;
		}
		m_bPressed = isPressed;

		if (m_draggablePanel != null)
		{
			m_draggablePanel.Press(isPressed);
		}

		if (IsDragged)
		{
			return;
		}
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
		{
			Send();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !m_bPressed)
		{
			return;
		}

		m_dragLength += Mathf.Abs(delta.x) + Mathf.Abs(delta.y);
		if (m_draggablePanel != null)
		{
			m_draggablePanel.Drag(delta);
		}
	}

	void OnClick()
	{
		if (trigger == Trigger.OnClick && !IsDragged)
		{
			Send();
		}
	}

	void OnDoubleClick()
	{
		if (trigger == Trigger.OnDoubleClick && !IsDragged)
		{
			Send();
		}
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
		{
			return;
		}

		GameObject go = (target != null) ? target : gameObject;
		if (includeChildren)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
			{
				// Every object under the target, itself included, receives the message with this
				// button's GameObject as its argument.
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
