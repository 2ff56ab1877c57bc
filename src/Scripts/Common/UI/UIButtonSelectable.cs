/*
 * Selects one button among the UIButtonSelectable components that share a group root, and shows
 * SelectedObject and a pressed tint on it. A tap only records a request, which LateUpdate applies.
 * Selecting a button deselects the others found under the same root.
 */
using UnityEngine;

/// <summary>
/// タブのように、同じグループ(ButtonRoot の下)の中で1つだけ選ばれるボタン.
/// タップされると(そのタップのメッセージが届いた後で)選択状態になり、同じグループの他のボタンは選択が外れる.
/// 選択中は SelectedObject を表示し、ボタンの色を押下色にする.
/// </summary>
public class UIButtonSelectable : MonoBehaviour
{
	/// <summary>グループの根. 未設定なら親.</summary>
	public Transform ButtonRoot;

	/// <summary>選択中に表示するオブジェクト(枠など)</summary>
	public GameObject SelectedObject;

	bool m_bSelected;

	bool m_bEnabled = true;

	/// <summary>タップで選択する予約(メッセージ配信後に反映)</summary>
	bool m_bSelectRequested;

	/// <summary>
	/// 選択中かどうか. true にすると同じグループの他のボタンの選択を外す.
	/// </summary>
	public bool IsSelected
	{
		get { return m_bSelected; }
		set
		{
			if (value)
			{
				// Includes inactive buttons; a button whose own root differs is skipped, so groups
				// can be nested.
				foreach (UIButtonSelectable other in Root.GetComponentsInChildren<UIButtonSelectable>(true))
				{
					if (other != this && other.Root == Root)
					{
						other.SetSelected(false);
					}
				}
			}
			SetSelected(value);
		}
	}

	Transform Root
	{
		get
		{
			if (ButtonRoot != null)
			{
				return ButtonRoot;
			}
			// Without ButtonRoot the parent is the root, and a top-level object is its own root.
			return (transform.parent != null) ? transform.parent : transform;
		}
	}

	/// <summary>
	/// 押せるかどうかを切り替える.
	/// </summary>
	public void SetEnabled(bool bEnable)
	{
		m_bEnabled = bEnable;
		// Extension call on this component, which looks for a UIButton or collider on the same
		// object.
		this.SetEnable(bEnable);
		UpdateDisp();
	}

	void Start()
	{
		UpdateDisp();
	}

	void OnClick()
	{
		if (m_bEnabled)
		{
			m_bSelectRequested = true;
		}
	}

	void LateUpdate()
	{
		if (!m_bSelectRequested)
		{
			return;
		}
		m_bSelectRequested = false;
		IsSelected = true;
	}

	void SetSelected(bool bSelected)
	{
		m_bSelected = bSelected;
		UpdateDisp();
	}

	void UpdateDisp()
	{
		if (SelectedObject != null)
		{
			SelectedObject.SetActive(m_bSelected);
		}

		UIButton button = GetComponent<UIButton>();
		// The tint is set only while enabled, leaving a disabled button's colour to UIButton.
		if (button != null && m_bEnabled)
		{
			GameObject target = (button.tweenTarget != null) ? button.tweenTarget : gameObject;
			UIWidget widget = target.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = m_bSelected ? button.pressed : button.defaultColor;
			}
		}
	}
}
