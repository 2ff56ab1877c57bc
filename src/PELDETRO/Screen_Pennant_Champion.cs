/*
 * Builds the championship result screen as a scrolling list. Init picks one of four displays: a
 * not-held notice for a rookie season; a pending notice when no games arrived and the event number
 * is below 13; a placeholder layout when none arrived and it equals 13; otherwise the full result.
 * The full path turns each received game into schedule data padded to seven entries. It then adds
 * a top item, an index item, one result row per entry and the award rows, in that order, before
 * repositioning the list. IsHomeDispLeft decides which side of each row shows the home team.
 */
using System.Collections.Generic;
using UnityEngine;

public class Screen_Pennant_Champion : MCView
{
	public UIList list;
	public GameObject listitemTop;
	public GameObject listitemIndex;
	public GameObject listitemResult;
	public GameObject listitemIndividualResultTitle;
	public GameObject listitemNotExistIndivRank;
	public GameObject notStartPanel;

	// 各シーンで受け取る情報
	PELDETRO.PennantResult.PennantResultScreenData screenData;

	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> eventGameList;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	// --------------------------------------------------
	// Init
	// --------------------------------------------------
	public void Init(PELDETRO.PennantResult.PennantResultScreenData screenData, PELDETRO.Net.RocPennantGameList _roGameList)
	{
		this.screenData = screenData;
		// Event progress number of the signed-in user, consulted only when no championship games
		// were received.
		var progressNo = YTSApp.SharedInstance.MyUser.Info.Static.EventNum;
		if (this.screenData.IsCurrentSeasonRookie) {
			this.InitDispNotExist ();
		} else if (_roGameList.CsGamelist.Length <= 0 && progressNo < 13) {
			this.InitDispNotStart ();
		} else if (_roGameList.CsGamelist.Length <= 0 && progressNo == 13) {
			this.InitDispPreinitiation();
		} else {
			this.InitDisp(_roGameList.CsGamelist);
		}
	}

	// --------------------------------------------------
	// InitDisp
	// --------------------------------------------------
	void InitDisp(PELDETRO.Net.RocPennantGame[] csGameArray)
	{
		// The list is padded with nulls up to seven entries, so the loop below creates a row for
		// every received game plus a blank row for each missing one.
		this.eventGameList = CreatePostSeasonGameSchedule(csGameArray);

		// プレイオフ順位表記
		PELDETRO.LocalPennantRoc localClient = new PELDETRO.LocalPennantRoc();
		var playerId = this.screenData.MyID;
		var seasonNum = this.screenData.CurrentSeasonNum;
		// Team records come from the locally stored pennant info for this player and season, not
		// from the game list.
		PELDETRO.Net.RocPennantInfo rocPennantInfo = localClient.GetLocal<PELDETRO.Net.RocPennantInfo> (playerId, seasonNum, 0, -1);
		PELDETRO.Net.RocTeamRecord[] roTeamRecordArray = rocPennantInfo.TeamRecord;

		// チャンピオントップ
		View_ListItem_PennantChampionTop itemTopView = AddChampionTop();
		// The first game drives the top item and also decides whether the index item marks the
		// user's team as taking part.
		var homeDispLeft = IsHomeDispLeft(this.eventGameList[0]);
		itemTopView.InitDisp(this.screenData, this.eventGameList[0], roTeamRecordArray, homeDispLeft);

		// チャンピオンインデックス
		var isMyTeamInculde = this.eventGameList[0].IsMyTeamInclude;
		AddChampionIndex(isMyTeamInculde);

		// 試合結果リスト作成
		var allWinsNum = 0;
		foreach (var eventGame in this.eventGameList) {
			var item = this.list.CreateItem(this.listitemResult);
			View_ListItem_PennantChampion itemView = item.gameObject.GetComponent<View_ListItem_PennantChampion>();
			var isWin = itemView.InitDisp(this.screenData, eventGame, IsHomeDispLeft(eventGame));
			// Each row's returned value is summed. A nonzero total selects the winner's card-back
			// effect, which receives that total; zero selects the runner-up pennant.
			allWinsNum += isWin;
		}
		if (allWinsNum != 0) {
			// 優勝した場合、背景の花丸を作成
			itemTopView.CreateCardBackEffect(allWinsNum);
		} else {
			// 準優勝の場合、花丸の代わりにペナントを作成
			itemTopView.CreateCardBackEffectEx(this.eventGameList[0]);
		}

		// 個人賞、MVP
		this.AddTitleDetail();
		this.AddNotExistIndivTitle();

		// リポジション
		list.Reposition(true);
	}

	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> CreatePostSeasonGameSchedule(PELDETRO.Net.RocPennantGame[] gameArray)
	{
		List<PELDETRO.PennantResult.PostSeasonGameScheduleData> dataList = new List<PELDETRO.PennantResult.PostSeasonGameScheduleData>();
		foreach (PELDETRO.Net.RocPennantGame game in gameArray) {
			dataList.Add( new PELDETRO.PennantResult.PostSeasonGameScheduleData(screenData.CurrentTeamList, game) );
		}

		// For five received games this adds two nulls. With seven or more games it is zero or
		// negative, and nothing is added.
		int unknownGameNum = 7 - dataList.Count;
		for (int addNull=0;addNull<unknownGameNum;addNull++) {
			dataList.Add(null);
		}
		return dataList;
	}

