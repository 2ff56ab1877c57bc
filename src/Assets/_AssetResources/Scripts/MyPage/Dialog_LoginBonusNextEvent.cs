/*
 * Shows progress toward the next special login bonus: an animated gauge, the next special and
 * normal items, and a countdown to the next bonus. The countdown adds next_bonus_time, from the
 * control entry for the bonus id and step, to the step start time in the server info. UpdateTime
 * runs every second until the time left reaches zero, then sets m_bOverTime. Either notification
 * tap stores the choice and calls EndProc, which first goes to the mypage scene when time has run
 * out or NextSpecialStep is 0.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using MeldavelMC.Unity.Net;

public class Dialog_LoginBonusNextEvent : YTSView
{
	public static Dialog_LoginBonusNextEvent Create()
	{
		GameObject ga = Instantiate( Resources.Load( "_Mypage/Dialog_LoginBonusNextEvent" ) ) as GameObject;
		return ga.GetComponent<Dialog_LoginBonusNextEvent>();
	}

	// Script
	public GameObject 	ChancePanel;
	public GameObject	CompletePanel;
	public UISlider GetCountGage;

	// Variable
	private bool	m_bOverTime = false;
	private RocLoginBonusEventInfo	m_ro;
	private Action m_didEnd;
	private Tm_new_login_bonus_control_list		m_param;

	// Initialize
	public void Init( RocLoginBonusEventInfo ro, Action didEnd )
	{
		m_ro = ro;
		m_didEnd = didEnd;

		InitInternalLabel();
		InitInternalSprite();
		InitInternalSFLabel();

		InitDisp();
	}

	private void InitDisp()
	{
		m_param = YTSParams.GetNewLoginBonusControl( m_ro.LoginBonusId, m_ro.Step );
		// Without a control entry nothing is shown and the countdown never starts.
		if( m_param == null ) return;

		// True when the next step is the special one: NextSpecialStep 5 with Step 4 hides the
		// chance panel and fills the gauge.
		bool bEnd = ( m_ro.Step >= m_ro.NextSpecialStep-1 );
		ChancePanel.SetActive( !bEnd );
		CompletePanel.SetActive( false );

		float gage = 1f;
		if( !bEnd )
		{
			Labels[ "PGM_TimesNum" ].text = (m_ro.NextSpecialStep - m_ro.Step).ToString();
			// Step 2 with NextSpecialStep 5 shows 3 remaining times and a gauge of 2/4 = 0.5; the
			// check avoids a zero divisor.
			if( m_ro.NextSpecialStep > 1 ) gage = ((float)m_ro.Step / (m_ro.NextSpecialStep - 1));
		}
		GetCountGage.sliderValue = 0f;
		// OnCompleteGage rechecks the same end condition after the fill to show the complete
		// panel.
		Hashtable hash = iTween.Hash(	"from", 0, "to", gage, "time", 1f, "onupdate", "OnUpdateGage", "oncomplete", "OnCompleteGage",
										"easetype", iTween.EaseType.easeOutQuart
									);
		iTween.ValueTo( this.gameObject, hash );

		// 特別
		Item itemSp = new Item( m_ro.NextSpecialItemId, m_ro.NextSpecialItemCount );
		SetItemSprite( Sprites[ "ItemIcon1" ], itemSp );
		// Point and medal items show 1; their amount appears in the name from GetItemName.
		if( itemSp.Category == ItemCategory.Point || itemSp.Category == ItemCategory.Medal ) {
			Labels[ "PGM_ItemNum1" ].text = "1";
		}
		else {
			Labels[ "PGM_ItemNum1" ].text = itemSp.Count.ToString();
		}
		SFLabels[ "PGM_ItemName1" ].Text = GetItemName( itemSp );

		// 通常
		Item itemNormal = new Item( m_ro.NextNormalItemId, m_ro.NextNormalItemCount );
		SetItemSprite( Sprites[ "ItemIcon2" ], itemNormal );
		if( itemNormal.Category == ItemCategory.Point || itemNormal.Category == ItemCategory.Medal ) {
			Labels[ "PGM_ItemNum2" ].text = "1";
		}
		else {
			Labels[ "PGM_ItemNum2" ].text = itemNormal.Count.ToString();
		}
		SFLabels[ "PGM_ItemName2" ].Text = GetItemName( itemNormal );

		UpdateTime();
		// UpdateTime is called once directly so the label is set before the first repeat.
		InvokeRepeating( "UpdateTime", 0.01f, 1f );
	}

	private void SetItemSprite( UISprite sprite, Item item )
	{
		if( item.Category.IsKindCoach() )
		{
			sprite.atlas = YTSApp.SharedInstance.CardAssets.GetCoachCardSmall( item.ID );
			// Coach sprites are named by the hex item ID, such as 0xFF for 255.
			sprite.spriteName = string.Format( "0x{0:X}", item.ID );
			sprite.enabled = true;
			return;
		}
		if( item.Category == ItemCategory.SupervisorCard ){
			sprite.enabled = false;
			// The sprite stays hidden until the atlas callback; the IsDestroyed check covers a
			// callback that arrives after the dialog is gone.
			YTSApp.SharedInstance.CardAssets.SetSupervisorCardSmall( ( atlas ) => {
				if( IsDestroyed ) return;
				if( atlas != null ) {
					sprite.atlas = atlas;
					sprite.spriteName = string.Format( "0x{0:X}", item.ID );
					sprite.enabled = true;
				}
			} );
		}
		int itemID = item.ID;
		if( item.UseType == ItemUseType.SecretScout ) {
			itemID = 0x40000000;
		}
		sprite.spriteName = Item.GetSpriteName( itemID );
	}

	private void UpdateTime()
	{
		ulong startTime = m_ro.StepStartTime + (ulong)m_param.next_bonus_time;
		ulong serverTime = YTSNetManager.SharedInstance.ServerTime;
		// Clamped to 0 because ulong subtraction would wrap once the start time has passed.
		ulong leftSec = ( startTime <= serverTime ) ? 0 : ( startTime - serverTime );

		// Only hours, minutes and seconds are shown, so a day or more wraps: 90061 seconds
		// displays 01:01:01.
		DateTime span = new DateTime().AddSeconds( leftSec );
		string text = string.Format( Localization.instance[ "MYPAGE_LOGINBONUS_LEFTTIME" ], span.Hour.ToString( "D2" ), span.Minute.ToString( "D2" ), span.Second.ToString( "D2" ) );
		SFLabels[ "PGM_LeftTime" ].Text = text;

		// Zero stops the repeats and makes EndProc return to the mypage scene.
		if( leftSec == 0 ) {
			m_bOverTime = true;
			CancelInvoke( "UpdateTime" );
		}
	}

	private string GetItemName( Item item )
	{
		if( item.Category == ItemCategory.SecretScout ) {
			return Localization.instance[ "LOGINBONUS_ITEMNAME_SecretaryScout" ];
		}
		else if( item.Category == ItemCategory.SupervisorCard ) {
			if( item.UseType == ItemUseType.CardNormalEve ) {
				return Localization.instance[ "LOGINBONUS_ITEMNAME_Supervisor_N" ];
			}
			else if( item.UseType == ItemUseType.CardSpEvo ) {
				return Localization.instance[ "LOGINBONUS_ITEMNAME_Supervisor_R" ];
			}
		}
		else if( item.Category == ItemCategory.Point || item.Category == ItemCategory.Medal ) {
			if( item.UseType == ItemUseType.GainYP ) {
				return string.Format( Localization.instance[ "LOGINBONUS_ITEMNAME_YP" ], item.Count );
			}
			else if( item.UseType == ItemUseType.GainSP ) {
				return string.Format( Localization.instance[ "LOGINBONUS_ITEMNAME_SP" ], item.Count );
			}
			else if( item.UseType == ItemUseType.GainMedal ) {
				return string.Format( Localization.instance[ "LOGINBONUS_ITEMNAME_MEDAL" ], item.Count );
			}
		}
		// SupervisorCard, Point and Medal items with other use types also fall through to the
		// plain item name.
		return item.Name;
	}

	private void OnUpdateGage( float value ) {
		GetCountGage.sliderValue = value;
	}
	private void OnCompleteGage(){
		bool bEnd = ( m_ro.Step >= m_ro.NextSpecialStep - 1 );
		if( bEnd )
		{
			GetCountGage.sliderValue = 1f;
			StartCoroutine( PlayChancepanelAnim());
			CompletePanel.SetActive( true );
		}
	}

	/// <summary>
	/// Plays the intro clip, waits for it to finish, then starts the loop clip; it returns at once
	/// when there is no Animation component.
	/// </summary>
	private IEnumerator PlayChancepanelAnim(){
		Animation anim = animation;
		if( anim == null ) yield break;

		anim.Play( "Dialog_LoginBonusNextEvent" );
		while( anim.isPlaying ) yield return null;
		anim.Play( "Dialog_LoginBonusNextEventLoop" );
	}

	private void EndProc()
	{
		// 終了間近ならマイページに戻る
		if( m_bOverTime || m_ro.NextSpecialStep == 0 )
		{
			YTSScreenNavigator.SharedInstance.GoToSceneMypage( ( bSuccess ) => {
				if( IsDestroyed ) return;
				// If the scene change fails, the dialog stays and the callback is not run.
				if( !bSuccess ) return;
				if( m_didEnd != null ) m_didEnd();
				Destroy( this.gameObject );
			} );
		}
		else
		{
			if( m_didEnd != null ) m_didEnd();
			Destroy( this.gameObject );
		}
	}

	private void DidTapOn()
	{
		// Both tap handlers set the static flag before closing.
		LoginBonusSController.IsEnableNotification = true;
		EndProc();
	}
	private void DidTapOff()
	{
		LoginBonusSController.IsEnableNotification = false;
		EndProc();
	}
}
