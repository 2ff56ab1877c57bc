/*
 * Turns server records of owner-versus play into view data. This covers a record screen's ranking
 * summary, the current and best class, recent class history, per-match results and a player's
 * profile. Class IDs in the records become OwnerVersusClassData through its class-rank-ID
 * constructor. The ranking summary compares its rank with one static value shared by all
 * instances, so results depend on the order in which GetRankState is called. Match results hold
 * five game scores per side and derive win, loss and draw counts from them.
 */
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;

namespace PELDETRO.OwnerVersus
{
    public class OwnerVersusRecordInfo
    {
        public OwnerVersusRecordInfo(RocOwnerVsPlayerInfo ro)
        {
            RankingData = new OwnerVersusSimpleRankingData(ro);
            ClassData   = new OwnerVersusRecordClassData(ro);
            HistoryData = new OwnerVersusRecordClassHistoryData(ro);

            // One result is built per VsHistory entry, in the same order.
            ResultDataList = new OwnerVersusRecordResultData[ro.VsHistory.Length];

            for(int i = 0; i < ResultDataList.Length; i++)
                ResultDataList[i] = new OwnerVersusRecordResultData(ro.VsHistory[i]);
        }

        /// <summary> ランクの簡易データ </summary>
        public OwnerVersusSimpleRankingData RankingData { get; private set; }
        /// <summary> クラスのデータ </summary>
        public OwnerVersusRecordClassData   ClassData   { get; private set; }
        /// <summary> クラスの履歴データ </summary>
        public OwnerVersusRecordClassHistoryData HistoryData { get; private set; }
        /// <summary> 戦績データリスト </summary>
        public OwnerVersusRecordResultData[] ResultDataList { get; private set; }
    }
    
    /// <summary>
    /// Keeps the win, loss and draw totals and the current ranking. It can be built from either of
    /// the two record types.
    /// </summary>
    public class OwnerVersusSimpleRankingData
    {
        /// <summary>
        /// Static, so every instance shares it. It holds the rank from the most recent GetRankState
        /// call on any instance and starts at 0.
        /// </summary>
        private static int OldRank = 0;

        //自身のオーナー対戦情報からランクデータを制定
        public OwnerVersusSimpleRankingData(RocOwnerVsPlayerInfo ro)
        {
            WinCount    = ro.WinCount;
            LoseCount   = ro.LoseCount;
            DrawCount   = ro.DrawCount;
            NowRank     = ro.Ranking;
        }

        //他者のオーナー対戦情報からランクデータを制定
        public OwnerVersusSimpleRankingData(RocOwnerVsInfo ro)
        {
            WinCount    = ro.WinCount;
            LoseCount   = ro.LoseCount;
            DrawCount   = ro.DrawCount;
            NowRank     = ro.Ranking;
        }

        public enum RankState
        {
            Up,             //ランクアップ
            Stay,           //ランク変動なし
            Down,           //ランクダウン
        }

        public int WinCount                             { get; private set; }
        public int LoseCount                            { get; private set; }
        public int DrawCount                            { get; private set; }
        public int NowRank                              { get; private set; }
        /// <summary>
        /// A smaller rank number counts as an improvement. While OldRank is still 0 the result is
        /// Stay. For example, after a call at rank 12, a call at rank 8 gives Up and a call at rank
        /// 15 gives Down. Each call stores NowRank, so a second call on the same instance gives
        /// Stay.
        /// </summary>
        public RankState GetRankState()
        {
            RankState state;

            if(OldRank == 0 || NowRank == OldRank)          //ランク変動なし
                state = RankState.Stay;
            else if(NowRank < OldRank)                      //ランクアップ
                state = RankState.Up;
            else                                            //ランクダウン
                state = RankState.Down;

            OldRank = NowRank;
            return state;
        }
    }
    
    public static class RankStateHelper
    {
        /// <summary>
        /// The name is built from the enum member name; for example, Up gives RankIcon_Up.
        /// </summary>
        public static string ToSpriteName(this OwnerVersusSimpleRankingData.RankState state)
        {
            return "RankIcon_" + state.ToString();
        }
    }


