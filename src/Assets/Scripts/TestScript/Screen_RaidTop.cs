/*
 * Shows the player's raid list as pages of rows, with a header for rank and contribution points
 * and a live game-point readout. Init hands in the shared RaidScreen, and Start waits for it
 * before it wires the player-sync event, a five-second refresh, the page skipper and the filter,
 * and then builds the list. UpdateList sorts the cached raid list with the current filter and
 * sizes the pager. UpdateDisp then rebuilds only the rows of the current page, keeping the pager
 * and notes items across rebuilds. Each tap handler sets a shared flag and disables buttons until
 * a mode change fails or a request returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Raid;

public class Screen_RaidTop : MCView, IViewReloadable {
	public UIList List;
	public View_RaidFilter RaidListFilter;

	public GameObject NoneTitleNowlistPrefab;
	public GameObject NoneTitleResultPrefab;
	public GameObject NonePrefab;

	/// <summary>
	/// Page indexes are static, one per list mode, so a newly created screen reopens on the page
	/// the previous one showed; OnDestroy and Reload write them.
	/// </summary>
	private static int LastPageIndexNow = 0;
	private static int LastPageIndexResult = 0;

	private bool m_bNowMode;
	/// <summary>
	/// Routes to the static index of the current mode, which Init fixes from RaidScreen.NowMode;
	/// before Init, m_bNowMode is false, so the result index is used.
	/// </summary>
	private int LastPageIndex{
		get{
			if(m_bNowMode){
				return LastPageIndexNow;
			}else{
				return LastPageIndexResult;
			}
		}
		set{
			if(m_bNowMode){
				LastPageIndexNow = value;
			}else{
				LastPageIndexResult = value;
			}
		}
	}

	// Common Data.
	private RaidScreen m_commonData;
	private RaidInfo[] m_raidInfoList;
	private View_ListItem_PageSkip m_pageSkip;
	/// <summary>
	/// The notes row is created on the first UpdateDisp and reattached on later ones rather than
	/// rebuilt.
	/// </summary>
	private UIListItem m_notisListItem;
	/// <summary>
	/// Set by any tap handler to block further taps; cleared only when DidChangeMode reports
	/// failure or the lose-finish request returns.
	/// </summary>
	private bool m_bButtonTaped = false;
	
	/// <summary>
	/// リソースの解放.
	/// </summary>
	protected override void OnDestroy(){
		if(m_pageSkip != null){
			// Saving the page before the pager is destroyed lets the next instance in the same
			// mode restore it.
			LastPageIndex = m_pageSkip.PageIndex;
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		// This event is subscribed through the type rather than an instance, so it must be removed
		// here or it would keep calling into this destroyed view.
		RocPlayerSync.DidChangeEvent -= DidChangePlayerSync;
		RaidListFilter.DidChangeEvent -= DidChangeRaidFilter;
		base.OnDestroy ();
	}

	/// <summary>
	/// 開始.
	/// </summary>
	/// <returns>The start.</returns>
	private IEnumerator Start(){
		// Waits frame by frame until Init has supplied the shared data, since UpdateList and the
		// mode-dependent page index need it.
		while(m_commonData == null){
			yield return null;
		}

		DidChangePlayerSync(YTSApp.SharedInstance.MyUser.Info.Static);
		RocPlayerSync.DidChangeEvent += DidChangePlayerSync;
		// Refreshes the game-point readout every five seconds, starting five seconds in; the
		// method is found by its name string, so renaming UpdateDispPlayerInfo silently stops it.
		InvokeRepeating("UpdateDispPlayerInfo", 5.0f, 5.0f);
		
		// Pege Skip.
		m_pageSkip = View_ListItem_PageSkip.Create();
		m_pageSkip.DidChangeEvent += DidChangePage;
		RaidListFilter.DidChangeEvent += DidChangeRaidFilter;
		UpdateList();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init(RaidScreen data){
		m_commonData = data;
		this.InitInternalLabel();
		this.InitInternalSprite();

		// Chooses which static page index LastPageIndex reads and writes.
		m_bNowMode = m_commonData.NowMode == RaidScreen.Mode.NowList;

		//TopBar追加
		Screen_Banner.Open(transform.Find("_Banner"), Screen_Banner.Category.Raid, 96);
	}

	#region eventHandler
	/// <summary>
	/// ページスキップの更新処理.
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void DidChangePage(View_ListItem_PageSkip sender){
		UpdateDisp();
	}

	/// <summary>
	/// プレイヤー情報の更新処理.
	/// </summary>
	/// <param name="ro">Ro.</param>
	private void DidChangePlayerSync(RocPlayerSync ro){
		UpdateDispPlayerInfo();
	}

	/// <summary>
	/// ソートのフィルター更新処理.
	/// </summary>
	private void DidChangeRaidFilter(){
		UpdateList();
	}
	#endregion

	#region update
	/// <summary>
	/// プレイヤー情報を表示更新.
	/// </summary>
	private void UpdateDispPlayerInfo(){
		RocPlayerSync ro = YTSApp.SharedInstance.MyUser.Info.Static;

		Labels["PGM_GamePointNow"].text = ro.GamePointForDisplay.ToString();
		Labels["PGM_GamePointNow"].color = RaidHelper.GetGamePointDispColor(ro.GamePointForDisplay);
		Labels["PGM_GamePointMax"].text = ro.MaxGamePointForDisplay.ToString();

		// A fully recovered gauge shows a fixed text; otherwise the full-recovery Unix time is
		// formatted into the localized template.
		if (ro.IsFullRecoveryOfGamePoint){
			Labels["PGM_BattleState"].text = Localization.instance["RAID_TOP_GP_0"];
		}else{
			string recoveryTime = ro.FullRecoveryTimeOfGamePoint.UnixTimeToTimeString();
			Labels["PGM_BattleState"].text = string.Format(Localization.instance["RAID_TOP_GP_1"], recoveryTime);
		}
	}

	/// <summary>
	/// リスト更新.
	/// </summary>
	private void UpdateList(){
		RocRaidInfoList rocInfoList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidInfoList] as RocRaidInfoList;
		// Sorting uses the filter object owned by View_RaidFilter, so after a sort change there
		// and its event, this produces a re-sorted list.
		m_raidInfoList = RaidHelper.GetSortedRaidInfoList(rocInfoList.RocRaidInfo, RaidListFilter.Filter);
		// The pager is sized to the total raid count and then moved to the remembered page; with
		// zero raids, the empty layout is built instead of rows.
		m_pageSkip.Init(m_raidInfoList.Length, 0);
		m_pageSkip.SetPageIndex(LastPageIndex);
		UpdateDispHeader();
		if(m_raidInfoList.Length != 0){
			UpdateDisp();
		}else{
			UpdateDispEmpty();
		}
	}

	private void UpdateDispEmpty(){
		// List Item.
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.ClearItems(true);
		// The empty layout is a mode-specific title, a message row and a notes row, and the same
		// NowList check picks all their texts.
		if (m_commonData.NowMode == RaidScreen.Mode.NowList) {
			List.CreateItem(NoneTitleNowlistPrefab);
		} else {
			List.CreateItem(NoneTitleResultPrefab);
		}

		MCSimpleView noneInfo = List.CreateItem (NonePrefab).GetComponent<MCSimpleView> ();
		noneInfo.InitLabel ();

		ListItem_RaidTop_Notes notes = List.CreateItem (ListItem_RaidTop_Notes.Prefab).GetComponent<ListItem_RaidTop_Notes> ();
		if (m_commonData.NowMode == RaidScreen.Mode.NowList) {
			noneInfo.Labels ["PGM_Text"].text = Localization.instance ["RAID_TOP_WARNING_0"];
			notes.Init (Localization.instance ["RAID_TOP_WARNING_1"], Localization.instance ["RAID_TOP_WARNING_2"]);
		} else {
			noneInfo.Labels ["PGM_Text"].text = Localization.instance ["RAID_TOP_WARNING_3"];
			notes.Init (Localization.instance ["RAID_TOP_WARNING_4"], Localization.instance ["RAID_TOP_WARNING_5"]);
		}
		List.Reposition (true);
	}

	/// <summary>
	/// ヘッダー表示を更新する.
	/// </summary>
	private void UpdateDispHeader(){
		RocPlayerRaidInfo ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPlayerRaidInfo] as RocPlayerRaidInfo;

		// Player Info
		Labels["PGM_PlayerRank"].text = ro.RankingNow.ToString();
		Labels["PGM_GetNum"].text = ro.ContributionPoint.ToString();

		bool isEvent = RaidScreen.IsRaidEventTime;
		Sprites["RaidSetIcon"].spriteName = isEvent ? "Ranking_Event" : "Ranking_Daily";
		Sprites["RankingTitle"].spriteName = isEvent ? "Owner_RankingTitleEV" : "Owner_RankingTitle";
		Sprites["BonusIcon"].spriteName = isEvent ? "Item_EP_mini" : "Item_SK_mini";
		
		// 前回のランキングと比較して+-を逆に切り替える。
		if(ro.RankingNow == 0){
			Sprites["RankIcon"].enabled = false;
			Labels["PGM_PlayerRank"].text = "-";
		}else{
			if(ro.RankingOldCache == 0){
				Sprites["RankIcon"].spriteName = "RankIcon_Stay";
			}else if(ro.RankingNow > ro.RankingOldCache){
				Sprites["RankIcon"].spriteName = "RankIcon_Down";
			}else if(ro.RankingNow < ro.RankingOldCache){
				Sprites["RankIcon"].spriteName = "RankIcon_Up";
			}else{
				Sprites["RankIcon"].spriteName = "RankIcon_Stay";
			}
		}
		
		// Called only after the icon has been picked, so the comparison above used the cached
		// value from before this refresh.
		ro.UpdateRankingOld();
	}

	/// <summary>
	/// リストの表示を更新する.
	/// </summary>
	private void UpdateDisp(){
		// ページだけは保持したいので、一度リストから削除して後でAddしてもらう。
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());

		// The notes row is detached too, so it survives the clear and can be appended again after
		// the new page.
		if (m_notisListItem != null) {
			List.Items.Remove(m_notisListItem);
		}
		List.ClearItems(true);
		List.Reposition(true);
		
		// リストアイテムを生成する
		int topIndex = m_pageSkip.GetNowPageTopIndex();
		View_ListItem_RaidInfo listItem;
		for (int i = 0; i < m_pageSkip.GetNowPageItemLength(); i++) {
			RaidInfo info = m_raidInfoList[topIndex + i];
			
			// Active raids get a start button and won ones a claim button; the rest get two
			// buttons, one to check the result and one to finish. The shared
			// View_ListItem_RaidInfo then fills the common team and point fields.
			if(info.IsActive){
				listItem = List.CreateItem(ListItem_RaidTop_Rival.Prefab).GetComponent<View_ListItem_RaidInfo>();
				listItem.GetComponent<ListItem_RaidTop_Rival>().Init(info, DidTapListItemStart);
			}else if(info.IsWon){
				listItem = List.CreateItem(ListItem_RaidTop_Win.Prefab).GetComponent<View_ListItem_RaidInfo>();
				listItem.GetComponent<ListItem_RaidTop_Win>().Init(info, DidTapListItemWonTake);
			}else{
				listItem = List.CreateItem(ListItem_RaidTop_Lose.Prefab).GetComponent<View_ListItem_RaidInfo>();
				listItem.GetComponent<ListItem_RaidTop_Lose>().Init(info, DidTapListItemLoseCheck, DidTapListItemLoseFinish);
			}
			listItem.Init(info);
		}

		// ページを追加
		m_pageSkip.AddListItem(List);
		// 注意事項
		if (m_notisListItem == null) {
			m_notisListItem = List.CreateItem (ListItem_RaidTop_Notes.Prefab);
			ListItem_RaidTop_Notes notes = m_notisListItem.GetComponent<ListItem_RaidTop_Notes> ();
			if (m_commonData.NowMode == RaidScreen.Mode.NowList) {
				notes.Init (Localization.instance ["RAID_TOP_WARNING_1"], Localization.instance ["RAID_TOP_WARNING_2"]);
			} else {
				notes.Init (Localization.instance ["RAID_TOP_WARNING_4"], Localization.instance ["RAID_TOP_WARNING_5"]);
			}
		} else {
			List.AddItem (m_notisListItem);
		}
		List.Reposition(true);
	}
	#endregion

	#region buttonEvent
	/// <summary>
	/// [UI]ガチャのボタンイベント.
	/// </summary>
	private void DidTapGacha(){
		// Like the other tap handlers, the flag and disabled buttons block a second navigation
		// until DidChangeMode reports a failure. During raid event time this opens the box gacha;
		// otherwise it opens the scout scene.
		if (m_bButtonTaped) {
			return;
		}
		m_bButtonTaped = true;
		IsEnableButton = false;
		if (RaidScreen.IsRaidEventTime) {
			YTSScreenNavigator.SharedInstance.GoToSceneBoxGacha (DidChangeMode);
		} else {
			YTSScreenNavigator.SharedInstance.GoToSceneScout (DidChangeMode);
		}
	}

	/// <summary>
	/// [UI]ミッションのボタンイベント.
	/// </summary>
	private void DidTapMission(){
		if (m_bButtonTaped) {
			return;
		}
		m_bButtonTaped = true;
		IsEnableButton = false;
		
		YTSScreenNavigator.SharedInstance.GoToSceneMission(false, DidChangeMode);
	}

	/// <summary>
	/// [UI]リストボタンイベント.
	/// </summary>
	/// <param name="info">Info.</param>
	private void DidTapListItemStart(RaidInfo info){
		if (m_bButtonTaped) {
			return;
		}
		m_bButtonTaped = true;
		IsEnableButton = false;

		m_commonData.ChangeDetailMode(info.RaidID, info.RaidTemplateID, DidChangeMode);
	}
	
	/// <summary>
	/// [UI]リストボタンイベント.
	/// </summary>
	/// <param name="info">Info.</param>
	private void DidTapListItemWonTake(RaidInfo info){
		if (m_bButtonTaped) {
			return;
		}
		m_bButtonTaped = true;
		IsEnableButton = false;

		m_commonData.ChangeGameResultMode(info.RaidID, info.RaidTemplateID, DidChangeMode);
	}

	/// <summary>
	/// [UI]リストボタンイベント.
	/// </summary>
	/// <param name="info">Info.</param>
	private void DidTapListItemLoseCheck(RaidInfo info){
		if (m_bButtonTaped) {
			return;
		}
		m_bButtonTaped = true;
		IsEnableButton = false;
		
		m_commonData.ChangeGameResultMode(info.RaidID, info.RaidTemplateID, DidChangeMode);
	}
	
	/// <summary>
	/// [UI]リストボタンイベント.
	/// </summary>
	/// <param name="info">Info.</param>
	private void DidTapListItemLoseFinish(RaidInfo info){
		if (m_bButtonTaped) {
			return;
		}
		m_bButtonTaped = true;
		IsEnableButton = false;
		
		// Unlike the other list taps, this keeps the screen: it sends the result request itself,
		// re-enables input whatever the outcome, and reloads the list only when the response has
		// no error.
		RaidHelper.RequestGameResultToServer(info.RaidID, info.RaidTemplateID, (NetResponse res)=> {
			// The callback can arrive after the screen is gone, so it touches nothing once
			// destroyed.
			if(IsDestroyed){
				return;
			}
			IsEnableButton = true;
			m_bButtonTaped = false;
			if (!res.IsError) {
				Reload();
			}
		});
	}

	/// <summary>
	/// [UI]ランキングのボタンイベント.
	/// </summary>
	private void DidTapRanking(){
		if (m_bButtonTaped) {
			return;
		}
		m_bButtonTaped = true;
		IsEnableButton = false;
		
		m_commonData.ChangeMode(RaidScreen.Mode.Ranking, DidChangeMode);
	}

	/// <summary>
	/// モード切り替えリクエスト結果.
	/// モード変更で失敗したものだけが処理しに来る。
	/// 成功した場合はこのクラスは破棄されているのでどうなるか分からない。
	/// </summary>
	/// <param name="bSuccess">If set to <c>true</c> b success.</param>
	private void DidChangeMode(bool bSuccess){
		if (IsDestroyed) {
			return;
		}
		if (bSuccess) {
		} else {
			// Failure leaves this screen in place, so clearing the flag and re-enabling buttons
			// lets the player tap again.
			m_bButtonTaped = false;
			IsEnableButton = true;
		}
	}
	#endregion

	public void Reload ()
	{
		// Fetches the latest raid list, then keeps the current page before rebuilding; a failed
		// request or a destroyed screen leaves the display as it was.
		RaidHelper.LastInfoListRequestToServer (delegate(bool bSuccess) {
			if (IsDestroyed || !bSuccess){
				return;
			}
			if(m_pageSkip != null){
				LastPageIndex = m_pageSkip.PageIndex;
			}
			UpdateDispHeader();
			UpdateList();
		});
	}
}
