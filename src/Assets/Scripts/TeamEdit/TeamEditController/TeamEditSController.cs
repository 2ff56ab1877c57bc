/*
 * Drives the team edit scene by swapping one sub-screen at a time around a single shared
 * TeamEditData. OnDispStart registers the dock check and starts InitDispProc. That coroutine waits
 * for Start, gives the shared data to the HUD and menu, applies the boot set type and subscribes
 * GoNextScreen to mode changes. It then either hands control to the tutorial controller or
 * switches to BootMode. Each mode change destroys the current screen, waits one fixed update, then
 * builds and initialises the prefab for the new mode. Dispose reverts card edits and removes the
 * dock check.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// OrderSetScreen 画面制御.
/// </summary>
public class TeamEditSController : MCScreenController
{
    //--------------------------------------------------
    /// <summary>
    /// 画面ビュー群
    /// </summary>
    public View_TeamEdit_HUD ViewHUD { get; private set; }

    /// <summary>
    /// 基本情報
    /// </summary>
    readonly TeamEditData m_commonData = new TeamEditData();
    
    /// <summary>
    /// 編成編集メニュー
    /// </summary>
    public View_TeamEditMenu ViewMenu { get; private set; }

    /// <summary>
    /// 起動モード
    /// </summary>
    public TeamEditData.Mode BootMode;
    
    /// <summary>
    /// 起動オーダータイプ
    /// </summary>
    public TeamSet.SetSourceType BootSetSourceType;

    /// <summary>
    /// 画面生成済みな現在の画面gameObject
    /// </summary>
    private GameObject m_nowScreenGo;

    //--------------------------------------------------

    /// <summary>
    /// 基本情報取得
    /// </summary>
    public TeamEditData CommonData { get { return m_commonData; } }

    /// <summary>
    /// 現在の画面gameObject
    /// </summary>
    public GameObject NowScreenGo { get { return m_nowScreenGo; } }


    /// <summary>
    /// 起動
    /// </summary>
    private void Awake()
    {
        // The main order set's type becomes the default; as a public field, it can be replaced
        // until InitDispProc reads it.
        BootSetSourceType = YTSApp.SharedInstance.MyUser.OrderSetInfo.GetSourceTyoeOf(OrderSetInfo.SetType.Main);
    }

    /// <summary>
    /// 破壊
    /// </summary>
    public override void Dispose()
    {
        // This undoes the flag that OnDispStart sets, before anything that might throw.
        View_CardDetail.LastDispState.IsEnable = false;
        // Exceptions from reverting edits or unhooking the dock are swallowed, so base.Dispose
        // always runs.
        try
        {
            MyUserInfo user = YTSApp.SharedInstance.MyUser;
            user.CardList.RevertEdit();
            user.CardList.ClearPrevTeamColor();
            // This removes the delegate added in OnDispStart, so the dock no longer asks a
            // disposed controller.
            Dock.SharedInstance.IsValidGoToDelegate -= CheckValidGoToDock;
        }
        catch (Exception) { }
        // ここから先はExceptionでも確実に呼びたい
        base.Dispose();
    }

    //--------------------------------------------------
    // 起動オーダー
    //--------------------------------------------------
    /// <summary>
    /// 画面表示開始
    /// </summary>
    public override void OnDispStart()
    {
        View_CardDetail.LastDispState.IsEnable = true;

        YTSApp.SharedInstance.PartsAssets.ClearMemCache();
        //実際の編成画面を開いた時のみ、BGMをループに設定。Dockを開いた時点では設定しない。
        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);        
        Dock.SharedInstance.IsValidGoToDelegate += CheckValidGoToDock;

        // The coroutine may begin before Start has run, which is why InitDispProc waits on
        // m_bStarted.
        StartCoroutine(InitDispProc());
    }

    /// <summary>
    /// 開始.
    /// </summary>
    private void Start()
    {
        // InitDispProc polls this flag, so view lookup waits until Start has run.
        m_bStarted = true;
    }
    private bool m_bStarted = false;
    

    /// <summary>
    /// 初期表示を行います.
    /// </summary>
    private IEnumerator InitDispProc()
    {
        while (!m_bStarted)
        {
            yield return null;
        }

        // ビュー周りを初期化
        ViewHUD = FindObjectOfType(typeof(View_TeamEdit_HUD)) as View_TeamEdit_HUD;
        // The HUD and the menu must already exist in the scene. They are located by type and
        // receive the shared data before any mode change fires.
        ViewHUD.Init(m_commonData);

        ViewMenu = FindObjectOfType(typeof(View_TeamEditMenu)) as View_TeamEditMenu;
        ViewMenu.Init(m_commonData);
        
        // 送られてきたタイプで初期化
        // 起動モード初期化
        m_commonData.ChangeSetSourceType(BootSetSourceType);
        
        // モード切替&画面生成のイベントを用意
        m_commonData.DidChangeMode += GoNextScreen;

        // GoNextScreen is subscribed before either branch, so the first ChangeMode, from BootMode
        // or from the tutorial controller, builds a screen.
        bool bIsNormalTutorial = YTSApp.SharedInstance.IsTutorial;
        if (bIsNormalTutorial)
        {
            // チュートリアル中は画面遷移の方法が異なるので、専用のコントローラに任せる.
            gameObject.AddComponent<TeamEditTutorialSController>().Init(this);
        }
        else
        {
            // 起動モード切替え
            m_commonData.ChangeMode(BootMode);
        }
    }
    
    /// <summary>
    /// 画面切り替え時に呼ばれる処理.
    /// </summary>
    /// <param name="newMode">次モード.</param>
    private void GoNextScreen(TeamEditData.Mode newMode)
    {
        // 読込停止
        YTSApp.SharedInstance.CardAssets.StopLoad();

        // ドックが開いていたら閉じる
        if (Dock.SharedInstance.IsNowOpen)
        {
            // An open dock is closed before every screen change.
            Dock.SharedInstance.DidTapOpenClose();
        }

        if (m_nowScreenGo != null)
        {
            Destroy(m_nowScreenGo);
            // The old screen is destroyed immediately and a collection is forced before the next
            // prefab loads.
            GC.Collect();
            m_nowScreenGo = null;
        }

        // Stopping by name cancels a pending GoNextScreenEx, so rapid mode changes build only the
        // latest screen. The string overload must match the string-started coroutine.
        StopCoroutine("GoNextScreenEx");
        StartCoroutine("GoNextScreenEx", newMode);
    }

    private IEnumerator GoNextScreenEx(TeamEditData.Mode newMode)
    {
        // 前の画面の破棄が済むまで待つための遅延.
        yield return new WaitForFixedUpdate();

        // This switches on NowMode, which ChangeMode sets before raising the event.
        switch (m_commonData.NowMode)
        {
            case TeamEditData.Mode.Fielder:
                CreateScreen("Screen_TeamEditFielder");
                Screen_TeamEditFielder s = m_nowScreenGo.GetComponent<Screen_TeamEditFielder>();
                s.Init(m_commonData);
                // Only the fielder screen refreshes the HUD after a recommendation and calls
                // SendEvent after Init.
                s.DidExecRecommend += () => {  ViewHUD.UpdateDisp(); };
                m_commonData.SendEvent();
                break;

            case TeamEditData.Mode.BattingOrder:
                CreateScreen("Screen_TeamEditBatter");
                m_nowScreenGo.GetComponent<Screen_TeamEditBatter>().Init(m_commonData);
                break;

            case TeamEditData.Mode.Pitcher:
                CreateScreen("Screen_TeamEditPitcher");
                m_nowScreenGo.GetComponent<Screen_TeamEditPitcher>().Init(m_commonData);
                break;

            case TeamEditData.Mode.TeamColor:
                CreateScreen("_TeamColor/Screen_TeamEditTeamColor");
                m_nowScreenGo.GetComponent<Screen_TeamEditTeamColor>().Init(m_commonData);
                break;

            case TeamEditData.Mode.Analysis:
                CreateScreen("Screen_TeamEditAnalyze");
                m_nowScreenGo.GetComponent<Screen_TeamEditAnalyze>().Init(m_commonData);
                break;

            case TeamEditData.Mode.ChangePlayer:
                CreateScreen("Screen_TeamEdit_Change");
                m_nowScreenGo.GetComponent<Screen_TeamEdit_Change>().Init(m_commonData);
                break;
        }
    }

    /// <summary>
    /// 画面オブジェクトの生成
    /// </summary>
    /// <param name="prefabName">プレハブ名</param>
    private void CreateScreen(string prefabName)
    {
        // Prefab names are resolved under "_TeamEdit/"; for example,
        // "_TeamColor/Screen_TeamEditTeamColor" loads
        // "_TeamEdit/_TeamColor/Screen_TeamEditTeamColor". The result is stored for the next
        // GoNextScreen to destroy.
        m_nowScreenGo = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), Resources.Load("_TeamEdit/" + prefabName) as GameObject);
    }

    /// <summary>
    /// ドックへ遷移していいか確認.
    /// </summary>
    /// <param name="callback"></param>
    private void CheckValidGoToDock(System.Action<bool> callback)
    {
        // Only the can-go flag reaches the dock; the detailed Result is not used.
        TeamEditUpdateControllerFromDock.CheckAndRun(m_commonData,
            (bool bCanGo, TeamEditUpdateController.Result res) => {
                // 既に破棄されていたら何もしない
                if (IsDestroyed)
                {
                    // The check can finish after this controller is gone, in which case the dock's
                    // callback is dropped.
                    return;
                }

                callback(bCanGo);
            }
        );
    }


}