    /// <summary>
    /// Holds the current class and the best class reached, plus class-record counts read from the
    /// record on each access.
    /// </summary>
    public class OwnerVersusRecordClassData
    {
        private RocOwnerVsPlayerInfo    m_ro;

        public OwnerVersusRecordClassData(RocOwnerVsPlayerInfo ro)
        {
            m_ro = ro;

            // Both classes are built from class-rank IDs in the record.
            NowOwnerClass = new OwnerVersusClassData(ro.OwnerClass);
            MaxOwnerClass = new OwnerVersusClassData(ro.MaxOwnerClass);
        }
        
        /// <summary> 現在のオーナークラスのデータ </summary>
        public OwnerVersusClassData NowOwnerClass { get; private set; }
        /// <summary> 最高到達オーナークラス </summary>
        public OwnerVersusClassData MaxOwnerClass { get; private set; }
        /// <summary> オーナー対戦によるクラス到達合計勝利数 </summary>
        public int  WinCountTotal   { get { return m_ro.TotalWinCount; } }
        /// <summary> クラス歴勝利数 </summary>
        public int  WinCount        { get { return m_ro.Win; } }
        /// <summary> クラス歴敗北数 </summary>
        public int  LoseCount       { get { return m_ro.Lose; } }
        /// <summary> クラス歴引き分け数 </summary>
        public int  DrawCount       { get { return m_ro.Draw; } }
        /// <summary> Majorクラス時の滞在日数 </summary>
        public int  MajorDays       { get { return m_ro.MajorDay; } }
    }

    /// <summary>
    /// Keeps at most the DAY_MAX most recent class-history entries, ordered oldest to newest, along
    /// with the season range they cover.
    /// </summary>
    public class OwnerVersusRecordClassHistoryData
    {
        /// <summary>
        /// Upper bound on how many history entries are kept.
        /// </summary>
        private const int DAY_MAX = 6;
        private RocOwnerVsPlayerInfo m_ro;

        public OwnerVersusRecordClassHistoryData(RocOwnerVsPlayerInfo ro)
        {
            m_ro = ro;

            // With no history, both season numbers fall back to the record's current season and
            // the class list is empty.
            if (m_ro.ClassHistory.Length <= 0)
            {
                NowSeason = ro.Nowseason;
                StartSeason = NowSeason;
                OwnerClassList = new OwnerVersusClassData[0];
            }
            else
            {
                var ClassHistorys = new List<ClassHistory>(m_ro.ClassHistory);

                // Sorts newest first so Take keeps the latest DAY_MAX entries, then re-sorts those
                // oldest first. For example, seasons 1 through 8 leave seasons 3 through 8 in
                // ascending order.
                ClassHistorys.Sort((x, y) => { return y.Season - x.Season; });
                ClassHistory[] sortedHistory = ClassHistorys.Take(DAY_MAX).ToArray();

                System.Array.Sort(sortedHistory, (x, y) => { return x.Season - y.Season; });

                OwnerClassList = new OwnerVersusClassData[sortedHistory.Length];

                for (int i = 0; i < sortedHistory.Length; i++)
                    OwnerClassList[i] = new OwnerVersusClassData(sortedHistory[i].OwnerClass);

                // The range comes from the kept entries only, so StartSeason can be later than the
                // earliest season in the record.
                StartSeason = sortedHistory[0].Season;
                NowSeason = sortedHistory[sortedHistory.Length - 1].Season;
            }
        }
        
        /// <summary> オーナー総合ランキング順位 </summary>
        public int TotalRank { get { return m_ro.TotalRanking; } }
        /// <summary> オーナークラス取得シーズン数（ペナントの現在シーズンの取得シーズン数を開始値とした数値：1～） </summary>
        public int StartSeason { get; private set; }
        /// <summary> オーナークラス取得シーズン数（ペナントの現在シーズンの取得シーズン数を末尾値とした数値：1～） </summary>
        public int NowSeason { get; private set; }
        /// <summary> オーナークラスのリスト </summary>
        public OwnerVersusClassData[] OwnerClassList { get; private set; }
    }

