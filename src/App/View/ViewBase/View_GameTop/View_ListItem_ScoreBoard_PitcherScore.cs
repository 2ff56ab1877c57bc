/*
 * Fills one pitcher row of the scoreboard from a PitcherRecord. InitDispScore writes the stats
 * straight into labels, except for the decision column, which GetVDSStr builds. GetVDSStr first
 * asks GetVOD whether the analyzed team won, lost or drew by comparing the two final scores from
 * that team's side. It then compares the card ID with the first entry of the game's win, save or
 * loss ID list to choose a localized label.
 */
using System;
using UnityEngine;
using PELDETRO.Net;
using PELDETRO;

/// <summary>
/// スコアボード「投手成績」のリストアイテム用スクリプト。
/// </summary>
public class View_ListItem_ScoreBoard_PitcherScore : MCView
{
	/// <summary>
	/// VOD
	/// </summary>
	private VOD vod;


	#region MonoBehaviour
	void Start()
	{
	}
	#endregion


	#region Custom Method
	/// <summary>
	/// 投手成績表示
	/// </summary>
	/// <param name="record">投手成績</param>
	/// <param name="gs">ゲーム結果</param>
	/// <param name="isTop">分析しているチームが先攻か</param>
	public void InitDispScore( PitcherRecord record, GameScore gs, bool isTop)
	{
		this.InitInternalLabel();

		//VDS表示
		this.Labels["PGM_VOS"].text = this.GetVDSStr(record.CardId, gs, isTop);
		//選手名
		this.Labels["PGM_PlayerName"].text = PennantHelper.GetPlayerFullName(record.CardId);
		//防御率
		UILabel eraLabel = Labels["PGM_EarnedRunAverage"];
		// ERA is shown only for a pitcher with more than zero innings; otherwise the localized
		// "none" text fills the cell.
		if( record.InningsPitched > 0 ) {
			eraLabel.text = PennantHelper.ConvERAToDispString(record.EarnedRunAverage);
		}
		else {
			eraLabel.text = PennantLocalizeText.GetNoneStr();
		}
		
		//打者数
		this.Labels["PGM_PlateAppearances"].text = record.Batter.ToString();
		//投球回数
		this.Labels["PGM_InningsPitched"].text = PennantHelper.InnningPitchToDispStr(record.InningsPitched);
		//被安打
		this.Labels["PGM_Hits"].text = record.Hits.ToString();
		//被本塁打
		this.Labels["PGM_HomeRuns"].text = record.HomeRuns.ToString();
		//奪三振
		this.Labels["PGM_StrikeOuts"].text = record.Strikeouts.ToString();
		//与四死球
		this.Labels["PGM_BasesOnBalls"].text = record.BbHbp.ToString();
		//失点
		this.Labels["PGM_Runs"].text = record.Runs.ToString();
		//自責点
		this.Labels["PGM_EarnedRuns"].text = record.EarnedRuns.ToString();
		
	}

	/// <summary>
	/// ＶＤＳ文字列取得。
	/// </summary>
	/// <param name="cardID">カードＩＤ</param>
	/// <param name="gs">ゲーム結果</param>
	/// <param name="isTop">分析しているチームが先攻か</param>
	/// <returns>ＶＤＳ文字列</returns>
	private string GetVDSStr( ulong cardID, GameScore gs, bool isTop)
	{
		// A draw returns an empty label before any ID list is parsed.
		VOD vod = this.GetVOD(gs, isTop);
		if( vod == VOD.Draw ) {
			//引き分けならVDS無評価
			return string.Empty;
		}

		if( vod == VOD.Win ) {
			//勝利指定されている
			ulong winPlayerID = ulong.Parse( gs.WinPlayersTemplateId.Split(',')[0] );
			// Only the first comma-separated field of WinPlayersTemplateId is used as the winner's
			// ID.
			if ( cardID == winPlayerID ) {
				return Localization.instance["PITCHER_RESULT_0"];	//勝利
			}
			//セーブ指定されている
			ulong savePlayerID = ulong.Parse( gs.SavesPlayersTemplateId.Split(',')[0] );
			// A winning-side pitcher who is not the winner is checked against the save list next,
			// so a closer gets the save label.
			if ( cardID == savePlayerID ) {
				return Localization.instance["PITCHER_RESULT_1"];	//セーブ
			}
		}
		else if( vod == VOD.Lose ) {
			//敗戦指定されている
			ulong losePlayerID = ulong.Parse( gs.LossesPlayersTemplateId.Split(',')[0] );
			// On a loss only the loss list is checked, so no pitcher on that team gets a win or
			// save label.
			if ( cardID == losePlayerID ) {
				return Localization.instance["PITCHER_RESULT_2"];	//敗戦
			}
		}

		//無評価
		return string.Empty;
	}

	/// <summary>
	/// 勝敗引分取得。
	/// </summary>
	/// <param name="gs">ゲーム結果</param>
	/// <param name="isTop">分析しているチームが先攻か</param>
	/// <returns>勝敗</returns>
	private VOD GetVOD( GameScore gs, bool isTop )
	{
		// After the swap below, fastPoint holds the analyzed team's score and lastPoint the
		// opponent's.
		int fastPoint;
		int lastPoint;

		if( isTop ) {
			fastPoint = gs.FastPoint;
			lastPoint = gs.LastPoint;
		}
		else {
			// The analyzed team batted second. For example, FastPoint 3 and LastPoint 5 give
			// fastPoint 5 and lastPoint 3, which results in Win.
			fastPoint = gs.LastPoint;
			lastPoint = gs.FastPoint;
		}

		//点数が低い方が負け。同点なら引き分け
		VOD vod = VOD.Draw;
		if( fastPoint > lastPoint ) {
			vod = VOD.Win;
		}
		else if( fastPoint < lastPoint ) {
			vod = VOD.Lose;
		}

		return vod;
	}
	#endregion
}
