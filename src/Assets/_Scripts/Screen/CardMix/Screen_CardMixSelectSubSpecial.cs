/*
 * Shows the special-mix screen, where only supervisor items, not cards, are offered for the base
 * card. Init builds everything at once, with no waiting coroutine, so the screen fills as soon as
 * Init is called with the shared CardMixData. Price and item count come from the base card's raw
 * rarity. A tapped item is stored with that count in the shared data before ChangeScreen moves to
 * item confirmation. Cancel clears the whole shared data before returning to base selection.
 */
using UnityEngine;

using PELDETRO;

public class Screen_CardMixSelectSubSpecial : MCView
{
	public GameObject	BaseCardAnchor;
	public UIList		ItemList;

	public GameObject	ItemListItemPrefab;

	private CardMixData		m_commonData;

	//---------------------------------------------------------------------------------------------
	/*!
	@brief 破棄
	*/
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//---------------------------------------------------------------------------------------------
	//! m_commonData をセットして、共通の部品を生成する
	public void Init( CardMixData data )
	{
		InitInternalLabel();
		InitInternalButton();

		m_commonData = data;

		// 基底選手カードリストに選手
		View_ListItem_Player baseItem = MCUIManager.CreateChild( BaseCardAnchor, View_ListItem_Player.Prefab ).GetComponent<View_ListItem_Player>();
		baseItem.Init( m_commonData.BaseCard );
		baseItem.SetEnableBodyButton( false );
		baseItem.SetEnableCardSeason();

		InitDisp();
	}

	//---------------------------------------------------------------------------------------------
	private void InitDisp()
	{
		OwnPlayerCard playerCard = m_commonData.BaseCard;

		Item[] items  = CardMixHelper.GetSelectableSpecialSubItem( playerCard );
		int    price  = CardMixHelper.GetPriceSpecialSuperVisor( playerCard.RarityRaw );
		// Price and count are computed once from RarityRaw. Each row gets the same count and is
		// flagged when Yp is below the price.
		bool   canBuy = YTSApp.SharedInstance.MyUser.Info.Static.Yp >= price;
		int    count  = CardMixHelper.GetitemCountSpecialSuperVisor( playerCard.RarityRaw );

		foreach ( var i in items )
		{
			GameObject obj = ItemList.CreateItem( ItemListItemPrefab ).gameObject;
			obj.GetComponent<View_ListItem_ItemInfo>().InitForSupervisor( i );
			obj.AddComponent<ListItem_CardMixManagerUse>().Init( i, count, DidTapUseSupervisor, ! canBuy );
		}

		// This warning row is always added after the items, even when there are none.
		ListItem_CardMixWarning item = ItemList.CreateItem( ListItem_CardMixWarning.Prefab ).GetComponent<ListItem_CardMixWarning>();
		item.Init( Localization.instance[ "CARDMIX_WARNING15" ] );

		ItemList.Reposition( true );

		// 左下
		Labels[ "PGM_Data0" ].text = CardMixHelper.GetitemCountSpecialSuperVisor( playerCard.RarityRaw ).ToString();
		Labels[ "PGM_Data1" ].text = price.ToString();
		// 右下
		Labels[ "PGM_Data1" ].color = canBuy ? Color.white : Color.red;
	}

	//---------------------------------------------------------------------------------------------
	private void DidTapUseSupervisor( Item item )
	{
		m_commonData.TargetItem = item;
		// The count is recomputed from the base card's rarity rather than taken from the tapped
		// row.
		m_commonData.TargetItemCount = CardMixHelper.GetitemCountSpecialSuperVisor( m_commonData.BaseCard.RarityRaw );
		m_commonData.ChangeScreen( CardMixData.Screen.ConfirmItem );
	}

	//---------------------------------------------------------------------------------------------
	private void DidTapCancel()
	{
		// Clears all of the shared mix state, not only the selection.
		m_commonData.Clear();
		m_commonData.ChangeScreen( CardMixData.Screen.SelectBase );	// 基底カード選択画面
	}

	//---------------------------------------------------------------------------------------------
}
