/*
 * Turns a server game record and the versus screen data into what the result screens show. The
 * constructor copies names and team and leader info for both sides. It then derives per-game
 * results from the paired scores, the reward list and the rank or class change from bit flags, and
 * the overall result from the win and lose counts. Last, it picks one ResultType among the normal,
 * bonus, winning-streak and big-win variants. The extension class maps a ResultType or RewardType
 * to a prefab loaded through Resources, a sound clip and a secretary expression.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PELDETRO.OwnerVersus.Result
{
    public class OwnerVersusResultData
    {
        /// <summary>
        /// Source record. Scores, starters, fan gain, bonus rates and Flags are read from it on
        /// every property access, not copied.
        /// </summary>
        private PELDETRO.Net.RocOwnerVsGame m_ro = null;
        private OwnerVersusScreen m_screenData = null;

        /// <summary>
        /// Length of the per-game arrays and the upper bound of the views' 1-based loops.
        /// </summary>
        public static readonly int MaxGameNum = 5;

        /// <summary>
        /// Set to 1 by the constructor; no code in this class changes it afterwards.
        /// </summary>
        public int GameCount { get; set; }
        private VOD m_totalVod;

        /// <summary>
        /// One VOD per game, 0-based, filled by InitVodPerGame.
        /// </summary>
        private VOD[] m_vodArr;

        private ResultType m_resultDetail;
        private List<RewardType> m_rewardTypeList = new List<RewardType>();
        private OrderFluctuation m_fluctuation;

        private string m_myName;
        private string m_myTeamName;
        private string m_myAbbreviatedTeamName;
        private int m_myFunTeamID;
        private ulong m_myLeaderID;
        private bool m_bBurstMyLeader;

        private string m_opponentName;
        private string m_opponentTeamName;
        private string m_opponentAbbreviatedTeamName;
        private int m_opponentFunTeamID;
        private ulong m_opponentLeaderID;
        private bool m_bBurstOpponentLeader;

        #region PublicProperty
        public List<RewardType> RewardTypeList { get { return m_rewardTypeList; } }

        public OrderFluctuation Fluctuation { get { return m_fluctuation; } }

        public ResultType ResultTypeDetail { get { return m_resultDetail; } }

        public VOD TotalVod { get { return m_totalVod; } }

        public VOD[] VodPerGame { get { return m_vodArr; } }

        public int MyOwnerClass { get { return m_ro.OwnerClass; } }

        public string MyName { get { return m_myName; } }

        public string MyTeamName { get { return m_myTeamName; } }

        public string MyAbbreviatedTeamName { get { return m_myAbbreviatedTeamName; } }

        public int MyFunTeamID { get { return m_myFunTeamID; } }

        public ulong MyLeaderCardID { get { return m_myLeaderID; } }

        public bool IsBurstMyLeader { get { return m_bBurstMyLeader; } }

        public string OpponentName { get { return m_opponentName; } }

        public string OpponentTeamName { get { return m_opponentTeamName; } }

        public string OpponentAbbreviatedTeamName { get { return m_opponentAbbreviatedTeamName; } }

        public int OpponentFunTeamID { get { return m_opponentFunTeamID; } }

        public ulong OpponentLeaderCardID { get { return m_opponentLeaderID; } }

        public bool IsBurstOpponentLeader { get { return m_bBurstOpponentLeader; } }

        /// <summary>
        /// The own side reads the home arrays and the opponent reads the away arrays.
        /// </summary>
        public int[] MyScore { get { return m_ro.HomeScores; } }

        public int[] OpponentScore { get { return m_ro.AwayScores; } }

        /// <summary>
        /// Holds ulong values that the result view turns into PlayerCard objects.
        /// </summary>
        public ulong[] MyStartingPitcherName { get { return m_ro.HomeStarter; } }
        public ulong[] OpponentStartingPitcherName { get { return m_ro.AwayStarter; } }

        public int AddFanNum { get { return m_ro.AddFun; } }

        public int NextBonusMultiple
        {
            get { return m_ro.NextBonus; }
        }

        private bool IsWinningStreak
        {
            get
            {
                // True when bit 4096 of Flags is set.
                return (m_ro.Flags & 4096) == 0 ? false : true;
            }
        }

        private bool IsGainLargeAmounts
        {
            get
            {
                // Bit 8192 of Flags. It decides a big win during events and selects the Event
                // variants of a big win.
                return (m_ro.Flags & 8192) == 0 ? false : true;
            }
        }

        private bool IsExistNextBonus
        {
            get
            {
                // Multiples are on a base of 100: 120 gives 20 > 0, so true; 100 gives false.
                return 0 < NextBonusMultiple - 100;
            }
        }

        public int WinsBonusRate
        {
            get
            {
                return m_ro.StraightWinBonusRate;
            }
        }

        public bool IsWinsBonus
        {
            get
            {
                // Same base of 100: 150 is true and 100 is false.
                return 0 < WinsBonusRate - 100;
            }
        }

        public string WinsBonusIconName
        {
            get
            {
                // For example, 130 gives "WinsBns150" and 120 gives "WinsBns120".
                return 120 < WinsBonusRate ? "WinsBns150" : "WinsBns120";
            }
        }

        public int LetterBoostItemID
        {
            get
            {
                return m_ro.OwnerVsFanId;
            }
        }

        public bool IsLetterBoost
        {
            get
            {
                // Any positive item ID counts; zero or a negative value does not.
                return 0 < LetterBoostItemID;
            }
        }

        public bool IsBonus
        {
            get
            {
                // The result view tints the fan-gain number when this holds.
                return IsWinsBonus || IsLetterBoost;
            }
        }
        #endregion

        /// <summary>
        /// ro and screenData must not be null. Own-user fields come from the app's current user,
        /// not from ro.
        /// </summary>
        public OwnerVersusResultData(PELDETRO.Net.RocOwnerVsGame ro, OwnerVersusScreen screenData)
        {
            // Assigned first because InitVodPerGame and the flag and bonus properties read it.
            m_ro = ro;
            m_screenData = screenData;

            // Own User
            PELDETRO.Net.RocPlayerSync ownUserStatic = YTSApp.SharedInstance.MyUser.Info.Static;
            m_myName = ownUserStatic.OwnerName;
            m_myTeamName = ownUserStatic.TeamName;
            m_myAbbreviatedTeamName = ownUserStatic.AbbreviatedTeamName;
            m_myFunTeamID = ownUserStatic.FunTeamId;
            m_myLeaderID = ownUserStatic.LeaderCardId;
            OwnPlayerCard leaderCard = YTSApp.SharedInstance.MyUser.CardList.LeaderCard;
            m_bBurstMyLeader = leaderCard.IsBurst;

            // Opponent User
            OwnerVersusUserInfo opponentInfo = m_screenData.DetailUserInfo;
            m_opponentName = opponentInfo.OwnerName;
            m_opponentTeamName = opponentInfo.TeamName;
            m_opponentAbbreviatedTeamName = opponentInfo.AbbreviatedTeamName;
            m_opponentFunTeamID = opponentInfo.FunTeamID;
            m_opponentLeaderID = opponentInfo.LeaderCardID;
            m_bBurstOpponentLeader = opponentInfo.IsLeaderBurst;


            // 各試合のVODの取得
            InitVodPerGame();

            // RewardTypeの取得
            InitRewardTypes();

            // 総合VODの取得
            m_totalVod = GetVod(m_ro.WinCount, m_ro.LoseCount);

            // 出世・零落
            m_fluctuation = GetOrderFluctuation();
            // Last, because it needs m_totalVod, m_fluctuation and m_screenData (through
            // IsMostSpectacularVictory). Example: 2 wins and 1 loss overall with bit 1 set give
            // Win plus RankUp, and then WinRankUp if neither the big-win check nor bit 4096
            // applies and NextBonus is at most 100.
            m_resultDetail = GetResultType(m_totalVod, m_fluctuation);

            GameCount = 1;

        }

        /// <summary>
        /// VODアイコンのスプライト名取得
        /// </summary>
        public string GetVodIconSpriteName(VOD vod)
        {
            return vod == VOD.Win ? "Pennant_WinIcon" : vod == VOD.Lose ? "Pennant_LoseIcon" : "Pennant_DrawIcon";
        }

        /// <summary>
        /// 秘書の表情取得
        /// </summary>
        public SecretaryLookType GetSecretaryLookType()
        {
            // Only the three lose types give Disapponted; wins and draws give Normal here.
            // ToSecretaryLookType instead gives Pleasure for wins.
            if(m_resultDetail == ResultType.Draw)
            {
                return SecretaryLookType.Normal;
            }

            if(m_resultDetail == ResultType.Lose || m_resultDetail == ResultType.LoseRankDown || m_resultDetail == ResultType.LoseClassDown)
            {
                return SecretaryLookType.Disapponted;
            }

            return SecretaryLookType.Normal;
        }

        #region Initialize
        /// <summary>
        /// VOD初期化
        /// </summary>
        private void InitVodPerGame()
        {
            // Both score arrays need at least MaxGameNum entries, or indexing throws.
            m_vodArr = new VOD[MaxGameNum];
            for(int i = 0; i < MaxGameNum; ++i)
            {
                m_vodArr[i] = GetVod(MyScore[i], OpponentScore[i]);
            }
        }

        /// <summary>
        /// VOD取得
        /// </summary>
        private VOD GetVod(int myScore, int opponentScore)
        {
            // For example, 3–1 gives Win, 1–3 gives Lose and 2–2 gives Draw.
            return myScore > opponentScore ? VOD.Win : myScore < opponentScore ? VOD.Lose : VOD.Draw;
        }

        /// <summary>
        /// Reward初期化
        /// </summary>
        private void InitRewardTypes()
        {
            // Each set bit is cast directly to RewardType and appended, so the list follows this
            // array's order, not numeric order. Flags with 1024 and 512 set yield the 512 type
            // first, then the 1024 type.
            int[] rewardTypeArray = new int[] { 512, 256, 1024, 2048 };

            for(int i = 0; i < rewardTypeArray.Length; ++i)
            {
                int ret = m_ro.Flags & rewardTypeArray[i];

                if(ret == 0) continue;

                m_rewardTypeList.Add((RewardType)rewardTypeArray[i]);
            }
        }

        private OrderFluctuation GetOrderFluctuation()
        {
            // Bits are checked in fixed priority (4, 1, 8, 2) and only the first set one counts.
            // Flags = 5 (bits 4 and 1) gives ClassUp, and no matching bit gives None.
            OrderFluctuation fluctuation = OrderFluctuation.None;

            if(0 < (m_ro.Flags & 4))
            {
                fluctuation = OrderFluctuation.ClassUp;
            }
            else if(0 < (m_ro.Flags & 1))
            {
                fluctuation = OrderFluctuation.RankUp;
            }
            else if(0 < (m_ro.Flags & 8))
            {
                fluctuation = OrderFluctuation.ClassDown;
            }
            else if(0 < (m_ro.Flags & 2))
            {
                fluctuation = OrderFluctuation.RankDown;
            }

            return fluctuation;
        }

        private ResultType GetResultType(VOD vod, OrderFluctuation fluctuation)
        {
            // For a win, this flag is checked before the winning-streak and next-bonus tests, so a
            // big win outranks both.
            bool victoryFlag = IsMostSpectacularVictory();

            if(vod == VOD.Win)
            {
                if(victoryFlag)
                {
                    if(fluctuation == OrderFluctuation.RankUp)
                    {
                        // The rank or class change picks the variant, and bit 8192 picks the Event
                        // form. For example, ClassUp with 8192 set gives MSVictoryClassUpEvent.
                        return IsGainLargeAmounts ? ResultType.MSVictoryRankUpEvent : ResultType.MSVictoryRankUp;
                    }
                    else if(fluctuation == OrderFluctuation.ClassUp)
                    {
                        return IsGainLargeAmounts ? ResultType.MSVictoryClassUpEvent : ResultType.MSVictoryClassUp;
                    }
                    else
                    {
                        return IsGainLargeAmounts ? ResultType.MSVictoryEvent : ResultType.MSVictory;
                    }
                }
                else
                {
                    if(fluctuation == OrderFluctuation.RankUp)
                    {
                        // A winning streak outranks the next-bonus variant.
                        if(IsWinningStreak)
                        {
                            return ResultType.WinningStreakRankUp;
                        }
                        else
                        {
                            return IsExistNextBonus ? ResultType.WinRankUpWithBonus : ResultType.WinRankUp;
                        }
                    }
                    else if(fluctuation == OrderFluctuation.ClassUp)
                    {
                        if(IsWinningStreak)
                        {
                            return ResultType.WinningStreakClassUp;
                        }
                        else
                        {
                            return IsExistNextBonus ? ResultType.WinClassUpWithBonus : ResultType.WinClassUp;
                        }
                    }
                    else
                    {
                        if(IsWinningStreak)
                        {
                            return ResultType.WinningStreak;
                        }
                        else
                        {
                            return IsExistNextBonus ? ResultType.WinWithBonus : ResultType.Win;
                        }
                    }
                }
            }
            else if(vod == VOD.Lose)
            {
                // Losses ignore streak, bonus and any up change; only RankDown or ClassDown alter
                // the type.
                if(fluctuation == OrderFluctuation.RankDown)
                {
                    return ResultType.LoseRankDown;
                }
                else if(fluctuation == OrderFluctuation.ClassDown)
                {
                    return ResultType.LoseClassDown;
                }
                else
                {
                    return ResultType.Lose;
                }
            }
            else
            {
                // A draw ignores the fluctuation entirely.
                return ResultType.Draw;
            }
        }
        #endregion Initialize

        /// <summary>
        /// 対戦相手のクラスが自分より上かチェックして、圧勝かどうかを返します。
        /// </summary>
        private bool IsMostSpectacularVictory()
        {
            // During an event, only bit 8192 decides the result. Otherwise the result is true when
            // the opponent's class enum value is greater than one's own.
            bool victoryFlag = false;
            // イベント中の場合の処理
            if(OwnerVersusScreen.IsEventNow)
            {
                // 圧勝フラグだけチェックします
                victoryFlag = IsGainLargeAmounts;
            }
            else
            {
                OwnerClassType myClass = m_screenData.VersusInfo.OwnerClass.Class;
                OwnerClassType oppClass = m_screenData.DetailUserInfo.OwnerClass.Class;
                victoryFlag = oppClass > myClass;
            }

            return victoryFlag;
        }
    }

    public static class OwnerVersusResultData_Ex
    {
        /// <summary>
        /// Loads the prefab with Resources.Load. Types not listed here give null, as does a load
        /// that yields no GameObject.
        /// </summary>
        public static GameObject CreateResultObject(this ResultType type)
        {
            switch(type)
            {
                case ResultType.Win:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_Win") as GameObject;
                case ResultType.WinRankUp:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_WinAndUp") as GameObject;
                case ResultType.WinClassUp:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_WinAndShift") as GameObject;
                case ResultType.MSVictory:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_GWin") as GameObject;
                case ResultType.MSVictoryRankUp:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_GWinAndUp") as GameObject;
                case ResultType.MSVictoryClassUp:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_GWinAndShift") as GameObject;
                case ResultType.Lose:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_Lose") as GameObject;
                case ResultType.LoseRankDown:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_LoseAndDown") as GameObject;
                case ResultType.LoseClassDown:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_LoseAndShift") as GameObject;
                case ResultType.Draw:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_Draw") as GameObject;
                case ResultType.WinWithBonus:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_EWin") as GameObject;
                case ResultType.WinRankUpWithBonus:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_EWinAndUp") as GameObject;
                case ResultType.WinClassUpWithBonus:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_EWinAndShift") as GameObject;
                case ResultType.WinningStreak:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_SWin") as GameObject;
                case ResultType.WinningStreakRankUp:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_SWinAndUp") as GameObject;
                case ResultType.WinningStreakClassUp:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_SWinAndShift") as GameObject;
                case ResultType.MSVictoryEvent:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_GWinEvent") as GameObject;
                case ResultType.MSVictoryRankUpEvent:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_GWinEventAndUp") as GameObject;
                case ResultType.MSVictoryClassUpEvent:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVsResultEv_GWinEventAndShift") as GameObject;
                default:
                    return null;
            }
        }

        public static YTSSoundClip ToSEType(this ResultType type)
        {
            // Wins without a rank or class change give SE_LevelUp, wins with one give
            // SE_RouletteGet, and losses and draws give SE_LevelDown.
            switch(type)
            {
                case ResultType.Win:
                case ResultType.MSVictory:
                case ResultType.WinWithBonus:
                case ResultType.WinningStreak:
                case ResultType.MSVictoryEvent:
                    return YTSSoundClip.SE_LevelUp;
                case ResultType.WinRankUp:
                case ResultType.WinClassUp:
                case ResultType.MSVictoryRankUp:
                case ResultType.MSVictoryClassUp:
                case ResultType.WinRankUpWithBonus:
                case ResultType.WinClassUpWithBonus:
                case ResultType.WinningStreakRankUp:
                case ResultType.WinningStreakClassUp:
                case ResultType.MSVictoryRankUpEvent:
                case ResultType.MSVictoryClassUpEvent:
                    return YTSSoundClip.SE_RouletteGet;
                case ResultType.Lose:
                case ResultType.LoseRankDown:
                case ResultType.LoseClassDown:
                case ResultType.Draw:
                    return YTSSoundClip.SE_LevelDown;
                default:
                    return YTSSoundClip.None;
            }
        }

        public static SecretaryLookType ToSecretaryLookType(this ResultType type)
        {
            // Every win type gives Pleasure, the three lose types give Disapponted, and Draw or
            // any other value gives Normal.
            switch(type)
            {
                case ResultType.Win:
                case ResultType.WinRankUp:
                case ResultType.WinClassUp:
                case ResultType.MSVictory:
                case ResultType.MSVictoryRankUp:
                case ResultType.MSVictoryClassUp:
                case ResultType.WinWithBonus:
                case ResultType.WinRankUpWithBonus:
                case ResultType.WinClassUpWithBonus:
                case ResultType.WinningStreak:
                case ResultType.WinningStreakRankUp:
                case ResultType.WinningStreakClassUp:
                case ResultType.MSVictoryEvent:
                case ResultType.MSVictoryRankUpEvent:
                case ResultType.MSVictoryClassUpEvent:
                    return SecretaryLookType.Pleasure;
                case ResultType.Lose:
                case ResultType.LoseRankDown:
                case ResultType.LoseClassDown:
                    return SecretaryLookType.Disapponted;
                case ResultType.Draw:
                    return SecretaryLookType.Normal;
                default:
                    return SecretaryLookType.Normal;
            }
        }

        public static GameObject CreateRewardObject(this RewardType type)
        {
            // Each of the four reward types has a numbered prefab; any other value gives null.
            switch(type)
            {
                case RewardType.RankUp:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVersusResultReword1") as GameObject;
                case RewardType.ClassUp:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVersusResultReword2") as GameObject;
                case RewardType.WinStar:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVersusResultReword3") as GameObject;
                case RewardType.Win:
                    return Resources.Load("_OwnerVersus/_Result/View_OwnerVersusResultReword4") as GameObject;
                default:
                    return null;
            }
        }
    }
}
