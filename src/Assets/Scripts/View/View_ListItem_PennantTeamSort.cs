/*
 * Fills the stats columns of one team row in the standings. InitDisp uses GamesPlayed to choose
 * between the normal layout and a pre-season layout. Both layouts end in InitDispTeam, which
 * writes the team power and the team and league level strings in either case.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// 順位表(順位モード)の成績行.
/// </summary>
public class View_ListItem_PennantTeamSort : PennantListItemView {

	protected override void OnDestroy () {
		base.OnDestroy ();	
	}
	
	public void InitDisp(PELDETRO.PennantResult.TeamRecordData record){
		//	ラベルの取得
		InitInternalLabel ();
		//	試合未実施
		if (record.GamesPlayed < 0) {
			InitDispPreinitiation (record);
			return;
		}
		
		InitDispNormal (record);
	}
	
	//	通常表示の初期化
	private void InitDispNormal(PELDETRO.PennantResult.TeamRecordData record){
		Labels [ "PGM_01_GameNum" ].text = record.GamesPlayed.ToString ();
		Labels [ "PGM_02_RestGames" ].text = record.RestGames.ToString ();
		Labels [ "PGM_03_Wins" ].text = record.Wins.ToString ();
		Labels [ "PGM_04_Losses" ].text = record.Losses.ToString ();
		Labels [ "PGM_05_Draw" ].text = record.Draw.ToString ();
		Labels [ "PGM_06_WinningPercentage" ].text = PennantHelper.ConvRealNumResultString (record.WinningPercentage);
		// Games behind shows one decimal, for example 2.5, and only when it is above zero; a
		// leader at 0 gets the placeholder text.
		Labels [ "PGM_07_GamesBehind" ].text = ( record.GamesBehind > 0f ) ? record.GamesBehind.ToString ("F1") : PennantLocalizeText.GetNoneStr ();
		Labels [ "PGM_08_WinningStreak" ].text = PennantLocalizeText.GetWinningStreakString (record.WinningStreak);
		Labels [ "PGM_09_RunsScored" ].text = record.RunsScored.ToString ();
		Labels [ "PGM_10_RunsAgainst" ].text = record.RunsAgainst.ToString ();
		Labels [ "PGM_11_L10" ].text = record.L10Str;
		InitDispTeam (record);
	}
	
	//	開幕前の表示(チームの情報のみ)
	private void InitDispPreinitiation(PELDETRO.PennantResult.TeamRecordData record){
		string str = PennantLocalizeText.GetNoneStr ();
		Labels [ "PGM_01_GameNum" ].text = str;
		Labels [ "PGM_02_RestGames" ].text = str;
		Labels [ "PGM_03_Wins" ].text = str;
		Labels [ "PGM_04_Losses" ].text = str;
		Labels [ "PGM_05_Draw" ].text = str;
		Labels [ "PGM_06_WinningPercentage" ].text = str;
		Labels [ "PGM_07_GamesBehind" ].text = str;
		Labels [ "PGM_08_WinningStreak" ].text = str;
		Labels [ "PGM_09_RunsScored" ].text = str;
		Labels [ "PGM_10_RunsAgainst" ].text = str;
		// Unlike the other columns, last-ten keeps the record's own string even before the season
		// starts.
		Labels [ "PGM_11_L10" ].text = record.L10Str;
		InitDispTeam (record);
	}

	//	チームレベル・リーグレベル・チーム力(開幕前も表示)
	private void InitDispTeam(PELDETRO.PennantResult.TeamRecordData record){
		Labels [ "PGM_12_TeamPower" ].text = record.TeamPower.ToString ();
		Labels [ "PGM_13_TeamLevel" ].text = record.TeamLevelStr;
		Labels [ "PGM_14_LeagueLevel" ].text = record.LeagueLevelStr;
	}
}
