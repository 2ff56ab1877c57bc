/*
 * Confirmation dialog for a friend request. Open instantiates the prefab from Resources and shows
 * the given text. OK or Cancel then destroys the dialog and reports true or false to the stored
 * callback.
 */
using System;
using UnityEngine;

/// <summary>
/// フレンド申請する時の確認ダイアログ.
/// </summary>
public class Dialog_FriendList_ApplyCheck:MCView
{
	/// <summary>終了通知.</summary>
	private Action<bool> m_didEnd;

	/// <summary>OnDestroy.</summary>
	protected override void OnDestroy()
	{
		m_didEnd=null;
		base.OnDestroy();
	}

	/// <summary>開く.</summary>
	/// <param name="text">に送りますか？.</param>
	/// <param name="didEnd">このフレームでdelete破壊は不正.</param>
	public static Dialog_FriendList_ApplyCheck Open(string text,Action<bool> didEnd)
	{
		GameObject go=Resources.Load("_FriendList/Dialog_FriendList_ApplyCheck",typeof(GameObject)) as GameObject;
		Dialog_FriendList_ApplyCheck ret=(UnityEngine.Object.Instantiate(go) as GameObject).GetComponent<Dialog_FriendList_ApplyCheck>();
		ret.Init(text,didEnd);
		return ret;
	}

	/// <summary>初期化.</summary>
	/// <param name="text">に送りますか？.</param>
	/// <param name="didEnd">このフレームでdelete破壊は不正.</param>
	private void Init(string text,Action<bool> didEnd)
	{
		m_didEnd=didEnd;

		this.InitInternalLabel();

		Labels["PGM_Text"].text=text;
	}

	/// <summary>OKタップ時.</summary>
	private void DidTapOk()
	{
		// Destroy takes effect at the end of the frame, so the stored callback can still be read
		// and called afterwards.
		Destroy(gameObject);

		if(m_didEnd != null)
		{
			m_didEnd(true);
		}
	}

	/// <summary>キャンセルタップ時.</summary>
	private void DidTapCancel()
	{
		Destroy(gameObject);

		if(m_didEnd != null)
		{
			m_didEnd(false);
		}
	}
}
