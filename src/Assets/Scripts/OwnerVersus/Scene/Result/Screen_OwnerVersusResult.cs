/*
 * Drives the owner-versus result screen in three modes. In Result mode it builds the result, team
 * and reward views, then chains animations: game result, Fun gain, reward with an optional bonus
 * effect, and owner rank. A full-screen tap can skip part of that sequence, and at the end buttons
 * are re-enabled. In Digest and ScoreBoard modes it shows a digest or a scoreboard for
 * data.GameCount from the cached game info. The digest leads on to the scoreboard, whose callbacks
 * step to the next or previous game or return to the result. Until the animation ends, leaving
 * through the Dock asks for confirmation in a yes/no dialog.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;
using PELDETRO.OwnerVersus.Result;

using OwnerVersusBattleData = PELDETRO.OwnerVersus.OwnerVersusBattleData;

public class Screen_OwnerVersusResult : YTSView
{
    public GameObject ViewAnchor;
    public GameObject RewardInfoAnchor;

    public GameObject BonusAnchor;
    public GameObject GoBonus;
    public GameObject GoWinsIcon;
    public GameObject GoLetterIcon;
    public GameObject GoWinsAndLetterIcon;

    View_OwnerVersus_BattleResultInfo viewResultInfo;
    View_OwnerVersus_BattleTeamInfo viewTeamInfo;
    View_OwnerVersus_BattleRewardInfo viewRewardInfo;
    OwnerVersusScreen screenData;
    OwnerVersusBattleData.BattleViewType viewType;
    OwnerVersusResultData data;
    /// <summary>
    /// Becomes true once the result animation finishes; InitDispResult then re-shows the existing
    /// views instead of rebuilding them.
    /// </summary>
    bool bInit = false;
    GameObject skipBtn;
    GameObject goBonusIcon;

    protected override void OnDestroy()
    {
        // The handler is also removed in DidAnimation; removing a handler that is not subscribed
        // to a C# delegate does nothing.
        Dock.SharedInstance.IsValidGoToDelegate -= CheckValidGoToOtherScene;
        base.OnDestroy();
    }

    private void Awake()
    {
        // The result views stay hidden until InitDispResult, and every Dock navigation goes
        // through CheckValidGoToOtherScene until the animation completes.
        ViewAnchor.SetActive(false);
        Dock.SharedInstance.IsValidGoToDelegate += CheckValidGoToOtherScene;
        Dock.SharedInstance.IsVisible = false;
    }

    public void Init(OwnerVersusScreen data, OwnerVersusBattleData.BattleViewType viewType)
    {
        screenData = data;
        this.viewType = viewType;

        RocOwnerVsGame ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocOwnerVsGame] as RocOwnerVsGame;

        // Without the cached game object, an error dialog is shown and the screen is left
        // uninitialised.
        if (ro == null)
        {
            YTSNetManager.DispInvalidROErrorDialog(null);
            return;
        }

        this.data = new OwnerVersusResultData(ro, screenData);

        if (this.viewType == OwnerVersusBattleData.BattleViewType.Result)
        {
            IsEnableButton = false;
            InitDispResult();
        }
        else
        {
            DispGameDetail();
        }
    }

    /// <summary>
    /// Digest and ScoreBoard each start their own coroutine; any other view type does nothing here.
    /// </summary>
    private void DispGameDetail()
    {
        if (viewType == OwnerVersusBattleData.BattleViewType.Digest)
        {
            StartCoroutine(DispDigest());
        }
        else if (viewType == OwnerVersusBattleData.BattleViewType.ScoreBoard)
        {
            StartCoroutine(DispScoreboard());
        }
    }

    private void InitDispResult()
    {
        ViewAnchor.SetActive(true);
        Dock.SharedInstance.IsVisible = true;

        // After the first full animation, returning from a scoreboard or digest only re-shows the
        // views built before.
        if (bInit)
        {
            return;
        }

        viewResultInfo = gameObject.GetComponentInChildren<View_OwnerVersus_BattleResultInfo>();
        viewResultInfo.Init(data);

        viewTeamInfo = gameObject.GetComponentInChildren<View_OwnerVersus_BattleTeamInfo>();
        viewTeamInfo.Init(data, screenData);

        GameObject rewardObj = MCUIManager.CreateChild(
            RewardInfoAnchor,
            Resources.Load("_OwnerVersus/_Result/View_OwnerVersusResult") as GameObject);
        viewRewardInfo = rewardObj.GetComponentInChildren<View_OwnerVersus_BattleRewardInfo>();
        viewRewardInfo.Init(data);

        IsEnableButton = false;
        Dock.SharedInstance.IsEnableButton = false;

        // The coroutine is started by name so that DidTapSkip can stop it with
        // StopCoroutine("StartAnimation").
        StartCoroutine("StartAnimation");
    }

    private void AddSkipBtn()
    {
        // The skip button is an invisible 640 by 960 collider under this screen that sends
        // DidTapSkip on release, so a tap anywhere during the game result phase skips it.
        skipBtn = new GameObject(gameObject.name + "_SkipBtn");
        skipBtn.transform.localPosition = new Vector3(0.0f, -0.0f, -100.0f);
        MCUIManager.AddChild(gameObject, skipBtn);

        var collider = skipBtn.AddComponent<BoxCollider>();
        collider.size = new Vector3(640.0f, 960.0f, 0.0f);

        var btn = skipBtn.AddComponent<UIButtonMessage>();
        btn.target = gameObject;
        btn.functionName = "DidTapSkip";
        btn.trigger = UIButtonMessage.Trigger.OnRelease;
    }

    private void RemoveSkipBtn()
    {
        if (skipBtn != null)
        {
            GameObject.Destroy(skipBtn);
            skipBtn = null;
        }
    }

    private void ReturnResult()
    {
        ViewAnchor.SetActive(true);
    }

    /// <summary>
    /// 各種アニメーションの開始
    /// </summary>
    IEnumerator StartAnimation()
    {
        AddSkipBtn();

        // The skip button exists only during the game result phase; the Fun gain and reward phases
        // run without it.
        yield return StartCoroutine("StartGameResultAnimation");

        RemoveSkipBtn();
        viewResultInfo.StartGainFunNumAnimation();
        yield return StartCoroutine("StartRewardAnimation");
        DidAnimation();
    }

    IEnumerator StartGameResultAnimation()
    {
        // The result info animation finishes before the team's result icons start.
        yield return viewResultInfo.StartCoroutine("StartAnimation");
        yield return viewTeamInfo.StartCoroutine("StartResultIconAnimation");
    }

    /// <summary>
    /// 報酬表示・Owner順位演出開始
    /// </summary>
    IEnumerator StartRewardAnimation()
    {
        // The bonus entry runs alongside the reward display rather than before it. The Fun gain
        // animation stops only when the reward display ends, and the bonus exit then runs
        // alongside the owner rank animation.
        StartCoroutine(ScreenInBonusIfNecessary());
        yield return viewRewardInfo.StartCoroutine("DispStart");
        viewResultInfo.StopGainFunAnimation();
        StartCoroutine(ScreenOutBonusIfNecessary());
        yield return viewTeamInfo.StartCoroutine("PlayOwnerRankAnimation");
    }

    void DidAnimation()
    {
        // Marks the screen as built, re-enables buttons on the screen and the Dock, and stops
        // asking for confirmation on Dock navigation.
        bInit = true;
        IsEnableButton = true;
        Dock.SharedInstance.IsEnableButton = true;
        Dock.SharedInstance.IsValidGoToDelegate -= CheckValidGoToOtherScene;
    }

    private IEnumerator ScreenInBonusIfNecessary()
    {
        // When data.IsBonus is false, goBonusIcon stays null, so ScreenOutBonusIfNecessary also
        // does nothing.
        if (!data.IsBonus)
        {
            yield break;
        }

        AddBonusIcons();

        // Any previous effect instance is destroyed before a new one is created.
        MCUIManager.SafeDestroy(ref goBonusIcon);

        goBonusIcon = MCUIManager.CreateChild(BonusAnchor, GoBonus);

        // This coroutine ends only after the entry animation has finished playing.
        Animation anim = goBonusIcon.GetComponent<Animation>();
        anim.Play("View_OwnerVsBonusEffect_In");
        while (anim.isPlaying)
        {
            yield return null;
        }
    }

    private void AddBonusIcons()
    {
        GameObject obj = null;

        // Picks one icon prefab: both bonuses give the combined icon; otherwise the wins or letter
        // icon is used alone.
        if (data.IsWinsBonus && data.IsLetterBoost)
        {
            obj = MCUIManager.CreateChild(BonusAnchor, GoWinsAndLetterIcon);
        }
        else if (data.IsWinsBonus)
        {
            obj = MCUIManager.CreateChild(BonusAnchor, GoWinsIcon);
        }
        else if (data.IsLetterBoost)
        {
            obj = MCUIManager.CreateChild(BonusAnchor, GoLetterIcon);
        }

        // 両方ともない場合は演出を再生しない.
        if (obj == null)
        {
            return;
        }

        MCSimpleView simple = obj.GetComponent<MCSimpleView>();
        // 初期化を遅延させてるのでKEEP_COMPONENTの問題が発生していた為、明示的にCallする.
        simple.InitSprite();

        // Each prefab may carry only some of these sprites, so each one is set only when present.
        if (simple.Sprites.ContainsKey("ItemIcon"))
        {
            simple.Sprites["ItemIcon"].spriteName = PELDETRO.Item.GetSpriteName(data.LetterBoostItemID);
        }

        if (simple.Sprites.ContainsKey("WinsIcon"))
        {
            simple.Sprites["WinsIcon"].spriteName = data.WinsBonusIconName;
        }

        obj.GetComponent<Animation>().Play();
    }

    private IEnumerator ScreenOutBonusIfNecessary()
    {
        if (goBonusIcon == null)
        {
            yield break;
        }

        // Waits for the entry animation first, because this coroutine can start while
        // ScreenInBonusIfNecessary is still playing it.
        Animation anim = goBonusIcon.GetComponent<Animation>();
        while (anim.isPlaying)
        {
            yield return null;
        }

        anim.Play("View_OwnerVsBonusEffect_Out");
        while (anim.isPlaying)
        {
            yield return null;
        }
        MCUIManager.SafeDestroy(ref goBonusIcon);
    }

    /// <summary>
    /// 交流戦結果
    /// </summary>
    private IEnumerator DispScoreboard()
    {
        // Unused assets are unloaded before a new scoreboard is created.
        yield return Resources.UnloadUnusedAssets();

        Dock.SharedInstance.IsVisible = true;

        RocOwnerVsGameInfo ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocOwnerVsGameInfo] as RocOwnerVsGameInfo;

        if (ro == null)
        {
            // If the game info is missing, closing the error dialog falls back to the result view.
            YTSNetManager.DispInvalidROErrorDialog(() =>
            {
                InitDispResult();
            });
            yield break;
        }

        RocAdviceData roAdvice = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocAdviceData] as RocAdviceData;

        ro.ResetPlayersBaseInfo(data);

        View_ScoreBoard_ResultHUD scoreboard = View_ScoreBoard_ResultHUD.Create();
        // The first callback requests the next game (GameCount + 1), the second closes the board
        // and returns to the result, and the third requests the previous game (GameCount - 1).
        // GameCount changes and the old board is destroyed only after the request succeeds;
        // RequestGameDetail then opens a fresh board. For example, while viewing game 2 the first
        // callback loads game 3.
        scoreboard.DispStart(ro, roAdvice, screenData.VersusInfo.OwnerClass, screenData.DetailUserInfo.OwnerClass,
        () =>
        {
            RequestGameDetail(data.GameCount + 1,
            () =>
            {
                data.GameCount++;
                Destroy(scoreboard.gameObject);
            });
        },
        () =>
        {
            Destroy(scoreboard.gameObject);
            InitDispResult();
        },
        () =>
        {
            RequestGameDetail(data.GameCount - 1,
            () =>
            {
                data.GameCount--;
                Destroy(scoreboard.gameObject);
            });
        });
    }

    /// <summary>
    /// 交流戦要約
    /// </summary>
    private IEnumerator DispDigest()
    {
        yield return Resources.UnloadUnusedAssets();

        Dock.SharedInstance.IsVisible = false;


        RocOwnerVsGameInfo ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocOwnerVsGameInfo] as RocOwnerVsGameInfo;

        if (ro == null)
        {
            // If the game info is missing, closing the error dialog goes on to the scoreboard
            // instead.
            YTSNetManager.DispInvalidROErrorDialog(() =>
            {
                StartCoroutine(DispScoreboard());
            });
            yield break;
        }

        // Only the first digest entry is used. Its team names and Fun team IDs are overwritten
        // from the result data before it is shown.
        RocPennantGameDigest roDigest = ro.Digest[0];
        roDigest.UpdateTeamNameAndFunId(data.MyFunTeamID, data.MyTeamName, data.OpponentFunTeamID, data.OpponentTeamName);

        GameObject parent = gameObject.transform.parent.gameObject;
        // The digest opens under this screen's parent; closing it shows the scoreboard for the
        // same game.
        Screen_Digest.Open(parent, ro.Digest[0], () =>
        {
            StartCoroutine(DispScoreboard());
        });
    }

    #region Movie/Score Management

    /// <summary>
    /// ユーザ遷移のDock表示状態確認
    /// </summary>
    void CheckValidGoToOtherScene(System.Action<bool> callback)
    {
        // Each Dock navigation request instantiates a confirmation dialog. Yes lets the move
        // proceed and no cancels it; either answer destroys the dialog.
        GameObject go = GameObject.Instantiate(Resources.Load("_OwnerVersus/_Result/Dialog_OwnerVersusResult_Move")) as GameObject;
        View_DialogYesNo dlg = go.GetComponent<View_DialogYesNo>();
        dlg.DidTapYesEvent += () =>
        {
            GameObject.Destroy(dlg.gameObject);
            callback(true);
        };
        dlg.DidTapNoEvent += () =>
        {
            GameObject.Destroy(dlg.gameObject);
            callback(false);
        };
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    void DidTapClose()
    {
        // Returns to the top mode and ignores the completion result.
        screenData.ChangeMode(OwnerVersusScreen.Mode.Top, bSuccess =>
        {
        });
    }

    /// <summary>
    /// 試合詳細ボタン.
    /// </summary>
    private void DidTapReconfirmGame(GameObject go)
    {
        // The game number is the first single digit in the tapped button's name; for example
        // "Game3" gives 3.
        string num = Regex.Match(go.name, @"\d").Value;
        data.GameCount = Convert.ToInt32(num);
        // スコアボードキャッシュ配信時のデフォルトデータ
        View_Dialog_MatchDetailTransition.Create(
         () =>
         {
             // The first dialog choice opens the scoreboard and the second opens the digest, both
             // for the same game.
             viewType = OwnerVersusBattleData.BattleViewType.ScoreBoard;
             RequestGameDetail(data.GameCount);
         },
         () =>
         {
             viewType = OwnerVersusBattleData.BattleViewType.Digest;
             RequestGameDetail(data.GameCount);
         });
    }

    /// <summary>
    /// 表示する対戦詳細に基づくデータのリクエスト
    /// </summary>
    /// <param name="gameCount">1から始まるゲーム（対戦）数</param>
    /// <param name="didRequest">リクエストが条件完了時</param>
    private void RequestGameDetail(int gameCount, System.Action didRequest = null)
    {
        OwnerVersusResultHelper.RequestOwnerVersusGameInfo(gameCount, (isError) =>
        {
            // On error, or after this screen is destroyed, nothing changes and the current view
            // stays as it was.
            if (isError || IsDestroyed)
            {
                return;
            }

            // Hides the result views, runs the caller's step (such as advancing GameCount), then
            // shows the detail for the current viewType.
            ViewAnchor.SetActive(false);
            if (didRequest != null)
            {
                didRequest();
            }

            DispGameDetail();
        });
    }

    /// <summary>
    /// スキップボタン.
    /// </summary>
    private void DidTapSkip()
    {
        // 背景タップでアニメーションをスキップ

        StopCoroutine("StartAnimation");

        //  結果表示エフェクトへスキップ
        //  順位表示エフェクトへスキップ
        viewResultInfo.SkipAnimation();
        viewTeamInfo.SkipAnimation();

        // After StartAnimation is stopped, DidSkip runs the steps that follow the game result
        // phase.
        RemoveSkipBtn();
        StartCoroutine("DidSkip");
    }

    IEnumerator DidSkip()
    {
        // 獲得Fun数
        viewResultInfo.StartGainFunNumAnimation();

        // 報酬
        yield return StartCoroutine("StartRewardAnimation");
        // Marks the screen as finished, the same way the unskipped path does.
        DidAnimation();
    }
    #endregion Movie/Score Management
}
