/*
 * HUD that shows the player's current point total with its icon, and forwards reload taps to the
 * callback given to Init. Init draws once from cached player data and then subscribes to
 * player-change events, which OnDestroy unsubscribes. After each reload tap the button stays
 * disabled for three seconds.
 */
using UnityEngine;
using System;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Raid;


public class View_RaidTop_HUD : MCView
{
	protected override void OnDestroy ()
	{
		RocPlayerSync.DidChangeEvent -= this.UpdateDisp;
		base.OnDestroy ();
	}
	
	private Action m_didTapReload;
	
	public void Init(RaidScreen screen, Action didTapReload) 
	{
		m_didTapReload = didTapReload;

		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		
		UpdateDisp( YTSApp.SharedInstance.MyUser.Info.Static );
		RocPlayerSync.DidChangeEvent += UpdateDisp;
	}

	private void UpdateDisp(RocPlayerSync ro)
	{
		var IsActiveEP = RaidScreen.IsRaidEventTime;

		Sprites["PointIcon"].spriteName = IsActiveEP ? "Item_EP_mini" : "Item_SP_mini";
		
		var personal = IsActiveEP ? ro.Ep : ro.Sp;
		Labels["PGM_Point"].text = personal.ToString("#,0");
	}

	void DidTapReload()
	{
		if(m_didTapReload != null)
		{
			m_didTapReload();
		}

		Buttons["ReloadButton"].SetEnable(false);
		Invoke("UnlockReloadButton", 3.0f);
	}
	
	void UnlockReloadButton()
	{
		// The delayed call can arrive after the view is destroyed, so it returns without touching
		// the button.
		if(IsDestroyed)
		{
			return;
		}
		Buttons["ReloadButton"].SetEnable(true);
	}
}
