/*
 * Hosts the burst main area: it loads the burst atlas, builds the sub-screen controller for the
 * boot mode, then swaps Top, Record and Ranking sub-screens whenever the shared BurstMainScreen
 * asks for a mode change. GoNextScreen is the screen data's DidChangeMode listener; it calls
 * CreateScreen, which replaces the current controller only after the new one initialises, then
 * sets the matching HUD. m_bInitEnd separates the boot pass, where the sub-screen already exists,
 * from later switches. The ranking HUD's reload button reaches the current sub-screen through
 * IViewReloadable.
 */
using UnityEngine;
using System;

using PELDETRO;
using PELDETRO.Burst;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;

public class BurstMainSController : MCScreenController
{
    private BurstMainScreen m_screenData;
    private BurstMainRankingPageInfo m_rankingPageInfo;
    private GameObject m_nowScreen;

    private enum HUDType
    {
        None,
        Top,
        Record,
        Ranking,
    }
    
    private HUDType m_nowHUDType;
    private GameObject m_HUDView;

    private bool m_bInitEnd;

    /// <summary>
    /// Must be called before OnInit, since InitRequest reads BootMode and this page info to build
    /// the first ranking controller.
    /// </summary>
    public void SetBootModeRanking(BurstMainRankingPageInfo info)
    {
        BootMode = BurstMainScreen.Mode.Ranking;
        m_rankingPageInfo = info;
    }

    public BurstMainScreen.Mode BootMode = BurstMainScreen.Mode.Top;

    //--------------------

    /// <summary>解放時処理</summary>
    public override void Dispose()
    {
        if(m_screenData != null)  m_screenData.DidChangeMode -= this.GoNextScreen;
        base.Dispose();
    }

    /// <summary>初期化処理</summary>
    public override void OnInit(Action<bool> didEnd)
    {
        // An atlas load error ends initialisation with failure; screen data and sub-screens are
        // only created once the atlas is ready.
        YTSApp.SharedInstance.PartsAssets.ClearMemCache();
        YTSApp.SharedInstance.PartsAssets.LoadAtlas(PartsAssetBundleType.BurstChallenge, (bool bError) =>
        {
            if(bError)
            {
                didEnd.Invoke(false);
                return;
            }
            else
            {
                InitRequest(didEnd);
            }
        });
    }
    
    private void InitRequest(Action<bool> didEnd)
    {
        this.m_screenData = new BurstMainScreen();
        // Subscribed here and removed in Dispose, so every later ChangeMode on this screen data is
        // carried out by GoNextScreen.
        this.m_screenData.DidChangeMode += this.GoNextScreen;

        MCScreenController sc = CreateSController(BootMode);
        if(sc == null)
        {
            didEnd.Invoke(false);
            return;
        }

        this.m_nowScreen = sc.gameObject;
        sc.OnInit(didEnd);
    }

    /// <summary>初期表示開始時</summary>
    public override void OnDispStart()
    {
        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
        // InitDisp uses m_screenData and m_nowScreen, which exist only if OnInit succeeded.
        this.Invoke("InitDisp", 0.1f);  //遷移アニメーション開始を待つ
    }

    private void InitDisp()
    {
        // Runs while m_bInitEnd is still false, so CreateScreen reports success without building a
        // second controller; this call only records BootMode as NowMode and installs the matching
        // HUD.
        m_screenData.ChangeMode(BootMode, bSuccess => { });

        //スクリーン表示開始
        m_nowScreen.GetComponent<MCScreenController>().OnDispStart();
        
        var menu = this.CreateView("View_BurstMain_Menu");
        menu.GetComponent<View_BurstMain_Menu>().Init(m_screenData);
        
        // From here on CreateScreen builds and swaps in new controllers, and DestroyNowScreen may
        // remove the current one.
        m_bInitEnd = true;
    }
    
