/*
 * Abstract base for the screens that pick a base card to mix. It loads the candidate list, runs it
 * through a card filter view, and shows the result one page at a time with a page-skip item at the
 * end. Init only binds controls and stores the shared data; Start waits for that data before
 * building the views, so the screen stays empty until Init is called. Subclasses supply the title,
 * filter type, candidates, empty-list warning and tap handler, and may hook in after filtering and
 * after each item is created.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using PELDETRO;

public abstract class Screen_CardMixSelectBase : MCView
{
	public UIList List;
	public GameObject CardFilterAnchor;
	public GameObject WarningGO;

	protected View_CardFilter m_cardFilterView = null;
	protected CardMixData m_commonData = null;
	protected OwnPlayerCard[] m_selectableCardList = null;    // チェック済の全選手リスト
	protected OwnPlayerCard[] m_sortedCardList = null;        // 選手画像リストで実際に表示している選手リスト
	protected View_ListItem_PageSkip m_pageSkip = null;

	protected abstract string TitleText { get; }
	protected abstract CardFilterType CardFilterType { get; }

	protected abstract OwnPlayerCard[] GetSelectablePlayerList();
	protected abstract string NoPlayerWarnText { get; }
	protected abstract void DidTapPlayer(PELDETRO.OwnPlayerCard owner);

	/// <summary>
	/// Unsubscribes both handlers, and destroys the page-skip object explicitly.
	/// </summary>
	protected override void OnDestroy()
	{
		//イベント削除
		if( m_cardFilterView != null ){
			m_cardFilterView.DidChangeEvent -= DidChangeFilter;
		}
		if( m_pageSkip != null ){
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}

		base.OnDestroy();
	}

	IEnumerator Start()
	{
		// Polls once per frame until Init has supplied the shared data.
		while(m_commonData == null){ yield return null; }

		m_cardFilterView = MCUIManager.CreateChild(CardFilterAnchor, View_CardFilter.Prefab).GetComponent<View_CardFilter>();
		m_cardFilterView.DidChangeEvent += DidChangeFilter;

		m_pageSkip = View_ListItem_PageSkip.Create();
		// Starts with zero items; the real count and page are set later in UpdateDisp.
		m_pageSkip.Init(0, 0);
		m_pageSkip.DidChangeEvent += DidChangePage;

		Labels["PGM_MenuTitle"].text = TitleText;
		m_selectableCardList = GetSelectablePlayerList();

		// InitInternal runs after the filter view is set up and the candidate list is loaded, so
		// subclass setup can rely on both.
		m_cardFilterView.Init(CardFilterType, List);
		InitInternal();
		if (YTSApp.SharedInstance.IsTutorial)
		{ UpdateDisp_Tutorial(); }
		else
		{ UpdateDisp(m_commonData.SelectMainLastPageIndex); }
	}

	/// <summary>
	/// 引数でとってきた配列で初期化を行う。
	/// ★ページ切り替えは2回通るのを防ぐため、引数の捕捉のみする。
	/// </summary>
	public void Init(CardMixData data)
	{
		InitInternalLabel();
        InitInternalButton();
		m_commonData = data;
	}

	/// <summary>
	/// 派生先での初期化に使う
	/// </summary>
	protected virtual void InitInternal(){}

	void DidChangePage(View_ListItem_PageSkip sender)
	{ UpdateDispPage(); }
	void DidChangeFilter()
	{ UpdateDisp(); }

	protected void UpdateDisp(int page = 0)
	{
		//選手０人で初回起動時のみ特別扱い
		if(m_selectableCardList.Length == 0){ UpdateDispEmpty(NoPlayerWarnText); return; }

		// The filter view sorts and filters the full list, then subclasses may narrow it further.
		// If that leaves nothing, the generic filter warning is shown instead of the no-player
		// text.
		m_sortedCardList = m_cardFilterView.Apply(m_selectableCardList);
		DidApplyCardFilter();

		if(m_sortedCardList.Length == 0)
		{ UpdateDispEmpty(Localization.instance["FILTER_SORT_WARNING"]); return; }

		WarningGO.SetActive(false);

		//ここに来た時点でdisable状態になることはないので即初期化可能
		if( m_pageSkip != null ){
			// The page control is reset to the new item count and the requested page. A filter
			// change passes no page, so it restarts at page 0.
			m_pageSkip.Init(m_sortedCardList.Length, page);
			UpdateDispPage();
		}
	}

	void UpdateDispEmpty(string warnText)
	{
		// Takes the page-skip item out of List.Items before ClearItems runs; it is added back only
		// by UpdateDispPage.
		if( m_pageSkip != null ){
			m_pageSkip.Init(0, 0);
			List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		}
		
		List.ClearItems();
		WarningGO.SetActive(true);
		Labels["PGM_WarningText"].text = warnText;
	}

	/// <summary>
	/// 派生先でソート結果に何か加工したいときに
	/// </summary>
	protected virtual void DidApplyCardFilter() { }

	void UpdateDispPage()
	{
		// Same detach-then-clear order as in UpdateDispEmpty, so the page-skip item can be
		// appended again after this page's players.
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.ClearItems();
		List.Reposition();

		int topIdx = m_pageSkip.GetNowPageTopIndex();
		// Builds items only for the current page's slice, from the page's top index for the page's
		// item count.
		for(int i=0; i<m_pageSkip.GetNowPageItemLength(); i++)
		{
			var card = m_sortedCardList[topIdx + i];

			// The list item type follows the current filter, and taps go to the subclass's
			// DidTapPlayer.
			View_ListItem_Player_Base li = View_ListItem_Player_Base.CreateListItemByCardFilter(List, m_cardFilterView.Filter);
			li.Init(card);
			li.DidTap = DidTapPlayer;
			li.SetEnableCardSeason();
			OnCreateListItemPlayer(li, card);
		}

		// The page-skip item is added again after the player items, then the list is laid out once
		// more.
		m_pageSkip.AddListItem(List);
		List.Reposition();
	}

	protected virtual void OnCreateListItemPlayer(View_ListItem_Player_Base listitem, OwnPlayerCard card)
	{}

	//
	// チュートリアル専用
	//
	void UpdateDisp_Tutorial()
   {
		if (!YTSApp.SharedInstance.IsTutorial) { return; }
		SortCardList_Tutorial();
		WarningGO.SetActive(false);
		if (m_pageSkip != null)
		{
			// The tutorial ignores filtering but still restores the page index saved in the shared
			// data.
			int page = m_commonData.SelectMainLastPageIndex;
			m_pageSkip.Init(m_sortedCardList.Length, page);
			UpdateDispPage();
		}
		// Dragging is turned off so the tutorial list cannot be scrolled.
		List.DraggablePanel.enabled = false;
	}

	void SortCardList_Tutorial()
	{
		if(!YTSApp.SharedInstance.IsTutorial){ return; }

		CardFilter filter = new CardFilter();
		filter.SortFilter = CardFilter.SortFilterType.Newer;
		// Tutorial order is a plain newest-first sort of all candidates, bypassing the filter
		// view.
		m_sortedCardList = filter.Apply(m_selectableCardList);

		// 入手したての選手の番号を前に固定する
		var excellent = m_sortedCardList.Where(i => i.Index == 25);
		// The card with Index 25 moves to the front while the rest keep their order, for example
		// [30, 25, 12] becomes [25, 30, 12].
		m_sortedCardList = excellent.Concat(m_sortedCardList.Where(i => i.Index != 25)).ToArray();
	}
}
