using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Dialog_Agreement.
/// </summary>
public class Dialog_Agreement : MCView
{
	/// <summary>
	/// List
	/// </summary>
	public UIList List;

	#region インターフェイス

	/// <summary>
	/// Open.
	/// </summary>
	/// <returns>The open.</returns>
	/// <param name="title">Title.</param>
	/// <param name="message">Message.</param>
	/// <param name="didEnd">Did end.</param>
	public static GameObject Open(string title, string message, Action didEnd = null)
	{
		GameObject prefab = Resources.Load("_OptionConfig/_Agreement/Dialog_Agreement") as GameObject;
		GameObject root = UnityEngine.Object.Instantiate(prefab) as GameObject;
		// Init runs right after instantiation; the list itself is built later in Start.
		root.GetComponent<Dialog_Agreement>().Init(title, message, didEnd);

		return root;
	}

	#endregion

	#region 通常動作

	/// <summary>
	/// 開放.
	/// </summary>
	protected override void OnDestroy()
	{
		m_didEnd = null;

		base.OnDestroy();
	}
	
	/// <summary>
	/// Init the specified title and message.
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="message">Message.</param>
	/// <param name="didEnd">Did end.</param>
	private void Init(string title, string message, Action didEnd)
	{
		InitInternalLabel();

		Labels["PGM_Title"].text = title;
		m_message = message;
		
		m_didEnd = didEnd;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	IEnumerator Start()
	{
		// Waits for Init. With a null message the list item is never created.
		while (m_message == null) { yield return null; }

		UIListItem listitem = List.CreateItem(Resources.Load("_OptionConfig/_Agreement/ListItem_Agreement") as GameObject);
		UILabel label = listitem.gameObject.GetComponentInChildren<UILabel>();
		label.text = m_message;

		// EULA用リストアイテムの高さ自動調整処理
		float textHeight = label.relativeSize.y * label.transform.localScale.y;
		// The cell and its collider take the label's rendered height. For example, relativeSize.y
		// 40 at scale 24 gives 960, with the collider centre at -480 so it extends down from the
		// item's top edge.
		listitem.CellHeight = textHeight;
		BoxCollider col = listitem.GetComponent<BoxCollider>();
		col.size = new Vector3(col.size.x, textHeight, col.size.z);
		col.center = new Vector3(col.center.x, textHeight / -2f, col.center.z);
	}

	#endregion

	#region イベントハンドラ

	/// <summary>
	/// 閉じる.
	/// </summary>
	private void DidTapClose()
	{
		// Destroy takes effect only at the end of the frame, so the callback still runs before
		// OnDestroy clears it.
		UnityEngine.Object.Destroy(gameObject);
		if(m_didEnd != null) {
			m_didEnd();
		}
	}

	#endregion

	#region メンバ
	
	/// <summary>
	/// 表示メッセージ
	/// </summary>
	private string m_message;
	/// <summary>
	/// 閉じる時のコールバック
	/// </summary>
	private Action m_didEnd;

	#endregion
}
