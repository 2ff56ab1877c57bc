/*
 * Fills one schedule row for an opponent whose action data is not yet set. Init stores the screen
 * data and the opponent's ID and type, then InitDisp writes labels and icons from the schedule
 * entry and spawns the captain card. Tapping the user-page button later uses the stored ID and
 * type.
 */
using UnityEngine;

/// <summary>
/// ラウンド日程中、行動データ未セットの対戦相手情報(当日未判明）.
/// </summary>
public class ListItem_Pennant_DailyGameDetailUnSet : PennantListItemView
{
	public GameObject CardAnchor;

	private PELDETRO.PennantResult.PennantResultScreenData screenData;
	private int playerID;
	private PELDETRO.UserType playerType;

	//============================================================================ Interfaces.
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//============================================================================ public.
	public void Init(PELDETRO.PennantResult.PennantResultScreenData screenData,
					 PELDETRO.PennantResult.GameScheduleData gameInfo)
	{
		// These run before InitDisp, which reads the Labels, Sprites and SFLabels lookups.
		InitInternalLabel();
		InitInternalSprite();
		InitInternalSFLabel();

		// Kept because both InitDisp and DidTapGoUserPage read it after Init returns.
		this.screenData = screenData;
		playerID = gameInfo.OpponentPlayerID;
		playerType = gameInfo.OpponentPlayerType;

		InitDisp(gameInfo);
	}

	//============================================================================ private.
	private void InitDisp(PELDETRO.PennantResult.GameScheduleData gameInfo)
	{
		Labels["PGM_NumberOfGames"].text = PennantLocalizeText.GetGameNumString(gameInfo.GameNum);
		Labels["PGM_League"].text = PennantLocalizeText.GetLeagueName((int)gameInfo.OpponentLeague);
		SFLabels["PGM_TeamName"].Text = gameInfo.OpponentTeamName;

		// ゲーム開始時刻を決める
		int section = PennantHelper.GetSectionNum(gameInfo.GameNum, screenData.IsCurrentSeasonRookie);
		PELDETRO.Pennant.PennantClass player = screenData.CurrentPennantClass;
		Labels["PGM_Time"].text = PennantLocalizeText.GetGameStartTimeStr((int)player, section);

		Labels["PGM_LeagueLv"].text = gameInfo.OpponentLeagueLevelStr;
		Labels["PGM_Rank"].text = PennantLocalizeText.GetRankString(gameInfo.OpponentRank);
		Labels["PGM_TeamLv"].text = gameInfo.OpponentTeamLevelStr;

		Labels["PGM_TeamPow"].text = gameInfo.OpponentTeamPower.ToString();
		Labels["PGM_KOs"].text = gameInfo.StrKOs;

		// Home shows the home icon; any other stadium value shows the visitor icon.
		Sprites["HomeVisitorIcon"].spriteName =
			(gameInfo.Stadium == PELDETRO.PennantResult.PennantStadium.Home) ? "Pennant_HomeIcon" : "Pennant_VisitorIcon";

		CreateCaptainIcon(gameInfo);
	}

	private void CreateCaptainIcon(PELDETRO.PennantResult.GameScheduleData data)
	{
		// Destroys a card left from an earlier Init, so re-initialising does not stack captain
		// icons.
		var beforeCardSmall = CardAnchor.GetComponentInChildren<CardSmall>();
		if (beforeCardSmall != null)
		{
			GameObject.Destroy(beforeCardSmall.gameObject);
		}

		var id = data.OpponentCaptainCardID;
		bool isBerseker = data.IsBurstOpponentCaptain;
		CardSmall.CreateForSprite(new PELDETRO.PlayerCard(id), isBerseker, (card) =>
		{
			// If this row was destroyed before the card arrived, the card is discarded instead of
			// being attached.
			if (IsDestroyed)
			{
				GameObject.Destroy(card.gameObject);
				return;
			}
			// Matches the anchor's active state so the card does not show while the anchor is
			// hidden.
			card.gameObject.SetActive(CardAnchor.activeSelf);
			MCUIManager.AddChild(CardAnchor, card.gameObject);
		});
	}

	private void DidTapGoUserPage()
	{
		// Does nothing until Init has stored screenData; a failed navigation resets the button
		// through CancelUserPageButton.
		if (screenData == null) { return; }
		screenData.GoUserPage(playerID, playerType, (bSuccess) =>
		{
			if (!bSuccess)
			{
				CancelUserPageButton();
			}
		});
	}
}
