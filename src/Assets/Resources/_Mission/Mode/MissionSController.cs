/*
 * Screen controller for the mission screen. OnInit chains the mission-list, raid-info, ad-banner
 * and atlas loads, calling didEnd(true) only when every step succeeds and keeping the loading lock
 * until the chain ends. Start waits for OnDispStart to find the HUD, creates Screen_Mission with
 * the shared MissionData, subscribes to its events, then picks the first mode: tutorial, the
 * active game directly, or stage select. Each mode change refreshes the mission list before the
 * main screen switches view. Dispose unsubscribes both handlers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using PELDETRO;
using PELDETRO.Net;

public class MissionSController : MCScreenController
{
	// 由来元に動的に保持可能
	public View_Mission_HUD ViewHUD;
	
	/// <summary>
	/// When true outside the tutorial, Start goes straight to the active mission and uses the
	/// cached mission list if there is one.
	/// </summary>
	public bool IsStartOpend;
	
	//========================================
	// member
	//========================================
	
	MissionData m_commonData = new MissionData();
	GameObject m_missionMainPrefab;
	Screen_Mission	m_screenMain;
	Screen_MissionPowerEmpty m_screenEmpty;
	
	public MissionData CommonData { get { return m_commonData; } }
	
	// Dispose
    public override void Dispose()
    {
		// mission data
		if (m_commonData != null)
		{
			// Unsubscribing keeps MissionData events from reaching a disposed controller.
			m_commonData.WillGoToNewGameEvent -= GoToNewGame;
			m_commonData.DidChangeMode -= GoNextScreen;
		}
		
		base.Dispose();
	}

	//========================================
	// initialize screen
	//========================================
	
	//read parameters -> read resources
	public override void OnInit(Action<bool> didEnd)
	{
		// Released on every exit of the chain below: destroyed, failed, or after the atlas load.
		View_NowLoading.SharedInstance.IsVisibleLock = true;
		
		MissionHelper.RequestMissionList( (bool bSuccessMissionList) => {
			
			// Once destroyed, didEnd is not called at all.
			if (IsDestroyed)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				return;
			}
			
			// ミッションリストが取れていないと画面表示ができない
			if (!bSuccessMissionList)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				didEnd(false);
				return;
			}
			
			// レイド情報をとる
			ReqMissionRaidInfo( didEnd );
		});
	}
	
	void ReqMissionRaidInfo( Action<bool> didEnd )
	{
		MissionHelper.RequestMissionRaidInfo( (bool bSuccessRaidInfo) => {
		
			if (IsDestroyed)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				return;
			}
			
			// レイド情報が取れていないと画面表示ができない
			if (!bSuccessRaidInfo)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				didEnd(false);
				return;
			}
			
			ReqBannerList( didEnd );
		} );
	}
	
	void ReqBannerList( Action<bool> didEnd )
	{
		// バナー取得はTop等ですでに取れているかフラグで見る
		RocGetAdBannerList ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGetAdBannerList] as RocGetAdBannerList;
		// A banner list already in the net cache skips the request.
		if (ro != null)
		{
			SetPartsAssets( didEnd );
			return;
		}
		
		// 広告バナー取得
		NetCommand.REQ_API_GET_AD_BANNER_LIST.ToRequest().ConnectToServer((NetResponse res) =>
		{
			// 通信成功
			if (IsDestroyed)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				return;
			}

			// 通信エラー
			if (res.IsError)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				didEnd(false);
				return;
			}
			
			SetPartsAssets( didEnd );
		});
	}
	
	void SetPartsAssets( Action<bool> didEnd )
	{
		// The memory cache is cleared before the mission atlas loads; didEnd receives the inverse
		// of the error flag.
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		
		YTSApp.SharedInstance.PartsAssets.LoadAtlas(PartsAssetBundleType.Mission, (bool bError) => 
		{
			View_NowLoading.SharedInstance.IsVisibleLock = false;
			didEnd(!bError);
		});
	}
	
	//----------------------------------------
	// shows when screen disptart
	//----------------------------------------

	public override void OnDispStart()
	{
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, /* bLoop */true);
		
		// 自分のチームなどを表示する
		ViewHUD = FindObjectOfType( typeof(View_Mission_HUD) ) as View_Mission_HUD;
		ViewHUD.Init();
	}

	
	//========================================
	// start -> screen transitions
	//========================================

	
	IEnumerator Start()
	{
		// Start can be a coroutine in Unity; it waits here until OnDispStart has set ViewHUD.
		while (ViewHUD == null)
		{
			yield return null;
		}
		
		// load screen
		m_missionMainPrefab = Resources.Load("_Mission/Screen_Mission") as GameObject;
		m_screenMain = MCUIManager.CreateChild(this.gameObject, m_missionMainPrefab).GetComponent<Screen_Mission>();
		m_screenMain.Init( m_commonData );
		
		// bind events
		m_commonData.WillGoToNewGameEvent += GoToNewGame;
		// Both handlers are bound before any ChangeMode or GoToNewGame call below, so the first
		// mode actually reaches GoNextScreen.
		m_commonData.DidChangeMode += GoNextScreen;
		
		// チュートリアル対応, 試合開始画面から来た時（野球ゲームスタート演出のあと）は直接スコア表示させる対策, 起動時も
		if (YTSApp.SharedInstance.IsTutorial)
		{
			// チュートリアルの動きなどを加える
			this.gameObject.AddComponent<MissionTutorialSController>().Init( this, m_screenMain );
		}
		else if (IsStartOpend)
		{
			m_commonData.GoToNewGame(false, (bool bSuccess) => {
				/* do nothing, th api will call error */
			});
		}
		else
		{
			m_commonData.ChangeMode( MissionData.Mode.StageSelect );
		}
		
		
		if (FirstDescriptHelper.CheckDisp(FirstDescriptType.Mission, this.gameObject))
		{
			// ミッションの初回演出は、出たらパスする
			FirstDescriptHelper.NowScreen.DidEndEvent += () => {
				CheckDispStartDashDialog();
			};
		}
		else
		{
			CheckDispStartDashDialog();
		}
	}
	
	void CheckDispStartDashDialog()
	{
		var app = YTSApp.SharedInstance;
		// チュートリアル時は表示しない
		if (!app.IsTutorial)
		{
			if (app.MyUser.Info.Static.IsBeforeStartDashSpan)
			{
				Dialog_MissionStartDash.Create();
			}
		}
	}
	
	
	// クリアしたから、継続でもう一段実行中の場合
	void GoToNewGame(bool bReload, Action<bool> didLoad)
	{
		RocMissionList ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocMissionList] as RocMissionList;
	
		// With bReload false and a cached list, the mode switches synchronously; otherwise the
		// list is fetched. Either way, IsTypeOpenGame selects OpenGame and anything else selects
		// ActiveGame.
		if (!bReload && ro != null)
		{
			m_commonData.NowMissionData = ro.GetActiveMission();
			if (m_commonData.NowMissionData.IsTypeOpenGame)
			{
				m_commonData.ChangeMode(MissionData.Mode.OpenGame);
			}
			else
			{
				m_commonData.ChangeMode(MissionData.Mode.ActiveGame);
			}
			didLoad(/* bSuccess */true);
			return;
		}
		
		NetCommand.REQ_API_GET_MISSION_LIST.ToRequest().ConnectToServer((NetResponse res) => 
		{
			if (IsDestroyed)
			{
				return;
			}
			
			if (!res.IsError)
			{
				// The list is taken from the response's result objects rather than from the net
				// cache.
				ro = res.ResultObjects.Find(i => (i.Key == ServerClassCode.RocMissionList)).Value as RocMissionList;
				m_commonData.NowMissionData = ro.GetActiveMission();
				if (m_commonData.NowMissionData.IsTypeOpenGame)
				{
					m_commonData.ChangeMode(MissionData.Mode.OpenGame);
				}
				else
				{
					m_commonData.ChangeMode(MissionData.Mode.ActiveGame);
				}
			}
			// On an error the mode is left unchanged and didLoad receives false.
			didLoad(!res.IsError);
		});
	}

	//========================================
	// Screen Control
	//========================================
	
	
	// 画面遷移の前に、ミッションリストを再度取得する
	void GoNextScreen(MissionData.Mode newMode)
	{
		// The refresh result is ignored; the view switches for newMode whether or not the request
		// succeeded.
		MissionHelper.RequestMissionList( ( bool obj ) => {
		
			switch (newMode)
			{
				case MissionData.Mode.StageSelect:
					m_screenMain.GoStageSelect();
					break;
				
				case MissionData.Mode.ActiveGame:
					m_screenMain.GoActiveGame();
					break;
				
				case MissionData.Mode.PastGame:
					m_screenMain.GoPastGame();
					break;
				
				case MissionData.Mode.OpenGame:
					m_screenMain.GoOpenGame();
					break;
			}
		});
	}
}
