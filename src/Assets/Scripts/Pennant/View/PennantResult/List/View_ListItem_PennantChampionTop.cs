/*
 * Fills one result row that shows two teams side by side: captain card, team name, team level,
 * league level, a rank title, and a trophy sprite chosen by pennant class. InitDisp builds the row
 * from a final-game schedule entry, and InitDispPreinitiation builds it from a two-entry player
 * array. Both store screenData and each side's user ID and type. The tap handlers and
 * CreateCardBackEffectEx read those values later, so an Init method has to run first.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;
using PELDETRO.Net;

public class View_ListItem_PennantChampionTop : PennantListItemView
{
	/// <summary>
	/// Left (0) and Right (1) index the per-side arrays and the csPlayer array; Length (2) only
	/// sizes the arrays.
	/// </summary>
	private enum DispSide
	{
		Left,
		Right,
		Length
	}

	public GameObject cardAnchorLeft;
	public GameObject cardAnchorRight;

	/// <summary>
	/// Null until an Init method stores it; GoUserPage returns early while it is null.
	/// </summary>
	private PennantResultScreenData screenData = null;

	// カード表示の左右に対応する。
	private int[] userIDArray = new int[(int)DispSide.Length];
	/// <summary>
	/// An ID is matched together with its type here, both in GetTeamInfo and in the winner check,
	/// so the two arrays are written as a pair.
	/// </summary>
	private UserType[] userTypeArray = new UserType[(int)DispSide.Length];

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Runs the base view's label, sprite and SF label setup, which both Init methods call before
	/// any Labels, Sprites or SFLabels lookup.
	/// </summary>
	private void InitCommon()
	{
		InitInternalLabel();
		InitInternalSprite();
		InitInternalSFLabel();
	}


	/// <summary>
	/// 決勝結果用の初期化処理。
	/// </summary>
	public void InitDisp(PennantResultScreenData screenData, PostSeasonGameScheduleData gameInfo, RocTeamRecord[] teamRecord, bool bHomeDispLeft)
	{
		InitCommon();
		this.screenData = screenData;
		// 1度全ての情報を切り離してから再度割り当てる
		ulong leftCaptainCardId, rightCaptainCardId;
		string leftTeamName, rightTeamName;
		string leftTeamLevel, rightTeamLevel;
		string leftLeagueLevel, rightLeagueLevel;
		bool isLeftBurst, isRightBurst;
		int leftPlayerID, rightPlayerID;
		UserType leftUserType, rightUserType;
		PennantLeague homeTeamLeague;

		// True puts the home team's values on the left and the visitor's on the right; false swaps
		// them, so every later step works only in left/right terms.
		if (bHomeDispLeft)
		{
			leftCaptainCardId = gameInfo.HomeTeamCaptainCardID;
			leftTeamName = gameInfo.HomeTeamName;
			leftTeamLevel = gameInfo.HomeTeamLevelStr;
			leftLeagueLevel = gameInfo.HomeTeamLeagueLevelStr;
			isLeftBurst = gameInfo.IsBurstHomeTeamCaptain;
			leftPlayerID = gameInfo.HomeTeamPlayerID;
			leftUserType = gameInfo.HomeTeamUserType;
			rightCaptainCardId = gameInfo.VisitorTeamCaptainCardID;
			rightTeamName = gameInfo.VisitorTeamName;
			rightTeamLevel = gameInfo.VisitorTeamLevelStr;
			rightLeagueLevel = gameInfo.VisitorTeamLeagueLevelStr;
			isRightBurst = gameInfo.IsBurstVisitorTeamCaptain;
			rightPlayerID = gameInfo.VisitorTeamPlayerID;
			rightUserType = gameInfo.VisitorTeamUserType;
			SetUserIDAndUserType(gameInfo.HomeTeamPlayerID, gameInfo.HomeTeamUserType,
								gameInfo.VisitorTeamPlayerID, gameInfo.VisitorTeamUserType);
			homeTeamLeague = gameInfo.HomeTeamLeague;
		}
		else
		{
			leftCaptainCardId = gameInfo.VisitorTeamCaptainCardID;
			leftTeamName = gameInfo.VisitorTeamName;
			leftTeamLevel = gameInfo.VisitorTeamLevelStr;
			leftLeagueLevel = gameInfo.VisitorTeamLeagueLevelStr;
			isLeftBurst = gameInfo.IsBurstVisitorTeamCaptain;
			leftPlayerID = gameInfo.VisitorTeamPlayerID;
			leftUserType = gameInfo.VisitorTeamUserType;
			rightCaptainCardId = gameInfo.HomeTeamCaptainCardID;
			rightTeamName = gameInfo.HomeTeamName;
			rightTeamLevel = gameInfo.HomeTeamLevelStr;
			rightLeagueLevel = gameInfo.HomeTeamLeagueLevelStr;
			isRightBurst = gameInfo.IsBurstHomeTeamCaptain;
			rightPlayerID = gameInfo.HomeTeamPlayerID;
			rightUserType = gameInfo.HomeTeamUserType;
			SetUserIDAndUserType(gameInfo.VisitorTeamPlayerID, gameInfo.VisitorTeamUserType,
								gameInfo.HomeTeamPlayerID, gameInfo.HomeTeamUserType);
			// The visitor is on the left in this branch, so the variable holds the left team's
			// league, which is what isLeftLeagueA needs.
			homeTeamLeague = gameInfo.VisitorTeamLeague;
		}

		bool isLeftLeagueA = homeTeamLeague == PennantLeague.A;
		// Each side's record is taken from teamRecord at the Index the current team list reports
		// for that ID and type, so teamRecord must follow that list's order.
		TeamBaseInfo leftTeamInfo = this.screenData.CurrentTeamList.GetTeamInfo(leftPlayerID, leftUserType);
		RocTeamRecord leftTeamRecord = teamRecord[leftTeamInfo.Index];
		TeamBaseInfo rightTeamInfo = this.screenData.CurrentTeamList.GetTeamInfo(rightPlayerID, rightUserType);
		RocTeamRecord rightTeamRecord = teamRecord[rightTeamInfo.Index];

		DispLeagueTitle(isLeftLeagueA, leftTeamRecord.Rank, rightTeamRecord.Rank);
		DispTeamName(leftTeamName, rightTeamName);
		DispTeamLevel(leftTeamLevel, rightTeamLevel);
		DispLeagueLevel(leftLeagueLevel, rightLeagueLevel);

		// Each call first destroys a card already under the anchor, so calling an Init method
		// again does not stack cards.
		CreateCardIcon(leftCaptainCardId, isLeftBurst, this.cardAnchorLeft);
		CreateCardIcon(rightCaptainCardId, isRightBurst, this.cardAnchorRight);

		Sprites["Trophy"].spriteName = GetTrophySpriteName();
	}

	/// <summary>
	/// 予選結果用の初期化処理。
	/// </summary>
	public void InitDispPreinitiation(PennantResultScreenData screenData, RocCsPlayer[] csPlayer, RocTeamRecord[] teamRecord)
	{
		InitCommon();
		this.screenData = screenData;
		int idLeft, idRight;
		UserType userTypeLeft, userTypeRight;
		// True when entry 1 is the local player, and then the array order is kept; otherwise the
		// entries swap, so the local player, if present, ends up on the right. The flag is also
		// passed as left-is-league-A, so entry 0 gets the A title on whichever side it lands.
		bool bAOnLeft = PennantHelper.IsMyself(csPlayer[(int)DispSide.Right].PlayerId,
											csPlayer[(int)DispSide.Right].NpcFlag);
		if (bAOnLeft)
		{
			idLeft = csPlayer[(int)DispSide.Left].PlayerId;
			userTypeLeft = (UserType)csPlayer[(int)DispSide.Left].NpcFlag;
			idRight = csPlayer[(int)DispSide.Right].PlayerId;
			userTypeRight = (UserType)csPlayer[(int)DispSide.Right].NpcFlag;
		}
		else
		{
			idLeft = csPlayer[(int)DispSide.Right].PlayerId;
			userTypeLeft = (UserType)csPlayer[(int)DispSide.Right].NpcFlag;
			idRight = csPlayer[(int)DispSide.Left].PlayerId;
			userTypeRight = (UserType)csPlayer[(int)DispSide.Left].NpcFlag;
		}

		SetUserIDAndUserType(idLeft, userTypeLeft, idRight, userTypeRight);
		TeamBaseInfo leftTeamInfo = this.screenData.CurrentTeamList.GetTeamInfo(idLeft, userTypeLeft);
		RocTeamRecord leftTeamRecord = teamRecord[leftTeamInfo.Index];
		TeamBaseInfo rightTeamInfo = this.screenData.CurrentTeamList.GetTeamInfo(idRight, userTypeRight);
		RocTeamRecord rightTeamRecord = teamRecord[rightTeamInfo.Index];

		DispLeagueTitle(bAOnLeft, leftTeamRecord.Rank, rightTeamRecord.Rank);
		DispTeamName(leftTeamInfo.TeamName, rightTeamInfo.TeamName);
		DispTeamLevel(leftTeamInfo.TeamLevelStr, rightTeamInfo.TeamLevelStr);
		DispLeagueLevel(leftTeamInfo.LeagueLevelStr, rightTeamInfo.LeagueLevelStr);

		CreateCardIcon(leftTeamInfo.LeaderCardID, leftTeamInfo.IsBurstLeader, this.cardAnchorLeft);
		CreateCardIcon(rightTeamInfo.LeaderCardID, rightTeamInfo.IsBurstLeader, this.cardAnchorRight);

		Sprites["Trophy"].spriteName = GetTrophySpriteName();
	}

	/// <summary>
	/// The Normal class gives trophy_CS_01 and every other class gives trophy_CS_00; this reads
	/// screenData, so it relies on an Init method having stored it.
	/// </summary>
	private string GetTrophySpriteName()
	{
		return this.screenData.CurrentPennantClass == PennantClass.Normal ? "trophy_CS_01" : "trophy_CS_00";
	}

	/// <summary>
	/// Appends A or B to the key base, looks the text up in Localization and formats the rank into
	/// it; for example, false gives the left label the _B text and the right label the _A text.
	/// </summary>
	private void DispLeagueTitle(bool bLeftLeagueA, int leftLevel, int rightLevel)
	{
		var sLocText = "PENNANT_CHAMPION_RANK_";
		var leftLocText = bLeftLeagueA ? sLocText + "A" : sLocText + "B";
		var rightLocText = bLeftLeagueA ? sLocText + "B" : sLocText + "A";
		Labels["PGM_Label_Left"].text = string.Format(Localization.instance[leftLocText], leftLevel);
		Labels["PGM_Label_Right"].text = string.Format(Localization.instance[rightLocText], rightLevel);
	}

	private void DispTeamName(string leftTeamName, string rightTeamName)
	{
		SFLabels["PGM_TeamName_Left"].Text = leftTeamName;
		SFLabels["PGM_TeamName_Right"].Text = rightTeamName;
	}

	private void DispTeamLevel(string leftTeamLevel, string rightTeamLevel)
	{
		Labels["PGM_TeamLv_Left"].text = leftTeamLevel;
		Labels["PGM_TeamLv_Right"].text = rightTeamLevel;
	}

	private void DispLeagueLevel(string leftLeagueLevel, string rightLeagueLevel)
	{
		Labels["PGM_LeagueLv_Left"].text = leftLeagueLevel;
		Labels["PGM_LeagueLv_Right"].text = rightLeagueLevel;
	}

	/// <summary>
	/// Does nothing without an anchor. The card arrives in a callback, so the view may be gone by
	/// then; in that case the card is destroyed instead of attached, and otherwise it copies the
	/// anchor's active state.
	/// </summary>
	private void CreateCardIcon(ulong id, bool bBurst, GameObject anchor)
	{
		if (anchor == null) { return; }
		CardSmall oldCard = anchor.GetComponentInChildren<CardSmall>();
		if (oldCard != null) { GameObject.Destroy(oldCard.gameObject); }
		CardSmall.CreateForSprite(new PlayerCard(id), bBurst, (card) => {
			if (IsDestroyed) { GameObject.Destroy(card.gameObject); return; }
			card.gameObject.SetActive(anchor.activeSelf);
			MCUIManager.AddChild(anchor, card.gameObject);
		});
	}

	/// <summary>
	/// 勝者側のカードに勝者エフェクトを出す。
	/// 正数なら左側、それ以外なら右側に出す。
	/// </summary>
	/// <param name="isLeftTeamWinner">左チームが勝者である場合は正数を渡す</param>
	public void CreateCardBackEffect(int isLeftTeamWinner)
	{
		// CreateCardBackEffectEx passes 1 for the left card and -1 for the right card.
		GameObject anchor = isLeftTeamWinner > 0 ? this.cardAnchorLeft : this.cardAnchorRight;
		// Each call adds another instance of the winner prefab under the anchor.
		MCUIManager.CreateChild(anchor, Resources.Load("_Pennant/View_PennantWinner") as GameObject);
	}

	/// <summary>
	/// 引数の代わりに、ローカルの情報を見て勝者かどうか判断し、エフェクトを出す
	/// </summary>
	/// <param name="gameInfo"></param>
	public void CreateCardBackEffectEx(PostSeasonGameScheduleData gameInfo)
	{
		// Reads the stored pennant info for this player and season and treats CsPlayer entry 0 as
		// the winner; it needs an Init method to have filled screenData and the side arrays.
		int forCreate = 0;
		var localPennantRoc = new LocalPennantRoc();
		int myId = screenData.MyID;
		int currentSeasonNum = screenData.CurrentSeasonNum;
		var pennantInfo = localPennantRoc.GetLocal<RocPennantInfo>(myId, currentSeasonNum);
		RocCsPlayer winnerPlayer = pennantInfo.CsPlayer[(int)DispSide.Left];
		// A side counts as the winner only when both its ID and its type match.
		if (winnerPlayer.PlayerId == this.userIDArray[(int)DispSide.Left] && winnerPlayer.NpcFlag == (int)this.userTypeArray[(int)DispSide.Left])
		{
			forCreate = 1;
		}
		else if (winnerPlayer.PlayerId == this.userIDArray[(int)DispSide.Right] && winnerPlayer.NpcFlag == (int)this.userTypeArray[(int)DispSide.Right])
		{
			forCreate = -1;
		}
		else
		{
			// 引き分けを今後行わない場合はメッセージ等表示は不要
		}

		CreateCardBackEffect(forCreate);
	}

	/// <summary>
	/// The first pair goes to the left slot and the second to the right, in the order the Init
	/// methods pass them.
	/// </summary>
	private void SetUserIDAndUserType(int idA, UserType typeA, int idB, UserType typeB)
	{
		userIDArray[(int)DispSide.Left] = idA;
		userTypeArray[(int)DispSide.Left] = typeA;
		userIDArray[(int)DispSide.Right] = idB;
		userTypeArray[(int)DispSide.Right] = typeB;
	}

	/// <summary>
	/// Switches the parent screen's detail view to ranking mode.
	/// </summary>
	private void DidTapGoRankingDetail()
	{
		screenData.ChangeDetailMode(ViewDetailMode.Ranking);
	}

	private void DidTapGoLeftUserPage()
	{
		int idx = (int)DispSide.Left;
		this.GoUserPage(idx);
	}

	private void DidTapGoRightUserPage()
	{
		int idx = (int)DispSide.Right;
		this.GoUserPage(idx);
	}

	/// <summary>
	/// idx is a DispSide value whose stored ID and type choose the user page; if opening the page
	/// fails, the base view's user-page button is cancelled.
	/// </summary>
	private void GoUserPage(int idx)
	{
		if (this.screenData == null)
		{
			return;
		}

		this.screenData.GoUserPage(this.userIDArray[idx], this.userTypeArray[idx], (bool bSuccess) => {
			if (!bSuccess)
			{
				this.CancelUserPageButton();
			}
		});
	}
}
