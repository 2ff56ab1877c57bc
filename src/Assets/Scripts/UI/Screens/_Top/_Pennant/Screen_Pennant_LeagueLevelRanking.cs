/*
 * Screen showing one page of league-level ranking rows, with a page skipper, a filter dialog, a
 * user search and a "my ranking" button. Init makes no request: it draws whatever ranking response
 * the net cache already holds. Each user action clones m_pageInfo, changes the copy, and passes it
 * to UpdateConnect, which requests from the server, checks the result and then calls UpdateDisp.
 * UpdateDisp is the one place that stores m_ro and m_pageInfo, tells m_didChange, rebuilds the
 * list and records the skipper index. A failed request can then put the skipper back to that
 * index. The search dialog calls UpdateDisp directly, because it has already requested and checked
 * its result.
 */
using PELDETRO;
using UnityEngine;
using System;
using PELDETRO.Pennant;

public class Screen_Pennant_LeagueLevelRanking : MCView {
	public UIList List;
	public GameObject AttentionPanelRoot;
	/// <summary>
	/// Last ranking response drawn; always paired with m_pageInfo by UpdateDisp.
	/// </summary>
	private PELDETRO.Net.RocPennantRankingInfoList m_ro;
	private PELDETRO.Pennant.LeagueLvRankingPageInfo m_pageInfo;
	private View_ListItem_PageSkip m_pageSkip;
	private System.Action<int, PELDETRO.UserType, Action<bool>> m_didTapListItem;
	private System.Action<PELDETRO.Pennant.LeagueLvRankingPageInfo> m_didChange;
	/// <summary>
	/// Skipper index of the last page actually shown; UpdateConnect restores it when a request
	/// fails.
	/// </summary>
	private int m_prevPageIndex = 0;

	private GameObject m_listItemPrefab;
	private GameObject ListItemPrefab { get {
			// The prefab is loaded on first use and cached for later rebuilds.
			if (m_listItemPrefab == null) {
				m_listItemPrefab = Resources.Load("_Pennant/ListItem_LeagueLVRanking") as GameObject;
			}
			return m_listItemPrefab;
		}}

	protected override void OnDestroy() {
		if (m_pageSkip != null) {
			// The handler is unsubscribed before the skipper object is destroyed.
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
			m_pageSkip = null;
		}

		base.OnDestroy();
	}

