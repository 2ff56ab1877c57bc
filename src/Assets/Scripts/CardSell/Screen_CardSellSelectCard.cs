/*
 * Lets the player check owned cards for sale from a filtered, paged list, then hands the checked
 * set to the confirm screen. Init stores the shared data and the sale limit; Start waits for that,
 * then InitDisp builds the sellable lists, switch, filter and page control. Each change to the
 * switch, filter or page rebuilds the visible rows from m_currentList. Checks live in
 * m_checkedCardList apart from the rows, so they survive page changes, and UpdateUI refreshes
 * counters, price and buttons after each selection change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

public class Screen_CardSellSelectCard : MCView
{
	public GameObject CardFilterAnchor;
	public GameObject WarningGO;
	public UIList List;
	public UISwitch MoreGreatSwitch;
	
	/// <summary>
	/// Static, so the chosen switch state carries over to later instances of this screen.
	/// </summary>
	private static bool IsDispAll = false;
	private CardSellData m_commonData;
	private OwnPlayerCard[] m_currentList;
	private OwnPlayerCard[] m_selectableCardListAll;
	private OwnPlayerCard[] m_selectableCardListUnderRarity;
	private View_CardFilter m_cardFilterView;
	private View_ListItem_PageSkip m_pageSkip;
	private int m_selectableMaxNum;
	/// <summary>
	/// Checked cards across all pages; the visible rows only mirror this list.
	/// </summary>
	private List<OwnPlayerCard>			m_checkedCardList = new List<OwnPlayerCard> ();
	/// <summary>
	/// Rows on the current page, kept so they can be ticked or unticked in place.
	/// </summary>
	private List<View_ListItem_Player_Base>	m_nowPageList  = new List<View_ListItem_Player_Base>(10);

	protected override void OnDestroy ()
	{
		if(m_cardFilterView != null)
		{
			m_cardFilterView.DidChangeEvent -= DidChangeFilter;
		}
		
		if (m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		
		base.OnDestroy ();
	}
	
	/// <summary>
	/// Init may run after this object starts, so InitDisp waits until the shared data is set.
	/// </summary>
	IEnumerator Start()
	{
		while (m_commonData == null)
		{
			yield return null;
		}

		// 選択カードのリストを作っていく
		InitDisp ();
	}
	
	public void Init(CardSellData data)
	{
		InitInternalLabel ();
		InitInternalButton ();

		m_commonData = data;
		
		Tm_parameter_control_list param_control = YTSParams.GetParamControl ();
		m_selectableMaxNum = param_control.sale_card_count;
	}
	
	private void InitDisp()
	{
		// 売却可能なカードのみ
		m_selectableCardListAll = Array.FindAll (YTSApp.SharedInstance.MyUser.CardList.List,
		                                      i => CardSellHelper.IsSelectableCardSell(i)
		                                     );

		// レアリティで絞り込む
		m_selectableCardListUnderRarity = Array.FindAll (m_selectableCardListAll, i => i.RarityRaw < CardRarityRaw.Great);
		
		// スイッチ
		MoreGreatSwitch.Switch (IsDispAll, true);
		MoreGreatSwitch.DidChangeEvent += DidChangeMoreGreatSwitch;
		
		// フィルター関連
		m_cardFilterView = MCUIManager.CreateChild (CardFilterAnchor, View_CardFilter.Prefab).GetComponent<View_CardFilter> ();
		m_cardFilterView.Init (CardFilterType.CardSell, List);
		
		m_cardFilterView.DidChangeEvent += DidChangeFilter;
		
		// リスト作成 -----
		m_pageSkip = View_ListItem_PageSkip.Create ();
		m_pageSkip.Init (0, 0);
		m_pageSkip.DidChangeEvent += DidChangePage;

		m_checkedCardList.Clear ();
		
		// 前回に選んだカードがあればチェック選択状態に変える
		if (m_commonData.TargetCardList != null)
		{
			foreach(OwnPlayerCard card in m_commonData.TargetCardList)
			{
				m_checkedCardList.Add(card);
			}
		}

		UpdateCardList (m_commonData.SelectCardLastPageIndex);
		
		UpdateUI ();

		// 初回説明
		FirstDescriptHelper.CheckDisp(FirstDescriptType.CardSell, this.gameObject);
	}
	
	void DidChangePage(View_ListItem_PageSkip sender)
	{
		UpdateDisp();
	}
	
	private void DidChangeMoreGreatSwitch(UISwitch sw)
	{
		// The switch changes which cards are listed, so all checks are dropped.
		IsDispAll = MoreGreatSwitch.IsLeft;

		m_checkedCardList.Clear ();
		UpdateCardList ();
		UpdateUI ();
	}

	private void DidChangeFilter()
	{
		UpdateCardList ();
		UpdateUI ();
	}
	
	private void UpdateCardList(int page = 0)
	{
		// The order of checks matters: an empty base list shows CARDSELL_WARNING, while a list
		// emptied only by the filter shows FILTER_SORT_WARNING.
		m_currentList = IsDispAll ? m_selectableCardListAll : m_selectableCardListUnderRarity;

		// 選択対象CardがなければWarningのみ表示
		if (m_currentList.Length == 0) {
			UpdateDispEmpty(Localization.instance["CARDSELL_WARNING"]);
			return;
		}
		
		// フィルター適用
		m_currentList = m_cardFilterView.Apply(m_currentList);
				
		if (m_currentList.Length == 0) {
			UpdateDispEmpty(Localization.instance["FILTER_SORT_WARNING"]);
			return;
		}
		
		WarningGO.SetActive (false);
		
		// UI更新
		if (m_pageSkip != null)
		{
			// The page control is re-initialised with the new length and the requested page.
			// Filter and switch changes pass no page, so they return to page 0.
			m_pageSkip.Init (m_currentList.Length, page);
			UpdateDisp ();
			UpdateUI();
		}
	}
	
	private void UpdateDispEmpty(string warnText)
	{
		// ページスキップ破棄
		if (m_pageSkip != null)
		{
			// With nothing to show, the page control is reset to zero items and taken out of the
			// list before clearing, and the row cache is emptied.
			m_pageSkip.Init (0, 0);
			List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		}
		List.ClearItems (true);
		m_nowPageList.Clear ();

		// 警告表示
		WarningGO.SetActive (true);
		Labels ["PGM_WarningText"].text = warnText;
	}
	
	private void UpdateDisp()
	{
		// リスト一旦削除と再表示
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.ClearItems (true);
		List.Reposition (true);
		m_nowPageList.Clear ();
		
		// カードリスト作成
		int topIndex = m_pageSkip.GetNowPageTopIndex ();
		for (int i = 0; i < m_pageSkip.GetNowPageItemLength (); i++)
		{
			OwnPlayerCard targetCard = m_currentList[topIndex + i];
			View_ListItem_Player_Base listItem = View_ListItem_Player_Base.CreateListItemByCardFilter(List, m_cardFilterView.Filter);
			listItem.Init(targetCard);
			listItem.SetEnableDispCheck(true);
			listItem.DidTap = DidSelect;
			listItem.SetEnableCardSeason ();
			m_nowPageList.Add(listItem);
			
			// チェック対象なら状態変更
			if (m_checkedCardList.IndexOf (listItem.Player) != -1) {
				listItem.IsChecked = true;
			}
		}
		
		// レイアウト最後に追加 ----------
		m_pageSkip.AddListItem (List);
		List.Reposition (true);
	}

	/// <summary>
	/// Tapping a row toggles the card. No limit is enforced here; instead the count turns red and
	/// selling is disabled through UpdateUI.
	/// </summary>
	private void DidSelect(OwnPlayerCard card)
	{
		// チェックリスト入れ替え
		if (m_checkedCardList.IndexOf (card) < 0)
		{
			// チェック追加
			m_checkedCardList.Add(card);
		}
		else {
			// チェック削除
			m_checkedCardList.Remove(card);
		}
		
		UpdateUI ();
	}

	private void DidTapAllSelect()
	{
		// 選択肢カードのうち、「選択可能枚数」枚目までのカードだけ採用する
		int topIndex = m_pageSkip.GetNowPageTopIndex ();
		// Starting at the current page's first card, up to the sale limit of cards are taken, even
		// beyond this page. For example, top index 20 with a limit of 50 takes cards 20 to 69.
		// Only rows on this page are ticked now, and the previous selection is replaced rather
		// than extended.
		int maxNum = YTSParams.GetParamControl().sale_card_count;
		OwnPlayerCard[] list = m_currentList
			.Skip(topIndex)
			.Take(maxNum)
			.ToArray();

		// 全件チェック
		List<View_ListItem_Player_Base> targetList = m_nowPageList.FindAll (listItem => 
		    {
				// Rows are matched to the chosen cards by Index.
				OwnPlayerCard find = Array.Find(list, i => i.Index == listItem.Player.Index);
				return find != null;
			});

		foreach (View_ListItem_Player_Base listItem in targetList)
		{
			listItem.IsChecked = true;
		}

		// チェック対象はページ内ではカウンタリセット
		m_checkedCardList = new List<OwnPlayerCard> (list);

		// UI更新
		UpdateUI ();
	}

	private void DidTapAllDeselect()
	{
		// 全件チェック解除
		foreach (View_ListItem_Player_Base listItem in m_nowPageList)
		{
			listItem.IsChecked = false;
		}

		// チェック対象はページ内ではカウンタリセット
		m_checkedCardList.Clear ();
		
		// UI更新
		UpdateUI ();
	}

	/// <summary>
	/// Auto selection first clears every check. It then replaces the selection with what
	/// ExtractAutoSelection returns for the whole current list given the sale limit; rows on other
	/// pages show their ticks when visited.
	/// </summary>
	private void DidTapAutoSelect()
	{
		// 一旦全選択解除
		DidTapAllDeselect ();

		// 自動選択取得
		OwnPlayerCard[] list = CardMixHelper.ExtractAutoSelection (m_currentList, m_selectableMaxNum);

		// 全件チェック
		List<View_ListItem_Player_Base> targetList = m_nowPageList.FindAll (listItem => 
		    {
				OwnPlayerCard find = Array.Find(list, i => i.Index == listItem.Player.Index);
				return find != null;
			});
		
		foreach (View_ListItem_Player_Base listItem in targetList)
		{
			listItem.IsChecked = true;
		}
		m_checkedCardList = new List<OwnPlayerCard> (list);
		
		// UI更新
		UpdateUI ();
	}

	private void DidTapSell()
	{
		if (!IsCanSell ()) {
			return;
		}

		// The page and a copy of the checked cards are stored before switching, so cancelling on
		// Confirm can restore both.
		m_commonData.SelectCardLastPageIndex = m_pageSkip.PageIndex;
		m_commonData.TargetCardList = m_checkedCardList.ToArray ();
		m_commonData.ChangeScreen (CardSellData.Screen.Confirm);
	}

	private void UpdateUI()
	{
		int price = CardSellHelper.GetPriceSellCards (m_checkedCardList.ToArray());

		RocPlayerSync staticData = YTSApp.SharedInstance.MyUser.Info.Static;
		Labels ["PGM_Cards"].text = staticData.NowNumCard.ToString() + "/" + staticData.MaxNumCard.ToString();

		// 選択枚数（上限超過時は赤表示）
		bool isOver = m_checkedCardList.Count > m_selectableMaxNum;
		// Bracketed color tags wrap the count. For example, 12 checked with a limit of 10 gives
		// "[FF0000]12[-]/10".
		Labels ["PGM_SelectNow"].text = string.Format ("{2}{0}[-]/{1}", m_checkedCardList.Count, m_selectableMaxNum, isOver ? "[FF0000]" : "[FFFFFF]");
		Labels ["PGM_Price"].text = price.ToString () + "YP";

		bool isDeselect = m_checkedCardList.Count > 0;

		// 全選択解除
		string textKey = !isDeselect ? "PLAYER_SELECT_ALL" : "PLAYER_DESELECT_ALL";
		Labels ["PGM_SelectAll"].text = Localization.instance [textKey];

		string selectAllFunc = !isDeselect ? "DidTapAllSelect" : "DidTapAllDeselect";
		Buttons ["SelectAllButton"].functionName = selectAllFunc;

		// 自動選択
		Labels ["PGM_SelectAuto"].text = Localization.instance ["PLAYER_SELECT_AUTO"];

		// ボタン制御
		bool isEnable = m_currentList.Length != 0;
		// Deselect stays available even when the list is empty, so checks kept from before a
		// filter change can still be cleared.
		Buttons["SelectAllButton"].SetEnable(isEnable || isDeselect);
		Buttons["SelectAutoButton"].SetEnable(isEnable);
		Buttons["SellButton"].SetEnable(IsCanSell());
	}

	private bool IsCanSell()
	{
		// Selling needs between 1 and the sale limit of checked cards, inclusive.
		return m_checkedCardList.Count > 0 && !(m_checkedCardList.Count > m_selectableMaxNum);
	}

}
