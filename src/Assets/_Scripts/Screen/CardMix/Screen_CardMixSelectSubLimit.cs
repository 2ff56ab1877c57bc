/*
 * Shows the material choices for a limit-raise mix on the base card already picked: one side is a
 * paged list of owned cards that qualify as material, the other is a list of items that can be
 * used instead, and TypeSwitch chooses between them. Init stores the shared CardMixData, and Start
 * waits for it before building anything, so nothing appears until Init is called. A tapped card or
 * item is written back into that shared data, and ChangeScreen then moves to the card confirm
 * screen or the item confirm screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using PELDETRO;
using PELDETRO.Net;

public class Screen_CardMixSelectSubLimit : MCView
{
	public GameObject	BaseCardAnchor;
	public UIList		CardList;
	public UIList		ItemList;
	public UISwitch		TypeSwitch;
	public UIPanel		InfoPanel;

	public GameObject	ItemListItemPrefab;

	private	View_ListItem_PageSkip		m_pageSkip;			// ページ送り制御
	/// <summary>
	/// Shared with the other mix screens. It stays null until Init, and Start polls it.
	/// </summary>
	private CardMixData					m_commonData;
	/// <summary>
	/// Filled once in InitCardList. Pages read from it by their top index.
	/// </summary>
	private OwnPlayerCard[]				m_canSelectCardList;	// 選択可能なカード一覧
	private List<View_ListItem_Player>	m_nowPageList = new List<View_ListItem_Player>( 10 );

	//---------------------------------------------------------------------------------------------
	/*!
	@brief 破棄
	*/
	protected override void OnDestroy()
	{
		// m_pageSkip exists only when at least one card qualified, so it may be null here. When it
		// exists, its handler is removed and its object destroyed along with this screen.
		if ( m_pageSkip != null )
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy( m_pageSkip.gameObject );
		}

		base.OnDestroy();
	}

	//---------------------------------------------------------------------------------------------
	IEnumerator Start()
	{
		while ( m_commonData == null ) yield return null;

		// 基底選手カードリストに選手
		View_ListItem_Player baseItem = MCUIManager.CreateChild( BaseCardAnchor, View_ListItem_Player.Prefab ).GetComponent<View_ListItem_Player>();
		baseItem.Init( m_commonData.BaseCard );
		baseItem.SetEnableBodyButton( false );
		baseItem.SetEnableCardSeason();

		InitCardList();
		InitItemList();

		UpdateUI();

		TypeSwitch.DidChangeEvent += DidChangeTypeSwitch;
		// When entering as card selection, the current switch state is applied to show one list.
		// Otherwise the switch is set at once to its child object named Checkmark.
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
        Tm_compose_card_calc_list param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_compose_card_calc>().items[0];
        int itenNum = param.max_count_manager_players_us2;

        // The switch is hidden, leaving whichever list the branch above showed, only when the base
        // card IsUSPlus and max_count_manager_players_us2 is exactly 100000.
        bool bLockSwitch = m_commonData.BaseCard.IsUSPlus && itenNum == 100000;
        TypeSwitch.gameObject.SetActive(!bLockSwitch);
    }

	//---------------------------------------------------------------------------------------------
	public void Init( CardMixData data )
	{
		InitInternalLabel();
		InitInternalButton();

		// Set after labels and buttons are bound, because Start begins building as soon as this
		// field is non-null.
		m_commonData = data;
	}

	//---------------------------------------------------------------------------------------------
	private void InitCardList()
	{
		PELDETRO.OwnPlayerCard[] tmpList = Array.FindAll( YTSApp.SharedInstance.MyUser.CardList.List, i => CardMixHelper.IsSelectableLimitSubCard( m_commonData.BaseCard, i ) );
		m_canSelectCardList = tmpList;

		// With no qualifying card, a warning row is shown and no page control is made. UpdateDisp
		// is therefore never reached, and DidChangePage cannot fire.
		if ( m_canSelectCardList.Length == 0 )
		{
			ListItem_CardMixWarning item = CardList.CreateItem( ListItem_CardMixWarning.Prefab ).GetComponent<ListItem_CardMixWarning>();
			item.Init( Localization.instance[ "CARDMIX_WARNING4" ] );
			return;
		}
		else
		{
			m_pageSkip = View_ListItem_PageSkip.Create();
			// Opens on the page DidTap saved on an earlier visit. DidTapCancel resets it to 0.
			m_pageSkip.Init( m_canSelectCardList.Length, m_commonData.SelectSubLastPageIndex );
			m_pageSkip.DidChangeEvent += DidChangePage;
		}

		UpdateDisp();
	}

	//---------------------------------------------------------------------------------------------
	private void InitItemList()
	{
		OwnPlayerCard playerCard = m_commonData.BaseCard;

		Item[]         items  = CardMixHelper.GetSelectableLimitSubItem( playerCard );

		// 消費アイテムがなければ、メッセージを出して終わり
		if ( items.Length == 0 )
		{
			ListItem_CardMixWarning item = ItemList.CreateItem( ListItem_CardMixWarning.Prefab ).GetComponent<ListItem_CardMixWarning>();
			item.Init( Localization.instance[ "CARDMIX_WARNING6" ] );
			return;
		}

		//マイコーチ所持数
		//必要ycoin
		bool   canBuy = YTSApp.SharedInstance.MyUser.Info.Static.Yp >= CardMixHelper.GetPriceMaxUpSuperVisor( playerCard );
		// Price and count are computed once for every row. Each row gets the same count and is
		// flagged when the user's Yp is below that price.
		int    count  = CardMixHelper.GetItemCountMaxUpSuperVisor( playerCard );

		foreach ( var i in items )
		{
			GameObject obj = ItemList.CreateItem( ItemListItemPrefab ).gameObject;
			obj.GetComponent<View_ListItem_ItemInfo>().InitForSupervisor( i );
			obj.AddComponent<ListItem_CardMixManagerUse>().Init( i, count, DidTapUseSupervisor, !canBuy );
		}

		ItemList.Reposition( true );
	}

	//---------------------------------------------------------------------------------------------
	private void DidChangeTypeSwitch( UISwitch sw )
	{
		// The left position shows the items, and the right position shows the cards.
		CardList    . gameObject.SetActive( ! TypeSwitch.IsLeft );
		ItemList    . gameObject.SetActive(   TypeSwitch.IsLeft );

		UpdateUI();
	}

	//---------------------------------------------------------------------------------------------
	// [SEでコーチとして使える一覧画面]  対象アイテムの選択
	private void DidTapUseSupervisor( Item item )
	{
		m_commonData.TargetItem = item;
		// The count is recomputed from the base card rather than taken from the tapped row.
		m_commonData.TargetItemCount = CardMixHelper.GetItemCountMaxUpSuperVisor( m_commonData.BaseCard );
		m_commonData.ChangeScreen( CardMixData.Screen.ConfirmItem );
	}

	//---------------------------------------------------------------------------------------------
	private void DidChangePage( View_ListItem_PageSkip sender )
	{
		UpdateDisp();
	}

	//---------------------------------------------------------------------------------------------
	private void UpdateDisp()
	{
		// カードリロードしてみる
		YTSApp.SharedInstance.CardAssets.TouchCardSmall( m_commonData.BaseCard );

		// The page-skip row is taken out of Items before ClearItems so it is not cleared with the
		// player rows. AddListItem puts it back after the new page is built. For example, a top
		// index of 20 and a length of 3 shows cards 20, 21 and 22.
		CardList.Items.Remove( m_pageSkip.GetComponent<UIListItem>() );
		CardList.ClearItems( true );

		// アイテムリストの再配置
		CardList.Reposition( true );

		m_nowPageList.Clear();

		int topIndex = m_pageSkip.GetNowPageTopIndex();

		for( int i = 0; i < m_pageSkip.GetNowPageItemLength(); i ++ )
		{
			View_ListItem_Player item = CardList.CreateItem( View_ListItem_Player.Prefab ).gameObject.GetComponent<View_ListItem_Player>();

			item.Init( m_canSelectCardList[topIndex + i] );
			item.DidTap = DidTap;
			item.SetEnableCardSeason();

			m_nowPageList.Add( item );
		}

		m_pageSkip.AddListItem( CardList );

		CardList.Reposition( true );
	}

    //---------------------------------------------------------------------------------------------
    private void DidTapCancel()
	{
		m_commonData.PlayersCard = null;
		m_commonData.SelectSubLastPageIndex = 0;
		m_commonData.ChangeScreen( CardMixData.Screen.SelectBase );	// 基底カード選択画面
	}


	//---------------------------------------------------------------------------------------------
	private void DidTap( OwnPlayerCard card )
	{
		// The page is saved so that coming back to this screen opens on the same page.
		m_commonData.SelectSubLastPageIndex = m_pageSkip.PageIndex;

		m_commonData.PlayersCard = new OwnPlayerCard[] { card };

		// 合成確認画面へ
		m_commonData.ChangeScreen( CardMixData.Screen.ConfimCard );
	}

	//---------------------------------------------------------------------------------------------
	private void UpdateUI()
	{
		OwnPlayerCard playerCard = m_commonData.BaseCard;

		// For example, a RestLimitUpCount of 3 shows as "3/10".
		Labels[ "PGM_Data0" ].text = playerCard.RestLimitUpCount.ToString() + "/10";

		int needYcoin = 0;
		// The price follows the visible list: the supervisor price on the item side (left) and the
		// card price otherwise. The label turns red when Yp is short, for example Yp 500 against a
		// price of 800.
		if( TypeSwitch.IsLeft )
		{
			needYcoin = CardMixHelper.GetPriceMaxUpSuperVisor( playerCard );
		}
		else
		{
			needYcoin = CardMixHelper.GetPriceMaxUpCard( playerCard );
		}
		Labels[ "PGM_Data1" ].text = needYcoin.ToString();
		Labels[ "PGM_Data1" ].color = YTSApp.SharedInstance.MyUser.Info.Static.Yp < needYcoin ? Color.red : Color.white;
	}

	

	//---------------------------------------------------------------------------------------------
}
