/*
 * Shows one login bonus item with its icon, texts and secretary message. Init must run first
 * because it caches the ItemIcon atlas that SetItemSprite uses for non-coach items. Claiming sends
 * the gain request for the bonus index and, on success, calls the end callback; the "next" tap
 * only calls the callback. Clearing m_info turns repeated taps into no-ops.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_LoginBonus : MCView
{
	private UIAtlas		m_atlas;

	private Action					m_didEnd;
	private RocLoginBonusItem		m_info;

	public void Init( Action didEnd )
	{
		m_didEnd = didEnd;

		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();

		m_atlas = Sprites[ "ItemIcon" ].atlas;
	}
	public void ViewCreate( RocLoginBonusItem info, bool bNext = false )
	{
		m_info = info;
		Item item = new Item( m_info.ItemTemplateId, m_info.ItemCount );

		Labels[ "PGM_ItemName" ].text = item.NameWithCount;
		Labels[ "PGM_ItemText" ].text = m_info.LoginBonusText0;
		Labels[ "PGM_BonusTitle" ].text = m_info.LoginBonusTitle;
		if( Labels.ContainsKey( "PGM_ItemNum" ) ){
			// Point items show 1 rather than their count.
			if( item.Category == ItemCategory.Point ) {
				Labels[ "PGM_ItemNum" ].text = "1";
			}
			else {
				Labels[ "PGM_ItemNum" ].text = item.Count.ToString();
			}
		}
		SetItemSprite( Sprites[ "ItemIcon" ], m_info.ItemTemplateId );

		// bNext swaps the server text for a fixed localized message.
		string text = bNext ? Localization.instance[ "MYPAGE_LOGINBONUS_NEXT_SECRETARY" ] : m_info.LoginBonusText1;

		Labels[ "PGM_Label_SecretaryText" ].GetComponent<UILabelChangeSpeedExtension>().Play( text );
	}
	private void SetItemSprite( UISprite spr, int itemID )
	{
		Item item = new Item( itemID );
		if( item.Category.IsKindCoach() ) {
			GameObject ga = Resources.Load( "_ItemList/Coach_Atlas" ) as GameObject;
			spr.atlas = ga.GetComponent<UIAtlas>();
		}
		else {
			spr.atlas = m_atlas;
		}
		// Every SecretScout item shares the sprite of the fixed ID 0x40000000.
		if( item.UseType == ItemUseType.SecretScout ) {
			itemID = 0x40000000;
		}
		spr.spriteName = Item.GetSpriteName( itemID );
	}
	private void DidTapLoginBonus()
	{
		if (m_info == null) return;
		// Disabled during the request to block further taps. It is re-enabled on any response, and
		// on error m_info is kept so the claim can be retried.
		Buttons["PlateBlack"].enabled = false;

		ReqApiGainLoginBonus request = NetCommand.REQ_API_GAIN_LOGIN_BONUS.ToRequest() as ReqApiGainLoginBonus;
		request.login_bonus_index = m_info.LoginBonusIndex;
		request.ConnectToServer( ( PELDETRO.Net.NetResponse res ) => {
			Buttons["PlateBlack"].enabled = true;
			if( res.IsError ) return;
			m_didEnd();
			m_info = null;
		});
	}
	private void DidTapLoginBonusNext()
	{
		if (m_info == null) return;
		m_info = null;
		m_didEnd();
	}
}
