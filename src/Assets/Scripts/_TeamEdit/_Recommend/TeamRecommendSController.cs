/*
 * Drives the recommended-team flow: a background, a mode selection dialog, the recommendation
 * calculation and a confirmation dialog. The selection dialog calls DidSelectMode, which locks
 * input and starts ExecRecommend. ExecRecommend runs one RunRecommendTeamEdit per mode on worker
 * threads, keeps the best successful result in Runner and opens the detail dialog, which reads
 * Runner and calls ApplyRecommend. EndProc reports the outcome through the callback from DispStart
 * and destroys this component, and OnDestroy removes both dialogs and the background.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using CielaSpike;
using UnityEngine;
using MeldavelMC.Unity;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// おすすめシナリオコントローラ.
/// </summary>
public class TeamRecommendSController : MCView
{
    /// <summary>
    /// 背景.
    /// </summary>
    GameObject m_bg;

    /// <summary>
    /// 選択ダイアログ.
    /// </summary>
    GameObject m_selectDialog;

    /// <summary>
    /// 確認ダイアログ.
    /// </summary>
    GameObject m_detailDialog;

    /// <summary>
    /// チーム編成シーンが共通して扱う情報.
    /// </summary>
    TeamEditData m_commonData;
    /// <summary>
    /// チーム編成シーンが共通して扱う情報を取得する.
    /// </summary>
    public TeamEditData CommonData { get { return m_commonData; } }

    /// <summary>
    /// 推薦編成の算出を実行したもの.
    /// </summary>
    public RunRecommendTeamEdit Runner { get; private set; }

    /// <summary>
    /// おすすめ編成の終了時に呼ばれるメソッド.
    /// </summary>
    Action<bool> m_didEnd;

    /// <summary>
    /// 算出カウンタ.
    /// </summary>
    private int m_cnt;

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_selectDialog != null)
        {
            Destroy(m_selectDialog);
            m_selectDialog = null;
        }

        if (m_detailDialog != null)
        {
            Destroy(m_detailDialog);
            m_detailDialog = null;
        }

        if (m_bg != null)
        {
            Destroy(m_bg);
            m_bg = null;
        }

        m_didEnd = null;

        base.OnDestroy();
    }

    /// <summary>
    /// おすすめ編成コントローラを開始する.
    /// </summary>
    /// <param name="didEnd">終了時コールバック.</param>
    public void DispStart(TeamEditData commonData, Action<bool> didEnd)
    {
        // These must be set before the dialogs are created, since the dialogs read CommonData and
        // EndProc calls the stored callback.
        m_commonData = commonData;
        m_didEnd = didEnd;

        if (m_bg == null)
        {
            // The background is created once and kept across repeated starts.
            m_bg = MCUIManager.CreateChild(gameObject, Resources.Load("_TeamEdit/_Recommend/Dialog_TeamEdit_Recommend_BG") as GameObject);
        }

        DispSelectDialog();
    }

    /// <summary>
    /// 選択ダイアログを表示する.
    /// </summary>
    void DispSelectDialog()
    {
        if (m_selectDialog == null)
        {
            m_selectDialog = MCUIManager.CreateChild(gameObject, Resources.Load("_TeamEdit/_Recommend/Dialog_TeamEdit_Recommend") as GameObject);
            Dialog_TeamEdit_Recommend dialog = m_selectDialog.GetComponent<Dialog_TeamEdit_Recommend>();
            dialog.Init(this);
        }
        else
        {
            m_selectDialog.SetActive(true);
        }
    }

    /// <summary>
    /// 確認ダイアログを表示する.
    /// </summary>
    void DispDetailDialog()
    {
        if (m_detailDialog == null)
        {
            m_detailDialog = MCUIManager.CreateChild(gameObject, Resources.Load("_TeamEdit/_Recommend/Dialog_TeamEdit_RecommendDetail") as GameObject);
            Dialog_TeamEdit_RecommendDetail dialog = m_detailDialog.GetComponent<Dialog_TeamEdit_RecommendDetail>();
            dialog.Init(this);
        }
        else
        {
            // A reused dialog is initialized again because Runner may have changed, and each Init
            // applies the recommendation.
            m_detailDialog.SetActive(true);
            Dialog_TeamEdit_RecommendDetail dialog = m_detailDialog.GetComponent<Dialog_TeamEdit_RecommendDetail>();
            dialog.Init(this);
        }
    }

    /// <summary>
    /// M015: おすすめ編成選択ダイアログからの通知を受け取るメソッド.
    /// </summary>
    /// <param name="mode">選択したモード.</param>
    public void DidSelectMode(RecommendTeamEditMode mode)
    {
        // Input and the loading indicator stay locked until ExecRecommend finishes, on both the
        // success and the error paths.
        MCUIManager.SharedInstance.LockInput = true;
        View_NowLoading.SharedInstance.IsVisibleLock = true;

        // Drops the previous result before collecting, so its data can be freed before the new
        // calculation starts.
        Runner = null;
        System.GC.Collect();

        StartCoroutine(ExecRecommend(mode));
    }

    /// <summary>
    /// Executes the recommend.
    /// </summary>
    /// <returns>The recommend.</returns>
    /// <param name="mode">Mode.</param>
    IEnumerator ExecRecommend(RecommendTeamEditMode mode)
    {
        bool bEnableDebug = MCDebug.IsEnable;
        // Debug output is turned off for the calculation and restored afterwards.
        MCDebug.IsEnable = false;

        RecommendTeamEditMode[] modeList;
        // ForPower tries all four modes and later keeps the one with the highest total power; any
        // other mode runs alone.
        if (mode == RecommendTeamEditMode.ForPower)
        {
            modeList = new RecommendTeamEditMode[]
            {
                RecommendTeamEditMode.ForPower,
                RecommendTeamEditMode.ForBatting,
                RecommendTeamEditMode.ForPitcher,
                RecommendTeamEditMode.ForFunTeam,
            };
        }
        else
        {
            modeList = new RecommendTeamEditMode[]
            {
                mode,
            };
        }

        m_cnt = 0;

        List<RunRecommendTeamEdit> list = new List<RunRecommendTeamEdit>(4);
        foreach (RecommendTeamEditMode i in modeList)
        {
            RunRecommendTeamEdit r = new RunRecommendTeamEdit();
            this.StartCoroutineAsync(this.ExecRecommendEx(r, i));
            list.Add(r);

            // m_cnt counts calculations in flight: it rises here and falls in ExecRecommendEx, and
            // the loop waits while it is above 2. With four modes, the third start brings it to 3
            // and waits for one to finish, so at most three run at once.
            ++m_cnt;
            while (m_cnt > 2)
            {
                yield return null;
            }
        }

        // Waits until every runner reports IsEnd, whatever the outcome.
        while (list.Any(i => !i.IsEnd))
        {
            yield return null;
        }

        // Collects generations 0 and 1 after the workers finish.
        GC.Collect(1);

        MCDebug.IsEnable = bEnableDebug;

        // The error dialog appears only when every mode failed. It shows the first runner's error,
        // and closing it ends the flow with false.
        if (list.All(i => i.IsError))
        {
            var dialog = CommonDialogFactory.CreateSystemWithClose();
            dialog.Init(list[0].Error.ToDescription() , () =>
            {
                EndProc(false);
            });
        }
        else
        {
            // Among runners with no error and non-null Info, picks the highest TotalPower; ties
            // keep list order because OrderByDescending is stable.
            Runner = list.Where(i => !i.IsError&&i.Info!=null).OrderByDescending(i => i.Info.TotalPower).FirstOrDefault();

            if(mode==RecommendTeamEditMode.ForPower)
            {
                // When several modes were compared, the winner is relabeled as Power, so the
                // detail dialog shows the Power title and message.
                Runner.ForceLastRunModeToPower();
            }

            // The detail dialog is shown and the selection dialog is hidden; DidTapDetailCancel
            // reverses this.
            DispDetailDialog();
            m_selectDialog.SetActive(false);
        }

        MCUIManager.SharedInstance.LockInput = false;
        View_NowLoading.SharedInstance.IsVisibleLock = false;
    }

    IEnumerator ExecRecommendEx(RunRecommendTeamEdit r, RecommendTeamEditMode mode)
    {
        MyUserInfo user = YTSApp.SharedInstance.MyUser;
        // r.Run executes on the worker thread started by StartCoroutineAsync. Yielding
        // Ninja.JumpToUnity moves the rest onto the main thread, so m_cnt is decremented on the
        // same thread that reads it.
        r.Run(mode, user.CardList, user.Info.FunTeam, user.Info.Static.MaxTeamCost);

        yield return Ninja.JumpToUnity;

        --m_cnt;
    }

    /// <summary>
    /// おすすめ編成を反映する.
    /// </summary>
    public void ApplyRecommend()
    {
        // Writes the chosen formation into the user's card list. Runner must already be set, which
        // ExecRecommend does before opening the detail dialog.
        Runner.ApplyToCardList(YTSApp.SharedInstance.MyUser.CardList);
    }

    /// <summary>
    /// M008: おすすめ編成情報ダイアログからの通知を受け取るメソッド.
    /// </summary>
    public void DidTapDetailCancel()
    {
        m_detailDialog.SetActive(false);
        m_selectDialog.SetActive(true);
    }

    /// <summary>
    /// おすすめシナリオコントローラを終了する.
    /// </summary>
    /// <param name="bDidExec">おすすめフォーメーションを適用したか.</param>
    public void EndProc(bool bDidExec)
    {
        // The callback runs first; destroying this component then triggers OnDestroy, which
        // removes the dialogs and the background.
        m_didEnd(bDidExec);
        Destroy(this);
    }
}
