/*
 * Fills one ranking row for an individual title. It shows either a winner's details or a "none"
 * text in every field. InitDisp stores the screen data and ranking info for the user-page tap and
 * marks the player's own team. InitDispNoAward disables the user-page button.
 */
using UnityEngine;

/// <summary>
/// 個人賞、ランキング（１位のみ/リーグ順入賞者合計4人）.
/// </summary>
public class ListItem_Pennant_RankingDetails : PennantListItemView
{
	public GameObject Anchor;

	private PELDETRO.PennantResult.PennantResultScreenData screenData;
	private PELDETRO.PennantResult.IndivRankInfo info;

	//============================================================================ Interfaces.
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//============================================================================ public.
	public void InitDisp(PELDETRO.PennantResult.PennantResultScreenData screenData,
						 PELDETRO.PennantResult.IndivRankInfo info)
	{
		InitInternalLabel();
		InitInternalSprite();
		InitInternalSFLabel();

		this.screenData = screenData;
		this.info = info;

		Labels["PGM_Rank"].text = this.info.Rank.ToString();
		Labels["PGM_PlayerName"].text = this.info.PrizeWinnerName;
		Labels["PGM_Rarity"].text = this.info.PrizeWinnerRarityStr;
		Labels["PGM_PlayerScore"].text = this.info.ResultStr;
		SFLabels["PGM_TeamName"].Text = this.info.TeamName;

		// 自分のチームであればカーソルをつける.
		if (this.info.IsMyTeam)
		{
			// The cursor prefab is added under Anchor only for the player's own team.
			AddMyTeamMark();
		}
	}

	private void AddMyTeamMark()
	{
		if (Anchor == null) { return; }

		// The prefab is loaded from Resources on each call, once per own-team row.
		MCUIManager.CreateChild(Anchor, Resources.Load("_Pennant/CursorPennantRankList") as GameObject);
	}

	public void InitDispNoAward()
	{
		// Sprites are not initialised because this path sets no sprite.
		InitInternalLabel();
		InitInternalSFLabel();

		// 入賞者なしの場合.
		string strNone = PennantLocalizeText.GetNoneStr();
		Labels["PGM_Rank"].text = strNone;
		Labels["PGM_PlayerName"].text = strNone;
		Labels["PGM_Rarity"].text = strNone;
		Labels["PGM_PlayerScore"].text = strNone;
		SFLabels["PGM_TeamName"].Text = strNone;

		// info and screenData stay null here, so DidTapGoUserPage would also return early.
		DisableUserPageButton();
	}

	void DidTapGoUserPage()
	{
		// Guards rows built by InitDispNoAward or not yet initialised; a failed navigation resets
		// the button.
		if (info == null || screenData == null) { return; }
		screenData.GoUserPage(info.PlayerID, info.PlayerType, (bSuccess) =>
		{
			if (!bSuccess)
			{
				CancelUserPageButton();
			}
		});
	}
}
