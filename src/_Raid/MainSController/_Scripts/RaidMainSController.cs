/*
 * Top-level controller of the raid screen: it owns one RaidScreen shared with its child
 * controllers and views, and it swaps the child screen controller, HUD and slide menu whenever
 * RaidScreen announces a mode change. OnInit builds and initializes the child for BootMode.
 * OnDispStart then, after a short delay, runs the boot mode change; that change only reports
 * success while m_bInitEnd is still false, so the already-built child is kept. Later mode changes
 * build a new child, wait for its init and the maintenance check, then destroy the old screen and
 * show the new one.
 */
using UnityEngine;
using System;
using System.IO;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Raid;




public class RaidMainSController : MCScreenController
{
	public int BootRaidId;
	public int BootRaidTemplateId;
	
	/// <summary>
	/// Mode used for the first child screen; SetBootModeRanking switches it to Ranking and stores
	/// the page info that the ranking controller receives.
	/// </summary>
	public RaidScreen.Mode BootMode = RaidScreen.Mode.NowList;

	/// <summary>
	/// 起動時Modeの順位表情報を設定
	/// </summary>
	/// <param name="info">Info.</param>
	public void SetBootModeRanking(RaidRankingPageInfo info)
	{
		BootMode = RaidScreen.Mode.Ranking;
		m_rankingPageInfo = info;
	}
	
	RaidScreen m_screenData;
	GameObject m_nowScreen;

	enum HUDType
	{
		None,
		Main,
		Detail,
		Result,
	}
	HUDType m_nowHUDType = HUDType.None;
	GameObject m_HUDView;

	enum SubMenuType
	{
		None,
		Main,
		Result,
	}
	SubMenuType m_nowSubMenuType = SubMenuType.None;
	GameObject m_subMenuView;

	RaidRankingPageInfo m_rankingPageInfo;
	
	/// <summary>
	/// Stays false until InitDisp; while it is false, CreateScreen does nothing but report success,
	/// and DestroyNowScreen leaves the screen alone.
	/// </summary>
	bool m_bInitEnd;

	public override void Dispose ()
	{
		if(m_screenData != null)
		{
			// Unhooks GoNextScreen so the shared RaidScreen no longer calls into this disposed
			// controller.
			m_screenData.DidChangeMode -= GoNextScreen;
		}
		base.Dispose ();
	}

	public override void OnInit (Action<bool> didEnd)
	{
		m_screenData = new RaidScreen();
		m_screenData.DidChangeMode += GoNextScreen;
		m_screenData.DetailRaidID = BootRaidId;
		m_screenData.DetailRaidTemplateID = BootRaidTemplateId;
	
		var screen = CreateSController(BootMode);
		if(screen == null)
		{
			didEnd(false);
			return;
		}
		m_nowScreen = screen.gameObject;
		screen.OnInit( delegate(bool bSuccess) {
			if(bSuccess) {
				// The input block is unlocked around the maintenance-message check, and
				// didEnd(true) fires only after that check calls back.
				MCUIManager.SharedInstance.UnlockBlockBegin();
				YTSApp.SharedInstance.CheckDispNowMaintenanceMsg( delegate() {
					MCUIManager.SharedInstance.UnlockBlockEnd();
					
					didEnd(true);
					return;
				});
			} else {
				didEnd(false);
			}
		});
	}

