/*
 * Shows a paged list of pennant match results and lets the player confirm unconfirmed ones,
 * updating the top result panel and the bottom buttons as it goes. All index logic reads the
 * controller's MatchInfoList, and the list shows only the page that paging currently selects. Each
 * page change calls DidChangePage, which rebuilds the list through ResetDisp and the InitList
 * coroutine. Every button handler acts on curSelectedListItem. After a server confirm succeeds,
 * entries are marked confirmed locally and the view moves to the next page or selects the next
 * unconfirmed item.
 */
using PELDETRO;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Screen_Pennant_MatchList : MCView
{
	#region Members.
	public UIList MatchList;
	public GameObject NormalGameListItem;
	public GameObject EventGameListItem;
	public View_BottomButtonsNormal BottomButtonsNormal;
	public View_BottomButtonsEvent BottomButtonsEvent;
	public View_PennantResultInfo TopResultInfo;
	/// <summary>
	/// Prefab that DidTapAllCheck instantiates for the confirm-all dialog.
	/// </summary>
	public GameObject GoDialogConfirmAllCheck; //> まとめて確認ダイアログ.
	public Action<PELDETRO.MatchInfo> DidTapScoreBoardDelegate;
	public Action<PELDETRO.MatchInfo> DidTapDigestDelegate;
	
	//! ページスキップ.
	private ListItem_Pennant_PageSkip paging;
	
	//! パレント.
	private Screen_Pennant_MatchList_SController parentSC;
	
	/// <summary>
	/// Item whose buttons are currently shown; null when no item on this page is active. The tap
	/// handlers dereference it without a check.
	/// </summary>
	private ListItem_Pennant_MatchList curSelectedListItem;
	
	//プログレス表示用ワーク
	private MatchListEventResultWork eventResultWork;
	
	/// <summary>
	/// Stays false until Init finishes, so Update does not refresh the YP label earlier.
	/// </summary>
	private bool isInit = false;
	#endregion
	
	
	/// <summary>
	/// paging comes from ListItem_Pennant_PageSkip.Create in Init, so its GameObject is destroyed
	/// here along with the cleared references and delegates.
	/// </summary>
	protected override void OnDestroy()
	{
		if(paging != null)
		{
			Destroy(paging.gameObject);
			paging = null;
		}
		parentSC = null;
		curSelectedListItem = null;
		DidTapScoreBoardDelegate = null;
		DidTapDigestDelegate = null;
		base.OnDestroy();
	}
	
	//! 更新.
	private void Update ()
	{
		// Update runs before Init has been called, so the per-frame YP refresh waits for isInit.
		if (isInit == false)
			return;
		
		UpdateDispYP();
	}
	
	#region ----- Init -----
	
	//! 初期化.
	public void Init( Screen_Pennant_MatchList_SController _sc )
	{
		// InitInternalLabel must run before Labels is indexed on the next lines.
		InitInternalLabel();
		parentSC = _sc;
		this.Labels["PGM_HelpMessage"].text = Localization.instance["PENNANT_TICKER_8"];
		var infoList = _sc.MatchInfoList;
		paging = ListItem_Pennant_PageSkip.Create();
		// paging is told the total entry count; page-change notifications then go to
		// DidChangePage.
		paging.Init(infoList.Count);
		this.paging.DidChangeEvent = DidChangePage;

		int nextEventNum = YTSApp.SharedInstance.MyUser.Info.Static.EventNum;
		this.TopResultInfo.InitDisp(_sc.LastRecordStr, _sc.LastRank, _sc.LastSeasonNum, _sc.LastPennantClass, _sc.LastGamesBehind, nextEventNum);
		// isSkipping is true only when every entry, of any type, is already confirmed.
		var isSkipping = !IsExistNocheck();
		this.BottomButtonsNormal.Init(isSkipping);
		this.BottomButtonsEvent.Init(isSkipping);
		ExchangeBottomButton(null, true);

		// If nothing is unconfirmed, the start position falls back to the last entry; with 25
		// confirmed entries, latestIdx becomes 24. With an empty list it stays -1.
		var latestIdx = GetLatestInfoIndex();
		if (latestIdx < 0) {
			latestIdx = infoList.Count - 1;
		}

		// When latestIdx is 0, the panel keeps the controller's last-record values instead of a
		// confirmed game.
		if (latestIdx > 0) {
			var latestInfo = GetConfirmedNewestNormalGameInfo();
			if (latestInfo != null) {
				TopResultInfo.UpdateDisp(latestInfo);
			}
		}
		
		// Opens the page that holds latestIdx.
		var pageIdx = paging.ItemIndexToPageIndex(latestIdx);
		paging.GoTo(pageIdx);
		isInit = true;
	}

	//! 最古のイベント戦の種類を得る.
	private int GetOldestEventType( List<PELDETRO.MatchInfo> infoList ) {
		// Returns the EventType of the first Event entry scanning from the front, or -1 if there
		// is none.
		foreach (var info in infoList) {
			if (info.InfoType == PELDETRO.MatchInfoType.Event) {
				return info.EventType;
			}
		}
		return -1;
	}

	//! 未確認の戦績情報のインデックス.
	private int GetLatestInfoIndex() {
		// Index of the first unconfirmed entry of any type, or -1 when all are confirmed or the
		// list is empty. Callers treat it as the next entry to confirm.
		var infoList = parentSC.MatchInfoList;
		for (int i = 0; i < infoList.Count; i++) {
			if (infoList[i].IsConfirm == false) {
				return i;
			}
		}
		return -1;
	}

	//! 確認した最新の通常戦の試合情報.
	private PELDETRO.MatchInfo GetConfirmedNewestNormalGameInfo() {
		var infoList = parentSC.MatchInfoList;
		// Scans from the end, so it returns the confirmed Normal entry with the highest index.
		for (int i = infoList.Count - 1; i >= 0; i--) {
			var info = infoList[i];
			if (info.InfoType == PELDETRO.MatchInfoType.Normal && info.IsConfirm) {
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Matches by reference against the item's ResultInfo. Returns -1 for a null item or an info
	/// that is not in the list.
	/// </summary>
	private int GetInfoIndexFrom( ListItem_Pennant_MatchList item ) {
		if (item == null) {
			return -1;
		}
		return parentSC.MatchInfoList.FindIndex ( i => i == item.ResultInfo );
	}

	private void BottomButtonsEnable( bool isEnable ) {
		// While any entry is unconfirmed, both button sets are switched as a whole. Once all are
		// confirmed, event buttons stay on and the normal set gets isEnable for its first three
		// buttons and true for the fourth.
		if (IsExistNocheck()) {
			this.BottomButtonsNormal.IsEnableButton = isEnable;
			this.BottomButtonsEvent.IsEnableButton = isEnable;
		}
		else {
			this.BottomButtonsEvent.SetEnableButton(true);
			this.BottomButtonsNormal.SetEnableButtons(isEnable, isEnable, isEnable, true);
		}
	}

	//! 確認と全確認ボタンの切り替え.
	private void ChangeBottomButtons() {
		this.BottomButtonsNormal.ChangeButton();
		this.BottomButtonsEvent.ChangeButton();
	}
	
	//! MatchInfoListでリスト初期化.
	private IEnumerator InitList( List<PELDETRO.MatchInfo> infoList ) {
		// Clears the list, then waits one frame before adding rows.
		MatchList.ClearItems(true);
		yield return null;
		int i,start;
		// Only the current page is built. For example, top index 20 with page length 5 adds
		// entries 20 to 24, passing their absolute indices.
		start = paging.GetNowPageTopIndex();
		for(i=0;i<paging.GetNowPageItemLength();i++){
			AddListItem(infoList[i+start], i+start);
		}
		ActivateLatestItem();
		
		// The page-skip row is appended only when the total entry count is at least 10.
		if (paging.ListItemLength >= 10) { // TOP OR BOTTOM
			paging.AddListItem(MatchList);
		}
		MatchList.Reposition(true);
		ScrollToCurItem ( false );
		// Buttons are enabled only if ActivateLatestItem selected an item on this page.
		BottomButtonsEnable(curSelectedListItem != null);
		PELDETRO.FirstDescriptHelper.CheckDisp ( PELDETRO.FirstDescriptType.PennantMatchList, this.gameObject );
	}

	//! リストアイテムを追加.
	private void AddListItem( PELDETRO.MatchInfo info, int idx )
	{
		// Normal and Dummy entries use the normal prefab, and Event and Packed entries use the
		// event prefab. Any other type adds no row.
		switch (info.InfoType) {
		case PELDETRO.MatchInfoType.Normal:
			var normalGameItem = MatchList.CreateItem(NormalGameListItem).gameObject.GetComponent<ListItem_Pennant_MatchList>();
			normalGameItem.InitNormalGame(info, DidTapListItem);
			break;
		case PELDETRO.MatchInfoType.Dummy:
			var dummyGameItem = MatchList.CreateItem(NormalGameListItem).gameObject.GetComponent<ListItem_Pennant_MatchList>();
			dummyGameItem.InitDummyGame(info, DidTapListItem);
			break;
		case PELDETRO.MatchInfoType.Event:
			var eventGameItem = MatchList.CreateItem(EventGameListItem).gameObject.GetComponent<ListItem_Pennant_MatchList>();
			eventGameItem.InitEventGame(info, DidTapListItem);
			break;
		case PELDETRO.MatchInfoType.Packed:
			var packedGameItem = MatchList.CreateItem(EventGameListItem).gameObject.GetComponent<ListItem_Pennant_MatchList>();
			packedGameItem.InitPackedGame(info, DidTapListItem);
			break;
		}
	}

	//! 未確認の最新リストアイテムを有効化.
	private void ActivateLatestItem() {
		// If the next unconfirmed entry is not on this page, the selection is cleared and the
		// normal button layout is shown with no selection. Otherwise the item is unlocked, marked
		// with the next icon and selected.
		var item = GetLatestListItem();
		if (item == null) {
			curSelectedListItem = null;
			ExchangeBottomButton(curSelectedListItem, true);
			return;
		}
		item.ChangeLockState(false);
		item.DispNextIcon();
		DidTapListItem(item);
	}

	//! 未確認の最新リストアイテムを取得.
	private ListItem_Pennant_MatchList GetLatestListItem() {
		var idx = GetLatestInfoIndex();
		// Rows without a ListItem_Pennant_MatchList component, such as the page-skip row, are
		// skipped.
		for (int i = 0; i < MatchList.Items.Count; i++) {
			var item = MatchList.Items[i].gameObject.GetComponentInChildren<ListItem_Pennant_MatchList>();
			if (item != null) {
				if (GetInfoIndexFrom(item) == idx && item.IsConfirm() == false) {
					return item;
				}
			}
		}
		return null;
	}

	//! リストアイテムをタップしたとき.
	private void DidTapListItem( ListItem_Pennant_MatchList listitem )
	{
		// A repeated tap on the selected item returns early, so the buttons are not reset.
		if (curSelectedListItem == listitem) {
			return;
		}
		curSelectedListItem = listitem;
		// Only Normal entries get the normal layout; Dummy, Event and Packed entries get the event
		// layout.
		ExchangeBottomButton (listitem, listitem.GetInfoType() == PELDETRO.MatchInfoType.Normal);
		ChangeActiveListItem(listitem);
	}

	//! リストアイテムをアクティブ状態に.
	private void ChangeActiveListItem( ListItem_Pennant_MatchList curListItem ) {
		// Includes inactive children, so every row except the current one is deselected.
		var items = GetComponentsInChildren<ListItem_Pennant_MatchList>(true);
		foreach (var item in items) {
			item.SetSelected( item == curListItem );
		}
	}

	//! ボトムボタンの切り替え.
	private void ExchangeBottomButton(ListItem_Pennant_MatchList curListItem, bool isNormal) {
		// After the layout is chosen and enabled, three cases follow. With no selection: if all
		// entries are confirmed, the buttons are swapped, event stays on and normal keeps only its
		// fourth button; otherwise everything is off. With a normal selection and all confirmed:
		// swap, and normal enables buttons 1, 2 and 4. With a confirmed normal selection while
		// others remain: buttons 1 and 2 only. An unconfirmed normal selection keeps the fully
		// enabled state.
		BottomButtonsNormal.gameObject.SetActive(isNormal);
		BottomButtonsEvent.gameObject.SetActive(!isNormal);
		BottomButtonsEnable(true);

		var isOnlyEvent = !IsExistNocheck ();
		if (curListItem == null) {
			if (isOnlyEvent) {
				ChangeBottomButtons();
				BottomButtonsEvent.SetEnableButton(true);
				BottomButtonsNormal.SetEnableButtons(false, false, false, true);
			}
			else {
				BottomButtonsEvent.SetEnableButton (false);
				BottomButtonsNormal.SetEnableButtons (false, false, false, false);
			}
		}
		else if (isNormal) {
			if (isOnlyEvent) {
				ChangeBottomButtons ();
				BottomButtonsNormal.SetEnableButtons (true, true, false, true);
			}
			else if (curListItem.ResultInfo.IsConfirm == true) {
				BottomButtonsNormal.SetEnableButtons (true, true, false, false);
			}
		}
	}

	//! 通常戦の未確認があるかどうかを取得.
	private bool IsExistNocheckNormalGame() {
		foreach (var info in parentSC.MatchInfoList) {
			if (info.InfoType == PELDETRO.MatchInfoType.Normal && info.IsConfirm == false) {
				return true;
			}
		}
		return false;
	}

	//! 未確認があるかどうかを取得.
	private bool IsExistNocheck() {
		// Counts entries of any type, including Dummy, Event and Packed.
		foreach (var info in parentSC.MatchInfoList) {
			if (info.IsConfirm == false) {
				return true;
			}
		}
		return false;
	}
	#endregion
	
	#region ----- Event -----
	
	//! ページスキップのページを切り替えたとき.
	private void DidChangePage( ListItem_Pennant_PageSkip _pageSkip ) {
		// Every page change rebuilds the list for the new page.
		ResetDisp();
	}
	
	//! 簡易確認ボタンをタップしたとき.
	private void DidTapSimpleCheck()
	{
		// Already-confirmed entries are ignored. Input is locked and buttons disabled until
		// DidPlayAnimation's request callback, which unlocks input on each of its return paths.
		if (curSelectedListItem.ResultInfo.IsConfirm == true) {
			return;
		}
		MCUIManager.SharedInstance.LockInput = true;
		BottomButtonsEnable(false);

		var simpleCheckItem = curSelectedListItem.GetComponentInChildren<View_ListItem_PennantMatchList_Normal>();
		StartCoroutine (simpleCheckItem.PlaySimpleAnim (DidPlayAnimation));
	}

	//! 演出再生終了後1.
	private void DidPlayAnimation() {
		// Confirms a single game on the server using its BeginGameNum and its own GainYP.
		var availableInfo = curSelectedListItem.ResultInfo;
		PennantMatchListHelper.RequestConfirmedGame ( availableInfo.PennantID, availableInfo.BeginGameNum, availableInfo.GainYP, ( isError ) => {
			
			if (isError) {
				// ペナントストップしてる場合を考慮してリセット.
				ResetDisp();
				MCUIManager.SharedInstance.LockInput = false;
				return;
			}

			// If the pennant was updated on the server, the flow stops after unlocking input and
			// does not touch the list.
			if (IsPennantUpdate()) {
				MCUIManager.SharedInstance.LockInput = false;
				return;
			}
			
			// 確認した通常試合の情報に置き換えて、試合結果セクションを更新.
			curSelectedListItem.ResultInfo.Confirmation ();
			// The top panel shows the game just confirmed, which is marked confirmed locally on
			// the line before.
			TopResultInfo.UpdateDisp ( curSelectedListItem.ResultInfo );
			
			int curIdx = MatchList.Items.FindIndex ( i => i == curSelectedListItem );
			// Dummy entries that directly follow the confirmed one are confirmed along with it.
			ConfirmedDummy ( GetInfoIndexFrom ( curSelectedListItem ) );
			if (IsPaging()) {
				// Moving to the next page rebuilds the list through DidChangePage.
				paging.GoTo ( paging.PageIndex + 1 );
				MCUIManager.SharedInstance.LockInput = false;
			}
			else {
				// Unmasking starts at the row after the current one.
				UnmaskDummy ( curIdx + 1 );
				if ( IsExistNocheck() == false ) { // まとめて確認.
					ExchangeBottomButton( null, true );
				}
				else {
					ActivateLatestItem ();
					BottomButtonsEnable (true);
					ScrollToCurItem ( true );
				}
				MCUIManager.SharedInstance.LockInput = false;
			}
		});
	}
	
	//! ページング位置にあるかどうかを取得.
	private bool IsPaging() {
		// True only when an unconfirmed entry exists and lies outside the current page. For
		// example, with page 20 to 29 and the next unconfirmed entry at 30, it returns true. When
		// all are confirmed (-1), it returns false.
		var idx = GetLatestInfoIndex();
		var topIdx = paging.GetNowPageTopIndex();
		var bottomIdx = paging.GetNowPageBottomIndex();
		if ((idx >= 0) && (topIdx > idx || idx > bottomIdx)) {
			return true;
		}
		return false;
	}
	
	//! ダミー試合を確認する.
	private void ConfirmedDummy( int begin ) {
		// Confirms the run of Dummy entries right after begin, stopping at the first non-dummy.
		// For example, with begin 4, Dummies at 5 and 6 and a Normal at 7, entries 5 and 6 are
		// confirmed. This only changes local state; no request is sent.
		for (int i = begin + 1; i < parentSC.MatchInfoList.Count; i++) {
			if (parentSC.MatchInfoList[i].InfoType != PELDETRO.MatchInfoType.Dummy) {
				break;
			}
			parentSC.MatchInfoList[i].Confirmation();
		}
	}

	//! ダミー試合のマスクを解除する.
	private void UnmaskDummy( int begin ) {
		// begin is a row position in MatchList, not an index into MatchInfoList.
		for (int i = begin; i < MatchList.Items.Count; i++) {
			var item = MatchList.Items[i].gameObject.GetComponentInChildren<ListItem_Pennant_MatchList>();
			if (item != null && item.ResultInfo.InfoType == PELDETRO.MatchInfoType.Dummy && item.IsConfirm()) {
				item.UnmaskDummyDisp();
			}
		}
	}

	//! パッケージ内容を確認ボタンをタップしたとき.
	private void DidTapPackageInspection() {
		if (curSelectedListItem.ResultInfo.IsConfirm) {
			return;
		}
		int beginIdx = GetInfoIndexFrom(curSelectedListItem);
		var infoList = parentSC.MatchInfoList;
		// The batch runs from the selected entry up to just before the next Event or Packed entry.
		// For example, with beginIdx 3 and an Event at 7, lastIdx is 6 and four entries (3 to 6)
		// are copied.
		int lastIdx = GetEndIndex(infoList, beginIdx);
		var num = lastIdx - beginIdx + 1;
		var packedInfoArray = new PELDETRO.MatchInfo[num];
		infoList.CopyTo(beginIdx, packedInfoArray, 0, num);
		var totalGainYP = GetTotalGainYP(packedInfoArray);
		var endIndexNotDummy = GetEndIndexNotDummy(packedInfoArray);
		var latestMatchInfo = packedInfoArray[endIndexNotDummy];

		// With no window from the factory, the confirm request is sent directly and the close
		// handling runs without any UI.
		var ewObj = PennantEventWindowFactory.CreateEventWindow((int)EventWindowType.PackedResult);
		if (ewObj == null) { //動作確認用.
			// A single request covers the whole batch. It uses the PennantID and BeginGameNum of
			// the entry at endIndexNotDummy, with the summed YP.
			PennantMatchListHelper.RequestConfirmedGame(latestMatchInfo.PennantID, latestMatchInfo.BeginGameNum, totalGainYP, (isError) => {
				if (isError) {
					// ペナントストップしてる場合を考慮してリセット.
					ResetDisp();
					return;
				}
				ConfirmationMatchInfoArray(packedInfoArray);
				DidClosePackedInspectionWindow(packedInfoArray, endIndexNotDummy);
			});
			return;
		}
		var view = ewObj.go.GetComponentInChildren<View_PennantCollect>();
		view.InitDispPackageInspection (packedInfoArray);
		
		var window = ewObj.go.GetComponentInChildren<PennantEventWindow>();
		// The first Move plays the intro through the DidMoveAction set below. A tap clears that
		// action so the intro cannot replay, then sends the request.
		window.DidTapAction = () => {
			window.DidMoveAction = null;
			PennantMatchListHelper.RequestConfirmedGame ( latestMatchInfo.PennantID, latestMatchInfo.BeginGameNum, totalGainYP, ( isError ) => {
				
				if (isError) {
					// ペナントストップしてる場合を考慮してリセット.
					window.Close();
					ResetDisp();
					MCUIManager.SharedInstance.LockInput = false;
					return;
				}
				
				// The close handler is installed before the second Move, so that move closes the
				// window and continues the flow.
				window.DidMoveAction = () => {
					window.Close();
					DidClosePackedInspectionWindow(packedInfoArray, endIndexNotDummy);
				};
				// 確認した通常試合の情報に置き換えて、試合結果セクションを更新.
				ConfirmationMatchInfoArray( packedInfoArray );
				window.Move();
			});
		};

		window.DidMoveAction = () => {
			var event_self = ewObj.go.GetComponentInChildren<View_PennantEventSecretary>();
			if (event_self.IsInit == false) {
				return;
			}
			event_self.DispStart();
		};
		window.Move();
	}

	private void ConfirmationMatchInfoArray ( PELDETRO.MatchInfo[] packedInfoArray ) {
		foreach (var packahedInfo in packedInfoArray) {
			packahedInfo.Confirmation();
		}
	}

	//! パック試合インフォのウィンドウを閉じた.
	private void DidClosePackedInspectionWindow(PELDETRO.MatchInfo[] packedInfoArray, int endIndexNotDummy) {
		// When the next unconfirmed entry is off the current page, the page is found as idx / 10;
		// for example, idx 23 goes to page 2. With everything confirmed, idx becomes the last
		// entry.
		if (IsPennantUpdate ()) {
			return;
		}

		TopResultInfo.UpdateDisp(packedInfoArray[endIndexNotDummy]);

		var idx = GetLatestInfoIndex();
		if (idx < 0) {
			idx = paging.ListItemLength - 1;
		}

		var topIdx = paging.GetNowPageTopIndex();
		var bottomIdx = paging.GetNowPageBottomIndex();
		if (idx < topIdx || bottomIdx < idx) {
			var pageIdx = idx / 10;
			paging.GoTo(pageIdx);
		}
		else {
			DispResultConfirmedItem();
			if (IsExistNocheck() == false) {
				ExchangeBottomButton (null, true);
			}
			else {
				ActivateLatestItem ();
				ScrollToCurItem (true);
				BottomButtonsEnable(true);
			}
		}
	}

	//! 終了位置を取得.
	private int GetEndIndex( List<PELDETRO.MatchInfo> infoList, int begin ) {
		// Returns the index just before the first Event or Packed entry at or after begin, or
		// Count - 1 if there is none.
		int endIndex;

		for (endIndex = begin; endIndex < infoList.Count; endIndex++) {
			if ( infoList[endIndex].InfoType == PELDETRO.MatchInfoType.Event ||
			    infoList[endIndex].InfoType == PELDETRO.MatchInfoType.Packed ) {
				break;
			}
		}
		return (endIndex - 1);
	}

	//! ダミーの無い終了位置を取得.
	private int GetEndIndexNotDummy( PELDETRO.MatchInfo[] packedInfoArray ) {
		// Counts the non-dummy entries and returns that count minus one, with a floor of 0. For
		// example, [Normal, Normal, Dummy] gives 1.
		var idx = -1;
		foreach (var info in packedInfoArray) {
			if (info.InfoType == PELDETRO.MatchInfoType.Dummy) {
				continue;
			}
			idx++;
		}
		if (idx < 0) {
			idx = 0;
		}
		return idx;
	}

	//! 獲得YP合計取得.
	private int GetTotalGainYP( PELDETRO.MatchInfo[] infoArray ) {
		// Dummy entries add nothing. For example, GainYP values of 100 and 50 plus a Dummy with 30
		// give 150.
		var totalGainYp = 0;
		foreach (var info in infoArray) {
			if (info.InfoType == PELDETRO.MatchInfoType.Dummy) {
				continue;
			}
			totalGainYp += info.GainYP;
		}
		return totalGainYp;
	}
	
	//! 試合結果確認済のリストアイテムをマスクしないで表示.
	private void DispResultConfirmedItem() {
		// Dummy rows are excluded here; UnmaskDummy handles them.
		foreach (var item in MatchList.Items) {
			var listitem = item.gameObject.GetComponentInChildren<ListItem_Pennant_MatchList>();
			if (listitem != null && listitem.IsConfirm() && listitem.ResultInfo.InfoType != PELDETRO.MatchInfoType.Dummy) {
				listitem.DispResultImmediately();
			}
		}
	}
	
	//! マッチダイジェストボタンをタップしたとき.
	private void DidTapDispDigest() {
		// Passes the selected item's match info to the owner's digest handler.
		DidTapDigestDelegate(curSelectedListItem.ResultInfo);
	}
	
	//! 戦績情報ボタンをタップしたとき.
	private void DidTapScoreboard()
	{
		// Passes the selected item's match info to the owner's scoreboard handler.
		DidTapScoreBoardDelegate(curSelectedListItem.ResultInfo);
	}
	
	//! 確認（演出スキップ）ボタンをタップしたとき.
	private void DidTapConfirmEvent() {
		// Packed entries open the packed result window, and all other types go through the event
		// result work.
		if (curSelectedListItem.ResultInfo.InfoType == PELDETRO.MatchInfoType.Packed) {
			DispPackedGameResult ( curSelectedListItem );
		}
		else {
			DispPennantEventResult( curSelectedListItem );
		}

	}

	//! パック試合の結果を表示する.
	private void DispPackedGameResult( ListItem_Pennant_MatchList curItem ) {
		// Uses the same two-stage window pattern as DidTapPackageInspection, but confirms with
		// this entry's EndGameNum and its own GainYP.
		var info = curItem.ResultInfo;
		if (info.IsConfirm == true) {
			return;
		}
		var ewObj = PennantEventWindowFactory.CreateEventWindow((int)EventWindowType.PackedResult);
		if (ewObj == null) { //動作確認用.
			PennantMatchListHelper.RequestConfirmedGame(info.PennantID, info.EndGameNum, info.GainYP, (isError) => {
				if (isError) {
					// ペナントストップしてる場合を考慮してリセット.
					ResetDisp();
					return;
				}
				info.Confirmation();
				DidClosePackedResultWindow(curItem);
			});
			return;
		}
		var view = ewObj.go.GetComponentInChildren<View_PennantCollect>();
		view.InitDispPackedEvent(info);
		
		var window = ewObj.go.GetComponentInChildren<PennantEventWindow>();
		window.DidTapAction = () => {
			window.DidMoveAction = null;
			PennantMatchListHelper.RequestConfirmedGame ( info.PennantID, info.EndGameNum, info.GainYP, ( isError ) => {
				
				if (isError) {
					// ペナントストップしてる場合を考慮してリセット.
					window.Close();
					ResetDisp();
					MCUIManager.SharedInstance.LockInput = false;
					return;
				}
				
				window.DidMoveAction = () => {
					window.Close();
					DidClosePackedResultWindow(curItem);
				};
				// 確認した通常試合の情報に置き換えて、試合結果セクションを更新.
				info.Confirmation ();
				window.Move();
			});
		};

		window.DidMoveAction = () => {
			var event_self = ewObj.go.GetComponentInChildren<View_PennantEventSecretary>();
			if (event_self.IsInit == false) {
				return;
			}
			event_self.DispStart();
		};
		window.Move();
	}

	//! パック試合結果のウィンドウを閉じた.
	private void DidClosePackedResultWindow( ListItem_Pennant_MatchList curItem ) {
		// After the update check, the item is deselected and relocked, and the next unconfirmed
		// item is activated. When none are left, the event layout is shown with no selection.
		if (IsPennantUpdate ()) {
			return;
		}

		TopResultInfo.UpdateDisp (curItem.ResultInfo);
		curItem.SetSelected (false);
		curItem.ChangeLockState ( true );
		if (IsExistNocheck() == false) { // まとめて確認.
			ExchangeBottomButton (null, false);
		}
		else {
			ActivateLatestItem ();
			ScrollToCurItem (true);
		}
	}

	//! ペナント戦のイベントを表示する.
	private void DispPennantEventResult( ListItem_Pennant_MatchList curItem ) {
		// The PennantClass is read before the work starts, so a promotion can be detected once it
		// completes. The callback re-enables the buttons on every outcome, including errors.
		var info = curItem.ResultInfo;
		if (info.IsConfirm == true) {
			return;
		}
		BottomButtonsEnable(false);

		if (eventResultWork == null) {
			// Created on first use and then reused for later event confirmations.
			eventResultWork = gameObject.AddComponent<MatchListEventResultWork>();
		}
		var beforePennantClass = (PELDETRO.Pennant.PennantClass)YTSApp.SharedInstance.MyUser.Info.Static.PennantClass;
		eventResultWork.StartWork(info, (isError) => {
			BottomButtonsEnable(true);

			if (isError) {
				return;
			}

			if (IsPennantUpdate ()) {
				return;
			}
			
			// 演出終了後.
			Action didConfirm = () => {
				// didConfirm runs the same list update as DidPlayAnimation, and also locks the
				// item and shows the event layout when nothing is left.
				var curIdx = MatchList.Items.FindIndex(i => i == curItem);
				ConfirmedDummy( GetInfoIndexFrom ( curItem ) );
				TopResultInfo.UpdateDisp(info);
				if (IsPaging()) {
					paging.GoTo ( paging.PageIndex + 1 );
				}
				else {
					UnmaskDummy( curIdx + 1 );
					curItem.SetSelected(false);
					curItem.ChangeLockState(true);
					if (IsExistNocheck() == false) { // まとめて確認.
						ExchangeBottomButton(null, false);
					}
					else {
						ActivateLatestItem ();
						ScrollToCurItem ( true );
					}
				}
			};
			
			// ペナントステージが昇格していたら、背景・環境文をアップデートする.
			var afterPennantClass = (PELDETRO.Pennant.PennantClass)YTSApp.SharedInstance.MyUser.Info.Static.PennantClass;
			// When the class changed, the display and BGM change runs first, and didConfirm is
			// called from its completion callback.
			if (parentSC.IsChangeDispAndBGM( beforePennantClass, afterPennantClass ) ) {
				parentSC.ChangeDispAndBGM( () => didConfirm() );
			}
			else {
				didConfirm();
			}
		});
	}
	
	//! ペナント画面にリエントリする.
	private void ReenterPennant() {
		// Input stays locked until the navigation callback reports completion.
		MCUIManager.SharedInstance.LockInput = true;
		YTSScreenNavigator.SharedInstance.GoToScenePennant(isDone=>{
			MCUIManager.SharedInstance.LockInput = false;
		});
	}
	
	//! リセット.
	private void ResetDisp() {
		
		// リスト初期化.
		if (MatchList.Items.Count > 0) {
			// ページスキップ削除.
			var pageSkip = MatchList.Items[MatchList.Items.Count - 1].gameObject.GetComponentInChildren<ListItem_Pennant_PageSkip>();
			// The trailing page-skip row is removed before the rebuild, because InitList appends
			// it again when needed.
			if(pageSkip != null) {
				MatchList.RemoveAt(MatchList.Items.Count - 1, false);
			}
		}
		StartCoroutine(InitList(parentSC.MatchInfoList));
	}

	//! まとめて確認ボタンをタップしたとき.
	private void DidTapAllCheck() {
		// The dialog's first callback runs the controller's AllCheck, and the second does nothing.
		var dialog = ((GameObject)(GameObject.Instantiate(GoDialogConfirmAllCheck))).GetComponent<View_Dialog_PennantMatchListSkipCheck>();
		dialog.Init(
			()=>parentSC.AllCheck(),
			()=>{}
			);
	}

	//! 現在アイテムへスクロール.
	private void ScrollToCurItem( bool isAnimation ) {
		// Looks up the UIListItem component, because MatchList.Items holds those, then scrolls to
		// its position.
		if (curSelectedListItem == null) {
			return;
		}
		var item = curSelectedListItem.gameObject.GetComponent<UIListItem>();
		var idx = MatchList.Items.FindIndex(i => i == item);
		MatchList.ScrollAt(idx, isAnimation);
	}
	#endregion

	//! ペナントがアップデートされているかを取得.
	private bool IsPennantUpdate() {
		// Reads the cached RocPennantUpdate response. The as cast yields null if the cache holds
		// another type.
		var netCache = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocPennantUpdate]
			as PELDETRO.Net.RocPennantUpdate;
		return PennantHelper.IsPennantUpdate (netCache);
	}

	#region ----- Helper -----

	//! YP更新.
	private void UpdateDispYP() {
		var playerInfo = YTSApp.SharedInstance.MyUser.Info;
		// The "#,0" format adds group separators in the current culture; for example, 12345
		// becomes 12,345.
		Labels["PGM_YPNum"].text = playerInfo.Static.Yp.ToString("#,0");
	}
	#endregion
}
