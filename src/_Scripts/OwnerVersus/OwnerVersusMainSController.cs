/**
 * @file    OwnerVersusMainSController.cs
 * @date    2016/09/16
 * @brief   「オーナーと勝負」の一連の処理を統括管理する[C#]
 *          Owner Vs. Main Screen Controller.
 */

using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.OwnerVersus;

/**
 * @brief   「オーナーと勝負」の一連の処理を統括管理するクラス[C#]
 *          An object of this class represents Main Screen in OwnerVersus scene.
 */
public class OwnerVersusMainSController : MCScreenController
{
	/// <summary>
	/// Result and Workout submenus create no view, which matches None but keeps their own type for
	/// the equality check in SetSlideMenu.
	/// </summary>
	private enum HUDType { None, Main, Workout }
	private enum SubMenuType { None, Main, Result, Workout }
	
	/// <summary>
	/// This is the mode opened first. SetBootModeRanking switches it to Ranking and stores the page
	/// info for that screen.
	/// </summary>
	public OwnerVersusScreen.Mode BootMode = OwnerVersusScreen.Mode.Top;
    private OwnerVersusScreen m_screenData;

    private GameObject m_nowScreen;

	private HUDType m_nowHUDType = HUDType.None;
	private GameObject m_HUDView;

	private SubMenuType m_nowSubMenuType = SubMenuType.None;
	private GameObject m_subMenuView;
	
    /// <summary>
    /// This page info is passed to the ranking controller once and then cleared in
    /// CreateSController.
    /// </summary>
    private OwnerVSRankingPageInfo m_rankingPageInfo;

    /// <summary>
    /// This stays false until InitDisp runs. Until then CreateScreen reports success without
    /// building anything, because the boot screen controller already exists from OnInit.
    /// </summary>
    private bool m_bInitEnd;
	
    public void SetBootModeRanking(OwnerVSRankingPageInfo info)
    {
        BootMode = OwnerVersusScreen.Mode.Ranking;
        m_rankingPageInfo = info;
    }
	
    /**
     * @brief   廃棄処理を行います。
     */
    public override void Dispose()
    {
        // Unsubscribes from mode changes and clears the class prefab cache so the next session
        // reloads those prefabs.
        if (m_screenData != null)
        {
            m_screenData.DidChangeMode -= GoNextScreen;
        }
        View_OwnerVersusClass.ClearCaches();
        base.Dispose();
    }

    /**
     * @brief   初期化を行います。
     * @param   didEnd:コール終了時のイベントを受信するデリゲート
     */
    public override void OnInit(Action<bool> didEnd)
    {
        // Startup order is OnInit, then OnDispStart, then InitDisp 0.1 seconds later. OnInit
        // builds and initializes the boot controller only. InitDisp then raises the boot mode
        // change, which sets up the HUD and menu, and shows the boot screen.
        m_screenData = new OwnerVersusScreen();
        m_screenData.DidChangeMode += GoNextScreen;

        var sc = CreateSController(BootMode);
        if (sc == null)
        {
            didEnd(false);
            return;
        }

        if (BootMode == OwnerVersusScreen.Mode.Top)
        {
            // A Top boot clears ranking info that may be left from an earlier SetBootModeRanking.
            m_rankingPageInfo = null;   //GameResult明けにランキングに飛んだ場合などに初期化しておく処理
        }
        
        m_nowScreen = sc.gameObject;

        sc.OnInit((bSuccess) =>
        {
            if (bSuccess)
            {
				// The maintenance message check runs between UnlockBlockBegin and UnlockBlockEnd.
				// didEnd(true) is reported only after that check's callback fires.
				MCUIManager.SharedInstance.UnlockBlockBegin();
				YTSApp.SharedInstance.CheckDispNowMaintenanceMsg(() =>
				{
					MCUIManager.SharedInstance.UnlockBlockEnd();
					didEnd(true);
				});
            }
            else
            {
                didEnd(false);
            }
        });
    }

    /**
     * @brief   オブジェクト設置後に呼ばれます。
     */
    public override void OnDispStart()
    {
        //テクスチャ周りをnoticeし直し
        YTSApp.SharedInstance.PartsAssets.ClearMemCache();
        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
        
        Invoke("InitDisp", 0.1f);
    }
	
    private void InitDisp()
    {
        // The completion result is ignored. Because m_bInitEnd is still false, CreateScreen
        // succeeds at once, so this call only selects the HUD and submenu and records NowMode. The
        // boot screen is then displayed directly, and the flag is set so later changes build new
        // screens.
        m_screenData.ChangeMode(BootMode, (a) => {});
        m_nowScreen.GetComponent<MCScreenController>().OnDispStart();
        m_bInitEnd = true;
    }

