/*
 * Extension methods that switch a button on or off, or read its state, through whichever of
 * UIButton, UIImageButton or the collider the object has.
 */
using UnityEngine;

/// <summary>
/// ボタンの有効/無効の切替.
/// UIButton があれば UIButton.isEnabled(コライダーと無効色)、無ければコライダーで切り替える.
/// </summary>
public static class UIButtonExtension
{
	/// <summary>
	/// ボタン(UIButtonMessage / UIButton / UIImageButton など、ボタンのオブジェクトに付いている部品)を有効/無効にする.
	/// </summary>
	public static void SetEnable(this Component button, bool bEnable)
	{
		if (button == null)
		{
			return;
		}

		GameObject go = button.gameObject;
		// A UIButton on the same object takes priority; the later checks run only when there is
		// none.
		UIButton uiButton = (button as UIButton) ?? go.GetComponent<UIButton>();
		if (uiButton != null)
		{
			uiButton.isEnabled = bEnable;
			return;
		}

		UIImageButton imageButton = (button as UIImageButton) ?? go.GetComponent<UIImageButton>();
		if (imageButton != null)
		{
			imageButton.isEnabled = bEnable;
			return;
		}

		Collider col = go.collider;
		if (col != null)
		{
			col.enabled = bEnable;
		}
	}

	/// <summary>
	/// ボタンが有効かどうか.
	/// </summary>
	public static bool GetEnable(this Component button)
	{
		if (button == null)
		{
			return false;
		}

		GameObject go = button.gameObject;
		UIButton uiButton = (button as UIButton) ?? go.GetComponent<UIButton>();
		if (uiButton != null)
		{
			return uiButton.isEnabled;
		}

		// Reads the collider without consulting UIImageButton; an object with no collider counts
		// as enabled.
		Collider col = go.collider;
		return col == null || col.enabled;
	}
}
