/*
 * Fills one row of a team fielding-record table by writing formatted values into text labels
 * looked up by name. InitDisp first calls the base class's InitInternalLabel so that Labels can be
 * indexed. It then takes one of two paths. A negative GamesPlayed means no games yet, so every
 * label gets the same none text. Otherwise each stat is written from the record.
 */
using PELDETRO;
using UnityEngine;

public class View_ListItem_PennantTeamSortFielder : PennantListItemView {

	protected override void OnDestroy () {
		base.OnDestroy ();	
	}
	
	/// <summary>
	/// InitInternalLabel must run before any Labels lookup, so it comes ahead of the branch, and
	/// both display paths depend on it.
	/// </summary>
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
		Labels [ "PGM_01_GameNum" ].text = record.GamesPlayed.ToString ();
		Labels [ "PGM_02_BattingAverage" ].text = PennantHelper.ConvRealNumResultString (record.BattingAverage);
		Labels [ "PGM_03_HomeRuns" ].text = record.HomeRuns.ToString ();
		Labels [ "PGM_04_Score" ].text = record.RunsScored.ToString ();
		Labels [ "PGM_05_SacrificeHits" ].text = record.SacrificeHits.ToString ();
		Labels [ "PGM_06_StolenBases" ].text = record.StolenBases.ToString ();
		// A negative value marks a stat with nothing to show. Caught stealing, stolen bases
		// allowed, stolen-base blocks and double plays get the localized NONE entry instead of a
		// number: -1 shows that text while 0 shows 0.
		Labels [ "PGM_07_CaughtStealing" ].text = ( record.CaughtStealing < 0 ) ? Localization.instance ["NONE"] : record.CaughtStealing.ToString ();
		Labels [ "PGM_08_Error" ].text = record.Errors.ToString ();
		Labels [ "PGM_09_Hits" ].text = record.Hits.ToString ();
		Labels [ "PGM_10_BasesOnBalls" ].text = record.BbHbp.ToString ();
		Labels [ "PGM_11_StolenBaseAllowed" ].text = ( record.StolenBaseAllowed < 0 ) ? Localization.instance ["NONE"] : record.StolenBaseAllowed.ToString ();
		Labels [ "PGM_12_StolenBaseBlock" ].text = ( record.StolenBaseBlock < 0 ) ? Localization.instance ["NONE"] : record.StolenBaseBlock.ToString ();
		Labels [ "PGM_13_DoublePlays" ].text = ( record.DoublePlays < 0 ) ? Localization.instance ["NONE"] : record.DoublePlays.ToString ();
		// The batting and fielding averages are real numbers, so they go through PennantHelper's
		// formatter rather than ToString.
		Labels [ "PGM_14_FieldingAverage" ].text = PennantHelper.ConvRealNumResultString (record.FieldingPercentage);
	}
	
	//	出場していないオーダーの汎用UI初期化
	private void InitDispPreinitiation(){
		// Both paths write the same fourteen label keys, so a key added to InitDispNormal needs a
		// matching line here.
		string str = PennantLocalizeText.GetNoneStr ();
		Labels [ "PGM_01_GameNum" ].text = str;
		Labels [ "PGM_02_BattingAverage" ].text = str;
		Labels [ "PGM_03_HomeRuns" ].text = str;
		Labels [ "PGM_04_Score" ].text = str;
		Labels [ "PGM_05_SacrificeHits" ].text = str;
		Labels [ "PGM_06_StolenBases" ].text = str;
		Labels [ "PGM_07_CaughtStealing" ].text = str;
		Labels [ "PGM_08_Error" ].text = str;
		Labels [ "PGM_09_Hits" ].text = str;
		Labels [ "PGM_10_BasesOnBalls" ].text = str;
		Labels [ "PGM_11_StolenBaseAllowed" ].text = str;
		Labels [ "PGM_12_StolenBaseBlock" ].text = str;
		Labels [ "PGM_13_DoublePlays" ].text = str;
		Labels [ "PGM_14_FieldingAverage" ].text = str;
	}


}
