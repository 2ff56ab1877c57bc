/*
 * Builds the own team's schedule as pages, one per section, then hands paging to a page-skip
 * control that calls UpdatePage to draw the chosen page. Init walks days and sections in the same
 * order as the page-skip control. It turns each season combination into a GameScheduleData through
 * CreateGameData and opens on the latest page holding a played game or the next one. A game found
 * in the fetched game list shows its result; otherwise the opponent and the home or away side come
 * from the combination, with the opponent's rank taken from the standings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

/// <summary>
/// 日程・結果 : 自チームの公式戦を節(ページ)毎に表示する. 消化済みは結果、未消化は対戦相手の情報.
/// </summary>
public class Screen_Pennant_DailyGameDetail : MCView
{
    public UIList list;
    public GameObject indexListItem;    // ListItem_Pennant_DailyGameDetailIndex
    public GameObject gameListItem;     // ListItem_Pennant_DailyGameDetail
    public GameObject unsetListItem;    // ListItem_Pennant_DailyGameDetailUnSet
    public GameObject pagingAnchor;

    private PennantResultScreenData screenData;
    private ListItem_Pennant_GameSchedulePageSkip paging;

    /// <summary>節(ページ)毎の試合. 日1～の節1～MaxSectionNumInDay の順</summary>
    private List<List<GameScheduleData>> pageList = new List<List<GameScheduleData>>();

    protected override void OnDestroy()
    {
        if (paging != null)
        {
            // Drops the handler so the paging control no longer calls into this destroyed view.
            paging.DidChangeEvent = null;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="screenData">画面データ</param>
    /// <param name="roGS">試合一覧</param>
    /// <param name="roInfo">順位表(公式戦)</param>
    public void Init(PennantResultScreenData screenData, RocPennantGameList roGS, RocPennantInfo roInfo)
    {
        InitInternalLabel();

        this.screenData = screenData;
        bool bRookie = screenData.IsCurrentSeasonRookie;

        // Rookie seasons use their own combination table.
        ITeamCombination[] combinations = bRookie
            ? (ITeamCombination[])YTSParams.GetTeamCombinationRookieList()
            : (ITeamCombination[])YTSParams.GetTeamCombinationList();
        // A missing table becomes empty, which leaves a single empty page.
        if (combinations == null)
        {
            combinations = new ITeamCombination[0];
        }

        int totalGameNum = screenData.CurrentSeasonTotalGameNum;
        // Keeps only games 1 to the season's total, so games numbered beyond it are left out.
        var seasonGames = Array.FindAll(combinations, i => i.Game >= 1 && i.Game <= totalGameNum);
        int maxParagraph = 0;
        foreach (var comb in seasonGames)
        {
            maxParagraph = Mathf.Max(maxParagraph, comb.Paragraph);
        }

        // Section numbers run on across days: if MaxSectionNumInDay is 3 and the largest paragraph
        // is 8, maxDay is 7 / 3 + 1 = 3 and maxSection is 7 % 3 + 1 = 2; with no games both are 1.
        int maxDay = (maxParagraph <= 0) ? 1 : (maxParagraph - 1) / PennantDefine.MaxSectionNumInDay + 1;
        int maxSection = (maxParagraph <= 0) ? 1 : (maxParagraph - 1) % PennantDefine.MaxSectionNumInDay + 1;

        // ページ送りと同じ並び(日→節)で試合を節毎にまとめる
        int latestPage = 0;
        int gamesPlayed = GetMyGamesPlayed(roInfo);
        for (int day = 1; day <= maxDay; day++)
        {
            // Only the last day can have fewer sections.
            int sectionNum = (day == maxDay) ? maxSection : PennantDefine.MaxSectionNumInDay;
            for (int section = 1; section <= sectionNum; section++)
            {
                // E.g. day 2, section 1 with 3 sections a day gives paragraph 4.
                int paragraph = section + (day - 1) * PennantDefine.MaxSectionNumInDay;
                var combs = Array.FindAll(seasonGames, i => i.Paragraph == paragraph);
                Array.Sort(combs, (a, b) => a.Game - b.Game);

                var page = new List<GameScheduleData>();
                foreach (var comb in combs)
                {
                    GameScheduleData data = CreateGameData(comb, roGS, roInfo);
                    if (data == null)
                    {
                        // Games without the own team are skipped, but the page is still added even
                        // when empty, so page indices stay aligned with the paging control's day
                        // and section steps.
                        continue;
                    }
                    page.Add(data);
                    // Leaves latestPage on the last page that holds a played game or the next one,
                    // e.g. with 10 played, the page containing game 11.
                    if (data.GameNum <= gamesPlayed || data.GameNum == gamesPlayed + 1)
                    {
                        latestPage = pageList.Count;
                    }
                }
                pageList.Add(page);
            }
        }

        paging = ListItem_Pennant_GameSchedulePageSkip.Create();
        MCUIManager.AddChild(pagingAnchor, paging.gameObject);
        paging.Init(bRookie, maxDay, maxSection);
        // The page-skip control is hidden when there is only one page.
        paging.gameObject.SetActive(pageList.Count > 1);
        paging.DidChangeEvent = UpdatePage;

        paging.GoTo(latestPage);
    }

    /// <summary>
    /// 自チームの消化試合数
    /// </summary>
    private int GetMyGamesPlayed(RocPennantInfo roInfo)
    {
        TeamBaseInfo myTeam = screenData.CurrentTeamList.MyTeamInfo;
        // No standings, no own team, or an index past the records all count as 0 games played.
        if (roInfo == null || myTeam == null || myTeam.Index >= roInfo.TeamRecord.Length)
        {
            return 0;
        }
        return roInfo.TeamRecord[myTeam.Index].GamesPlayed;
    }

    /// <summary>
    /// 1試合分のデータ : 結果があれば結果、なければ組み合わせから対戦相手
    /// </summary>
    private GameScheduleData CreateGameData(ITeamCombination comb, RocPennantGameList roGS, RocPennantInfo roInfo)
    {
        int gameNum = comb.Game;
        TeamInfoList teamList = screenData.CurrentTeamList;

        if (roGS != null && roGS.GameList != null)
        {
            // A played game is matched by its number and by the own team being either side.
            RocPennantGame roGame = Array.Find(roGS.GameList, g => g.GameNum == gameNum &&
                (PennantHelper.IsMyself(g.FastPlayerId, g.FastNpcFlag) || PennantHelper.IsMyself(g.LastPlayerId, g.LastNpcFlag)));
            if (roGame != null)
            {
                return new GameScheduleData(roGame, teamList);
            }
        }

        TeamBaseInfo myTeam = teamList.MyTeamInfo;
        if (myTeam == null)
        {
            return null;
        }

        int[][] combArr = new PennantCombinationData(comb).CombArr;
        // Finds the pair that holds the own team and takes the other index as the opponent.
        foreach (int[] pair in combArr)
        {
            // [0]:ホーム [1]:ビジター
            int opponentIndex;
            PennantStadium stadium;
            if (pair[0] == myTeam.Index)
            {
                opponentIndex = pair[1];
                stadium = PennantStadium.Home;
            }
            else if (pair[1] == myTeam.Index)
            {
                opponentIndex = pair[0];
                stadium = PennantStadium.Away;
            }
            else
            {
                continue;
            }

            // Rank is -1 when standings are missing or the opponent index lies outside them.
            int rank = (roInfo != null && opponentIndex >= 0 && opponentIndex < roInfo.TeamRecord.Length) ? roInfo.TeamRecord[opponentIndex].Rank : -1;
            return new GameScheduleData(gameNum, teamList[opponentIndex], rank, stadium);
        }
        // Null when no pair holds the own team; the caller skips it.
        return null;
    }

    /// <summary>
    /// 表示中のページの試合を並べる
    /// </summary>
    private void UpdatePage()
    {
        list.ClearItems(true);

        List<GameScheduleData> page = pageList[paging.PageIndex];
        if (page.Count > 0)
        {
            var index = list.CreateItem(indexListItem).gameObject.GetComponent<ListItem_Pennant_DailyGameDetailIndex>();
            // The header is built from the first game's number on the page; an empty page has no
            // header.
            index.InitDisp(screenData, page[0].GameNum);
        }

        for (int i = 0; i < page.Count; i++)
        {
            GameScheduleData data = page[i];
            // Done games use the result row; any other type uses the unset row.
            if (data.ScheduleType == GameScheduleType.Done)
            {
                var item = list.CreateItem(gameListItem).gameObject.GetComponent<ListItem_Pennant_DailyGameDetail>();
                item.ChangeColor(i);
                item.InitDisp(screenData, data);
            }
            else
            {
                var item = list.CreateItem(unsetListItem).gameObject.GetComponent<ListItem_Pennant_DailyGameDetailUnSet>();
                item.ChangeColor(i);
                item.Init(screenData, data);
            }
        }

        list.Reposition(true);
    }
}
