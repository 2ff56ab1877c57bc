/*
 * Runs the owner versus top screen. It fetches the player's own versus info and then the opponent
 * list, builds the screen from both, and hands a chosen opponent to the shared screen data for the
 * detail view. OnInit chains the two requests, stores results only when both succeed and reports
 * the outcome through didEnd. OnDispStart then attaches the controller and builds the display, and
 * Reload repeats the fetch and rebuild. InitDisp reads m_versusInfo, so it depends on a successful
 * OnInit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;

/// <summary>
/// オーナー対戦のトップ画面(自分の戦績と対戦相手の一覧). 相手を選ぶとプレイヤー詳細(対戦)へ.
/// </summary>
public class OwnerVersusTopSController : MCScreenController, IViewReloadable
{
    private GameObject m_screen;
    private OwnerVersusScreen m_commonData;
    private OwnerVersusInfo m_versusInfo;
    private List<OwnerVersusUserInfo> m_users = new List<OwnerVersusUserInfo>();

    public static OwnerVersusTopSController Create(OwnerVersusScreen data)
    {
        var go = new GameObject("OwnerVersusTop");
        var controller = go.AddComponent<OwnerVersusTopSController>();
        controller.m_commonData = data;
        return controller;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void OnInit(Action<bool> didEnd)
    {
        // 自分の情報 → 対戦相手一覧
        var reqInfo = NetCommand.REQ_API_GET_OWNER_VS_INFO.ToRequest() as ReqApiGetOwnerVsInfo;
        reqInfo.ConnectToServer((resInfo) =>
        {
            // The callback can run after the screen is gone; it then stops without calling didEnd.
            if (IsDestroyed) return;
            // An error response, or a result without a matching info object, gives null and is
            // reported as failure.
            var roInfo = resInfo.IsError ? null : resInfo.ResultObjects.Find(i => i.Key == ServerClassCode.RocOwnerVsInfo).Value as RocOwnerVsInfo;
            if (roInfo == null)
            {
                didEnd(false);
                return;
            }

            var reqList = NetCommand.REQ_API_GET_OWNER_VS_LIST.ToRequest() as ReqApiGetOwnerVsList;
            reqList.ConnectToServer((resList) =>
            {
                if (IsDestroyed) return;
                var roList = resList.IsError ? null : resList.ResultObjects.Find(i => i.Key == ServerClassCode.RocOwnerVsList).Value as RocOwnerVsList;
                if (roList == null)
                {
                    didEnd(false);
                    return;
                }

                // Fields change only here, after both responses succeed, so a failed Reload leaves
                // the earlier data as it was.
                m_versusInfo = new OwnerVersusInfo(roInfo);
                m_commonData.VersusInfo = m_versusInfo;
                // A null player list becomes an empty one, and the screen then shows no opponents.
                m_users = SortUsers((roList.PlayerList ?? new RocOwnerVsPlayer[0]).Select(i => new OwnerVersusUserInfo(i)));
                didEnd(true);
            });
        });
    }

    /// <summary>並べ替え設定(ローカルデータ)の順に並べる</summary>
    private static List<OwnerVersusUserInfo> SortUsers(IEnumerable<OwnerVersusUserInfo> users)
    {
        // Class is weighted 100 times rank; for example, class 2 rank 3 gives 203. Class decides
        // first and rank breaks ties, as long as rank stays within 0 to 99.
        Func<OwnerVersusUserInfo, int> classKey = (u) => (int)u.OwnerClass.Class * 100 + u.OwnerClass.Rank;
        switch (YTSApp.SharedInstance.LocalData.Filter.OwnerVsUserFilter.SortFilter)
        {
            case OwnerVersusUserFilter.SortFilterType.LowClass:
                return users.OrderBy(classKey).ToList();
            case OwnerVersusUserFilter.SortFilterType.HighTeamPower:
                return users.OrderByDescending(u => u.TeamPower).ToList();
            case OwnerVersusUserFilter.SortFilterType.LowTeamPower:
                return users.OrderBy(u => u.TeamPower).ToList();
            // Any other setting, including the default, puts the highest class first.
            default:
                return users.OrderByDescending(classKey).ToList();
        }
    }

    public override void OnDispStart()
    {
        MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);
        InitDisp();
    }

    private void InitDisp()
    {
        // The old screen is destroyed first, so a Reload rebuilds it instead of stacking a second
        // copy.
        MCUIManager.SafeDestroy(ref m_screen);
        m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_OwnerVersus/_Top/Screen_OwnerVersusTop") as GameObject);

        // 自分の戦績
        var view = m_screen.GetComponent<MCSimpleView>();
        view.InitLabel();
        view.Labels["PGM_Win"].text = m_versusInfo.WinCount.ToString();
        view.Labels["PGM_Lose"].text = m_versusInfo.LoseCount.ToString();
        view.Labels["PGM_Draw"].text = m_versusInfo.DrawCount.ToString();
        view.Labels["PGM_TotalFan"].text = m_versusInfo.TotalFanNumStr;
        view.Labels["PGM_Comment"].text = m_versusInfo.Comment;
        MCUIManager.AddChild(m_screen.transform.Find("ClassAnchor").gameObject, m_versusInfo.OwnerClass.CreateClassIcon().gameObject);

        // 対戦相手
        var list = m_screen.GetComponentInChildren<UIList>();
        var prefab = Resources.Load("_OwnerVersus/_Top/ListItem_OwnerVersusTopUser") as GameObject;
        foreach (var user in m_users)
        {
            // The tap handler below captures this copy to pick this row's user.
            var target = user;
            var item = list.CreateItem(prefab);
            var itemView = item.GetComponent<MCSimpleView>();
            itemView.InitLabel();
            itemView.Labels["PGM_OwnerName"].text = target.OwnerName;
            itemView.Labels["PGM_TeamName"].text = target.TeamName;
            itemView.Labels["PGM_TeamLevel"].text = target.TeamLevel.ToString();
            itemView.Labels["PGM_TeamPower"].text = target.TeamPower.ToString();
            itemView.Labels["PGM_Comment"].text = target.Comment;
            MCUIManager.AddChild(item.transform.Find("ClassAnchor").gameObject, target.OwnerClass.CreateClassIcon().gameObject);
            item.DidTapEvent = (tapped, bPressed) =>
            {
                // 指を離した時に選択
                if (!bPressed)
                {
                    m_commonData.ChangeDetailMode(m_versusInfo, target, (bSuccess) => { });
                }
            };
        }
        list.Reposition();

        // ワークアウトの残り回数(残っている時だけ)
        var hud = GameObject.FindObjectOfType(typeof(View_OwnerVersusTop_HUD)) as View_OwnerVersusTop_HUD;
        // The HUD is searched for across the whole scene and may be absent; the count is shown
        // only while workouts remain.
        if (hud != null && m_versusInfo.IsRemainingWorkoutCount)
        {
            hud.DispWorkoutCount(m_versusInfo.RemainingWorkoutCount);
        }
    }

    /// <summary>ワークアウトボタン</summary>
    private void DidTapWorkout()
    {
        m_commonData.ChangeMode(OwnerVersusScreen.Mode.Workout, (bSuccess) => { });
    }

    /**
     * @brief   リロードを行います。
     */
    public void Reload()
    {
        // Fetches both lists again and redraws only on success and while the controller still
        // exists.
        OnInit((bSuccess) =>
        {
            if (bSuccess && !IsDestroyed)
            {
                InitDisp();
            }
        });
    }
}
