/*
 * Shows the viewed user's starting fielders and team totals, and opens card views when a fielder
 * is tapped. Init subscribes to the page data's detail toggle, and OnDestroy removes that
 * subscription. Each fielder slot reads its card from the starting member array using its
 * position. For a PC user, a tap opens a detail screen that is briefly placed off-screen. For an
 * NPC user, a tap opens a large card view.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.TeamEdit;

public class Screen_TeamInfoFielder : MCView 
{
	public View_TeamEdit_Player[] 	FielderItems;
	public UISysFontLabel			TeamNameLabel;
	public UILabel					TeamPowerLabel;
	public UILabel					CostLabel;

	UserPageData					m_commonData;

	Screen_CardDetail				m_detailView;
	Screen_CardLarge				m_largeCardView;
	
	protected override void OnDestroy()
	{
		m_commonData.DidChangeDetailEvent		-= DidChangeDetail;
		
		base.OnDestroy();
	}
	
	public void Init( UserPageData data )
	{
		InitInternalButton();
		
		m_commonData							= data;
		m_commonData.DidChangeDetailEvent		+= DidChangeDetail;

		InitDisp();
	}
	
	private void InitDisp()
	{
		PELDETRO.UserPageUserInfo user				= m_commonData.NowUserPageInfo;
		
		TeamNameLabel.Text						= m_commonData.StamenSet.ToUserPageTeamSetName();
		TeamPowerLabel.text						= user.GetTotalTeamPower().ToString();
		// Each number is padded to three characters, for example 45 and 120 become " 45/120".
		CostLabel.text							= string.Format("{0,3}/{1,3}", user.GetNowCost(), user.GetMaxCost() );
		
		
		PELDETRO.OwnPlayerCard[] ownList				= user.GetStartingMember();
		// Without a starting member list, the slots are left uninitialised and get no tap handler.
		if( ownList == null ) return;
		
		foreach( View_TeamEdit_Player item in FielderItems )
		{
			// Positions are 1-based: position 1 reads index 0. The same index is used for the
			// record's pennant card list.
			item.Init( ownList[(int)item.Position-1] );
			
			if( user.RecordRO != null )
			{
				PELDETRO.Net.PennantCardList list 	= user.RecordRO.PennantCardList[(int)item.Position-1];
				ownList[(int)item.Position-1].UpdateFrom( list );
			}

			item.DidChangeDetail( m_commonData.IsDispDetail );
			item.DidTapDelegate					= DidTapPlayer;
		}
	}
	
	void DidChangeDetail( bool bOn )
	{
		foreach( View_TeamEdit_Player item in FielderItems )
		{
			item.DidChangeDetail( bOn );
		}
	}
	
	void DidTapPlayer( PELDETRO.OwnPlayerCard player )
	{
		var cameraAnchor						= GameObject.FindWithTag( "CardCameraAnchor" );
		if( cameraAnchor == null )
		{
			cameraAnchor	= gameObject;
		}

		switch( m_commonData.NowUserPageInfo.Type )
		{
		case PELDETRO.UserType.PC:
		{
			// Only one detail view may be open at a time, so repeated taps are ignored until its
			// close callback clears the field.
			if( m_detailView != null )
			{
				break;
			}

			// Input stays locked until DidDispDetailView runs.
			MCUIManager.SharedInstance.LockInput = true;

			m_detailView = Screen_CardDetail.Create( player, () =>
			{
				m_detailView					= null;
			});

			MCUIManager.AddChild( cameraAnchor, m_detailView.ViewDetail.CardAnchor );

			UIRoot uiRoot						= m_detailView.gameObject.AddComponent<UIRoot>();
			uiRoot.automatic					= false;
			uiRoot.manualHeight					= 960;

			// The view is shifted 6000 units to the left and moved back 0.1 seconds later by
			// DidDispDetailView. The -6000 and +6000 must stay equal.
			m_detailView.transform.Translate( -6000.0f, 0.0f, 0.0f );
			Invoke( "DidDispDetailView", 0.1f );

			break;
		}
		case PELDETRO.UserType.NPC:
		{
			m_largeCardView = Screen_CardLarge.Create( player.ID, player.Level, ()=> 
				{
					if( IsDestroyed )
					{
						return;
					}
					
					// If this screen was destroyed first, the card anchor is left to its own
					// lifetime.
					Destroy( m_largeCardView.CardAnchor.gameObject );
					m_largeCardView = null;
				});
			
			MCUIManager.AddChild( cameraAnchor, m_largeCardView.CardAnchor );
			
			break;
		}
		default:
			break;
		}
	}

	void DidDispDetailView()
	{
		if( m_detailView != null )
		{
			m_detailView.transform.Translate( 6000.0f, 0.0f, 0.0f );
		}

		MCUIManager.SharedInstance.LockInput	= false;
	}
	
}