	public override void OnDispStart ()
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true );
		// InitDisp runs 0.1 seconds later through Unity's Invoke, which finds the method by name.
		Invoke("InitDisp", 0.1f);
	}

	void InitDisp() 
	{
		// This mode change passes through GoNextScreen; because m_bInitEnd is still false,
		// CreateScreen reports success without building anything, so the boot child stays and the
		// HUD and menu for BootMode are set up. The flag is set only after this call.
		m_screenData.ChangeMode( BootMode, delegate(bool a) {});
		m_nowScreen.GetComponent<MCScreenController>().OnDispStart();
		m_bInitEnd = true;
	}

	/// <summary>
	/// 次のスクリーンに遷移
	/// </summary>
	/// <param name="newMode"></param>
	void GoNextScreen(RaidScreen.Mode newMode, Action<bool> didLoad) 
	{
		switch(newMode) {
		case RaidScreen.Mode.NowList:
		case RaidScreen.Mode.ResultList:
			CreateScreen(newMode, delegate(bool bSuccess) {
				// The flag is checked again after the asynchronous load, because the controller
				// may be destroyed while waiting; didLoad still gets the raw result.
				var isSuccess = bSuccess && !IsDestroyed;
				if( isSuccess ) {
					SetHUD(HUDType.Main);
					SetSlideMenu(SubMenuType.Main);
					
					//戦いの流れの表示
					FirstDescriptHelper.CheckDisp(FirstDescriptType.Raid, this.gameObject);
				}
				didLoad(bSuccess);
			});
			break;
		case RaidScreen.Mode.Detail:
			CreateScreen(newMode, delegate(bool bSuccess) {
				var isSuccess = bSuccess && !IsDestroyed;
				if( isSuccess ) {
					SetHUD(HUDType.None);
					SetSlideMenu(SubMenuType.None);
				}
				didLoad(bSuccess);
			});
			break;
		case RaidScreen.Mode.Ranking:
			CreateScreen(newMode, delegate(bool bSuccess) {
				var isSuccess = bSuccess && !IsDestroyed;
				if( isSuccess ) {
					SetHUD(HUDType.Main);
					SetSlideMenu(SubMenuType.Main);
				}
				didLoad(bSuccess);
			});
			break;
		case RaidScreen.Mode.GameResult:
			CreateScreen(newMode, delegate(bool bSuccess) {
				var isSuccess = bSuccess && !IsDestroyed;
				if( isSuccess ) {
					SetHUD(HUDType.None);
					SetSlideMenu(SubMenuType.None);
				}
				didLoad(bSuccess);
			});
			break;
		default:
			break;
		}
	}

	MCScreenController CreateSController(RaidScreen.Mode mode) {
		switch(mode) {
		case RaidScreen.Mode.NowList:
		case RaidScreen.Mode.ResultList:
			return  RaidTopSController.Create(mode, m_screenData);
		case RaidScreen.Mode.Detail:
			return RaidDetailSController.Create(m_screenData);
		case RaidScreen.Mode.Ranking:
			var controller = RaidRankingSController.Create(m_screenData, m_rankingPageInfo);
			// The page info is used once, so later Ranking screens are created with null.
			m_rankingPageInfo = null;
			return controller;
		case RaidScreen.Mode.GameResult:
			return RaidResultSController.Create(m_screenData);
		default:
			return null;
		}
	}


	
	/// <summary>
	/// スクリーンを作成
	/// </summary>
	/// <param name="mode"></param>
	void CreateScreen(RaidScreen.Mode mode, Action<bool> didLoad) 
	{
		if(!m_bInitEnd) 
		{
			didLoad(true);
			return;
		}
		
		var sc = CreateSController(mode);
		if(sc == null)
		{
			didLoad(false);
			return;
		}
		sc.OnInit( delegate(bool bSuccess) {
			if(bSuccess) {
				YTSApp.SharedInstance.CheckDispNowMaintenanceMsg( delegate() {
					// The old screen is destroyed only after the new one has loaded, so a failed
					// load leaves the current screen in place and removes the half-made one.
					DestroyNowScreen();
					m_nowScreen = sc.gameObject;
					didLoad(true);
					sc.OnDispStart();
				});
			} else {
				GameObject.Destroy(sc.gameObject);
				didLoad(false);
			}
		});
	}
	
	void CreateScreen(string prefabName) {
		m_nowScreen = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), 
		                                      Resources.Load("_Raid/"+prefabName) as GameObject);
	}
	
	void DestroyNowScreen() {
		if(m_bInitEnd && m_nowScreen != null) {
			MCUIManager.SafeDestroy(ref m_nowScreen);
		}
	}

	void SetHUD(HUDType type)
	{
		// Asking for the same type again does nothing, so the HUD is not rebuilt when moving
		// between two modes that both use the Main HUD.
		if(m_nowHUDType == type)
		{
			return;
		}
		m_nowHUDType = type;

		if(m_HUDView != null)
		{
			MCUIManager.SafeDestroy(ref m_HUDView);
		}
		switch(type)
		{
			//なにも表示しない
		case HUDType.None:
			break;
			//メインコントローラーのライン表示
		case HUDType.Main:
			m_HUDView = CreateView("View_RaidTop_HUD");
			m_HUDView.GetComponent<View_RaidTop_HUD>().Init( m_screenData, 
			                                                 DidTapReload);
			break;
			//ディテールコントローラーのライン表示
		case HUDType.Detail:
			break;
			//結果コントローラーのライン表示
		case HUDType.Result:
			break;
		default:
			break;
		}
	}

	GameObject CreateView(string prefabName) {
		return MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), 
		                               Resources.Load("_Raid/"+prefabName) as GameObject);
	}

	void SetSlideMenu(SubMenuType type)
	{
		if(m_nowSubMenuType == type)
		{
			return;
		}
		m_nowSubMenuType = type;

		if(m_subMenuView != null)
		{
			MCUIManager.SafeDestroy(ref m_subMenuView);
		}
		switch(type)
		{
			//なにも表示しない
			case SubMenuType.None:
			break;
			//メインコントローラーのスライドメニュー表示
			case SubMenuType.Main:
			m_subMenuView = CreateView("View_RaidTop_Menu");
			m_subMenuView.GetComponent<View_RaidTop_Menu>().Init( m_screenData );
			break;
			//結果コントローラーのスライドメニュー表示
			case SubMenuType.Result:
			break;
		default:
			break;
		}
	}
	
	void DidTapReload()
	{
		if(m_nowScreen == null) {
			return;
		}
		// The MCView component is tried first, and the screen controller is asked only when no
		// MCView there implements IViewReloadable.
		if(InvokeReload(typeof(MCView))) {
			return;
		}
		InvokeReload(typeof(MCScreenController) );
	}

	bool InvokeReload(Type type) {
		var resource = m_nowScreen.GetComponent(type) as IViewReloadable;
		if(resource == null) {
			return false;
		}
		resource.Reload();
		return true;
	}
}
