/*
 * Drives the fielder tab of the team edit screen, drawing one player item per fielder slot from
 * shared `TeamEditData`. `Init` must supply that data. `Start` polls every frame until it arrives,
 * then locks input, fills the cost labels and items, shows the first-time explanation, unlocks
 * input and checks for duplicate player names. Tapping a pitcher switches the shared data to
 * pitcher mode. Tapping any other player opens a change-confirm dialog. The detail toggle is
 * relayed from the shared data's event to every item, and `OnDestroy` removes that subscription.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

public class Screen_TeamEditFielder : MCView
{
	public	UILabel					LabelCost;
	public	UILabel					LabelCostMax;
	public	View_TeamEdit_Player[]	FielderItems;
	public	System.Action			DidExecRecommend;

	private TeamEditData			m_commonData;

	/// <summary>
	/// Fixed order in which slots are drawn, and in which the tutorial animation reveals them one
	/// by one.
	/// </summary>
	static readonly TeamSet.Position[]	START_DISP_ORDER_LIST
	=	{
		TeamSet.Position.LeftFielder,
		TeamSet.Position.CenterFielder,
		TeamSet.Position.RightFielder,
		TeamSet.Position.Shortstop,
		TeamSet.Position.SecondBase,
		TeamSet.Position.ThirdBase,
		TeamSet.Position.StartingPitcher1,
		TeamSet.Position.FirstBase,
		TeamSet.Position.DH,
		TeamSet.Position.Catcher,
		TeamSet.Position.FielderReserve1,
		TeamSet.Position.FielderReserve2,
		TeamSet.Position.FielderReserve3,
		TeamSet.Position.FielderReserve4,
	};
	
	/////////////////////////////////////////////這<summary>
	/// OnDestroy.
	/// </summary>
	protected override void OnDestroy()
	{
		DidExecRecommend = null;
		m_commonData.DidChangeDetailEvent -= DidChangeDetail;
		base.OnDestroy();
	}
	
	/////////////////////////////////////////////這<summary>
	/// 初期化.
	/// </summary>
	public void Init( TeamEditData data )
	{
		InitInternalButton();
		m_commonData						=	data;
		m_commonData.DidChangeDetailEvent	+=	DidChangeDetail;
	}
	
	/////////////////////////////////////////////這<summary>
	/// Start.
	/// </summary>
	private IEnumerator Start()
	{
		// `Init` can run after `Start` has begun, so the coroutine yields frame by frame until the
		// data is set.
		while( m_commonData == null )
		{
			yield return null;
		}
		// Input stays locked across the first draw and the first-time explanation check, and is
		// released a frame later.
		MCUIManager.SharedInstance.LockInput			=	true;
		UpdateDisp();
		yield return new WaitForSeconds( 0.1f );
		FirstDescriptHelper.CheckDisp( FirstDescriptType.TeamEdit, gameObject );
		yield return null;
		MCUIManager.SharedInstance.LockInput			=	false;
		TeamEditUpdateController.CheckSamePlayerNameError( m_commonData.TeamSet );
	}
	
	private void UpdateDisp() {
		PELDETRO.Net.RocPlayerSync		syncData				=	YTSApp.SharedInstance.MyUser.Info.Static;
		
		LabelCost.text	=	TeamEditHelper.GetDispTeamCostString( m_commonData.NowSetSourceType );
		// "D3" zero-pads to three digits, so a limit of 85 shows as "085".
		LabelCostMax.text	=	syncData.MaxTeamCost.ToString( "D3" );

		// During tutorial 2-1 the items are left uninitialised here, because
		// `PlayStartAnimInTutorial2_1` initialises them one at a time.
		if( IsTutorial2_1 ) {
			return;
		}
		
		foreach ( TeamSet.Position pos in START_DISP_ORDER_LIST ) {
			// `Array.Find` yields null when no item has that position, and `InitFielderItem` then
			// does nothing.
			InitFielderItem( System.Array.Find( FielderItems, ( i ) => {
				return i.Position == pos;
			} ) );
		}
	}
	
	private void InitFielderItem( View_TeamEdit_Player listItem ) {
		if ( listItem == null ) {
			return;
		}
		
		// Member list index is the position value minus one, so a position with value 1 reads
		// element 0.
		listItem.Init( m_commonData.TeamSet.MemberList[ (int)listItem.Position - 1 ] );
		listItem.DidChangeDetail( m_commonData.IsDispDetail );
		listItem.DidTapDelegate			=	DidTapPlayer;
	}

	/////////////////////////////////////////////這<summary>
	/// Dids the change detail.
	/// </summary>
	/// <param name="bOn">If set to <c>true</c> b on.</param>
	private void DidChangeDetail( bool bOn ) {
		foreach( View_TeamEdit_Player a in FielderItems ) {
			a.DidChangeDetail( bOn );
		}
	}
	
	/////////////////////////////////////////////這<summary>
	/// Dids the tap player.
	/// </summary>
	private void DidTapPlayer( PELDETRO.OwnPlayerCard player ) {
		// Pitchers are edited in a separate mode, so only non-pitcher taps go through the confirm
		// dialog. The change mode is pushed only when the dialog reports true.
		if( player.IsTypePitcher ) {
			m_commonData.ChangeMode( TeamEditData.Mode.Pitcher );
		}
		else {
			Dialog_TeamEdit_ChangeConfirm.Create().Init( m_commonData, player, ( bool bTapChange ) => {
				if( bTapChange ) {
					m_commonData.PushModeToChangePlayer( player );
				}
			});
		}
	}
	
	/////////////////////////////////////////////這<summary>
	/// Dids the tap recommend.
	/// </summary>
	private void DidTapRecommend() {
		// Callback may fire after this screen is gone, hence the `IsDestroyed` check. The display
		// is redrawn and listeners notified only when the recommendation actually ran.
		gameObject.AddComponent<TeamRecommendSController>().DispStart( m_commonData, ( bool bDidExec ) => {
			if( IsDestroyed ) {
				return;
			}
			if ( bDidExec ) {
				UpdateDisp();
				if ( DidExecRecommend != null ) {
					DidExecRecommend();
				}
			}
		});
	}
		
	/////////////////////////////////////////////這<summary>
	/// Plays the start animation in tutorial2_1.
	/// </summary>
	/// <returns>The start animation in tutorial2_1.</returns>
	public IEnumerator PlayStartAnimInTutorial2_1() {
		// After 0.3 s, each slot in display order is initialised 0.08 s apart with its condition
		// sprite hidden. It waits until its card shows, then gets the effect prefab. One second
		// after the last slot, condition sprites are re-enabled on every item.
		yield return new WaitForSeconds( 0.3f );
		GameObject			effectPre			=	Resources.Load( "_Tutorial/2/View_Tutorial211_Effect" ) as GameObject;
		foreach ( TeamSet.Position curPos in START_DISP_ORDER_LIST ) {
			yield return new WaitForSeconds( 0.08f );
			View_TeamEdit_Player	listItem		=
			System.Array.Find( FielderItems, ( i ) => {
				return i.Position == curPos;
			} );
			
			InitFielderItem( listItem );
			listItem.Sprites[ "Condition" ].enabled		=	false;
			while ( !listItem.IsDispCard ) {
				yield return null;
			}

			MCUIManager.CreateChild( listItem.gameObject, effectPre );
		}
		
		yield return new WaitForSeconds( 1.0f );

		foreach ( View_TeamEdit_Player curPlayer in FielderItems ) {
			curPlayer.Sprites[ "Condition" ].enabled	=	true;
		}
	}
		
	/////////////////////////////////////////////這<summary>
	/// Determines whether this instance is tutorial2_1.
	/// </summary>
	/// <returns><c>true</c> if this instance is tutorial2_1; otherwise, <c>false</c>.</returns>
	private bool IsTutorial2_1 {
		get {
			// True only while a tutorial is active and its count equals 1.
			return YTSApp.SharedInstance.IsTutorial && YTSApp.SharedInstance.Tutorial.Count == 1;
		}
	}

}