    /// <summary>
    /// Holds one match: the per-game scores, both sides' classes and the opponent's details, read
    /// from a history entry.
    /// </summary>
    public class OwnerVersusRecordResultData
    {
        private VsHistory m_ro;

        public OwnerVersusRecordResultData(VsHistory ro)
        {
            m_ro = ro;

            TargetOwnerClass = new OwnerVersusClassData(m_ro.VsOwnerClass);
            OwnOwnerClass = new OwnerVersusClassData(m_ro.MyOwnerClass);

            // Exactly five games are read, so HomeScores and AwayScores must each have at least
            // five entries. The home scores are treated as this player's side.
            OwnScoreList = new int[5];
            TargetScoreList = new int[5];

            for(int i = 0; i < 5; i++)
            {
                OwnScoreList[i]     = m_ro.HomeScores[i];
                TargetScoreList[i]  = m_ro.AwayScores[i];
                // Each game adds to exactly one of the three counts, so the counts always sum to
                // 5.
                WinCount    += OwnScoreList[i] > TargetScoreList[i] ? 1 : 0;
                LoseCount   += OwnScoreList[i] < TargetScoreList[i] ? 1 : 0;
                DrawCount   += OwnScoreList[i] == TargetScoreList[i] ? 1 : 0;
            }
        }

        /// <summary> シリアルUNIXTIME </summary>
        public ulong            PlayTime        { get { return m_ro.GameDate; } }
        /// <summary> 自身の勝数 </summary>
        public int              WinCount        { get; private set; }
        /// <summary> 自身の負数 </summary>
        public int              LoseCount       { get; private set; }
        /// <summary> 自身の引き分け数 </summary>
        public int              DrawCount       { get; private set; }
        /// <summary> 自身のペナントリーグレベル </summary>
        public int              OwnLeagueLevel  { get { return m_ro.MyPennantLeagueLevel; } }
        /// <summary> 自身のチームレベル </summary>
        public int              OwnTeamLevel    { get { return m_ro.MyTeamLevel; } }
        /// <summary> 自身のオーナークラス </summary>
        public OwnerVersusClassData OwnOwnerClass   { get; private set; }
        /// <summary> 自身のチーム強さ </summary>
        public int              OwnTeamPower    { get { return m_ro.MyTeamPower; } }
        /// <summary> 自身のチームランク </summary>
        public PlayerAbilityRank OwnTeamRank     { get { return TeamSet.GetRankTotal(this.OwnTeamPower); } }
        /// <summary> 相手のプレイヤーID </summary>
        public int              TargetPlayerId   { get { return m_ro.VsPlayerId; } }
        /// <summary> 相手のリーダーカードID </summary>
        public ulong            TargetLeaderId   { get { return m_ro.VsLeaderCard; } }
        /// <summary> 相手リーダー変身の有無 </summary>
        public bool             TargetIsBurst    { get { return m_ro.VsAbExpCount != 0; } }
        /// <summary> 相手のペナントリーグレベル </summary>
        public int              TargetLeagueLevel{ get { return m_ro.VsPennantLeagueLevel; } }
        /// <summary> 相手のチームレベル </summary>
        public int              TargetTeamLevel { get { return m_ro.VsTeamLevel; } }
        /// <summary> 相手のチーム名 </summary>
        public string           TargetTeamName   { get { return m_ro.VsTeamName; } }
        /// <summary> 相手のオーナー名 </summary>
        public string           TargetOwnerName  { get { return m_ro.VsOwnerName; } }
        /// <summary> 相手のオーナークラス </summary>
        public OwnerVersusClassData TargetOwnerClass { get; private set; }
        /// <summary> 相手のチーム強さ </summary>
        public int              TargetTeamPower  { get { return m_ro.VsTeamPower; } }
        /// <summary> 相手のチームランク </summary>
        public PlayerAbilityRank TargetTeamRank   { get { return TeamSet.GetRankTotal(this.TargetTeamPower); } }
        /// <summary> 自身のポイントリスト </summary>
        public int[]            OwnScoreList     { get; private set; }
        /// <summary> 相手のポイントリスト </summary>
        public int[]            TargetScoreList  { get; private set; }

