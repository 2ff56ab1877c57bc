/*
 * Builds the pennant results screen as one scrolling list. It shows standings for the user's
 * league (or all teams in interleague play) with the leader's magic number, then the user's recent
 * games, then individual title leaders (or one message row in interleague play). Init stores the
 * server data, derives the interleague and pre-start flags, and starts a coroutine that creates
 * the rows; their creation order sets the layout. The leader's magic number is set only when no
 * rival can still win on its own, and it is then the largest value CalcMinWinNum returns over all
 * rivals.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

public class Screen_Pennant_ScheduleResult : MCView
{
    public UIList scheduleList;

    public GameObject rankingTitle;
    public GameObject rankingContents;

    public GameObject interleagueRankingTitle;
    public GameObject interleagueRankingContents;

    public GameObject scheduleResultTitle;
    public GameObject scheduleResultContents;

    public GameObject individualResultTitle;
    public GameObject fielderResultTitle;
    public GameObject pitcherResultTitle;
    public GameObject individualResultContents;

    public GameObject notExistIndivRank;
    public GameObject notStartInterleaguePanel;

    // 途中開始の順位表
    // 現在発生条件が「開始できなかったチームが存在する場合」なので位置を指定できない
    public GameObject preinitiationListItem;

    private PennantResultScreenData screenData;
    private RocPennantInfo roPennantInfo;
    private RocPennantIndividualRanking roIndivRank;
    private RocPennantGameList roGameList;
    /// <summary>
    /// True when the first team record has no games played. It turns off standings sorting, games
    /// behind and the magic number, and swaps in placeholder rows for recent games.
    /// </summary>
    private bool bPreinitiation;
    private bool bInterleague;

    protected override void OnDestroy()
    {
		base.OnDestroy();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="roPennantInfo">RocPennantInfo</param>
    /// <param name="roIndivRank">RocPennantIndividualRanking</param>
    /// <param name="roGameList">RocPennantGameList</param>
    public void Init(PennantResultScreenData screenData, RocPennantInfo roPennantInfo, RocPennantIndividualRanking roIndivRank, RocPennantGameList roGameList)
    {
        InitInternalLabel();
        InitInternalButton();
        InitInternalSprite();

        this.screenData = screenData;
        this.roPennantInfo = roPennantInfo;
        this.roIndivRank = roIndivRank;
        this.roGameList = roGameList;

        // Interleague mode shows every team in one table and replaces the individual rankings with
        // a message row.
        bInterleague = this.screenData.CurrentTerm == TermType.Interleague;
        // Only the first record is checked; its games played stand for the whole league.
        bPreinitiation = this.roPennantInfo.TeamRecord[0].GamesPlayed <= 0;

        // Row building runs as a coroutine so it can wait frames between list steps.
        StartCoroutine(InitDispResult());
    }

    private IEnumerator InitDispResult()
    {
        //ペナントリストとシーズン通算のスケジュールの初期化タイミングをずらす
        //スクリーンに表示しただけで OnDest が行われ、順位表がひとつ消えてしまうため
        Vector3 originPos = scheduleList.gameObject.transform.localPosition;
        scheduleList.gameObject.transform.localPosition = new Vector3(originPos.x + 10000, originPos.y, originPos.z);
		
		// 順位表
        InitRankingTitle();
        InitRankingList();

        // The first team's games played serves as the latest game number, both for the
        // recent-games header and for choosing which games to list.
        int latestGameNum = roPennantInfo.TeamRecord[0].GamesPlayed;

        // シーズン通算成績
        InitScheduleResultTitle(latestGameNum);
        InitScheduleResult(latestGameNum);

        // Lays out the rows created so far; the list is moved back into place only after the
        // one-frame wait below.
        scheduleList.Reposition(true);

        // UIListが作り終わるまで1フレーム待ったほうが良さそうなので
        yield return null;
        scheduleList.gameObject.transform.localPosition = originPos;

        // In interleague play IndivRankData is never built, so roIndivRank is not read.
        if (bInterleague)
        {
            InitNotExistIndivRank();
        }
        else
        {
            // 個人内訳
            var indivRankData = new IndivRankData(roIndivRank, screenData.CurrentTeamList);

            InitIndividualResultTitle();
            scheduleList.Reposition(true);
            yield return null;

            InitIndivIndex(fielderResultTitle);
            InitFielderResult(indivRankData);

            InitIndivIndex(pitcherResultTitle);
            InitPitcherResult(indivRankData);
        }

        // A final Reposition lays out the rows added after the last wait.
        scheduleList.Reposition(true);
    }

// ---------------------------------------
// ◼︎ 順位表
// ---------------------------------------

    // 順位表：タイトル行
    private void InitRankingTitle()
    {
        // Interleague mode uses its own title and row prefabs, chosen here and again in
        // InitRankingList.
        var goTitleInst = bInterleague ? interleagueRankingTitle : rankingTitle;

        UIListItem itemTitle = scheduleList.CreateItem(goTitleInst);
        View_ListItem_PennantRaningIndex1 liTitle = itemTitle.gameObject.GetComponent<View_ListItem_PennantRaningIndex1>();
        liTitle.InitDisp(screenData, roPennantInfo.TeamRecord[0].GamesPlayed, bInterleague);
    }

    // 順位表：各リーグ毎の順位
    private void InitRankingList()
    {
        var prefab = bInterleague ? interleagueRankingContents : rankingContents;

        List<PennantLeagueRankingData> sortedData = GetNowRankingList();

        for(int i = 0; i < sortedData.Count; i++)
        {
            // Only the first row, the top team after sorting, gets a magic number; every other row
            // keeps -1 and shows games behind. Before the season the list is unsorted, but
            // GetMagicNumber then returns -1 anyway.
            if(i == 0)
            {
                sortedData[i].MagicNumber = GetMagicNumber(sortedData[i], sortedData);
            }
            var listItem = scheduleList.CreateItem(prefab).gameObject;
            var list = listItem.GetComponent<ListItem_Pennant_RankingList1>();
            // 表示色変更
            list.ChangeColor(i);

            // 3Q目を消す処理
            // なんで数ですかと聞くとデザインが合わないから
            // なんでデザインが合わないからというとどうしても3Qの時だけ階位が入ってしまうから
            bool bErase3Q = false;
            if (bInterleague == false && i == 3)
            {
                bErase3Q = true;
            }
            list.InitDisp(screenData, sortedData[i], bErase3Q);
        }
    }

    private List<PennantLeagueRankingData> GetNowRankingList()
    {
        List<PennantLeagueRankingData> returnList;
        if (bInterleague)
        {
            returnList = GetInterleagueRanking();
        }
        else
        {
            returnList = GetMyTeamLeagueRanking();
        }
        
        // 順位確定前は自分で順位ソート
        // 確定後はサーバに任せる
        if (!bPreinitiation)
        {
            // Sorts by ascending Rank. List.Sort is not stable, so teams with equal Rank may come
            // out in any order.
            returnList.Sort((a, b) => {
                return a.TeamRecord.Rank - b.TeamRecord.Rank;
            });
        }

        return returnList;
    }
    
    private List<PennantLeagueRankingData> GetMyTeamLeagueRanking()
    {
        // 自分のリーグに所属しているチーム情報だけを抜粋する
        // チーム数の取得
        int teamNum = 6;

        // リーグの基準の取得
        int indexBase = 0;        
        // League B's six records follow league A's, so its block starts at index 6 and covers
        // indices 6 to 11.
        if(screenData.CurrentPennantLeague == PennantLeague.B)
        {
            indexBase = teamNum;
        }

        RocTeamRecord[] teamRecordList = new RocTeamRecord[teamNum];
        // Copies the six records of the user's league; indexBase is passed on so each team's info
        // is read at the matching absolute index of CurrentTeamList.
        Array.Copy(roPennantInfo.TeamRecord, indexBase, teamRecordList, 0, teamNum);

        return GetRankingDataList(teamRecordList, indexBase);
    }

    private List<PennantLeagueRankingData> GetInterleagueRanking()
    {
        return GetRankingDataList(roPennantInfo.TeamRecord, 0);
    }
    
    private List<PennantLeagueRankingData> GetRankingDataList(RocTeamRecord[] recordList, int offset)
    {
        var returnDataList = new List<PennantLeagueRankingData>();
        // The record with Rank 1 is the reference that every row's games behind is measured
        // against.
        var mostWinRecord = Array.Find(recordList, i => i.Rank == 1);

        for(int i = 0; i < recordList.Length; i++)
        {

            int index = i + offset;
            // my獲得情報だけを抜粋したことにより天竜川(チーム情報)indexと対応していないため
            // シミュレーション情報の構造体を抜粋することにより実際のチーム情報と一致し
            // チーム情報を取得することができるようになる
            TeamBaseInfo teamInfo = screenData.CurrentTeamList[index];

            RocTeamRecord record = recordList[i];
            // Before the season, -1 stays as games behind, which GameBehindStr shows as the none
            // string.
            float gamesBehind = -1;
            if (bPreinitiation == false)
            {
                gamesBehind = PennantHelper.CalcGamesBehind(mostWinRecord.Wins, record.Wins, mostWinRecord.Losses, record.Losses);
            }

            returnDataList.Add(new PennantLeagueRankingData(record, teamInfo, gamesBehind));
        }

        return returnDataList;
    }

    private int GetMagicNumber(PennantLeagueRankingData top, List<PennantLeagueRankingData> targetList)
    {
        // -1 means no magic number; it is returned before the season and whenever some rival can
        // still win on its own.
        int returnNumber = -1;
        if (bPreinitiation)
        {
            return returnNumber;
        }
        bool bOwnVictory = IsOwnVictoryOtherThanTop(top, targetList);
        if(!bOwnVictory)
        {
            returnNumber = CalcMagicNumber(top, targetList);
        }

        return returnNumber;
    }

    private bool IsOwnVictoryOtherThanTop(PennantLeagueRankingData top, List<PennantLeagueRankingData> targetList)
    {
        // Returns on the first rival that passes IsOwnVictory against the top team; the top row
        // itself is skipped by reference.
        foreach(PennantLeagueRankingData target in targetList)
        {
            if(top == target)
            {
                continue;
            }

            if(IsOwnVictory(target, top))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 自力優勝判定を行うメソッド
    /// </summary>
    /// <returns>true:自力優勝可能</returns>
    /// <returns>false:自力優勝不可</returns>
    /// <param name="targetRecord">Target record.</param>
    /// <param name="comparisonRecord">Comparison record.</param>
    private bool IsOwnVictory(PennantLeagueRankingData targetRecord, PennantLeagueRankingData comparisonRecord)
    {
        int totalGameNum = screenData.CurrentSeasonTotalGameNum;

        var targetTeamMagicNumData = new MagicNumberSourceData(targetRecord.TeamRecord, screenData);
        var comparisonTeamMagicNumData = new MagicNumberSourceData(comparisonRecord.TeamRecord, screenData);

        // The rival's best possible rate: every game left won, divided by the season total minus
        // its draws.
        float ownWinRatio = (float)(targetTeamMagicNumData.Win + targetTeamMagicNumData.Rest) / (totalGameNum - targetTeamMagicNumData.Draw);

        // Counts the meetings left between the two teams, scanning from the top team's games
        // played. -1 means a schedule table is missing, and the rival is then treated as unable to
        // win on its own.
        int num = GetRestGameNum(comparisonRecord.TeamIndex, targetRecord.TeamIndex, comparisonRecord.TeamRecord.GamesPlayed);
        if(num < 0)
        {
            return false;
        }

        // The top team's best case leaves out its meetings with the rival, since those are counted
        // as rival wins.
        int winRestNum = comparisonTeamMagicNumData.Rest - num;
        float otherWinRatio = (float)(comparisonTeamMagicNumData.Win + winRestNum) / (totalGameNum - comparisonTeamMagicNumData.Draw);

        // Example: a total of 140. The rival has 60 wins, 10 draws and 30 left, giving 90/130 =
        // 0.692. The top team has 70 wins, 10 draws and 30 left with 5 meetings, giving 95/130 =
        // 0.731, so the result is false. Equal rates also return false.
        return ownWinRatio > otherWinRatio;
    }

    private int GetRestGameNum(int teamIndexA, int teamIndexB, int offset)
    {
        int offsetDay = screenData.CurrentDayOffset;
        bool bRookie = screenData.IsCurrentSeasonRookie;
        // Unlike MagicNumberSourceData, the start offset here is read for the current day offset
        // itself, not the next day.
        int start = bRookie ? PennantHelper.GetStartGameNumOffsetRookie(offsetDay) - 1 : PennantHelper.GetStartGameNumOffset(offsetDay) - 1;

        var teamCombinationList = YTSParams.GetTeamCombinationList();
        // Both tables must load even though only one is read; either one missing yields -1.
        if (teamCombinationList == null)
        {
            return -1;
        }

        var teamCombinationRookieList = YTSParams.GetTeamCombinationRookieList();
        if(teamCombinationRookieList == null)
        {
            return -1;
        }

        int dataNum = teamCombinationList.Length;
        if(screenData.IsCurrentSeasonRookie)
        {
            dataNum = teamCombinationRookieList.Length;
        }
        int cnt = 0;

        // Scanning starts at the day index given by games already played plus the start offset and
        // runs to the end of the chosen table.
        for (int i = offset + start; i < dataNum; i++)
        {
            ITeamCombination data;
            if (bRookie)
            {
                data = teamCombinationRookieList[i];
            }
            else
            {
                data = teamCombinationList[i];
            }

            var pennantCombination = new PennantCombinationData(data);
            // The row is picked by teamIndexA shifted right by one, so team indices 4 and 5 both
            // read row 2. A day counts when either slot of that row equals teamIndexB.
            if (pennantCombination.CombArr[teamIndexA >> 1][0] == teamIndexB || pennantCombination.CombArr[teamIndexA >> 1][1] == teamIndexB)
            {
                cnt++;
            }
        }

        return cnt;
    }

    /// <summary>
    /// マジック数の計算処理
    /// </summary>
    /// <returns>The magic number.</returns>
    /// <param name="targetRankData">Target rank data.</param>
    /// <param name="othersRankDataList">Others rank data list.</param>
    private int CalcMagicNumber(PennantLeagueRankingData targetRankData, List<PennantLeagueRankingData> othersRankDataList)
    {
        // Starts at 0, so the result is never negative; GameBehindStr shows 0 as a localized text
        // rather than "M0".
        int num = 0;
        foreach(PennantLeagueRankingData otherRankData in othersRankDataList)
        {
            if(targetRankData == otherRankData)
            {
                continue;
            }

            int n = CalcMinWinNum(targetRankData.TeamRecord, otherRankData.TeamRecord);
            // Keeps the largest value over all rivals.
            if(num < n)
            {
                num = n;
            }
        }
        return num;
    }

    private int CalcMinWinNum(RocTeamRecord targetRecord, RocTeamRecord comparisonRecord)
    {
        var targetTeamMagicNumData = new MagicNumberSourceData(targetRecord, screenData);
        var comparisonTeamMagicNumData = new MagicNumberSourceData(comparisonRecord, screenData);

        int total = screenData.CurrentSeasonTotalGameNum;
        // Scales the rival's losses by the draw difference over the rival's decidable games.
        // FloorToInt rounds toward negative infinity, so a negative value moves down.
        float n = (float)comparisonTeamMagicNumData.Lose * (targetTeamMagicNumData.Draw - comparisonTeamMagicNumData.Draw) / (total - comparisonTeamMagicNumData.Draw);
        // Example: a total of 140; the leader has 40 losses, 5 draws and 15 left, and the rival
        // has 50 losses and 10 draws. Then n = 50 × -5 / 130 = -1.92, floored to -2, giving -2 +
        // 40 + 15 - 50 + 1 = 4.
        return (Mathf.FloorToInt(n) + targetTeamMagicNumData.Lose) + targetTeamMagicNumData.Rest - comparisonTeamMagicNumData.Lose + 1;
    }
	
// ---------------------------------------
// ◼︎ 成績サマリ
// ---------------------------------------
    private void InitScheduleResultTitle(int latestGameNum)
    {
        UIListItem itemTitle = scheduleList.CreateItem(scheduleResultTitle);
        View_ListItem_PennantRaningIndex2 liTitle = itemTitle.gameObject.GetComponent<View_ListItem_PennantRaningIndex2>();

        if (!bPreinitiation)
        {
            // Before the season the header takes a separate path that gets no game number.
            liTitle.InitDisp(screenData, latestGameNum);
        }
        else
        {
            liTitle.InitDispPreinitiation(screenData);
        }
    }

    private void InitScheduleResult(int latestGameNum)
    {
        // Before the season, five placeholder rows (indices 0 to 4) are shown with no game data.
        int startIndex = 0;
        int endIndex = 5;

        if (!bPreinitiation)
        {
            // 直近、対戦したチームのリストは全ての消化試合のリストから取得する
            int sectionGameNum = PennantHelper.GetGameNumInSection(latestGameNum, screenData.IsCurrentSeasonRookie);
            // Lists the games of the current section: for example, 40 games in the list and 3 in
            // the section gives indices 37 to 39. This needs the section count to be at most the
            // list length.
            startIndex = roGameList.GameList.Length - sectionGameNum;// 最新の試合数を全体試合から、いま始まっている試合のセクションを引いてやれば取得できそう
            endIndex = roGameList.GameList.Length;
        }

        // The counter restarts at 0, so row colours follow position within this block, not i.
        int counter = 0;
        for (int i = startIndex; i < endIndex; i++)
        {
            var listItem = scheduleList.CreateItem(scheduleResultContents).gameObject;
            var list = listItem.GetComponent<ListItem_Pennant_RankingList2>();
            // カラー
            list.ChangeColor(counter++);

            var roGame = bPreinitiation ? null : roGameList.GameList[i];
            // 開始できないチームが存在することで、対戦チームが空白になることを許容
            var gameData = new SimpleGameScheduleData(roGame, screenData);
            list.InitDisp(screenData, gameData);
        }
    }
    
// ---------------------------------------
// ◼︎ 個人順位リスト
// ---------------------------------------
    private void InitIndividualResultTitle()
    {
        UIListItem itemTitle = scheduleList.CreateItem(individualResultTitle);

        ListItem_Pennant_RankingIndex3a liTitle = itemTitle.GetComponent<ListItem_Pennant_RankingIndex3a>();
        liTitle.Init(screenData);
    }

    private void InitIndivIndex(GameObject goIndex)
    {
        View_ListItem_PennantRankingIndex fieldIndex = scheduleList.CreateItem(goIndex).gameObject.GetComponent<View_ListItem_PennantRankingIndex>();
        fieldIndex.InitDisp(bPreinitiation);
    }

    private void InitFielderResult(IndivRankData data)
    {
        var type = DeffencePosition.Fielder;

        var league = screenData.CurrentPennantLeague;

        int listCount = 0;
        // Adds one row per value of FielderTitleType, each read as a TitleType key into the
        // ranking data.
        foreach(TitleType titleType in Enum.GetValues(typeof(FielderTitleType)))
        {
            var listItem = scheduleList.CreateItem(individualResultContents).gameObject;
            var list = listItem.GetComponent<ListItem_Pennant_RankingList3>();

            list.ChangeColor(listCount++);

            var indivData = data[type, league, titleType];
            // Only the first entry of each title's list is shown, so InfoList must hold at least
            // one entry.
            list.InitDisp(screenData, indivData.InfoList[0]);
        }
    }

    private void InitPitcherResult(IndivRankData data)
    {
        var type = DeffencePosition.Pitcher;

        var league = screenData.CurrentPennantLeague;

        int listCount = 0;
        // Same layout as the fielder block, keyed by PitcherTitleType values.
        foreach(TitleType titleType in Enum.GetValues(typeof(PitcherTitleType)))
        {
            var listItem = scheduleList.CreateItem(individualResultContents).gameObject;
            var list = listItem.GetComponent<ListItem_Pennant_RankingList3>();
            list.ChangeColor(listCount++);

            var indivData = data[type, league, titleType];
            list.InitDisp(screenData, indivData.InfoList[0]);
        }
    }

    private void InitNotExistIndivRank()
    {
        // インジケータ
        UIListItem itemTitle = scheduleList.CreateItem(individualResultTitle);
        ListItem_Pennant_RankingIndex3a liTitle = itemTitle.GetComponent<ListItem_Pennant_RankingIndex3a>();
        liTitle.Init(screenData);

        // Below the shared title row, a single message row holds the interleague text.
        UIListItem listItem = scheduleList.CreateItem(notExistIndivRank);
        listItem.gameObject.GetComponent<View_ListItem_NotExist>().InitDisp(PennantLocalizeText.GetOnlyMVPStrInterleague());
    }
}
