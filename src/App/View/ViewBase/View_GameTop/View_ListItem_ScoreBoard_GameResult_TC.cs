/*
 * Fills one team-color row of the game-result list: Init writes the heading and color name into
 * two labels, switches the background between the own-team and normal cell sprite, and shows one
 * star per rank up to MAX_TC_RANK.
 */
using UnityEngine;
using PELDETRO.Raid;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// スコアボード「試合結果」のリストアイテム用スクリプト。
/// </summary>
public class View_ListItem_ScoreBoard_GameResult_TC : MCView
{
	/// <summary>
	/// 最大TCランク
	/// </summary>
	private readonly int MAX_TC_RANK = 8;


	#region MonoBehaviour
	void Awake()
	{
	}


	void Start()
	{
	}


	/// <summary>
	/// 解放時処理
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	#endregion


	#region Custom Method
	/// <summary>
	/// 初期表示。
	/// </summary>
	/// <param name="_itemName">項目名。</param>
	/// <param name="_result">試合結果。</param>
	/// <param name="bMyTeam">自分の球団か</param>
	public void Init(string _itemName, string _result, int tcRank, bool bMyTeam)
	{
		this.InitInternalLabel();
		this.InitInternalSprite();

		//テキスト表示
		this.Labels["PGM_ListTitle"].text = _itemName;
		// The sprite is always found under the key "Pennant_ScoreBoardCellBg_1"; only its
		// displayed sprite name changes for the own team.
		this.Labels["PGM_Detail"].text = _result;

		//背景表示
		this.Sprites["Pennant_ScoreBoardCellBg_1"].spriteName = bMyTeam == true ? "Pennant_ScoreBoardCellBg_3" : "Pennant_ScoreBoardCellBg_1";

		//TCランク表示
		for ( int i = 0 ; i < MAX_TC_RANK ; i++ ) {
			string name = string.Format("Star_{0}", i + 1);
			// Star_1 to Star_8 are shown when their index is below tcRank; for example, tcRank 3
			// shows Star_1 to Star_3 and hides the rest, a rank of 0 or less hides all, and 8 or
			// more shows all.
			Sprites[name].enabled = ( i < tcRank );
		}
	}
	#endregion
}
