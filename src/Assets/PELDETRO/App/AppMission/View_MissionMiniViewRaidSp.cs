/*
 * Shows the rival logo for a raid match, plus its SP bonus-scale number and the point and coin
 * icons. A tap opens the raid screen in detail mode. The team info is looked up by both the raid
 * template id and the rival template id. `DidTapRaid` reuses the ids stored by `Init`.
 */
using UnityEngine;
using PELDETRO.Raid;

/// <summary>
/// ミッションミニビュー 強化試合ポイント連動版
/// </summary>
public class View_MissionMiniViewRaidSp : MCView
{
	private int m_raidId;
    private int m_raidTemplateId;
	
	/// <summary>
	/// デストラクタ
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int raidId, int raidTemplateId, int rivalTemplateId)
	{
        // 強化試合選択画面への情報(測定用)
        m_raidId = raidId;
		m_raidTemplateId = raidTemplateId;

		InitInternalSprite();

		// 対戦相手のチームアイコン
		PELDETRO.Net.Tm_raid_team_control_list param =
            PELDETRO.Net.YTSParams.GetRaidTeamInfo(raidTemplateId, rivalTemplateId);
		// A missing entry leaves the logo, bonus number and point/coin icons at their prefab
		// sprites. The stored ids are still used on tap.
		if (param == null) {
			return;
		}
		Sprites["TeamMark"].spriteName = ((PELDETRO.Raid.RaidTeamID)param.pb_team_id).ToSpriteNameOfLogoS();

		// チーム情報とアイテム情報からSP補正値とコイン獲得倍率を算出
		Sprites["PointNum"].spriteName =
			PELDETRO.MissionHelper.GetBonusScaleSpriteName(param.scout_point_rate);
		// The EP variants are used while a raid event is running and the SP ones otherwise,
		// decided once at `Init`.
		Sprites["Icon_Point"].spriteName =
			"Mission_Rival_" + (PELDETRO.Raid.RaidScreen.IsRaidEventTime ? "EP2" : "SP2");
		Sprites["Icon_Coin"].spriteName =
			"Mission_Rival_" + (PELDETRO.Raid.RaidScreen.IsRaidEventTime ? "EPCoin" : "SPCoin");
	}

	/// <summary>
	/// タップイベント
	/// </summary>
    private void DidTapRaid()
    {
		// Same navigation as in the plain raid view: detail mode with the ids stored by `Init`.
		RaidMainSController s = MCScreenController.Create<RaidMainSController>();
		s.BootMode = PELDETRO.Raid.RaidScreen.Mode.Detail;
		s.BootRaidId = m_raidId;
		s.BootRaidTemplateId = m_raidTemplateId;

		YTSScreenNavigator.SharedInstance.GoToSceneRaid(s, (bool bSuccess) => {});
    }
}
