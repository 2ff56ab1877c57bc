/*
 * Shared state for the friend list screens. It holds the current mode and raises DidChangeMode on
 * every ChangeMode call, including one that repeats the current mode.
 */
using System;
using UnityEngine;

/// <summary>
/// フレンドリスト中身全般で使う情報格納用クラス.
/// </summary>
public class FriendListData
{
	#region イベント

	/// <summary>画面モードを移動したとき起動します.</summary>
	public event Action<Mode> DidChangeMode;

	#endregion イベント

	#region 変更可能な情報

	/// <summary>現在画面.</summary>
	public Mode NowMode{ get; private set; }

	/// <summary>現在画面.</summary>
	public Mode NowScreen{ get; private set; }

	#endregion 変更可能な情報

	/// <summary>モード変更.</summary>
	/// <param name="mode">指定モード.</param>
	public void ChangeMode(Mode mode)
	{
		// The mode is stored before the event fires, so handlers reading NowMode see the new
		// value.
		this.NowMode=mode;

		if(this.DidChangeMode != null)
		{
			this.DidChangeMode(this.NowMode);
		}
	}

	/// <summary>中身表示モード.</summary>
	public enum Mode
	{
		/// <summary>フレンドリスト.</summary>
		FriendList,
		/// <summary>フレンド申請.</summary>
		SendRequest,
		/// <summary>フレンド申請受信.</summary>
		ReceiveRequest,
		/// <summary>フレンドリスト検索.</summary>
		Search,
	}
}
