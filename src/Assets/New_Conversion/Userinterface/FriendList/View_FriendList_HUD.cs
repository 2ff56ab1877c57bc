using UnityEngine;
using PELDETRO;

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
		base.OnDestroy();
	}

	public void Init(FriendListData commonData)
	{
		m_commonData = commonData;
		InitInternalLabel();
		m_commonData.DidChangeMode += UpdateDisp;
		UpdateDisp(m_commonData.NowMode);
	}

	void UpdateDisp(FriendListData.Mode mode)
	{
		PlayerInfoData info = YTSApp.SharedInstance.MyUser.Info;
		Labels["PGM_Title"].text = Localization.instance["FRIENDLIST_TITLE_" + mode];
		Labels["PGM_FriendNum"].text = string.Format("{0}/{1}", info.Dynamic.FriendNum, info.Static.FriendMax);
	}
}
