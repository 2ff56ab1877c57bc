/*
 * Fills one row of a team pitching-record table by writing formatted values into labels looked up
 * by name, after InitDisp has loaded them with InitInternalLabel. A negative GamesPlayed fills
 * every label with the none text; otherwise each stat is written from the record.
 */
using UnityEngine;

public class View_ListItem_PennantTeamSortPitcher : PennantListItemView {

	protected override void OnDestroy () {
		base.OnDestroy ();	
	}
	
	public void InitDisp(PELDETRO.PennantResult.TeamRecordData record){
		//	ラベルの取得
		InitInternalLabel ();
		//	試合未実施
		if (record.GamesPlayed < 0) {
			InitDispPreinitiation ();
			return;
		}
		
		InitDispNormal (record);
	}
	
	
	//	通常表示の初期化
	private void InitDispNormal(PELDETRO.PennantResult.TeamRecordData record){
		Labels [ "PGM_01_GameNum" ].text = record.GamesPlayed.ToString();
		Labels [ "PGM_02_WinningPitcher" ].text = record.Wins.ToString();
		Labels [ "PGM_03_LosingPitcher" ].text = record.Losses.ToString();
		// Earned run average goes through its own PennantHelper formatter instead of ToString.
		Labels [ "PGM_04_EarnedRunAverage" ].text = PennantHelper.ConvERAToDispString(record.EarnedRunAverage);
		Labels [ "PGM_05_StrikeOuts" ].text = record.Strikeouts.ToString();
		Labels [ "PGM_06_HomeRuns" ].text = record.HomeRunsAllowed.ToString();
		Labels [ "PGM_07_Hits" ].text = record.ByHits.ToString();
		Labels [ "PGM_08_BasesOnBalls" ].text = record.BbHb.ToString();
		Labels [ "PGM_10_Runs" ].text = record.RunsAgainst.ToString();
	}
	
	//	出場していないオーダーの汎用UI初期化
	private void InitDispPreinitiation(){
		// This sets the same nine keys as InitDispNormal, including the jump from PGM_08 to
		// PGM_10, so the two lists must change together.
		string str = PennantLocalizeText.GetNoneStr ();
		Labels [ "PGM_01_GameNum" ].text = str;
		Labels [ "PGM_02_WinningPitcher" ].text = str;
		Labels [ "PGM_03_LosingPitcher" ].text = str;
		Labels [ "PGM_04_EarnedRunAverage" ].text = str;
		Labels [ "PGM_05_StrikeOuts" ].text = str;
		Labels [ "PGM_06_HomeRuns" ].text = str;
		Labels [ "PGM_07_Hits" ].text = str;
		Labels [ "PGM_08_BasesOnBalls" ].text = str;
		Labels [ "PGM_10_Runs" ].text = str;
	}
}
