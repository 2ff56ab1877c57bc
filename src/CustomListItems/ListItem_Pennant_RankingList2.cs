/*
 * Fills one row of a game list with one game's number, both scores, stadium, video text and
 * opponent team name, and lets a tap open the opponent's user page through the shared screen data.
 * InitDisp has to run before any tap, because the tap handler reads the screen data and game data
 * it stores.
 */
using UnityEngine;

using PELDETRO.PennantResult;

/// <summary>
/// ペナントリスト表示項目\ペナント順位表\試合一覧
/// </summary>
public class ListItem_Pennant_RankingList2 : PennantListItemView
{
	private PennantResultScreenData	screenData;
	private SimpleGameScheduleData	gameData;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void InitDisp(PennantResultScreenData screenData, SimpleGameScheduleData gameData)
	{
		this.InitInternalLabel();
		this.InitInternalSFLabel();

		this.screenData	= screenData;
		this.gameData	= gameData;
		
		// A game not yet played gets no user-page button, and DidTapGoUserPage checks the same
		// flag again, so a tap on such a row still does nothing.
		if (this.gameData.IsPreinitiation)
			this.DisableUserPageButton();
		
		this.Labels["PGM_GameNum"]		.text	= gameData.GameNumStr;
		this.Labels["PGM_ScoreMyTeam"]	.text	= gameData.MyScoreStr;
		this.Labels["PGM_ScoreOpponent"]	.text	= gameData.OpponentScoreStr;
		
		// At most one score takes the winner colour; when neither flag is set, both scores keep
		// their prefab colour.
		if (this.gameData.IsWinMyTeam)
			this.Labels["PGM_ScoreMyTeam"].color = PELDETRO.PennantDefine.WINNERS_SCORE_COLOR;
		else if (this.gameData.IsWinOpponentTeam)
			this.Labels["PGM_ScoreOpponent"].color = PELDETRO.PennantDefine.WINNERS_SCORE_COLOR;
		
		this.Labels["PGM_Stadium"]		.text	= gameData.StadiumStr;
		this.Labels["PGM_VOD"]			.text	= gameData.VODStr;
		
		this.SFLabels["PGM_TeamName"].Text		= gameData.OpponentTeamName;
	}

	private void DidTapGoUserPage()
	{
		if (this.gameData.IsPreinitiation || this.screenData == null)
			return;
		
		this.screenData.GoUserPage(this.gameData.OpponentID, this.gameData.OpponentPlayerType,
			(bSuccess)=>{
				// A failed page change is handed back to the button through CancelUserPageButton.
				if (!bSuccess)
					this.CancelUserPageButton();
			});
	}
}