    /**
     * @brief   モード変更を行います。
     * @param   newMode:モード変更後のモード
     * @param   didLoad:切り替え終了時の処理
     */
    private void GoNextScreen(OwnerVersusScreen.Mode newMode, Action<bool> didLoad)
    {
        // Each mode builds its screen first, then picks a HUD and submenu. Top, Record and Ranking
        // use the main HUD and menu, and Record also disables the reload button. Detail and
        // GameResult show neither. Workout uses the workout HUD with no submenu. HUD and menu
        // changes happen only if the load succeeded and this controller still exists, but didLoad
        // always receives the raw load result.
        switch (newMode)
        {
            case OwnerVersusScreen.Mode.Top:       //トップ画面
                CreateScreen(newMode,
                    (bSuccess) =>
                    {
						// Loading is asynchronous, so this controller may be destroyed before the
						// callback fires. In that case the HUD is not touched.
						bool isSuccess = (bSuccess && (IsDestroyed == false));
						if (isSuccess)
						{
							SetHUD(HUDType.Main, newMode);
							m_HUDView.GetComponent<View_OwnerVersusTop_HUD>().SetEnableReloadButton(true);
							SetSlideMenu(SubMenuType.Main);
							FirstDescriptHelper.CheckDisp(FirstDescriptType.OwnerVersus, gameObject);
						}
						didLoad(bSuccess);
                    });
                break;

            case OwnerVersusScreen.Mode.Detail:    //プレイヤー詳細
                CreateScreen(newMode,
                    (bSuccess) =>
                    {
						bool isSuccess = (bSuccess && (IsDestroyed == false));
						if (isSuccess)
						{
							SetHUD(HUDType.None, newMode);
							SetSlideMenu(SubMenuType.None);
						}
						didLoad(bSuccess);
                    });
                break;

            case OwnerVersusScreen.Mode.Record:    //トレーニング記録
                CreateScreen(newMode,
                    (bSuccess) =>
                    {
						bool isSuccess = (bSuccess && (IsDestroyed == false));
						if (isSuccess)
						{
							SetHUD(HUDType.Main, newMode);
							var hud = m_HUDView.GetComponent<View_OwnerVersusTop_HUD>();
	            			hud.SetEnableReloadButton(false);
							SetSlideMenu(SubMenuType.Main);
						}
						didLoad(bSuccess);
                    });
                break;

            case OwnerVersusScreen.Mode.Ranking:   //ランキング
                CreateScreen(newMode,
                    (bSuccess) =>
                    {
						bool isSuccess = (bSuccess && (IsDestroyed == false));
						if (isSuccess)
						{
							SetHUD(HUDType.Main, newMode);
							m_HUDView.GetComponent<View_OwnerVersusTop_HUD>().SetEnableReloadButton(true);
							SetSlideMenu(SubMenuType.Main);
						}
						didLoad(bSuccess);
                    });
                break;

            case OwnerVersusScreen.Mode.GameResult: //結果画面
                CreateScreen(newMode,
                    (bSuccess) =>
                    {
						bool isSuccess = (bSuccess && (IsDestroyed == false));
						if (isSuccess)
						{
							SetHUD(HUDType.None, newMode);
							SetSlideMenu(SubMenuType.None);
						}
						didLoad(bSuccess);
                    });
                break;

            case OwnerVersusScreen.Mode.Workout:   //ワークアウト
                CreateScreen(newMode,
                    (bSuccess) =>
                    {
                        bool isSuccess = (bSuccess && (IsDestroyed == false));
                        if (isSuccess)
                        {
                            SetHUD(HUDType.Workout, newMode);
                            SetSlideMenu(SubMenuType.Workout);
							FirstDescriptHelper.CheckDisp(FirstDescriptType.OwnerVersusWorkout, gameObject);
                        }
                        didLoad(bSuccess);
                    });
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Maps a mode to a newly created screen controller. None and any unlisted mode return null,
    /// which makes OnInit or CreateScreen report failure.
    /// </summary>
    private MCScreenController CreateSController(OwnerVersusScreen.Mode mode)
    {
        switch (mode)
        {
            case OwnerVersusScreen.Mode.Top:       //トップ画面
                return OwnerVersusTopSController.Create(m_screenData);
                
            case OwnerVersusScreen.Mode.Detail:    //プレイヤー詳細
                return OwnerVersusBattleSController.Create(m_screenData);

            case OwnerVersusScreen.Mode.GameResult: //結果画面
                return OwnerVersusResultSController.Create(m_screenData);
                
            case OwnerVersusScreen.Mode.Record:    //トレーニング記録
                return OwnerVersusRecordSController.Create(m_screenData);
                
            case OwnerVersusScreen.Mode.Ranking:   //ランキング
                {
                    // The page info is consumed here, so later switches to Ranking pass null.
                    var ret = OwnerVSRaningSController.Create(m_screenData, m_rankingPageInfo);
                    m_rankingPageInfo = null;
                    return ret;
                }

            case OwnerVersusScreen.Mode.Workout:   //ワークアウト
                return OwnerVersusWorkoutSController.Create();

            default:    //準備中
                return null;
        }
    }

    private void CreateScreen(OwnerVersusScreen.Mode mode, Action<bool> didLoad)
    {
        if (this.m_bInitEnd == false)
        {
            didLoad(true);
            return;
        }

        var sc = CreateSController(mode);
        if (sc == null)
        {
            didLoad(false);
            return;
        }

        // The old screen is destroyed only after the new controller has initialized and the
        // maintenance check has passed, so a failure keeps the current screen. A failed
        // controller's object is destroyed instead. didLoad runs before OnDispStart, so the HUD
        // and menu are set before the new screen displays.
        sc.OnInit((bSuccess) =>
        {
			if (bSuccess)
            {
				YTSApp.SharedInstance.CheckDispNowMaintenanceMsg(() =>
				{
		            DestroyNowScreen();
		            m_nowScreen = sc.gameObject;
		            didLoad(true);
		            sc.OnDispStart();
				});
            }
            else
            {
                GameObject.Destroy(sc.gameObject);
                didLoad(false);
            }
        });
    }

    /**
     * @brief   画面を生成します。
     * @param   prefabName:プレハブのパス
     * @return  なし
     */
    private void CreateScreen(string prefabName)
    {
        GameObject screenAnchor = GameObject.FindWithTag("ScreenAnchor");
        m_nowScreen = MCUIManager.CreateChild(screenAnchor, Resources.Load("_OwnerVersus/" + prefabName) as GameObject);
    }

    /**
     * @brief   現在画面を破棄します。
     */
    private void DestroyNowScreen()
    {
		// The guard keeps the boot-time path from destroying anything; m_nowScreen holds the
		// current controller's GameObject.
		if (m_bInitEnd && (m_nowScreen != null))
		{
        	MCUIManager.SafeDestroy(ref m_nowScreen);
		}
    }
	
    private void SetHUD(HUDType type, OwnerVersusScreen.Mode newMode)
    {
		//前回と同じ物
		if (m_nowHUDType == type)
		{
			//TOP画面なら
			if (type == HUDType.Main)
			{
				var hud = m_HUDView.GetComponent<View_OwnerVersusTop_HUD>();
				hud.UpdateHelpMessage(newMode);
				hud.GoReminingWorkoutCount.SetActive(false);
			}
			return;
		}
	
        // The type is recorded before the old view is destroyed. For None, m_HUDView is left null
        // after SafeDestroy.
        m_nowHUDType = type;
        
        if (m_HUDView != null)
        {
            MCUIManager.SafeDestroy(ref m_HUDView);
        }
        
        switch (type)
        {
            case HUDType.None:
                break;

            case HUDType.Main:
                m_HUDView = CreateView("View_OwnerVersusTop_HUD");
                m_HUDView.GetComponent<View_OwnerVersusTop_HUD>().Init(newMode, DidTapReload);
                break;

            case HUDType.Workout:
				m_HUDView = CreateView("View_OwnerVersusWorkout_HUD");
                m_HUDView.GetComponent<View_OwnerVersusWorkout_HUD>().Init(DidTapReturnTop);
                break;

            default:
                break;
        }
    }

    private GameObject CreateView(string prefabName)
    {
		var anchor = GameObject.FindWithTag("ScreenAnchor");
        return MCUIManager.CreateChild(anchor, Resources.Load("_OwnerVersus/" + prefabName) as GameObject);
    }
    
    private void SetSlideMenu(SubMenuType type)
    {
        // The same type keeps the existing menu instance, so moving between Top, Record and
        // Ranking does not rebuild it.
        if (m_nowSubMenuType == type) return;

        m_nowSubMenuType = type;
		
        if (m_subMenuView != null)
        {
            MCUIManager.SafeDestroy(ref m_subMenuView);
        }

        switch (type)
        {
            case SubMenuType.None:
                break;

            case SubMenuType.Main:      //トレーニング記録
                m_subMenuView = CreateView("View_OwnerVersusTop_Menu");
				m_subMenuView.GetComponent<View_OwnerVersusTop_Menu>().Init(m_screenData);
                break;

            case SubMenuType.Result: //結果画面
                break;
			
			case SubMenuType.Workout: //ワークアウト
                break;

            default:
                break;
        }
    }

    private void DidTapReload()
    {
        if (m_nowScreen == null)
        {
            return;
        }
        // The MCView on the current screen object is tried first, then its MCScreenController.
        // This lets reload reach either a view or a controller such as
        // OwnerVersusBattleSController that implements IViewReloadable.
        if (InvokeReload(typeof(MCView)) == false)
        {
            InvokeReload(typeof(MCScreenController));
        }
    }
    
    private bool InvokeReload(Type type)
    {
        // Returns false when the component is missing or does not implement IViewReloadable.
        var sc = m_nowScreen.GetComponent(type) as IViewReloadable;
        if (sc == null)
        {
            return false;
        }
        sc.Reload();
        return true;
    }
	
    private void DidTapReturnTop()
    {
        // The workout HUD's return button goes back to Top. The result is ignored.
        m_screenData.ChangeMode(OwnerVersusScreen.Mode.Top, (bSuccess) => {});
    }
}
