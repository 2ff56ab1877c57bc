/*
 * Fills one row of the title results list with title name, result, player name and team name, and
 * adds a cursor prefab under CursorAnchor when the row belongs to the local player or team. The
 * first InitDisp builds the text from raw ranking data and always turns the user-page button off.
 * The second takes a prepared IndivRankInfo and keeps it with the screen data, so a tap can open
 * the winner's page.
 */
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.PennantResult;

/// <summary>
/// ペナントリスト表示項目\タイトル結果一覧
/// </summary>
public class ListItem_Pennant_RankingList3 : PennantListItemView
{
	public GameObject			CursorAnchor;

	private PennantResultScreenData	screenData;
	private IndivRankInfo			info;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void InitDisp(int titleType, RocIndividualRanking info, int pennantID)
	{
		this.InitInternalLabel();
		this.InitInternalSFLabel();
		
		// This overload stores neither screen data nor info, so DidTapGoUserPage would return at
		// its null check even if the button were left on.
		this.DisableUserPageButton();

		string teamName	= PennantHelper.GetTeamNameFromCache(
							pennantID, info.PlayerId, info.NpcFlag);
		
		this.Labels["PGM_Title"]		.text	= PennantLocalizeText.GetIndividualTitleName(titleType);
		string	resultStr;
		// Hit and ERA values go through their own formatters; every other title type shows Value
		// through plain ToString.
		if (titleType == (int)IndividualAwardType.Hit)
			resultStr = PennantHelper.ConvRealNumResultString(info.Value);
		else if (titleType == (int)IndividualAwardType.ERA)
			resultStr = PennantHelper.ConvERAToDispString(info.Value);
		else
			resultStr = info.Value.ToString();
		this.Labels["PGM_Result"]		.text	= resultStr;
		this.Labels["PGM_PlayerName"]	.text	= PennantHelper.GetPlayerFullName(info.CardId);

		this.SFLabels["PGM_TeamName"]	.Text	= teamName;

		// The cursor is only added when an anchor is assigned and the ranked player is the local
		// one, judged by player id and NPC flag.
		if (this.CursorAnchor != null &&
			PennantHelper.IsMyself(info.PlayerId, info.NpcFlag))
		{
			MCUIManager.CreateChild(
				this.CursorAnchor,
				Resources.Load("_Pennant/CursorPennantRankList") as GameObject);
		}
	}

	public void InitDisp(PennantResultScreenData screenData, IndivRankInfo info)
	{
		this.InitInternalLabel();
		this.InitInternalSFLabel();
		
		if (info.IsValid == false)
			this.DisableUserPageButton();
		
		this.screenData	= screenData;
		this.info		= info;
		
		this.Labels["PGM_Title"]		.text	= info.PrizeTitle;
		this.Labels["PGM_Result"]		.text	= info.ResultStr;
		this.Labels["PGM_PlayerName"]	.text	= info.PrizeWinnerName;

		this.SFLabels["PGM_TeamName"]	.Text	= info.TeamName;

		// Only valid entries of the player's own team get the cursor.
		if (info.IsValid && info.IsMyTeam)
		{
			MCUIManager.CreateChild(
				this.CursorAnchor,
				Resources.Load("_Pennant/CursorPennantRankList") as GameObject);
		}
	}
	
	private void DidTapGoUserPage()
	{
		// Returns for taps on invalid entries and on rows set up by the first InitDisp, which
		// leaves info and screenData null.
		if (info == null || info.IsValid == false ||
			this.screenData == null)
			return;
		
		this.screenData.GoUserPage(info.PlayerID, info.PlayerType,
		(bSuccess)=>{
			if (!bSuccess)
				this.CancelUserPageButton();
		});
	}
}
