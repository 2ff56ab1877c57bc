/*
 * The widget tables are built lazily: the first read of Labels, Sprites or Buttons scans the
 * children. Calling InitInternal* again rebuilds a table, which also drops its records of removed
 * names. The button-enabled flag is stored separately, so a button table built later still gets a
 * disabled state that was set earlier. OnDestroy sets the flag that IsDestroyed reads.
 */
using UnityEngine;

/// <summary>
/// ビューの基底.
/// 配下のラベル/スプライト/ボタンを子オブジェクト名で引けるようにし(InitInternal*)、破棄状態を持つ.
/// </summary>
public class MCView : MonoBehaviour
{
	MCViewWidgets<UILabel> m_labels;
	MCViewWidgets<UISprite> m_sprites;
	MCViewWidgets<UIButtonMessage> m_buttons;
	bool m_bDestroyed;
	bool m_bEnableButton = true;

	#region ウィジェット

	/// <summary>
	/// 子オブジェクト名 → UILabel.
	/// </summary>
	public MCViewWidgets<UILabel> Labels
	{
		get
		{
			if (m_labels == null) InitInternalLabel();
			return m_labels;
		}
	}

	/// <summary>
	/// 子オブジェクト名 → UISprite.
	/// </summary>
	public MCViewWidgets<UISprite> Sprites
	{
		get
		{
			if (m_sprites == null) InitInternalSprite();
			return m_sprites;
		}
	}

	/// <summary>
	/// 子オブジェクト名 → UIButtonMessage.
	/// </summary>
	public MCViewWidgets<UIButtonMessage> Buttons
	{
		get
		{
			if (m_buttons == null) InitInternalButton();
			return m_buttons;
		}
	}

	protected void InitInternalLabel()
	{
		m_labels = new MCViewWidgets<UILabel>(transform);
	}

	protected void InitInternalSprite()
	{
		m_sprites = new MCViewWidgets<UISprite>(transform);
	}

	protected void InitInternalButton()
	{
		m_buttons = new MCViewWidgets<UIButtonMessage>(transform);
		// If buttons were disabled before the table existed, the new table is disabled right away.
		// Enabled is the default, so nothing more is needed in that case.
		if (!m_bEnableButton)
		{
			SetEnableButtons(false);
		}
	}

	/// <summary>
	/// ラベルをオブジェクトごと消す.
	/// </summary>
	protected void RemoveLabel(string name)
	{
		RemoveWidget(Labels, name);
	}

	protected void RemoveSprite(string name)
	{
		RemoveWidget(Sprites, name);
	}

	protected void RemoveButton(string name)
	{
		RemoveWidget(Buttons, name);
	}

	static void RemoveWidget<T>(MCViewWidgets<T> widgets, string name) where T : Component
	{
		if (!widgets.ContainsKey(name))
		{
			return;
		}
		// The GameObject is taken before Remove, because afterwards the name is marked removed and
		// the indexer would throw for it.
		GameObject go = widgets[name].gameObject;
		widgets.Remove(name);
		// The whole GameObject is destroyed, including any other widgets on it, such as a sprite
		// on the same object.
		Destroy(go);
	}

	#endregion

	#region 状態

	/// <summary>
	/// 破棄済みかどうか.
	/// </summary>
	public bool IsDestroyed
	{
		get { return m_bDestroyed; }
	}

	/// <summary>
	/// 表示(GameObjectのアクティブ)の切替.
	/// </summary>
	public bool IsVisible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	/// <summary>
	/// 配下のボタン(コライダー/UIButton/UIButtonMessage)の有効/無効.
	/// </summary>
	public bool IsEnableButton
	{
		get { return m_bEnableButton; }
		set
		{
			m_bEnableButton = value;
			SetEnableButtons(value);
		}
	}

	void SetEnableButtons(bool bEnable)
	{
		// m_buttons is assigned before InitInternalButton calls this method, so reading Buttons
		// here does not rebuild the table a second time.
		foreach (var pair in Buttons)
		{
			UIButtonMessage button = pair.Value;
			button.enabled = bEnable;
			// The UIButtonMessage, its collider and any UIButton are switched together, so none of
			// them stays active on a disabled button.
			Collider col = button.collider;
			if (col != null)
			{
				col.enabled = bEnable;
			}
			UIButton uiButton = button.gameObject.GetComponent<UIButton>();
			if (uiButton != null)
			{
				uiButton.isEnabled = bEnable;
			}
		}
	}

	#endregion

	protected virtual void OnDestroy()
	{
		m_bDestroyed = true;
	}
}
