/*
 * Shows the pitcher lineup from the shared TeamEditData and lets the player swap pitchers in a
 * rotation mode. The controller instantiates this screen and calls Init. The Start coroutine waits
 * for that call, fills every pitcher slot and the catcher slot from TeamSet.MemberList, enters
 * Normal mode and then sets IsInitEnd. Tapping a slot asks for confirmation and then hands control
 * to the shared data's change-player mode. In a rotation mode, two picks are swapped with a
 * shrink-and-grow animation while input is locked. The shared detail toggle is mirrored onto every
 * slot, and tutorial hooks replace or wrap the first starting pitcher slot.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ピッチャーの編成画面 
/// </summary>
public class Screen_TeamEditPitcher : MCView
{
    /// <summary>
    /// 画面モード
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// UpdateMode disables both rotation roots for Normal, and each Rotation_ value enables
        /// only its own root; the value is also passed to every pitcher item.
        /// </summary>
        Normal,
        Rotation_Starting,
        Rotation_Relief,
    }

    //--------------------------------------------------
    // インスペクタ
    //--------------------------------------------------
    /// <summary>
    /// コスト
    /// </summary>
    public UILabel LabelCost;

    /// <summary>
    /// コスト(最大値)
    /// </summary>
    public UILabel LabelCostMax;
    
    /// <summary>
    /// ピッチャー選手
    /// </summary>
    public View_TeamEdit_PlayerPitcher[] PitcherItems;
    
    /// <summary>
    /// 捕手
    /// </summary>
    public View_TeamEdit_Player CatcherItem;
 
    /// <summary>
    /// モードスイッチ
    /// </summary>
    public UISwitch SwitchMode;

    /// <summary>
    /// ローテーション編成ルート（先発）
    /// </summary>
    public GameObject RootRotationStarting;

    /// <summary>
    /// ローテーション編成ルート（リリーフ）
    /// </summary>
    public GameObject RootRotationRelief;
    
    /// <summary>
    /// カーソル（１回目）
    /// </summary>
    private GameObject m_cursor1;

    /// <summary>
    /// カーソル（２回目）
    /// </summary>
    private GameObject m_cursor2;
    
	//--------------------------------------------------
	// 変数群
	//--------------------------------------------------
    /// <summary>
    /// 画面モード
    /// </summary>
    private Mode m_mode;

    /// <summary>
    /// 画面データ
    /// </summary>
    private TeamEditData m_commonData;

    /// <summary>
    /// プレイヤーの入れ替えアニメ時間
    /// </summary>
    public float ChangePlayerAnimTime = 0.6f;
    
    /// <summary>
    /// ローテーション編成選択カーソル
    /// </summary>
    private GameObject m_selectCursor;

    /// <summary>
    /// ローテーションで選択された選手
    /// </summary>
    private View_TeamEdit_PlayerPitcher m_selectFielder1;
    
    /// <summary>
    /// ローテーションで選択された選手
    /// </summary>
    private View_TeamEdit_PlayerPitcher m_selectFielder2;

    /// <summary>
    /// 初期化済みかどうか
    /// </summary>
    public bool IsInitEnd { get; private set; }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // This stays false until Start has filled the slots and applied Normal mode.
        IsInitEnd = false;
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    protected override void OnDestroy()
    {
        // The cursors are created lazily by the SelectCursor getters and may have been reparented
        // under slot objects, so they are destroyed here explicitly.
        m_selectFielder1 = m_selectFielder2 = null;
        if (m_cursor1 != null)
        {
            Destroy(m_cursor1);
            m_cursor1 = null;
        }
        if (m_cursor2 != null)
        {
            Destroy(m_cursor2);
            m_cursor2 = null;
        }
        // Init may never have run, so the subscription is removed only when the shared data is
        // present. The controller reuses that data for every screen, so a handler left attached
        // would still be called after this screen is gone.
        if (m_commonData != null)
        {
            m_commonData.DidChangeDetailEvent -= DidChangeDetail;
        }
        SwitchMode.DidChangeEvent -= DidChangeMode;

        base.OnDestroy();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="data"></param>
    public void Init(TeamEditData data)
    {
        m_commonData = data;
        // Detail toggles raised by the shared data are forwarded to all slots for as long as this
        // screen lives.
        m_commonData.DidChangeDetailEvent += DidChangeDetail;

        SwitchMode.DidChangeEvent += DidChangeMode;
    }

	//--------------------------------------------------
    // 開始処理
	//--------------------------------------------------
    /// <summary>
    /// 開始
    /// </summary>
    /// <returns></returns>
    private IEnumerator Start()
    {
        // Init is called from outside after instantiation, so Start polls each frame until the
        // shared data has arrived.
        while (m_commonData == null)
        {
            yield return null;
        }

        // 画面初期化
        InitDisp();

        // This must run after InitDisp, because it fills the StartingPitcher1 slot that InitDisp
        // skipped during tutorial 2-4.
        InitDispForTutorial();
        
        // 編成画面モードを初期化
        UpdateMode(Mode.Normal);

        // The flag is set before the name check below, so waiters can continue even while that
        // error dialog is showing.
        IsInitEnd = true;
        yield return null;
        // 起動時に名前エラーがあったらエラー出して、editからの戻りで無い場合も調整して貰いたいので起動時に１回チェック.
        TeamEditUpdateController.CheckSamePlayerNameError( m_commonData.TeamSet );
    }

    /// <summary>
    /// 画面初期化
    /// </summary>
    private void InitDisp()
    {
        PELDETRO.TeamSet team = m_commonData.TeamSet;
        RocPlayerSync user = YTSApp.SharedInstance.MyUser.Info.Static;

        // ラベル群初期化
        LabelCost.text = TeamEditHelper.GetDispTeamCostString(m_commonData.NowSetSourceType);
        // The D3 format zero-pads to three digits, so a maximum of 85 is shown as "085".
        LabelCostMax.text = user.MaxTeamCost.ToString("D3");

        // 捕手のカード
        bool bIsTutorial2_4 = IsTutorial2_4;
        // Array.Find returns the first card in the Catcher position, or null when there is none.
        // Every pitcher item receives this same catcher.
        System.Predicate<OwnPlayerCard> isCatcherProc = i => i.Position == TeamSet.Position.Catcher;
        OwnPlayerCard catcher = System.Array.Find(team.MemberList, isCatcherProc);

        // リストケース初期化
        foreach (View_TeamEdit_PlayerPitcher item in PitcherItems)
        {
            // In tutorial 2-4 this slot is left for InitDispForTutorial, which shows
            // ChangeTargetMember in it instead.
            if (bIsTutorial2_4 && item.Position == TeamSet.Position.StartingPitcher1)
            {
                continue;
            }

            // Pitcher slots map onto MemberList by position value minus one; for example, a
            // position whose value is 3 reads MemberList[2].
            OwnPlayerCard player = team.MemberList[(int)item.Position - 1];
            item.Init(player, catcher);
            item.DidTapDelegate = DidTapPlayer;
            // Members recorded as swapped since the last display are matched by Index and get the
            // gauge animation. The list is cleared afterwards, so the animation plays only once.
            if (m_commonData.ChangedMemberList != null && m_commonData.ChangedMemberList.Find(chMem => chMem.Index == player.Index) != null)
            {
                item.PlayGageAnim();
            }
        }
        m_commonData.ChangedMemberList.Clear();

        // 捕手
        CatcherItem.Init(team.MemberList[0]);
        // The catcher slot reads index 0 directly, and taps on it go through the same confirmation
        // as pitcher taps.
        CatcherItem.DidTapDelegate = DidTapPlayer;

        // 詳細表示状態初期化
        DidChangeDetail(m_commonData.IsDispDetail);
    }

    /// <summary>
    /// 詳細表示ボタンが押された
    /// </summary>
    /// <param name="bOn">ON/OFF</param>
    private void DidChangeDetail(bool bOn)
    {
        // This runs once at the end of InitDisp to apply the current state, and again on each
        // toggle event.
        foreach (View_TeamEdit_PlayerPitcher item in PitcherItems)
        {
            item.DidChangeDetail(bOn);
        }
        CatcherItem.DidChangeDetail(bOn);
    }

    /// <summary>
    /// プレイヤー選択時
    /// </summary>
    /// <param name="player">選ばれたプレイヤー</param>
    private void DidTapPlayer(OwnPlayerCard player)
    {
        // Only a Yes answer starts the change. PushModeToChangePlayer remembers the current mode
        // for PopMode, and the controller then replaces this screen with the change screen.
        Dialog_TeamEdit_ChangeConfirm.Create().Init(m_commonData, player, (bTapYes) =>
        {
            if (bTapYes)
            {
                m_commonData.PushModeToChangePlayer(player);
            }
        });
    }

	//--------------------------------------------------
	// 編成モード切り替え
	//--------------------------------------------------
    /// <summary>
    /// モード切替が押された
    /// </summary>
    /// <param name="sender">送信元</param>
    private void DidChangeMode(UISwitch sender)
    {
        // The switch's left side means starting rotation; any other position returns to Normal.
        UpdateMode(sender.IsLeft ? Mode.Rotation_Starting : Mode.Normal);
    }

    /// <summary>
    /// 先発投手が押された（編成画面からローテーション編成に遷移）
    /// </summary>
    /// <param name="sender"></param>
    private void DidTapStartingFrame(GameObject sender)
    {
        UpdateMode(Mode.Rotation_Relief);
    }

    /// <summary>
    /// リリーフ投手が押された（編成画面からローテーション編成に遷移）
    /// </summary>
    /// <param name="sender"></param>
    private void DidTapReliefFrame(GameObject sender)
    {
        UpdateMode(Mode.Rotation_Starting);
    }

    /// <summary>
    /// ローテーション編成画面モードへ切替
    /// </summary>
    /// <param name="mode">モード</param>
    private void UpdateMode(Mode mode)
    {
        // Input is locked only for the duration of this synchronous call and is released at its
        // end.
        MCUIManager.SharedInstance.LockInput = true;

        m_mode = mode;
        switch (m_mode)
        {
            case Mode.Normal:
                SetEnableUIPanel(RootRotationStarting, false);
                SetEnableUIPanel(RootRotationRelief, false);
                break;

            case Mode.Rotation_Starting:
                SetEnableUIPanel(RootRotationStarting, true);
                SetEnableUIPanel(RootRotationRelief, false);
                break;

            case Mode.Rotation_Relief:
                SetEnableUIPanel(RootRotationStarting, false);
                SetEnableUIPanel(RootRotationRelief, true);
                break;
        }

        // The selection is cleared on every mode change so that a half-made pick never carries
        // over. The first call also instantiates both cursors through their getters.
        ResetRotationSelect();

        foreach (View_TeamEdit_PlayerPitcher item in PitcherItems)
        {
            item.DidChangeScreenMode(m_mode);
        }

        MCUIManager.SharedInstance.LockInput = false;
    }

    /// <summary>
    /// UIPanel を有効にする
    /// </summary>
    /// <param name="root">親オブジェクト</param>
    private void SetEnableUIPanel(GameObject root, bool bEnable)
    {
        // GetComponentsInChildren is called without includeInactive, so only panels and buttons on
        // active objects under root are toggled.
        foreach (UIPanel panel in root.GetComponentsInChildren<UIPanel>())
        {
            panel.enabled = bEnable;
        }
        foreach (UIButton button in root.GetComponentsInChildren<UIButton>())
        {
            button.SetEnable(bEnable);
        }
    }

    /// <summary>
    /// ローテーションで選手が選ばれた
    /// </summary>
    /// <param name="target">選ばれた選手</param>
    private void DidSelectPitcher(GameObject target)
    {
        // The tapped frame carries a View_TeamEdit_SelectPitcher whose SourseFielder links back to
        // the pitcher item.
        View_TeamEdit_PlayerPitcher player = target.GetComponent<View_TeamEdit_SelectPitcher>().SourseFielder;
        // Position-locked pitchers are ignored completely, whether as the first or the second
        // pick.
        if (player.IsPosLock)
        {
            return;
        }

        if (m_selectFielder1 == null)
        {
            // 1人目決定
            m_selectFielder1 = player;
            // The cursor is parented under the tapped frame so that it follows that slot.
            SelectCursor1.SetActive(true);
            MCUIManager.AddChild(target, SelectCursor1);
        }
        else
        {
            // 同じのがタップされたらリセットして終了
            if (m_selectFielder1 == player)
            {
                // Tapping the first pick again cancels the selection instead of swapping a pitcher
                // with itself.
                ResetRotationSelect();
                return;
            }

            // 2人目決定
            m_selectFielder2 = player;
            // No third pick can occur, because PlayChangePlayerAnim locks input at once and resets
            // the selection when it finishes.
            SelectCursor2.SetActive(true);
            MCUIManager.AddChild(target, SelectCursor2);

            // 縮んでで交換して
            StartCoroutine(PlayChangePlayerAnim());
        }

    }

    /// <summary>
    /// プレイヤーの入れ替えアニメ
    /// </summary>
    private IEnumerator PlayChangePlayerAnim()
    {
        // Input stays locked until the swap and the gauge animations have started, so the
        // selection cannot change mid-swap.
        MCUIManager.SharedInstance.LockInput = true;

        m_selectFielder1.SetEnableDetail(false);
        m_selectFielder2.SetEnableDetail(false);
        // With the default 0.6, each tween lasts 0.3 s and each wait lasts 0.4 s, so the swap
        // takes about 0.8 s.
        float playTime = ChangePlayerAnimTime / 2;

        // 縮小
        TweenScale.Begin(m_selectFielder1.gameObject, playTime, new Vector3(0.01f, 0.01f, 0.01f));
        TweenScale.Begin(m_selectFielder2.gameObject, playTime, new Vector3(0.01f, 0.01f, 0.01f));
        // The extra 0.1 s lets the shrink finish, so the data is exchanged while both items are
        // nearly invisible.
        yield return new WaitForSeconds(playTime + 0.1f);

        // データ入れ替え
        m_selectFielder2.ChangePlayer(m_selectFielder1);

        // 拡大
        TweenScale.Begin(m_selectFielder1.gameObject, playTime, Vector3.one);
        TweenScale.Begin(m_selectFielder2.gameObject, playTime, Vector3.one);
        yield return new WaitForSeconds(playTime + 0.1f);

        // 詳細表示状態反映
        m_selectFielder1.SetEnableDetail(true);
        // Detail display is turned back on only after both items have grown back to full size.
        m_selectFielder2.SetEnableDetail(true);

        // ゲージ変動アニメを再生する
        m_selectFielder1.PlayGageAnim();
        m_selectFielder2.PlayGageAnim();

        // Clearing the selection here hides both cursors before input is unlocked.
        ResetRotationSelect();
        MCUIManager.SharedInstance.LockInput = false;
    }
    
    /// <summary>
    /// This hides both cursors and forgets both picks. Because it goes through the lazy getters, it
    /// also creates the cursors if they do not exist yet.
    /// </summary>
    private void ResetRotationSelect()
    {
        SelectCursor1.SetActive(false);
        SelectCursor2.SetActive(false);
        m_selectFielder1 = m_selectFielder2 = null;
    }

    /// <summary>
    /// 野手編成へ
    /// </summary>
    private void DidTapToFielder()
    {
        // Changing the shared mode makes the controller destroy this screen and build the fielder
        // screen.
        m_commonData.ChangeMode(TeamEditData.Mode.Fielder);
    }

    /// <summary>
    /// 選択カーソル（１）
    /// </summary>
    private GameObject SelectCursor1
    {
        get
        {
            if (m_cursor1 == null)
            {
                // Both getters load the same cursor prefab, so two separate instances can mark
                // both picks at once.
                m_cursor1 = Instantiate(Resources.Load("_TeamEdit/CursorPitcherRotation")) as GameObject;
            }
            return m_cursor1;
        }
    }

    /// <summary>
    /// 選択カーソル（２）
    /// </summary>
    private GameObject SelectCursor2
    {
        get
        {
            if (m_cursor2 == null)
            {
                m_cursor2 = Instantiate(Resources.Load("_TeamEdit/CursorPitcherRotation")) as GameObject;
            }
            return m_cursor2;
        }
    }

    //--------------------------------------------------
    // チュートリアル系
    //--------------------------------------------------
    /// <summary>
    /// チュートリアル向けの初期化
    /// </summary>
    private void InitDispForTutorial()
    {
        // This applies only while the app tutorial runs with a change target set; in every other
        // case the slots keep what InitDisp gave them.
        if (!IsTutorial2_4)
        {
            return;
        }
        OwnPlayerCard catcher = System.Array.Find(m_commonData.TeamSet.MemberList, i => i.Position == TeamSet.Position.Catcher);
        View_TeamEdit_PlayerPitcher listItem = PitcherItems.Where(i => i.Position == TeamSet.Position.StartingPitcher1).First();
        listItem.Init(m_commonData.ChangeTargetMember, catcher);
        // Detail stays off here until PlayChangeAnimInTutorial2_4 turns it back on after its swap.
        listItem.SetEnableDetail(false);
    }

    /// <summary>
    /// 2.-4.チュートリアルで有効化するか
    /// </summary>
    private bool IsTutorial2_4
    {
        get
        {
            // This is true only while the app tutorial is active and a change target has been
            // pushed into the shared data.
            return YTSApp.SharedInstance.IsTutorial && m_commonData.ChangeTargetMember != null;
        }
    }

    /// <summary>
    /// 選手変更完了時（チュートリアル専用）
    /// </summary>
    /// <param name="changePlayer">変更後の選手</param>
    public IEnumerator PlayChangeAnimInTutorial2_4(OwnPlayerCard targetPlayer, OwnPlayerCard changePlayer)
    {
        OwnPlayerCard catcher = System.Array.Find(m_commonData.TeamSet.MemberList, i => i.Position == TeamSet.Position.Catcher);
        View_TeamEdit_PlayerPitcher listItem = PitcherItems.Where(i => i.Position == TeamSet.Position.StartingPitcher1).First();
        listItem.SetEnableDetail(false);

        yield return new WaitForSeconds(0.3f);
        // With the default 0.6, each phase lasts 0.4 s.
        float playTime = ChangePlayerAnimTime * 2 / 3;

        TweenScale tw = TweenScale.Begin(listItem.gameObject, playTime, new Vector3(0.01f, 0.01f, 0.01f));
        // The loop polls the tween each frame until it turns itself off, instead of waiting a
        // fixed time.
        while (tw.enabled)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);
        
        // The slot is re-initialised with the new player while shrunk, so the switch is hidden.
        listItem.Init(changePlayer, catcher);

        tw = TweenScale.Begin(listItem.gameObject, playTime, Vector3.one);
        while (tw.enabled)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.3f);
        // The 0.3 s pause before detail and gauge return lets the grow settle first.
        listItem.SetEnableDetail(true);
        listItem.PlayGageAnim();
    }


    /// <summary>
    /// 遊び方2-2 チュートリアル用設定
    /// </summary>
    public void InitTutorial2_2_3(Action willOpenCard)
    {
        foreach (View_TeamEdit_PlayerPitcher select in PitcherItems)
        {
            if (select.Position == TeamSet.Position.StartingPitcher1)
            {
                // The wrapper captures whatever delegate is set at call time and runs willOpenCard
                // before it. Call it only after InitDisp, which would otherwise overwrite the
                // wrapper.
                System.Action<OwnPlayerCard> originalDelegate = select.DidTapDelegate;
                select.DidTapDelegate = (OwnPlayerCard player) =>
                {
                    willOpenCard.Invoke();
                    originalDelegate(player);
                };
                // Only the first StartingPitcher1 item is wrapped.
                return;
            }
        }
    }
}
