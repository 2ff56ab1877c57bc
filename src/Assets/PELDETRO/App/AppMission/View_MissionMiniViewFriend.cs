/*
 * Shows a friend's team name, owner name, level, league level and leader card. A tap opens that
 * player's profile page. `Init` stores the network record, and `DidTap` later reads its
 * `TargetPlayerId`. The page opens with a callback that leads back to the mission scene.
 */
using UnityEngine;
using System;

/// <summary>
/// ミッションミニビュー 対戦相手
/// </summary>
public class View_MissionMiniViewFriend : YTSView
{
	//--------------------------------------------------------
	/// <summary>
	/// カード画像アンカー
	/// </summary>
	//--------------------------------------------------------
	public GameObject CardAnchor;

	//--------------------------------------------------------
	/// <summary>
	/// デストラクタ
	/// </summary>
	//--------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}

	//--------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	//--------------------------------------------------------
	public void Init(PELDETRO.Net.RocFriendInfo ro)
	{
		m_ro = ro;
		this.InitInternalLabel();
		this.InitInternalSFLabel();

		// ユーザー情報
		this.SFLabels["PGM_TeamName"].Text  = ro.TeamName;
		this.SFLabels["PGM_OwnerName"].Text = ro.OwnerName;
		this.Labels["PGM_TeamLv"].text   = ro.Level.ToString();
		// A league level of 0 or less is shown as "-".
		this.Labels["PGM_LeagueLv"].text = (ro.PennantLeagueLevel > 0) ? 
            ro.PennantLeagueLevel.ToString() : "-";
		
		// 選手画像
		CardSmall.CreateForSprite(new PELDETRO.PlayerCard(ro.LeaderCardId),
			ro.AbExpCount != 0, (CardSmall cs) => {
				// The small card arrives asynchronously and is thrown away if this view was
				// destroyed meanwhile.
				if (IsDestroyed) {
					GameObject.Destroy(cs.gameObject);
					return;
				}
				MCUIManager.AddChild(CardAnchor, cs.gameObject);
		});	
	}
	
	//--------------------------------------------------------
	/// <summary>
	/// タップイベント
	/// </summary>
	//--------------------------------------------------------
	private void DidTap()
	{
		// Before `Init` runs, `m_ro` is null and a tap does nothing.
		if (m_ro != null) {
			YTSScreenNavigator.SharedInstance.GoToSceneUserPage(m_ro.TargetPlayerId,
                    PELDETRO.UserType.PC,
                    UserPageData.Mode.Profile,
                    (Action<bool> callback) => {
    				// This callback is handed to the user page and navigates back to the mission
    				// scene, passing the page's own `Action<bool>` along.
    				YTSScreenNavigator.SharedInstance.GoToSceneMission(true, callback);
    		}, null);
		}
	}

	PELDETRO.Net.RocFriendInfo m_ro;
}
