/*
 * Shows the friend list title for the current mode and the friend count against its limit. It
 * refreshes on mode changes and on player-data changes, and removes both subscriptions when
 * destroyed.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// フレンドリストのHUD(画面名とフレンド数/上限).
/// </summary>
public class View_FriendList_HUD : MCView
{
	private FriendListData m_commonData;

	protected override void OnDestroy()
	{
		if (m_commonData != null)
		{
			m_commonData.DidChangeMode -= UpdateDisp;
		}
		// The player event is static, so without this removal it would keep calling into a
		// destroyed view.
		RocPlayerAsync.DidChangeEvent -= UpdateFriendNum;
		base.OnDestroy();
	}

	public void Init(FriendListData commonData)
	{
		m_commonData = commonData;
		InitInternalLabel();
		m_commonData.DidChangeMode += UpdateDisp;
		// フレンド数は自分の数の変化(承認・解除)に合わせて更新する
		RocPlayerAsync.DidChangeEvent += UpdateFriendNum;
		UpdateDisp(m_commonData.NowMode);
	}

	void UpdateDisp(FriendListData.Mode mode)
	{
		// The key is built from the mode name. For example, Search gives
		// "FRIENDLIST_TITLE_Search".
		Labels["PGM_Title"].text = Localization.instance["FRIENDLIST_TITLE_" + mode];
		UpdateFriendNum(YTSApp.SharedInstance.MyUser.Info.Dynamic);
	}

	void UpdateFriendNum(RocPlayerAsync dynamic)
	{
		// For example, 12 friends with a limit of 50 shows "12/50".
		Labels["PGM_FriendNum"].text = string.Format("{0}/{1}", dynamic.FriendNum, YTSApp.SharedInstance.MyUser.Info.Static.FriendMax);
	}
}
