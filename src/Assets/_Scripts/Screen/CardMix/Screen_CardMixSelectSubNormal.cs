/*
 * Builds the material selection for a normal mix. The player checks any number of owned cards,
 * filtered and sorted by a card filter view and shown one page at a time, or switches to a list of
 * coach items used instead. Checked cards are kept in m_checkedCardList across pages, and each
 * change runs UpdateUI and UpdateButtons to refresh the count, the total Yp price and the mix and
 * select buttons. Start waits for Init to supply the shared CardMixData, then creates the filter
 * before the lists, because UpdateDisp applies that filter. Leaving writes the checked cards or
 * the chosen item into the shared data and calls ChangeScreen, and a later visit restores the
 * checks from it. In the tutorial, the selectable cards come from the shared data and the mix
 * button is rerouted to the tutorial controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using PELDETRO;
using PELDETRO.Net;

public class Screen_CardMixSelectSubNormal : MCView
{
	public UIList		CardList;
	public UIList		ItemList;
	public UISwitch		TypeSwitch;
	public UIPanel		InfoPanel;
	public UIPanel		ButtonsPanel;

	public GameObject	CardFilterAnchor;
	public GameObject	BaseCardAnchor;
	public UISlider		BaseCardExpBar;

	public GameObject	WarningGO;
	public GameObject	ListItemItemPrefab;

	private	View_ListItem_PageSkip			m_pageSkip;			// ページ送り制御
	private View_CardFilter					m_cardFilterView;	// カードフィルター
	private CardMixData						m_commonData;
	private OwnPlayerCard[]					m_canSelectCardList;		// 選択可能なカード一覧
	/// <summary>
	/// The filter's result over m_canSelectCardList. It stays null until the first UpdateDisp that
	/// finds cards, and UpdateButtons allows for that.
	/// </summary>
	private OwnPlayerCard[]					m_sortedCardList;			// ソートと絞り込みが終了したカード一覧
	/// <summary>
	/// Holds the checked cards on every page, not only the one shown. A row is drawn checked when
	/// its card is in this list.
	/// </summary>
	private List<OwnPlayerCard>				m_checkedCardList = new List<OwnPlayerCard>();
	private List<View_ListItem_Player_Base>	m_nowPageList = new List<View_ListItem_Player_Base>( 10 );
	/// <summary>
	/// Upper limit on checked cards, read from compose_card_count. Going over it turns the count
	/// red and blocks mixing.
	/// </summary>
	private int								m_selectableMaxNum;

	//---------------------------------------------------------------------------------------------
	/*!
	@brief 破棄
	*/
	protected override void OnDestroy()
	{
		if ( m_cardFilterView != null )
		{
			m_cardFilterView.DidChangeEvent -= DidChangeFilter;
		}
		if ( m_pageSkip != null )
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy( m_pageSkip.gameObject );
		}
		TypeSwitch.DidChangeEvent -= DidChangeTypeSwitch;

		base.OnDestroy();
	}

	//---------------------------------------------------------------------------------------------
	IEnumerator Start()
	{
		while ( m_commonData == null ) yield return null;

		m_cardFilterView = MCUIManager.CreateChild( CardFilterAnchor, View_CardFilter.Prefab ).GetComponent<View_CardFilter>();
		m_cardFilterView.Init( CardFilterType.CardMixSub, CardList );
		m_cardFilterView.DidChangeEvent += DidChangeFilter;

		// The back button's text follows JumpBackDelegate, matching the two paths in DidTapCancel.
		string buttonKey = m_commonData.JumpBackDelegate == null ? "CARDMIX_BACKBUTTON_0" : "CARDMIX_BACKBUTTON_1";
		Labels[ "PGM_BackButtonText" ].text = Localization.instance[ buttonKey ];

		Tm_parameter_control_list paramCtrl = YTSParams.GetParamControl();
		m_selectableMaxNum = paramCtrl.compose_card_count;

		// 基底選手カードリストに選手
		OwnPlayerCard baseCard = m_commonData.BaseCard;
		Labels[ "PGM_PlayerName"  ].text = baseCard.FullName;
		Labels[ "PGM_Lv"          ].text = baseCard.Level.ToString();
		Labels[ "PGM_LvMax"       ].text = baseCard.LevelMax.ToString();
		BaseCardExpBar.sliderValue = baseCard.ExpPercent;

		CardSmall.CreateForSprite( baseCard, (CardSmall obj) => {
			if ( IsDestroyed )	// 破棄された場合生成した CardSmall を破棄する
			{
				Destroy( obj.gameObject );
				return;
			}

			MCUIManager.AddChild( BaseCardAnchor, obj.gameObject );
			obj.DispSeason();	// CardSmall にシーズン追加
		});

		// This must come after the filter is created, because InitCardList reaches UpdateDisp,
		// which calls m_cardFilterView.Apply.
		InitCardList();
		InitItemList();

		UpdateUI();

		TypeSwitch.DidChangeEvent += DidChangeTypeSwitch;
		if ( m_commonData.NowScreen == CardMixData.Screen.SelectCard )
		{
			DidChangeTypeSwitch( TypeSwitch );
		}
		else
		{
			foreach ( var so in TypeSwitch.GetComponentsInChildren<UISwitchObject>() )
			{
				if ( so.gameObject.name == "Checkmark" ) TypeSwitch.SwitchImmediately( so.gameObject );
			}
		}
	}

	//---------------------------------------------------------------------------------------------
	public void Init( CardMixData data )
	{
		InitInternalLabel();
		InitInternalButton();

		m_commonData = data;
	}

	//---------------------------------------------------------------------------------------------
	private void InitCardList()
	{
		m_pageSkip = View_ListItem_PageSkip.Create();
		// Starts with zero items. UpdateDisp later re-inits it with the filtered count and the
		// wanted page.
		m_pageSkip.Init( 0, 0 );
		m_pageSkip.DidChangeEvent += DidChangePage;

		if( YTSApp.SharedInstance.IsTutorial )
		{
			// In the tutorial, the selectable cards are exactly those already in PlayersCard. The
			// array is taken before RestoreCheckList nulls the field, so all of those cards also
			// come back checked.
			m_canSelectCardList = m_commonData.PlayersCard;
		}
		else
		{		
            PELDETRO.OwnPlayerCard[] tmpList = Array.FindAll( YTSApp.SharedInstance.MyUser.CardList.List, i => CardMixHelper.IsSelectableNormalSubCard( m_commonData.BaseCard, i ) );
			m_canSelectCardList = tmpList;
		}

		RestoreCheckList();

		// Opens on the page DidTapMix saved on an earlier visit.
		UpdateDisp( m_commonData.SelectSubLastPageIndex );
		UpdateButtons();
	}

	//---------------------------------------------------------------------------------------------
	private void RestoreCheckList()
	{
		m_checkedCardList.Clear();

		// PlayersCard is null on a first visit or after a cancel. Otherwise it holds the cards
		// DidTapMix passed on, and those come back checked.
		if ( m_commonData.PlayersCard != null )
		{
			foreach ( var i in m_commonData.PlayersCard ) m_checkedCardList.Add( i );

			// 使用しなくなったので忘却
			m_commonData.PlayersCard = null;
		}
	}

	//---------------------------------------------------------------------------------------------
	private void InitItemList()
	{
		Item[] items = CardMixHelper.GetSelectableNormalSubItem();
		// WarningGO and PGM_WarningText are shared with the card-list warnings. Here they show
		// only when there are no coach items.
		bool isDisp = items.Length == 0 ? false : true;
		WarningGO.SetActive( ! isDisp );
		Labels[ "PGM_WarningText" ].text = Localization.instance[ "CARDMIX_WARNING1" ];
		foreach ( var i in items )
		{
			GameObject obj = ItemList.CreateItem( ListItemItemPrefab ).gameObject;
			obj.GetComponent<View_ListItem_ItemInfo>().InitForSupervisor( i );
			obj.AddComponent<ListItem_CardMixCoachUse>().Init( i, DidTapUseCoarch );
		}

		ItemList.Reposition( true );
	}

	//---------------------------------------------------------------------------------------------
	private void DidChangeTypeSwitch( UISwitch sw )
	{
		// The left position shows the items and hides the card list together with its filter, info
		// panel and buttons.
		bool isLeft = TypeSwitch.IsLeft;

		CardList    . gameObject.SetActive( ! isLeft );
		m_cardFilterView    . gameObject.SetActive( ! isLeft );
		InfoPanel   . enabled = ! isLeft;
		ButtonsPanel.gameObject.SetActive( ! isLeft );
		ItemList    . gameObject.SetActive(   isLeft );

		// カード表示に戻ったとき一応更新
		if ( ! isLeft )
		{
			// Returning to cards rebuilds the filtered list from page 0. The checks are kept, but
			// the page shown before is not.
			UpdateDisp();
		}
		else
		{
			// Resets the shared warning to the item message, because the card side may have left a
			// card warning showing.
			UpdateDispItemList();
		}
	}

	//---------------------------------------------------------------------------------------------
	//! コーチ消費アイテムを使用する
	private void DidTapUseCoarch( Item item )
	{
		// The dialog is created under the object tagged ScreenAnchor and asks for a count. Only a
		// count above 0 goes on to confirmation; 0 or less leaves this screen as it is.
		GameObject dialogObj = MCUIManager.CreateChild( GameObject.FindWithTag( "ScreenAnchor" ), Resources.Load( "_CardMix/Dialog_CardMixItemCount" ) as GameObject );
		dialogObj.GetComponent<Dialog_CardMixItemCount>().Init( item, num => {
			if ( num > 0 ) 
			{
				GotoCoarchConfirm( item, num );
			}
		});
	}

	//---------------------------------------------------------------------------------------------
	//! コーチ消費アイテム選択後、選択確認画面に遷移する
	private void GotoCoarchConfirm( Item item, int count )
	{
		m_commonData.TargetItem = item;
		m_commonData.TargetItemCount = count;
		m_commonData.ChangeScreen( CardMixData.Screen.ConfirmItem );
	}

	//---------------------------------------------------------------------------------------------
	//! ページが変更された
	private void DidChangePage( View_ListItem_PageSkip sender )
	{
		UpdateDispPage();
	}

	//---------------------------------------------------------------------------------------------
	private void DidChangeFilter()
	{
		UpdateDisp();
	}

	//---------------------------------------------------------------------------------------------
	//! 新規にソートフィルター済みリストを作った上で１ページ目を表示する。
	private void UpdateDisp( int page = 0 )
	{
		// 選択対象となるカードがなければ何も表示しない
		if ( m_canSelectCardList.Length == 0 )
		{
			// Two empty cases get different messages: either no card qualifies at all, or the
			// filter removes every one.
			UpdateDispEmpty( Localization.instance[ "CARDMIX_WARNING0" ] );
			return;
		}

		// カードをソートフィルタをかける
		m_sortedCardList = m_cardFilterView.Apply( m_canSelectCardList );
		if ( m_sortedCardList.Length == 0 )
		{
			UpdateDispEmpty( Localization.instance[ "FILTER_SORT_WARNING" ] );
			return;
		}

		WarningGO.SetActive( false );
		if ( m_pageSkip != null ) {
			// For example, 40 qualifying cards filtered down to 12, with page 0, gives Init(12, 0)
			// and then that page's rows.
			m_pageSkip.Init( m_sortedCardList.Length, page );
			UpdateDispPage();
		}
	}


	//---------------------------------------------------------------------------------------------
	private void UpdateDispEmpty( string warnText )
	{
		if ( m_pageSkip != null )
		{
			// The page control is set to zero items and its row is taken out before ClearItems.
			// Nothing re-adds it on this path, so only the warning remains.
			m_pageSkip.Init( 0, 0 );
			CardList.Items.Remove( m_pageSkip.GetComponent<UIListItem>() );
		}

		m_nowPageList.Clear();
		CardList.ClearItems( true );

		WarningGO.SetActive( true );
		Labels[ "PGM_WarningText" ].text = warnText;

		UpdateUI();
		UpdateButtons();
	}

	//---------------------------------------------------------------------------------------------
	//! 各ページを表示する
	private void UpdateDispPage()
	{
		// カードリロードしてみる
		YTSApp.SharedInstance.CardAssets.TouchCardSmall( m_commonData.BaseCard );

		// The page-skip row is removed so ClearItems does not clear it with the player rows.
		// AddListItem appends it again after the new rows.
		CardList.Items.Remove( m_pageSkip.GetComponent<UIListItem>() );
		CardList.ClearItems( true );

		// アイテムリストの再配置
		CardList.Reposition( true );

		m_nowPageList.Clear();

		int topIndex = m_pageSkip.GetNowPageTopIndex();

		for( int i = 0; i < m_pageSkip.GetNowPageItemLength(); i ++ )
		{
			// The row type depends on the current filter.
			View_ListItem_Player_Base item = View_ListItem_Player_Base.CreateListItemByCardFilter( CardList, m_cardFilterView.Filter );
			item.Init( m_sortedCardList[topIndex + i] );
			item.SetEnableDispCheck( true );
			item.DidTap = DidSelect;
			item.SetEnableCardSeason();

			m_nowPageList.Add( item );

			// Checks are restored from m_checkedCardList, so cards checked on other pages stay
			// checked across paging.
			if ( m_checkedCardList.IndexOf( item.Player ) != -1 )
			{
				item.IsChecked = true;
			}
		}

		m_pageSkip.AddListItem( CardList );

		CardList.Reposition( true );

		UpdateUI();
		UpdateButtons();
	}

	//---------------------------------------------------------------------------------------------
	private void UpdateDispItemList()
	{
		Item[] items = CardMixHelper.GetSelectableNormalSubItem();
		bool isDisp = items.Length == 0 ? false : true;
		WarningGO.SetActive( ! isDisp );
		Labels[ "PGM_WarningText" ].text = Localization.instance[ "CARDMIX_WARNING1" ];
	}

	//---------------------------------------------------------------------------------------------
	private void DidTapCancel()
	{
		// With no jump-back delegate, the page and selection are reset and the screen returns to
		// base selection. With one, control goes to the delegate with an empty callback, and the
		// shared data is left as it is.
		if( m_commonData.JumpBackDelegate == null )
		{
			m_commonData.SelectSubLastPageIndex = 0;
			m_commonData.PlayersCard = null;
			m_commonData.ChangeScreen( CardMixData.Screen.SelectBase );	// 基底カード選択画面
		}
		else
		{
			m_commonData.JumpBackDelegate( bSuccess => {});
		}
	}

	//---------------------------------------------------------------------------------------------
	private void DidSelect( OwnPlayerCard card )
	{
		// Toggles the card in or out of the list. There is no limit check here; going over only
		// colors the count and blocks mixing.
		if ( m_checkedCardList.IndexOf( card ) < 0 )
		{
			m_checkedCardList.Add( card );
		}
		else
		{
			m_checkedCardList.Remove( card );
		}

		UpdateUI();
		UpdateButtons();
	}

	//---------------------------------------------------------------------------------------------
	private void DidTapAllSelect()
	{
		OwnPlayerCard baseCard = m_commonData.BaseCard;

		// ページ情報から１ページに表示できる最大数で配列を初期化する
		// ※ 表示中のページの最初からページ表示数分を取る
		int topIndex = m_pageSkip.GetNowPageTopIndex();
		int itemTemp = PELDETRO.Net.YTSParams.GetParamControl().compose_card_count;
		// This takes compose_card_count cards from the current page's top, not the page length.
		// For example, a top of 20 and a count of 10 takes sorted cards 20 to 29, then keeps those
		// that pass the level and price helpers.
		OwnPlayerCard[] list = m_sortedCardList.Skip( topIndex ).Take( itemTemp ).ToArray();
		// 強化済み or レベルボーダーリストを取る
		list = CardMixHelper.GetLevelMaxPlayerCardList( baseCard, list );
		// Yポイントが足りてるカードたちを取得する
		list = CardMixHelper.GetEnoughPriceCardList( list );

		var listItems = m_nowPageList.FindAll( listItem => Array.Find( list, i => i.Index == listItem.Player.Index ) != null );
		foreach ( var listItem in listItems ) {
			listItem.IsChecked = true;
		}
		// The checked list is replaced, so checks on other pages are dropped. Only rows on the
		// current page whose card Index matches are drawn checked.
		m_checkedCardList = new List<OwnPlayerCard>( list );

		UpdateUI();
		UpdateButtons();
	}

	//---------------------------------------------------------------------------------------------
	private void DidTapAllDeselect()
	{
		foreach ( var listItem in m_nowPageList ) {
			listItem.IsChecked = false;
		}
		m_checkedCardList.Clear();

		UpdateUI();
		UpdateButtons();
	}

	//---------------------------------------------------------------------------------------------
	private void DidTapAutoSelect()
	{
		DidTapAllDeselect();

		OwnPlayerCard baseCard = m_commonData.BaseCard;
		// After all checks are cleared, the helper picks up to m_selectableMaxNum cards from the
		// whole sorted list. Picks on other pages show as checked once UpdateDispPage draws that
		// page.
		OwnPlayerCard[] list = CardMixHelper.ExtractAutSelectionForCardMix( baseCard, m_sortedCardList, m_selectableMaxNum );

		var listItems = m_nowPageList.FindAll( listItem => Array.Find( list, i => i.Index == listItem.Player.Index ) != null );
		foreach ( var listItem in listItems ) {
			listItem.IsChecked = true;
		}
		m_checkedCardList = new List<OwnPlayerCard>( list );

		UpdateUI();
		UpdateButtons();
	}

	//---------------------------------------------------------------------------------------------
	//! 合成実行
	private void DidTapMix()
	{
		// Saves the page and the checks so a later visit can restore both.
		m_commonData.SelectSubLastPageIndex = m_pageSkip.PageIndex;

		m_commonData.PlayersCard = m_checkedCardList.ToArray();
		m_commonData.ChangeScreen( CardMixData.Screen.ConfimCard );	// 合成確認画面へ
	}

	//---------------------------------------------------------------------------------------------
	private void UpdateUI()
	{
		// カードの料金計算
		int totalPrice = CardMixHelper.GetPriceNormalCards( m_checkedCardList.ToArray() );

		// In the tutorial, the total shown is forced to 0.
		if( YTSApp.SharedInstance.IsTutorial ) totalPrice = 0;

		// オーバーしてたら色を変える
		bool isOver = m_checkedCardList.Count > m_selectableMaxNum;

		// Uses NGUI color markup. For example, 12 checked with a limit of 10 gives
		// "[FF0000]12[-]/10": a red count, then "/10" in the label's own color.
		Labels[ "PGM_Data0" ].text = String.Format( "{2}{0}[-]/{1}", m_checkedCardList.Count, m_selectableMaxNum, isOver ? "[FF0000]" : "[FFFFFF]" );
		Labels[ "PGM_Data1" ].text = totalPrice.ToString();
		Labels[ "PGM_Data1" ].color = YTSApp.SharedInstance.MyUser.Info.Static.Yp < totalPrice ? Color.red : Color.white;
	}

	//---------------------------------------------------------------------------------------------
	private void UpdateButtons()
	{
		bool isExist = m_checkedCardList.Count > 0;
		string tapKey = isExist ? "PLAYER_DESELECT_ALL" : "PLAYER_SELECT_ALL";
		Labels[ "PGM_SelectAll"  ].text = Localization.instance[ tapKey ];
		string funcName = isExist ? "DidTapAllDeselect" : "DidTapAllSelect";
		// A single button swaps its handler by method name: it deselects all while anything is
		// checked, and selects from the current page otherwise.
		Buttons[ "SelectAllButton" ].functionName = funcName;

		Labels[ "PGM_SelectAuto" ].text = Localization.instance[ "PLAYER_SELECT_AUTO" ];

		// そもそもカードがないときは null
		bool isCardExist = m_sortedCardList != null && m_sortedCardList.Length > 0;

		UIButtonExtension.SetEnable( Buttons["MixButton"], IsCanMix() );
		// Select-all stays enabled while anything is checked, so deselecting still works when the
		// filter leaves no cards.
		UIButtonExtension.SetEnable( Buttons["SelectAllButton"], isExist || isCardExist );
		UIButtonExtension.SetEnable( Buttons["SelectAutoButton"], isCardExist );
	}

	//---------------------------------------------------------------------------------------------
	private bool IsCanMix()
	{
		// Mixing needs between 1 and m_selectableMaxNum checked cards, and Yp at least equal to
		// their total price.
		if ( m_checkedCardList.Count <= 0 || m_checkedCardList.Count > m_selectableMaxNum ) return false;

		int price = CardMixHelper.GetPriceNormalCards( m_checkedCardList.ToArray() );
		return YTSApp.SharedInstance.MyUser.Info.Static.Yp >= price;
	}
	//---------------------------------------------------------------------------------------------
	//! チュートリアル開始
	public void Init_Tutorial( CardMixTutorialSController tutorialSc )
	{
		if( YTSApp.SharedInstance.IsTutorial == false ) return;

		StartCoroutine( InitTutorial( tutorialSc ) );
	}

	//---------------------------------------------------------------------------------------------
	private IEnumerator InitTutorial( CardMixTutorialSController tutorialSc )
	{
		while ( m_commonData == null ) yield return null;

		//合成実行のコールバックを差し替える
		Buttons[ "MixButton"     ].functionName = "TutorialProc5_2_4_1";
		// Replaced by name. UpdateButtons rewrites only SelectAllButton's function name, so this
		// reroute stays in place.
		Buttons[ "MixButton"     ].target = tutorialSc.gameObject;
	}

	//---------------------------------------------------------------------------------------------
	//! チュートリアル専用関数：　チュートリアルに渡された選択カードたちを返す
	public OwnPlayerCard[] GetCheckedCardList()
	{
		// Outside the tutorial this returns null instead of the checked cards.
		if( YTSApp.SharedInstance.IsTutorial == false )
		{
			return null;
		}
		return m_checkedCardList.ToArray();
	}

}