	public void Init(PELDETRO.Pennant.LeagueLvRankingPageInfo pageInfo, System.Action<PELDETRO.Pennant.LeagueLvRankingPageInfo> didChange, System.Action<int, PELDETRO.UserType, Action<bool>> didTapListItem) {
		InitInternalLabel();
		InitInternalButton();

		m_pageSkip = View_ListItem_PageSkip.Create();
		m_pageSkip.DidChangeEvent += DidChangePage;

		m_didChange = didChange;
		m_didTapListItem = didTapListItem;

		PELDETRO.Net.RocPennantRankingInfoList cache = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocPennantRankingInfoList] as PELDETRO.Net.RocPennantRankingInfoList;
		UpdateDisp(pageInfo, cache);
	}

	private System.Collections.IEnumerator ScreenOutAndIn() {
		MCUIManager.SharedInstance.LockInput = true;

		// The list is moved far off-screen for 0.2 seconds while input is locked, then put back
		// and repositioned, so new rows are out of view until they are laid out.
		List.transform.localPosition = new Vector3(0, -3000f, 0);
		yield return new WaitForSeconds(0.2f);
		List.transform.localPosition = Vector3.zero;
		List.Reposition();

		MCUIManager.SharedInstance.LockInput = false;
	}

	//リストデータを更新する！
	private void UpdateDisp(PELDETRO.Pennant.LeagueLvRankingPageInfo pageInfo, PELDETRO.Net.RocPennantRankingInfoList ro)
	{
		m_ro = ro;
		m_pageInfo = pageInfo;
		// m_didChange is told first, before the early returns below, so it also hears about the
		// calc state and the empty state.
		m_didChange.Invoke(m_pageInfo);		//Viewに通達

		//ラベル更新
		Labels["PGM_LabelListChange"].text = m_pageInfo.FilterMode.ToName();

		//リスト更新
		m_pageSkip.Init(10 * m_ro.TotalNumPage, m_ro.NumPage - 1);

		// The skipper item is taken out of List.Items before ClearItems and added back after the
		// rows by AddListItem.
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.ClearItems();

		//Calc
		AttentionPanelRoot.SetActive(false);
		// The calc state and the empty state both return before rows are built, the skipper is
		// re-added or m_prevPageIndex is updated.
		if( m_ro.CalcRanking == PELDETRO.Pennant.LeagueLvRankingPageInfo.RANKING_CULC ) {
			SetAttentionPanelToNowStart();
			return;
		}

		if (m_ro.PennantRankingInfoList.Length <= 0) {
			SetAttentionPanelToNoUser();
			return;
		}

		StartCoroutine(ScreenOutAndIn());
		for (int i = 0; i < m_ro.PennantRankingInfoList.Length; i++)
		{
			View_ListItem_LeagueLVRanking li = List.CreateItem(ListItemPrefab).GetComponent<View_ListItem_LeagueLVRanking>();
			li.Init(m_ro.PennantRankingInfoList[i]);
			li.DidTapBodyEvent += DidTapListItem;
		}

		m_pageSkip.AddListItem(List);
		// Updated only here, after a page with rows has actually been shown.
		m_prevPageIndex = m_pageSkip.PageIndex;

		PELDETRO.FirstDescriptHelper.CheckDisp(PELDETRO.FirstDescriptType.LeagueLevelRanking, gameObject);
	}

	private void UpdateConnect(PELDETRO.Pennant.LeagueLvRankingPageInfo pageInfo) {
		pageInfo.ToNetRequest((bool bSuccess, bool bPennantUpdate) => {
			// On failure, or when the pennant has ended, only the skipper is moved back;
			// m_pageInfo and the shown rows are unchanged.
			if( !bSuccess || bPennantUpdate ) {
				//エラー表示（ページスキッパーを戻す）

				m_pageSkip.SetPageIndex(m_prevPageIndex);
				return;
			}

			PELDETRO.Net.RocPennantRankingInfoList ro = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocPennantRankingInfoList] as PELDETRO.Net.RocPennantRankingInfoList;
			if( ro == null ) {
				//一旦、表示しない
				return;
			}

			//ここで、TargetIDを検索してなかったら、エラー表示。
			int myID = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
			// This check applies only to "my ranking" requests: if the user's own id is missing
			// from the rows, an error dialog is shown and the display is not changed.
			if( pageInfo.TargetID == myID ) {
				if( Array.FindIndex(ro.PennantRankingInfoList, (i) => i.PlayerId == myID) == -1 ) {
					//いません
					View_DialogClose dlg = CommonDialogFactory.CreateSystemWithClose();
					dlg.Init(Localization.instance["LEAGUE_LV_RANKING_ERROR1"]);
					return;
				}
			}

			//いない？
			if (ro.CalcRanking != PELDETRO.Pennant.LeagueLvRankingPageInfo.RANKING_CULC) {
				if (ro.PennantRankingInfoList.Length <= 0) {
					if (pageInfo.FilterMode == PELDETRO.Pennant.PennantFilterType.Friend) {
						//対象のユーザーが見つからない旨の表示（戻るボタンつきの警告ダイアログ）

						View_DialogClose dlg = CommonDialogFactory.CreateSystemWithClose();
						dlg.Init(Localization.instance["LEAGUE_LV_RANKING_ERROR2"]);
						return;
					}
				}
			}

			UpdateDisp(pageInfo, ro);
		});
	}

	private void SetAttentionPanelToNoUser() {
		AttentionPanelRoot.SetActive(true);
		UILabelChangeSpeedExtension label = AttentionPanelRoot.GetComponentInChildren<UILabelChangeSpeedExtension>();
		label.Play(Localization.instance["LEAGUE_LV_RANKING_ATTENTION_NO_USER"]);
	}
	private void SetAttentionPanelToNowStart() {
		AttentionPanelRoot.SetActive(true);
		UILabelChangeSpeedExtension label = AttentionPanelRoot.GetComponentInChildren<UILabelChangeSpeedExtension>();
		label.Play(Localization.instance["LEAGUE_LV_RANKING_ATTENTION_NOW_START"]);
	}

	private void DidTapFilter() {
		GameObject go = Instantiate(Resources.Load("_Pennant/Dialog_PennantSortFilter") as GameObject) as GameObject;
		PELDETRO.Pennant.Dialog_PennantSortFilter dlg = go.GetComponent<PELDETRO.Pennant.Dialog_PennantSortFilter>();
		dlg.Init(m_pageInfo.FilterMode, (PELDETRO.Pennant.PennantFilterType type) => {
			PELDETRO.Pennant.LeagueLvRankingPageInfo newPageInfo = m_pageInfo.Clone();
			// A filter change always starts again from page 1 with no target player.
			newPageInfo.TargetID = 0;
			newPageInfo.Index = 1;
			newPageInfo.FilterMode = type;

			UpdateConnect(newPageInfo);
		});
	}
	private void DidTapSearch() {
		PELDETRO.Pennant.View_Dialog_PennantUserSearch.Open(m_pageInfo, (PELDETRO.Pennant.LeagueLvRankingPageInfo pageInfo, PELDETRO.Net.RocPennantRankingInfoList ro) => {
			// The dialog has already requested and checked this result, so it goes straight to
			// UpdateDisp without UpdateConnect.
			UpdateDisp(pageInfo, ro);
		});
	}
	private void DidTapMyRanking() {
		PELDETRO.Pennant.LeagueLvRankingPageInfo newPageInfo = m_pageInfo.Clone();
		// Only TargetID changes; the current Index and filter are kept in the request.
		newPageInfo.TargetID = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
		UpdateConnect(newPageInfo);
	}

	private void DidChangePage(View_ListItem_PageSkip sender) {
		PELDETRO.Pennant.LeagueLvRankingPageInfo newPageInfo = m_pageInfo.Clone();
		newPageInfo.TargetID = 0;
		// Converts the skipper's zero-based index to the request's one-based page: PageIndex 0
		// gives Index 1.
		newPageInfo.Index = 1 + sender.PageIndex;

		UpdateConnect(newPageInfo);
	}

	private void DidTapListItem(PELDETRO.Net.RocPennantRankingInfo ro) {
		// The tapped player's id is passed with UserType.PC; the result callback does nothing.
		m_didTapListItem(ro.PlayerId, PELDETRO.UserType.PC, (bool bSuccess) => {
		});
	}
}
