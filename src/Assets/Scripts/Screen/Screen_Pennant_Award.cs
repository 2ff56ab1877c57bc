/*
 * Fills one scrolling list with the award screen. Init clears it, appends the daily MVP rows and
 * then the individual title rows, and repositions once at the end, so the two sections always
 * appear in that order. MVP entries are grouped by day into fielder and pitcher pairs. Title rows
 * come from an IndivRankData built for the shown season's team list.
 */
using UnityEngine;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

/// <summary>
/// 各賞 : デイリーMVP(日毎の野手・投手)と個人タイトル(自リーグの1位).
/// </summary>
public class Screen_Pennant_Award : MCView
{
    /// <summary>MVP フラグ : 投手</summary>
    private const int MVP_FLAG_PITCHER = 2;

    public UIList list;
    public GameObject dailyMVPListItem;     // View_PennantEventDailyMVP
    public GameObject awardIndexListItem;   // ListItem_Pennant_PersonalAwardIndex
    public GameObject awardListItem;        // ListItem_Pennant_RankingList3

    private PennantResultScreenData screenData;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="screenData">画面データ</param>
    /// <param name="isPreinitiation">開幕前か</param>
    /// <param name="roMVP">MVP 一覧</param>
    /// <param name="roIndivTitle">個人ランキング</param>
    public void Init(PennantResultScreenData screenData, bool isPreinitiation, RocPennantMvp roMVP, RocPennantIndividualRanking roIndivTitle)
    {
        InitInternalLabel();

        this.screenData = screenData;
        // Clearing first keeps a repeated Init from stacking rows on top of the old ones.
        list.ClearItems(true);

        InitDailyMVP(roMVP, isPreinitiation);
        InitIndividualTitle(roIndivTitle, isPreinitiation);

        list.Reposition(true);
    }

    /// <summary>
    /// デイリーMVP : 自リーグの MVP を日付毎に野手・投手の組にして並べる
    /// </summary>
    private void InitDailyMVP(RocPennantMvp roMVP, bool isPreinitiation)
    {
        int myLeague = (int)screenData.CurrentPennantLeague;
        // Sorted by Daily, so rows appear in day order whatever order the server sends.
        var dayTbl = new SortedDictionary<int, RocMvp[]>();

        if (roMVP != null && roMVP.PennantMvplist != null)
        {
            foreach (RocMvp mvp in roMVP.PennantMvplist)
            {
                // Only the own team's league is shown.
                if (mvp.League != myLeague)
                {
                    continue;
                }
                RocMvp[] pair;
                if (!dayTbl.TryGetValue(mvp.Daily, out pair))
                {
                    pair = new RocMvp[2];
                    dayTbl.Add(mvp.Daily, pair);
                }
                // Slot 0 holds the fielder and slot 1 the pitcher; any flag other than the pitcher
                // value goes to slot 0, and a later entry for the same day and slot replaces the
                // earlier one.
                pair[(mvp.Flag == MVP_FLAG_PITCHER) ? 1 : 0] = mvp;
            }
        }

        // With no MVP in the own league, a single row is shown with no players and the
        // preinitiation flag set.
        if (dayTbl.Count <= 0)
        {
            // まだ決まっていない
            var item = list.CreateItem(dailyMVPListItem).gameObject.GetComponent<View_PennantEventDailyMVP>();
            item.InitDisp(screenData, null, null, 0, true);
            return;
        }

        // Row index, not the Daily value: days 3 and 7 become rows 0 and 1.
        int day = 0;
        foreach (RocMvp[] pair in dayTbl.Values)
        {
            var item = list.CreateItem(dailyMVPListItem).gameObject.GetComponent<View_PennantEventDailyMVP>();
            item.ChangeColor(day);
            item.InitDisp(screenData, pair[0], pair[1], day, isPreinitiation);
            day++;
        }
    }

    /// <summary>
    /// 個人タイトル : 野手・投手それぞれ、タイトル毎の自リーグの1位(同率は全員)
    /// </summary>
    private void InitIndividualTitle(RocPennantIndividualRanking roIndivTitle, bool isPreinitiation)
    {
        var indivRankData = new IndivRankData(roIndivTitle, screenData.CurrentTeamList);
        PennantLeague league = screenData.CurrentPennantLeague;

        foreach (DeffencePosition defPos in new DeffencePosition[] { DeffencePosition.Fielder, DeffencePosition.Pitcher })
        {
            var index = list.CreateItem(awardIndexListItem).gameObject.GetComponent<ListItem_Pennant_PersonalAwardIndex>();
            index.Init(defPos, isPreinitiation);

            int count = 0;
            // Titles come out in the fielder or pitcher enum order.
            foreach (IndivRankList rankList in indivRankData[defPos, league])
            {
                // Tied first places all get a row; ValidInfoList never holds the placeholder.
                List<IndivRankInfo> winners = rankList.ValidInfoList.FindAll(i => i.Rank == 1);
                // Before the opening, real winners are hidden and the title shows the "none" row
                // instead.
                if (isPreinitiation || winners.Count <= 0)
                {
                    winners = new List<IndivRankInfo> { new IndivRankInfo(rankList.Type) };
                }

                foreach (IndivRankInfo info in winners)
                {
                    var item = list.CreateItem(awardListItem).gameObject.GetComponent<ListItem_Pennant_RankingList3>();
                    // The colour index runs on across all titles of one position and restarts at 0
                    // for pitchers.
                    item.ChangeColor(count++);
                    item.InitDisp(screenData, info);
                }
            }
        }
    }
}
