/*
 * Shows the home and visitor team logos and a localized game-count label. Both `Init` overloads
 * end in the team id version.
 */
using PELDETRO;
using UnityEngine;

/// <summary>
/// ミッションミニビュー オープンゲーム表示用のプレビュー(ボタンなしバージョン)
/// </summary>
public class View_MissionMiniViewPreview : MCView
{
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
	public void Init(PELDETRO.Net.RocMission ro)
	{
        // `ParamInfo` must not be null, because its home and visitor ids are read directly.
        Init(ro.ParamInfo.vs_h, ro.ParamInfo.vs_v, ro.NumGame);
	}

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(int homeTeamId, int visitorTeamId, int gameNum)
    {
		InitInternalSprite();
		InitInternalLabel();

		// Home
		this.Sprites["PetmarkHome"].spriteName =
			((PELDETRO.TeamID)homeTeamId).ToSpriteNameOfLogoS();

		// Visitor
		this.Sprites["PetmarkVisitor"].spriteName =
			((PELDETRO.TeamID)visitorTeamId).ToSpriteNameOfLogoS();

		// The localized `COMMON_GAME_COUNT0` string must hold a `{0}` slot for the game number.
		Labels["PGM_MachNumber"].text = 
			string.Format(Localization.instance["COMMON_GAME_COUNT0"], gameNum.ToString());
	}
}