        /// <summary>
        /// League levels of 0 or below are shown as a dash.
        /// </summary>
        public string GetStrOwnLeagueLv()
        {
            return OwnLeagueLevel > 0 ? OwnLeagueLevel.ToString() : "-";
        }

        public string GetStrTargetLeagueLv()
        {
            return TargetLeagueLevel > 0 ? TargetLeagueLevel.ToString() : "-";
        }

        /// <summary>
        /// Compares games won with games lost and ignores draws. For example, 2 wins, 1 loss and 2
        /// draws give WIN, while 2 wins, 2 losses and 1 draw give DRAW.
        /// </summary>
        public IssueType GetIssue()
        {
            return WinCount > LoseCount ? IssueType.WIN : LoseCount > WinCount ? IssueType.LOSE : IssueType.DRAW;
        }

        /// <summary>
        /// count is a game index from 0 to 4. The same comparison as in the constructor is applied
        /// to that single game.
        /// </summary>
        public IssueType GetGameIssue(int count)
        {
            int own = OwnScoreList[count];
            int target = TargetScoreList[count];

            return own > target ? IssueType.WIN : own < target ? IssueType.LOSE : IssueType.DRAW;
        }

        public enum IssueType
        {
            WIN,
            LOSE,
            DRAW
        }
    }
    
    /// <summary>
    /// A player's profile. Only the class is built up front; every other property reads the stored
    /// record when accessed.
    /// </summary>
    public class OwnerVersusUserInfo
    {
        private RocOwnerVsPlayer    m_ro;

        public OwnerVersusUserInfo(RocOwnerVsPlayer ro)
        {
            m_ro             = ro;
            OwnerClass       = new OwnerVersusClassData(ro.OwnerClass);
        }

        /// <summary> プレイヤーID </summary>
        public int      PlayerID        { get { return m_ro.PlayerId; } }
        /// <summary> オーナー名 </summary>
        public string   OwnerName       { get { return m_ro.OwnerName; } }
        /// <summary> チーム名 </summary>
        public string   TeamName        { get { return m_ro.TeamName; } }
        /// <summary> チームレベル </summary>
        public int      TeamLevel       { get { return m_ro.TeamLevel; } }
        /// <summary> チーム強さ </summary>
        public int   TeamPower       { get { return m_ro.TeamPower; } }
        /// <summary> チームランク </summary>
        public PlayerAbilityRank TeamRank        { get { return TeamSet.GetRankTotal(TeamPower); } }
        /// <summary> ペナントリーグレベル </summary>
        public int LeagueLv { get { return m_ro.PennantLeagueLevel; } }
        /// <summary> リーダーカードID </summary>
        public ulong LeaderCardID { get { return m_ro.LeaderCard; } }
        /// <summary> リーグ略称チーム名 </summary>
        public string AbbreviatedTeamName { get { return m_ro.AbbreviatedTeamName; } }
        /// <summary> 応援チームID </summary>
        public int      FunTeamID       { get { return m_ro.FunTeamId; } }
        /// <summary> オーナークラスデータ </summary>
        public OwnerVersusClassData       OwnerClass       { get; private set; }
        /// <summary> 一言コメント </summary>
        public string  Comment         { get { return m_ro.Comment; } }
        /// <summary> 現在実施中のイベントアイコンID </summary>
        public int    EventIconID     { get { return m_ro.EventIcon; } }
        /// <summary> リーダーカードクォーター状態フラグ（true:クォーター状態） </summary>
        public bool IsLeaderBurst { get { return m_ro.AbExpCount != 0; } }
        
        public string GetStrLeagueLv()
        {
            return LeagueLv > 0 ? LeagueLv.ToString() : "-";
        }
    }
}
