/*
 * Fills one row of the team standings from a PennantLeagueRankingData entry. InitDisp prepares the
 * base label, sprite and SFLabel lookups, writes the row's values, and creates the my-team marker
 * under anchor when the row's team index matches the current team. The row also keeps the player
 * ID and NPC flag from the entry, so a tap can open that user's page through the screen data. A
 * failed jump re-enables the button through the inherited CancelUserPageButton.
 */
using System;
using UnityEngine;

using PELDETRO;
using PELDETRO.PennantResult;

/// <summary>
/// チーム成績／順位用 - 他チーム表示セル用リストアイテムコンポーネント
/// </summary>
public class ListItem_Pennant_RankingList1 : PennantListItemView
{
	/// <summary>
	/// マイチームマークの生成先
	/// </summary>
	public GameObject anchor;
	
	private PennantResultScreenData screenData;
	private UserType opponentNpcFlag;
	/// <summary>
	/// -1 means there is no user to jump to. DidTapGoUserPage ignores taps until InitDispResult
	/// stores an ID of 0 or more.
	/// </summary>
	private int opponentPlayerID = -1;

	/// <summary>
	/// [protected] デストラクタ
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="screenData">[in] シーンのデータクラス.
	/// <param name="isDispBorder">[in] ボタンボーダー表示フラグ.
	public void InitDisp( PennantResultScreenData screenData, PennantLeagueRankingData leagueRankInfo, bool isDispBorder )
	{
		// All three lookups must be built before InitDispResult indexes them.
		InitInternalLabel();
		InitInternalSprite();
		InitInternalSFLabel();
		
		this.screenData = screenData;
		InitDispResult( leagueRankInfo, isDispBorder );

		// Requires the screen data's CurrentTeamList.MyTeamInfo to be set when the row is
		// initialised.
		int myIndex = this.screenData.CurrentTeamList.MyTeamInfo.Index;
		if( myIndex == leagueRankInfo.TeamIndex ) {
			DispMyTeamMark();
		}
	}

	/// <summary>
	/// リストアイテム個別の戦績表示のセット
	/// </summary>
	void InitDispResult( PennantLeagueRankingData leagueRankInfo, bool isDispBorder )
	{
		// 順位
		Labels[ "PGM_RankNum" ].text = leagueRankInfo.RankNumStr;

		// チーム名
		SFLabels[ "PGM_TeamName" ].Text = leagueRankInfo.TeamName;

		// 勝利数
		Labels[ "PGM_VictoryNum" ].text = leagueRankInfo.WinNumStr;

		// 敗北数
		Labels[ "PGM_DefeatNum" ].text = leagueRankInfo.LoseNumStr;

		// 引き分け数
		Labels[ "PGM_DrawNum" ].text = leagueRankInfo.DrawNumStr;

		// 勝率
		Labels[ "PGM_WinningRate" ].text = leagueRankInfo.WinRateStr;
	
		// 引き離されたゲーム数
		Labels[ "PGM_GamesBehind" ].text = leagueRankInfo.GameBehindStr;
		
		// 優勝マジックが出ているチームは赤くする。
		if( leagueRankInfo.MagicNumber >= 0 ) {
			// A MagicNumber of 0 or more colours the games-behind text red. A negative value
			// leaves the prefab's colour.
			Labels[ "PGM_GamesBehind" ].color = Color.red;
		}
		
		// 連勝ストリーク
		Labels[ "PGM_WinningStreak" ].text = leagueRankInfo.WinningStreakStr;

		// REDセット
		Labels[ "PGM_WinningStreak" ].color = Color.red;

		// ボタンボーダー
		if( Sprites.ContainsKey( "BorderLeagueRank_NotChangeColor" ) ) {
			// The border sprite and league label exist only in some row prefabs, so both are
			// checked before use.
			Sprites[ "BorderLeagueRank_NotChangeColor" ].enabled = isDispBorder;
		}
		
		// リーグ階級
		if( Labels.ContainsKey( "PGM_League" ) ) {
			Labels[ "PGM_League" ].text = leagueRankInfo.LeagueStr;
		}

		// ユーザに移動するのに必要な情報
		opponentPlayerID = leagueRankInfo.PlayerID;
		// Stored for DidTapGoUserPage, which passes both to the screen data's GoUserPage.
		opponentNpcFlag = leagueRankInfo.NpcFlag;
	}

	/// <summary>
	/// マイチームマーク表示
	/// </summary>
	void DispMyTeamMark()
	{
		// マイチームマークの生成
		MCUIManager.CreateChild( anchor, Resources.Load( "_Pennant/CursorPennantRankList" ) as GameObject );
	}

	/// <summary>
	/// 他ユーザのチームにジャンプする
	/// </summary>
	void DidTapGoUserPage()
	{
		// ペナントNPCを対象にしない
		if( opponentPlayerID < 0 || screenData == null ) {
			return;
		}

		screenData.GoUserPage( opponentPlayerID, opponentNpcFlag, ( ( bSuccess ) => {
			// ユーザページに行くに失敗したらタッチさせてあげる
			if( !bSuccess ) {
				// Only the failure path calls back into this row. Success leaves the button as it
				// is.
				CancelUserPageButton();
			}
		} ) );
	}
}
