/*
 * Fills the fixed number and player-name columns of one row in a team's player record table;
 * InitDisp sets both labels from its arguments.
 */
using UnityEngine;

/// <summary>
/// 選手成績表の固定列(番号・選手名).
/// </summary>
public class View_ListItem_PennantTeamRecordLineTitle : PennantListItemView {

	protected override void OnDestroy () {
		base.OnDestroy ();	
	}

	/// <param name="num">行番号(1～)</param>
	/// <param name="playerName">選手名</param>
	public void InitDisp(int num, string playerName){
		InitInternalLabel ();

		Labels [ "PGM_Number" ].text = num.ToString ();
		Labels [ "PGM_PlayerName" ].text = playerName;
	}
}
