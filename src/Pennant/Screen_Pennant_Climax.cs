/*
 * Shows the climax series bracket for one league at a time, with a switch on the top list item to
 * change league. Init turns the received first-stage and final game arrays of both leagues into
 * padded schedule lists and builds the advancing-team data for leagues A and B. It then finds the
 * draggable panel that holds the list and chooses between the rookie notice, the pending notice
 * and the bracket. Each league change clears every list item except the top one and rebuilds the
 * bracket, award title and MVP note. During the rebuild the panel is moved aside and input is
 * locked; both are restored after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Screen_Pennant_Climax : MCView
{
	public UIList list;
	public GameObject listitemTop;
	public GameObject listitemContents;
	public GameObject listitemIndividualResultTitle;
	public GameObject listitemNotExistIndivRank;
	public GameObject notStartPanel;

	// 各シーンで受け取る情報
	PELDETRO.PennantResult.PennantResultScreenData screenData;

	// 選択中のリーグ
	PELDETRO.Pennant.PennantLeague nowSelectLeague;

	// クライマックスの予戦／ファイナルリスト
	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> ctFirstAList;
	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> ctFirstBList;
	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> ctFinalAList;
	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> ctFinalBList;

	/// <summary>
	/// Both are built from the same received info. If either league has no climax players, Init
	/// shows the pending notice instead of the bracket.
	/// </summary>
	PELDETRO.PennantResult.AdvanceClimaxTeamData advanceTeamDataA;
	PELDETRO.PennantResult.AdvanceClimaxTeamData advanceTeamDataB;

	// スクロール復帰用の元位置
	Vector3 originPosList;
	/// <summary>
	/// Looked up once from the list's parents and reused by ToScreenOut and ToScreenIn, which move
	/// the panel out and back.
	/// </summary>
	UIDraggablePanel drag;
	Vector4 originClipRange;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	// --------------------------------------------------
	// Init
	// --------------------------------------------------
	public void Init(PELDETRO.PennantResult.PennantResultScreenData screenData, PELDETRO.Net.RocPennantInfo roPennantInfo, PELDETRO.Net.RocPennantGameList roGameList)
	{
		this.screenData = screenData;
		// The league shown first is the one held in the screen data.
		nowSelectLeague = this.screenData.CurrentPennantLeague;

		ctFirstAList = CreateEventScheduleDataList(roGameList.CtGamelist1stA, PELDETRO.PennantDefine.MAX_GAME_NUM_CT_FIRST);
		ctFirstBList = CreateEventScheduleDataList(roGameList.CtGamelist1stB, PELDETRO.PennantDefine.MAX_GAME_NUM_CT_FIRST);
		ctFinalAList = CreateEventScheduleDataList(roGameList.CtGamelistFinalA, PELDETRO.PennantDefine.MAX_GAME_NUM_CT_FINAL);
		ctFinalBList = CreateEventScheduleDataList(roGameList.CtGamelistFinalB, PELDETRO.PennantDefine.MAX_GAME_NUM_CT_FINAL);

		advanceTeamDataA = new PELDETRO.PennantResult.AdvanceClimaxTeamData(this.screenData.CurrentTeamList, roPennantInfo, PELDETRO.Pennant.PennantLeague.A);
		advanceTeamDataB = new PELDETRO.PennantResult.AdvanceClimaxTeamData(this.screenData.CurrentTeamList, roPennantInfo, PELDETRO.Pennant.PennantLeague.B);
		if (drag == null) {
			drag = NGUITools.FindInParents<UIDraggablePanel>(list.gameObject);
		}
		originPosList = drag.gameObject.transform.localPosition;
		originClipRange = drag.panel.clipRange;

		// 初期化
		if (this.screenData.IsCurrentSeasonRookie) {
			this.InitDispNotExist ();
		} else if (advanceTeamDataA.IsNotStart || advanceTeamDataB.IsNotStart) {
			this.InitDispNotStart ();
		} else {
			this.InitDisp();
		}
	}

	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> CreateEventScheduleDataList(PELDETRO.Net.RocPennantGame[] gameArray, int maxLen)
	{
		// An empty array yields a null list rather than a list of nulls, so the bracket item
		// receives null for a stage with no games.
		if (gameArray.Length <= 0) {
			return null;
		}

		List<PELDETRO.PennantResult.PostSeasonGameScheduleData> dataList = new List<PELDETRO.PennantResult.PostSeasonGameScheduleData>();
		foreach (PELDETRO.Net.RocPennantGame game in gameArray) {
			dataList.Add( new PELDETRO.PennantResult.PostSeasonGameScheduleData(screenData.CurrentTeamList, game) );
		}

		// Pads with nulls up to maxLen. With a limit of five and two received games, three nulls
		// are added; with more games than the limit, nothing is added.
		int unknownGameNum = maxLen - dataList.Count;
		for (int addNullItem=0;addNullItem<unknownGameNum;addNullItem++) {
			dataList.Add(null);
		}
		return dataList;
	}

	// --------------------------------------------------
	// InitDisp
	// --------------------------------------------------
	void InitDisp()
	{
		// Topと塗りリスト
		var listItemObj = list.CreateItem(listitemTop).gameObject;
		// The top item holds the league switch and calls DidSwitch. It is created once and
		// survives every rebuild.
		listItemObj.GetComponent<ListItem_Pennant_TournamentTop>().Init( nowSelectLeague, DidSwitch );
		RecompList();
	}
	void RecompList()
	{
		// Runs before the new items are created, so they are built while the panel is shifted 1000
		// units to the right.
		ToScreenOut();

		View_ListItem_PennantTournament itemView = list.CreateItem(listitemContents).gameObject.GetComponent<View_ListItem_PennantTournament>();
		itemView.Init(this.screenData, GetSuitableCTFirstGameList(), GetSuitableCTFinalGameList(), GetSuitableAdvanceTeamData(), nowSelectLeague );
		// ▼ 個人賞 履歴一覧
		var listItemObj = list.CreateItem(listitemIndividualResultTitle).gameObject;
		ListItem_Pennant_RankingIndex3a itemTop = listItemObj.GetComponent<ListItem_Pennant_RankingIndex3a>();
		itemTop.Init(this.screenData);
		itemTop.DisableIndivRsltButton();

		UIListItem item = list.CreateItem(listitemNotExistIndivRank);
		item.gameObject.GetComponent<View_ListItem_NotExist>().InitDisp( PennantLocalizeText.GetOnlyMVPStrClimax() );
		// Brings the panel back after the delay; input stays locked until then.
		StartCoroutine( ToScreenIn() );
	}
	void ToScreenOut()
	{
		MCUIManager.SharedInstance.LockInput = true;
		// Re-reads the current scroll position and clip range, so ToScreenIn returns the user to
		// where they were before the rebuild.
		originPosList = drag.gameObject.transform.localPosition;
		originClipRange = drag.panel.clipRange;
		drag.gameObject.transform.localPosition = new Vector3( originPosList.x + 1000, originPosList.y, originPosList.z );
	}
	IEnumerator ToScreenIn()
	{
		// Waits 0.2 seconds before restoring the panel; Reposition then lays out the newly created
		// items.
		yield return new WaitForSeconds(0.2f);
		drag.gameObject.transform.localPosition = originPosList;
		drag.panel.clipRange = originClipRange;
		list.Reposition(true);
		MCUIManager.SharedInstance.LockInput = false;
	}

	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> GetSuitableCTFirstGameList()
	{
		// Each GetSuitable method returns the A variant when league A is selected and the B
		// variant for any other league.
		return nowSelectLeague == PELDETRO.Pennant.PennantLeague.A ? ctFirstAList : ctFirstBList;
	}
	List<PELDETRO.PennantResult.PostSeasonGameScheduleData> GetSuitableCTFinalGameList()
	{
		return nowSelectLeague == PELDETRO.Pennant.PennantLeague.A ? ctFinalAList : ctFinalBList;
	}
	PELDETRO.PennantResult.AdvanceClimaxTeamData GetSuitableAdvanceTeamData()
	{
		return nowSelectLeague == PELDETRO.Pennant.PennantLeague.A ? advanceTeamDataA : advanceTeamDataB;
	}

	void ClearListCustom()
	{
		// Walks backwards from the last item and stops before index 0. This keeps the top switch
		// item, and removing from the end avoids shifting the indices still to be visited.
		for (int iii=list.Items.Count-1; iii>0; iii--) {
			list.RemoveAt(iii, true);
		}
	}
	void InitDispNotStart()
	{
		View_NotHeldMask notHeldMask = MCUIManager.CreateChild (gameObject, notStartPanel).GetComponent<View_NotHeldMask>();
		notHeldMask.InitDisp(PennantLocalizeText.GetClimaxPendingStr());
	}
	void InitDispNotExist()
	{
		View_NotHeldMask notHeldMask = MCUIManager.CreateChild (gameObject, notStartPanel).GetComponent<View_NotHeldMask>();
		notHeldMask.InitDisp(PennantLocalizeText.GetDescriptionClimaxStr());
	}

	// --------------------------------------------------
	// Switch
	// --------------------------------------------------
	public void DidSwitch(UISwitch sender)
	{
		// The left side of the switch means league A; the right side means league B.
		nowSelectLeague = sender.IsLeft ? PELDETRO.Pennant.PennantLeague.A : PELDETRO.Pennant.PennantLeague.B;
		ClearListCustom();
		RecompList();
	}

	// --------------------------------------------------
	// SetDetailMode
	// --------------------------------------------------
	public void DidTapGoToDailyResult()
	{
		this.screenData.ChangeDetailMode(PELDETRO.PennantResult.ViewDetailMode.DailyResult);
	}
	public void DidTapGoToIndividualAwardDetail()
	{
		this.screenData.ChangeDetailMode(PELDETRO.PennantResult.ViewDetailMode.IndividualAward);
	}
}