    private void GoNextScreen(BurstMainScreen.Mode newMode, Action<bool> didLoad)
    {
        switch(newMode)
        {
            case BurstMainScreen.Mode.Top:
                this.CreateScreen(newMode, (bool bSuccess) =>
                {
                    // The load is asynchronous; if this controller was destroyed meanwhile,
                    // nothing is touched and didLoad is never called.
                    if(IsDestroyed)
                        return;
                    
                    if(bSuccess)
                    {
                        this.SetHUD(HUDType.Top, newMode);
                        FirstDescriptHelper.CheckDisp(FirstDescriptType.BurstTop, gameObject);
                    }
                    
                    didLoad.Invoke(bSuccess);
                });
                break;
            case BurstMainScreen.Mode.Record:
                this.CreateScreen(newMode, (bool bSuccess) =>
                {
                    if(IsDestroyed)
                        return;
                    
                    if(bSuccess)
                        this.SetHUD(HUDType.Record, newMode);
                    
                    didLoad.Invoke(bSuccess);
                });
                break;
            case BurstMainScreen.Mode.Ranking:
                this.CreateScreen(newMode, (bool bSuccess) =>
                {
                    if(IsDestroyed)
                        return;
                    
                    if(bSuccess)
                        this.SetHUD(HUDType.Ranking, newMode);
                    
                    didLoad.Invoke(bSuccess);
                });
                break;
        }
    }

    private MCScreenController CreateSController(BurstMainScreen.Mode mode)
    {
        switch(mode)
        {
            case BurstMainScreen.Mode.Top:
                return BurstMainTopSController.Create(m_screenData);
                
            case BurstMainScreen.Mode.Record:
                return BurstMainRecordSController.Create(m_screenData);
                
            case BurstMainScreen.Mode.Ranking:
                var sc = BurstMainRankingSController.Create(m_screenData, m_rankingPageInfo);
                // The boot page info is used once: later switches to Ranking pass null, which the
                // ranking controller replaces with page 1 without skipping.
                m_rankingPageInfo = null;
                return sc;
                
            default:
                return null;
        }
    }

    private void CreateScreen(BurstMainScreen.Mode mode, Action<bool> didLoad)
    {
        // Boot pass: the controller made in InitRequest is already the current screen, so success
        // is reported straight away.
        if(!m_bInitEnd)
        {
            didLoad.Invoke(true);
            return;
        }
        
        var sc = CreateSController(mode);
        if(sc == null)
        {
            didLoad.Invoke(false);
            return;
        }
        
        // The old screen stays until the new one has loaded; on failure only the new object is
        // destroyed and the user keeps the previous sub-screen.
        sc.OnInit(bSuccess =>
        {
            if(bSuccess)
            {
                this.DestroyNowScreen();
                this.m_nowScreen = sc.gameObject;
                // didLoad runs before OnDispStart, so the mode and HUD are updated before the new
                // sub-screen builds its view.
                didLoad.Invoke(true);
                sc.OnDispStart();
            }
            else
            {
                UnityEngine.Object.Destroy(sc.gameObject);
                didLoad.Invoke(false);
            }
        });
    }
    
    private void CreateScreen(string prefabName)
    {
        m_nowScreen = this.CreateView(prefabName);
    }

    private GameObject CreateView(string prefabName)
    {
        return MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), Resources.Load("_BurstMain/" + prefabName) as GameObject);
    }

    private void DestroyNowScreen()
    {
        if(m_bInitEnd && m_nowScreen != null)
            MCUIManager.SafeDestroy(ref m_nowScreen);
    }

    private void SetHUD(HUDType type, BurstMainScreen.Mode newMode)
    {
        // Requesting the HUD already shown does nothing; since m_nowHUDType starts as None, the
        // first Top, Record or Ranking request builds one.
        if(m_nowHUDType == type)
            return;

        m_nowHUDType = type;
        if(m_HUDView != null)
            MCUIManager.SafeDestroy(ref m_HUDView);

        switch(type)
        {
            case HUDType.None:
                break;
            case HUDType.Top:
                m_HUDView = this.CreateView("_Top/View_BurstMainTop_HUD");
                break;
            case HUDType.Record:
                m_HUDView = this.CreateView("_Record/View_BurstMainRecord_HUD");
                break;
            case HUDType.Ranking:
                m_HUDView = this.CreateView("_Ranking/View_BurstMainRanking_HUD");
                // Only the ranking HUD has a reload button, wired to DidTapReload.
                m_HUDView.GetComponent<View_BurstMainRanking_HUD>().Init(this.DidTapReload);
                break;
        }
    }
    
    //--------------------
    
    private void DidTapReload()
    {
        if(m_nowScreen == null)
            return;
        
        // An MCView component on the current screen object is tried first, then its
        // MCScreenController; the first that implements IViewReloadable is reloaded.
        if(InvokeReload(typeof(MCView))) return;
        InvokeReload(typeof(MCScreenController));
    }
    
    private bool InvokeReload(Type type)
    {
        IViewReloadable r = m_nowScreen.GetComponent(type) as IViewReloadable;
        if(r == null)  return false;
        r.Reload();
        return true;
    }
}
