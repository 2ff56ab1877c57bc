/*
 * Fills one fixed-column row of the standings with rank and team name, and lets a tap open that
 * team's user page. InitDisp must run first, because it stores the screen data, player ID and
 * player type that DidTapGoUserPage reads later.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.PennantResult;

/// <summary>
/// 順位表の固定列(順位・チーム名). タップでそのチームのユーザーページへ.
/// </summary>
public class View_ListItem_PennantLeagueCIndex : PennantListItemView
{
	/// <summary>
	/// マイチームマークの生成先
	/// </summary>
	public GameObject anchor;

	private PennantResultScreenData screenData;
	private int playerID = -1;
	private UserType playerType;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void InitDisp(PennantResultScreenData screenData, TeamRecordData record)
	{
		InitInternalLabel();
		InitInternalSFLabel();

		this.screenData = screenData;
		this.playerID = record.PlayerID;
		this.playerType = record.PlayerType;

		// A rank of zero or below shows the placeholder text instead of a number.
		Labels["PGM_RankNum"].text = (record.Rank > 0) ? record.Rank.ToString() : PennantLocalizeText.GetNoneStr();
		SFLabels["PGM_TeamName"].Text = record.TeamName;

		// 自チームならマーク、NPC はユーザーページなし
		if (PennantHelper.IsMyself(record.PlayerID, record.PlayerType))
		{
			MCUIManager.CreateChild(anchor, Resources.Load("_Pennant/CursorPennantRankList") as GameObject);
		}
		if (record.PlayerType == UserType.NPC)
		{
			DisableUserPageButton();
		}
	}

	/// <summary>
	/// 他ユーザのチームにジャンプする
	/// </summary>
	void DidTapGoUserPage()
	{
		// playerID stays -1 until InitDisp runs, so a tap before that does nothing.
		if (playerID < 0 || screenData == null)
		{
			return;
		}

		screenData.GoUserPage(playerID, playerType, (bSuccess) => {
			if (!bSuccess)
			{
				CancelUserPageButton();
			}
		});
	}
}
