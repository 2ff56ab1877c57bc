/*
 * Bottom dock menu that other code reaches through the static SharedInstance. It slides between an
 * open and a closed height, animated when tapped or at once when called from other code, and it
 * can be pinned open. Its buttons pass through CheckValidGoToScene, which asks the optional
 * IsValidGoToDelegate before going to my page, gacha or shop, or before toggling one of three
 * sub-menu prefabs. The toggles keep at most one sub-menu alive at a time. Each scene change
 * clears the validator, drops the pinned state and closes the dock, and failed navigation is
 * reported through DidGoToErrorEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.Burst;
using PELDETRO.OwnerVersus;

public class Dock : MCView
{
    const int TAP_MYPAGE_INTERVAL = 3;   // マイページ連打禁止インターバル（sec）

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so callers such as the footer and the sub-menu rows
    /// find null while no dock exists.
    /// </summary>
    public static Dock SharedInstance
    {
        get;
        private set;
    }

    /// <summary>
    /// Must be assigned; MenuTabEnable turns its UIButton on and off, and it is hidden while the
    /// dock is pinned open.
    /// </summary>
    public GameObject MenuTab;
    /// <summary>
    /// Changes at once in OpenCloseImmediate, but only at the end of MoveEndWait after an animated
    /// move, so during the slide it still holds the old state.
    /// </summary>
    public bool IsNowOpen { get; private set; }
    /// <summary>
    /// Static, so this my-page loading guard is shared by every Dock instance and outlives a
    /// destroyed dock; Reset clears it.
    /// </summary>
    static bool m_bLoadScene = false;
    /// <summary>
    /// Sub-menu instances created from prefabs by the OpenClose methods; a null field means that
    /// menu is closed.
    /// </summary>
    GameObject m_MissionMenu;
    GameObject m_PlayerMenu;
    GameObject m_EtcMenu;
    /// <summary>
    /// While true, OpenCloseImmediate refuses to close the dock and the tab is kept hidden.
    /// </summary>
    bool m_bAlwaysOpen;

    // 移動アニメーション速度
    public float MoveSpeed = 0.2f;

    //====================================================================================================================================
    #region　// 基本処理

    //--------------------------------------------
    // 初期処理
    void Awake()
    {
        SharedInstance = this;
    }

    //--------------------------------------------
    // リソースロード
    void Start()
    {
        InitInternalLabel();
        InitInternalSprite();
        InitInternalButton();

        // Scene切り替えのコールバック登録
        // (まず初めに、Sceneが切り替わる前にdeleagateをクリアしたいので、ここで登録する;
        //  他処理への影響を考慮して、MCScreenNavigator 側じゃない、ここで)
        YTSScreenNavigator.SharedInstance.WillChangeSceneEvent += delegate(MCScreenNavigator navi) {
            // Runs before each scene change. m_bAlwaysOpen must be cleared before
            // OpenCloseImmediate(false), because that call returns early while the dock is pinned
            // open.
            IsValidGoToDelegate = null;
            m_bAlwaysOpen = false;
            OpenCloseImmediate(false);
        };
    }

    //--------------------------------------------
    protected override void OnDestroy()
    {
        SharedInstance = null;

        base.OnDestroy();
    }

    //--------------------------------------------
    // リセット
    public void Reset()
    {
        // Clears only the loading guard; the last-load time in m_lastTapMyPage is kept, so the
        // interval check on the my page still applies.
        m_bLoadScene = false;
    }
    #endregion

    //====================================================================================================================================
    #region コールバック

    /// <summary>
    /// 指定Sceneに飛べるかチェック
    /// </summary>
    public System.Action<System.Action<bool>> IsValidGoToDelegate;
    #endregion

    //--------------------------------------------
    // 常時オープンの切り替え
    public void EnableAlwaysOpen(bool bEnable)
    {
        // Setting the same value again does nothing, so no open or close event is raised.
        if (m_bAlwaysOpen == bEnable)
        {
            return;
        }

        m_bAlwaysOpen = bEnable;

        // Enabling opens the dock at once. Disabling closes it, which the pinned guard in
        // OpenCloseImmediate now lets through because the flag was already cleared.
        OpenCloseImmediate(m_bAlwaysOpen);
    }

    /// <summary>
    /// 開閉アニメ時のイベント
    /// </summary>
    public System.Action<bool> WillChangeOpenCloseEvent;
    /// <summary>
    /// Raised with true when a sub-menu is created and with false when one is toggled shut,
    /// including through CloseSubMenu; a menu removed because another one opens raises no false.
    /// </summary>
    public System.Action<bool> WillChangeSubMenuOpenEvent;

    /// <summary>
    /// シーン遷移に失敗した時、画面更新したいときのイベント
    /// </summary>
    public event System.Action DidGoToErrorEvent;

    //====================================================================================================================================
    #region メニュー操作

    //--------------------------------------------
    // 開閉タップイベント
    public void DidTapOpenClose()
    {
        // Listeners receive the target state before the slide starts.
        if (WillChangeOpenCloseEvent != null)
        {
            WillChangeOpenCloseEvent(!IsNowOpen);
        }

        // Any open sub-menu is closed first, whether the dock is opening or closing.
        CloseSubMenu();
        PlayOpenCloseAnim(!IsNowOpen, MoveSpeed);
    }

    /// <summary>
    /// Holds DateTime.ToBinary of the last finished my-page load. The initial 0 decodes to
    /// DateTime.MinValue, so the first tap on the my page is never throttled.
    /// </summary>
    static long m_lastTapMyPage =0;

    //--------------------------------------------
    // 開閉アニメ
    private void PlayOpenCloseAnim( bool bOpen, float duration )
    {
        // When the dock is already in the requested state, no tween or coroutine is started.
        if (IsNowOpen == bOpen)
        {
            return;
        }

        // Buttons stay disabled until MoveEndWait has run.
        IsEnableButton = false;

        // IsNowOpen differs from bOpen here, so GetMoveToPos(!IsNowOpen) is the position for
        // bOpen: y -430 when opening, -530 when closing.
        TweenPosition.Begin(this.gameObject, duration, GetMoveToPos(!IsNowOpen));

        // アニメ後の処理を予約
        StartCoroutine(MoveEndWait());
    }

    //--------------------------------------------
    // アニメ後の処理
    IEnumerator MoveEndWait()
    {
        // The only caller passes MoveSpeed as the tween duration, so this wait outlasts the tween
        // by 0.2 seconds; with the default of 0.2 it waits 0.4 seconds.
        yield return new WaitForSeconds(MoveSpeed + 0.2f);

        // The state is toggled here rather than assigned, so each call to PlayOpenCloseAnim that
        // gets past its guard flips it exactly once.
        IsNowOpen = !IsNowOpen;
        IsEnableButton = true;

        // drawCallの軽減のため、タブをOFF
        if (m_bAlwaysOpen)
        {
            // The tab is only hidden here and never shown again; OpenCloseImmediate is what shows
            // it when the dock isn't pinned.
            MenuTab.SetActive(false);
        }

        ChangeAllow(IsNowOpen);
    }
    #endregion

    //====================================================================================================================================
    #region 外からのメニュー操作

    //--------------------------------------------
    // 閉じる用：即座に開閉処理を行う
    public void OpenCloseImmediate(bool bOpen)
    {
        // A pinned dock ignores close requests completely, so the listener event isn't raised
        // either.
        if (m_bAlwaysOpen && !bOpen)
        {
            return;
        }

        if (WillChangeOpenCloseEvent != null)
        {
            WillChangeOpenCloseEvent(bOpen);
        }

        // Sub-menus are closed only when closing; opening leaves them as they are.
        if (!bOpen)
        {
            CloseSubMenu();
        }

        // The position jumps in one step and IsNowOpen is assigned directly, with no tween or
        // button lock.
        this.gameObject.transform.localPosition = GetMoveToPos(bOpen);
        IsNowOpen = bOpen;

        // drawCallの軽減のため、タブをOFF
        MenuTab.SetActive(!m_bAlwaysOpen);

        ChangeAllow(IsNowOpen);
    }

    //--------------------------------------------
    // 移動先座標を取得
    private Vector3 GetMoveToPos(bool bOpenPos)
    {
        // Only y carries the state: -430 open and -530 closed, a 100-unit slide. x is set to 0 and
        // z is kept from the current position.
        return new Vector3(0, (bOpenPos) ? -430 : -530, this.transform.localPosition.z);
    }

    //--------------------------------------------
    // 「＞」の変更処理(-_-)
    private void ChangeAllow(bool bOpen)
    {
        // The arrow sprite points down while the dock is open and up while it is closed.
        if (bOpen)
        {
            this.Sprites["Allow"].spriteName = "MenuMiniTab_Down";
        }
        else
        {
            this.Sprites["Allow"].spriteName = "MenuMiniTab_Up";
        }

    }

    #endregion

    //====================================================================================================================================
    #region 各メニュー

    //--------------------------------------------
    // マイページ
    public void DidTapMyPage()
    {
        // Taps are ignored while an earlier my-page load is still running.
        if (m_bLoadScene)
        {
            return;
        }

        // On the my page, a tap within TAP_MYPAGE_INTERVAL seconds of the last finished load is
        // dropped. A tap 2 seconds after the load gives 2 < 3 and returns, while one 3.5 seconds
        // after passes.
        if (YTSScreenNavigator.SharedInstance.NowScene == PELDETRO.YTSScene.Mypage) {
            // 最終マイページ（読み込み終わった時間かな）から TAP_MYPAGE_INTERVAL 以内なら、タップできなくする
            if ((System.DateTime.Now - System.DateTime.FromBinary(m_lastTapMyPage)).TotalSeconds < TAP_MYPAGE_INTERVAL)
            {
                return;
            }
        }

        // Sub-menus close before the validator runs, so they close even if the move is then
        // refused.
        CloseSubMenu();

        CheckValidGoToScene(new System.Action(() =>
        {
            // Buttons and the static guard are set only after validation passes, and the navigator
            // callback releases both whether the load succeeds or fails.
            IsEnableButton = false;
            m_bLoadScene = true;

            YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool bSuccess)
            {
                IsEnableButton = true;

                if (bSuccess)
                {
                    // On success the dock closes at once; on failure, listeners of
                    // DidGoToErrorEvent can refresh the screen.
                    this.OpenCloseImmediate(false);
                }
                else
                {
                    // エラー時：画面更新処理
                    if (DidGoToErrorEvent != null)
                    {
                        DidGoToErrorEvent();
                    }
                }

                // マイページ読み込み完了を記録
                m_lastTapMyPage = System.DateTime.Now.ToBinary();

                // The guard is released last, after the time for the interval check has been
                // recorded for success and failure alike.
                m_bLoadScene = false;
            });
        }));
    }

    //--------------------------------------------
    // ミッション
    private void DidTapMission()
    {
        // The mission, player and etc. buttons don't close sub-menus first, because their toggles
        // replace or close the current one themselves.
        CheckValidGoToScene(new System.Action(() =>
        {
            this.OpenCloseMissionMenu();
        }));
    }

    //--------------------------------------------
    // ガチャ
    private void DidTapGacha()
    {
        CloseSubMenu();

        CheckValidGoToScene(new System.Action(() =>
        {
            // ガチャTOP
            IsEnableButton = false;
            // Same flow as my page, but without the loading guard or the tap interval; only the
            // buttons are locked while the scene loads.
            YTSScreenNavigator.SharedInstance.GoToSceneGachaTop(delegate(bool bSuccess)
            {
                IsEnableButton = true;

                if (bSuccess)
                {
                    this.OpenCloseImmediate(false);
                }
                else
                {
                    // エラー時：画面更新処理
                    if (DidGoToErrorEvent != null)
                    {
                        DidGoToErrorEvent();
                    }
                }
            });
        }));
    }

    //--------------------------------------------
    // 対戦
    private void DidTapPlayer()
    {
        CheckValidGoToScene(new System.Action(() =>
        {
            OpenClosePlayerMenu();
        }));
    }

    //--------------------------------------------
    // ショップ
    private void DidTapButton5()
    {
        CloseSubMenu();

        CheckValidGoToScene(new System.Action(() =>
        {
            // The success and error handling matches gacha, with the shop opened in YCShop mode.
            IsEnableButton = false;
            YTSScreenNavigator.SharedInstance.GoToSceneShop(delegate(bool bSuccess)
            {
                IsEnableButton = true;

                if (bSuccess)
                {
                    this.OpenCloseImmediate(false);
                }
                else
                {
                    // エラー時：画面更新処理
                    if (DidGoToErrorEvent != null)
                    {
                        DidGoToErrorEvent();
                    }
                }
            },
            ShopData.Mode.YCShop);
        }));
    }


    //--------------------------------------------
    // その他
    private void DidTapEtc()
    {
        CheckValidGoToScene(new System.Action(() =>
        {
            this.OpenCloseEtcMenu();
        }));
    }

    //--------------------------------------------
    // シーン遷移できるか
    void CheckValidGoToScene(System.Action proc)
    {
        // With no validator the action runs at once. With one, it runs only when the validator
        // calls back with true, which may happen later; a false result drops the tap without any
        // message.
        if (IsValidGoToDelegate != null)
        {
            IsValidGoToDelegate(delegate(bool bValid)
            {
                    if (bValid)
                    {
                        proc();
                    }
            });
        }
        else
        {
            proc();
        }
    }
    #endregion

    //====================================================================================================================================
    #region その他機能

    void OpenCloseEtcMenu()
    {
        // The other two menus are removed without raising WillChangeSubMenuOpenEvent(false), so
        // listeners see only the new true.
        RemovePlayerMenu();
        RemoveMissionMenu();

        // Toggle: the menu is created when absent and destroyed when present.
        if (m_EtcMenu == null)
        {
            if (WillChangeSubMenuOpenEvent != null)
                {
                    WillChangeSubMenuOpenEvent(true);
                }
            m_EtcMenu = Instantiate(Resources.Load("_Common/View_DockEtcMenu") as GameObject) as GameObject;
        }
        else
        {
            if (WillChangeSubMenuOpenEvent != null)
            {
                WillChangeSubMenuOpenEvent(false);
            }
            RemoveEtcMenu();
        }

        // Runs after both branches so the tab button matches the final menu state.
        MenuTabEnable();
    }

    void RemoveEtcMenu()
    {
        if (m_EtcMenu != null)
        {
            // The field is nulled right after Destroy because Unity destroys the object only at
            // the end of the frame, and the null checks elsewhere must treat it as gone at once.
            Destroy(m_EtcMenu);
            m_EtcMenu = null;
        }
    }

    void OpenClosePlayerMenu()
    {
        RemoveEtcMenu();
        RemoveMissionMenu();

        if (m_PlayerMenu == null)
        {
            if (WillChangeSubMenuOpenEvent != null)
            {
                WillChangeSubMenuOpenEvent(true);
            }
            m_PlayerMenu = Instantiate(Resources.Load("_Common/View_DockPlayerMenu") as GameObject) as GameObject;
        }
        else
        {
            if (WillChangeSubMenuOpenEvent != null)
            {
                WillChangeSubMenuOpenEvent(false);
            }
            RemovePlayerMenu();
        }

        MenuTabEnable();
    }

    void RemovePlayerMenu()
    {
        if (m_PlayerMenu != null)
        {
            Destroy(m_PlayerMenu);
            m_PlayerMenu = null;
        }
    }

    void OpenCloseMissionMenu()
    {
        RemoveEtcMenu();
        RemovePlayerMenu();

        if (m_MissionMenu == null)
        {
            if (WillChangeSubMenuOpenEvent != null)
            {
                WillChangeSubMenuOpenEvent(true);
            }

            m_MissionMenu = Instantiate(Resources.Load("_Common/View_DockMissionMenu") as GameObject) as GameObject;
        }
        else
        {
            if (WillChangeSubMenuOpenEvent != null)
            {
                WillChangeSubMenuOpenEvent(false);
            }

            RemoveMissionMenu();
        }

        MenuTabEnable();
    }

    void RemoveMissionMenu()
    {
        if (m_MissionMenu != null)
        {
            Destroy(m_MissionMenu);
            m_MissionMenu = null;
        }
    }

    //--------------------------------------------
    // メニュー開時はマイページタブを押せないようにする
    void MenuTabEnable()
    {
        // The tab button is enabled only while none of the three sub-menus exists.
        MenuTab.GetComponent<UIButton>().SetEnable((m_EtcMenu == null) && (m_PlayerMenu == null) && (m_MissionMenu == null));
    }

    /// <summary>
    /// Each menu that is present closes through its own toggle, so listeners get
    /// WillChangeSubMenuOpenEvent(false) and the tab button is enabled again.
    /// </summary>
    void CloseSubMenu()
    {
        if (m_EtcMenu != null)
        {
            OpenCloseEtcMenu();
        }

        if (m_PlayerMenu != null)
        {
            OpenClosePlayerMenu();
        }

        if (m_MissionMenu != null)
        {
            OpenCloseMissionMenu();
        }
    }
    #endregion

}
