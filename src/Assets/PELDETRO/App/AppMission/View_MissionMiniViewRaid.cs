/*
 * Shows the rival team's logo for a raid match. A tap opens the raid screen in detail mode. `Init`
 * stores the raid ids, and `DidTapRaid` later uses them to configure the new
 * `RaidMainSController`.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Raid;

/// <summary>
/// ミッションミニビュー 強化試合
/// </summary>
public class View_MissionMiniViewRaid : MCView
{
	int m_raidId;
	int m_raidTemplateId;
	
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
	public void Init(int raidId, int raidTemplateId, int rivalTemplateId)
	{
		// 強化試合選択画面への情報(測定用)
		m_raidId = raidId;
		// Both ids are stored before the team lookup, so a tap still works when the team info is
		// missing.
		m_raidTemplateId = raidTemplateId;

		InitInternalSprite();

		// 対戦相手のチームアイコン
		PELDETRO.Net.Tm_npc_team_control_list param = PELDETRO.Net.YTSParams.GetNpcTeamInfo(rivalTemplateId);
		// With no NPC team entry, the logo keeps its prefab sprite.
		if (param == null) {
			return;
		}
		this.Sprites["TeamMark"].spriteName = ((PELDETRO.Raid.RaidTeamID)param.pb_team_id).ToSpriteNameOfLogoS();
	}

	//--------------------------------------------------------
	/// <summary>
	/// タップイベント
	/// </summary>
	//--------------------------------------------------------
    private void DidTapRaid()
    {
		RaidMainSController s = MCScreenController.Create<RaidMainSController>();
		s.BootMode = PELDETRO.Raid.RaidScreen.Mode.Detail;
		s.BootRaidId = m_raidId;
		s.BootRaidTemplateId = m_raidTemplateId;

		// The navigation result is ignored.
		YTSScreenNavigator.SharedInstance.GoToSceneRaid(s, (bool bSuccess) => {});
    }
}