	View_ListItem_PennantChampionTop AddChampionTop()
	{
		var listItemObj = this.list.CreateItem(this.listitemTop).gameObject;
		View_ListItem_PennantChampionTop itemTop = listItemObj.GetComponent<View_ListItem_PennantChampionTop>();
		return itemTop;
	}
	void AddChampionIndex(bool bMyTeamInclude)
	{
		var item = this.list.CreateItem(this.listitemIndex);
		View_ListItem_PennantChampionIndex itemView = item.gameObject.GetComponent<View_ListItem_PennantChampionIndex>();
		itemView.InitDisp(this.screenData, bMyTeamInclude);
	}

	View_ListItem_PennantChampion AddChampionGameResult()
	{
		UIListItem listItem = this.list.CreateItem(this.listitemResult);
		return listItem.gameObject.GetComponent<View_ListItem_PennantChampion>();
	}

	// ▼ 個人賞 履歴一覧
	void AddTitleDetail()
	{
		var listItemObj = this.list.CreateItem(this.listitemIndividualResultTitle).gameObject;
		ListItem_Pennant_RankingIndex3a itemTop = listItemObj.GetComponent<ListItem_Pennant_RankingIndex3a>();
		itemTop.Init(this.screenData);
		// The individual-results button on the award title row is disabled on this screen.
		itemTop.DisableIndivRsltButton();
	}

	void AddNotExistIndivTitle()
	{
		var item = this.list.CreateItem(this.listitemNotExistIndivRank);
		item.gameObject.GetComponent<View_ListItem_NotExist>().InitDisp( PennantLocalizeText.GetOnlyMVPStrChampion() );
	}

	void InitDispPreinitiation()
	{
		PELDETRO.LocalPennantRoc localClient = new PELDETRO.LocalPennantRoc();
		var playerId = this.screenData.MyID;
		var seasonNum = this.screenData.CurrentSeasonNum;
		// Same local pennant info lookup as InitDisp, but here the player list is needed as well
		// as the team records.
		PELDETRO.Net.RocPennantInfo rocPennantInfo = localClient.GetLocal<PELDETRO.Net.RocPennantInfo> (playerId, seasonNum, 0, -1);

		// つながっているチーム順
		PELDETRO.Net.RocCsPlayer[] roCsPlayerArray = rocPennantInfo.CsPlayer;
		// プレイオフ順位表記
		PELDETRO.Net.RocTeamRecord[] roTeamRecordArray = rocPennantInfo.TeamRecord;

		// チャンピオントップ
		View_ListItem_PennantChampionTop itemTopView = AddChampionTop();
		itemTopView.InitDispPreinitiation (this.screenData, roCsPlayerArray, roTeamRecordArray);

		// 地道に手に入れていきます。
		var isMyTeamInculde = PennantHelper.IsMyself( roCsPlayerArray[0].PlayerId, roCsPlayerArray[0].NpcFlag )
			|| PennantHelper.IsMyself( roCsPlayerArray[1].PlayerId, roCsPlayerArray[1].NpcFlag );
		AddChampionIndex(isMyTeamInculde);

		// 未確定の順位結果リスト作成
		for (int iii=0;iii<7;iii++) {
			// 試合結果
			View_ListItem_PennantChampion itemView = AddChampionGameResult();
			itemView.InitDisp(null, null, true);
		}

		// 個人賞、MVP
		this.AddTitleDetail();
		this.AddNotExistIndivTitle();
	}

	void InitDispNotStart()
	{
		// Both notice variants attach the notStartPanel prefab as a child of this view, outside
		// the list.
		View_NotHeldMask notHeldMask = MCUIManager.CreateChild (gameObject, notStartPanel).GetComponent<View_NotHeldMask>();
		notHeldMask.InitDisp(PennantLocalizeText.GetChampionPendingStr());
	}
	void InitDispNotExist()
	{
		View_NotHeldMask notHeldMask = MCUIManager.CreateChild (gameObject, notStartPanel).GetComponent<View_NotHeldMask>();
		notHeldMask.InitDisp(PennantLocalizeText.GetDescriptionChampionStr());
	}

	// 左右の確認
	bool IsHomeDispLeft(PELDETRO.PennantResult.PostSeasonGameScheduleData gameInfo)
	{
		// Blank padding entries default to false.
		if( gameInfo == null ){
			return false;
		}

		// 相手か自分が自分のチーム
		if (IsMyTeamHome (gameInfo)) {
			return true;
		}
		if (IsMyTeamVisitor (gameInfo)) {
			return false;
		}

		// 普通のホーム/アウェーで見たリーグで比較する。
		return gameInfo.HomeTeamLeague == PELDETRO.Pennant.PennantLeague.A;
	}
	bool IsMyTeamHome(PELDETRO.PennantResult.PostSeasonGameScheduleData gameInfo)
	{
		return PennantHelper.IsMyself( gameInfo.HomeTeamPlayerID, gameInfo.HomeTeamUserType );
	}
	bool IsMyTeamVisitor(PELDETRO.PennantResult.PostSeasonGameScheduleData gameInfo)
	{
		return PennantHelper.IsMyself( gameInfo.VisitorTeamPlayerID, gameInfo.VisitorTeamUserType );
	}
}
