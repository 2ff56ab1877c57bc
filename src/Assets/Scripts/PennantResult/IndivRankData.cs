/*
 * Builds individual title rankings for each league from one server ranking object. The constructor
 * maps each TitleType to one of the server's source arrays. For every league it makes one
 * IndivRankList per title, and that list keeps only players whose team in the season's team list
 * belongs to that league, sorted by rank. Each list exposes the filtered entries and a display
 * list that holds a single "none" placeholder when nothing is left. IndivRankInfo turns one row
 * into display strings, and the indexers pick a single list or every fielder or pitcher title for
 * a league.
 */
using System;
using System.Collections.Generic;
using PELDETRO.Net;
using PELDETRO.Pennant;

namespace PELDETRO.PennantResult
{
    /// <summary>
    /// 個人タイトルのランキング(守備位置・リーグ・タイトル毎)
    /// </summary>
    public class IndivRankData
    {
        /// <summary>
        /// Per league, the title lists indexed by (int)TitleType; the constructor fills an entry
        /// for every PennantLeague value, so the indexers only fail for a league outside the enum.
        /// </summary>
        readonly Dictionary<PennantLeague, IndivRankList[]> listTbl = new Dictionary<PennantLeague, IndivRankList[]>();

        /// <param name="ro">個人ランキング(null の場合は全て該当者なし)</param>
        /// <param name="teamList">その年度のチーム一覧(選手のリーグ・チーム名を引く)</param>
        public IndivRankData(RocPennantIndividualRanking ro, TeamInfoList teamList)
        {
            // Source arrays in TitleType numeric order, since the loop below indexes this array by
            // (int)type; when ro is null every list ends up holding only the "none" placeholder.
            RocIndividualRanking[][] srcTbl = (ro == null) ? null : new RocIndividualRanking[][] {
                ro.BattingAverage, ro.Homeruns, ro.RunsBatted, ro.StolenBases, ro.Hits,
                ro.EarnedRunAverage, ro.Wins, ro.Strikeouts, ro.Hold, ro.Saves,
            };

            foreach (PennantLeague league in Enum.GetValues(typeof(PennantLeague)))
            {
                // Sized by the count of TitleType values and filled at (int)type, which holds only
                // while those values run from 0 without gaps.
                var lists = new IndivRankList[Enum.GetValues(typeof(TitleType)).Length];
                foreach (TitleType type in Enum.GetValues(typeof(TitleType)))
                {
                    RocIndividualRanking[] src = (srcTbl == null) ? null : srcTbl[(int)type];
                    lists[(int)type] = new IndivRankList(type, src, league, teamList);
                }
                listTbl[league] = lists;
            }
        }

        /// <summary>守備位置・リーグ・タイトルのランキング</summary>
        public IndivRankList this[DeffencePosition defPos, PennantLeague league, TitleType type]
        {
            get { return listTbl[league][(int)type]; }
        }

        /// <summary>守備位置のタイトル全てのランキング(野手:打率～安打、投手:防御率～セーブ)</summary>
        public IndivRankList[] this[DeffencePosition defPos, PennantLeague league]
        {
            get
            {
                // Fielder and pitcher title values are read as plain ints and used as indices into
                // the TitleType-ordered array, so each must equal the matching TitleType value;
                // Enum.GetValues returns them in ascending order, which fixes the display order.
                Type titleEnum = (defPos == DeffencePosition.Fielder) ? typeof(FielderTitleType) : typeof(PitcherTitleType);
                var result = new List<IndivRankList>();
                foreach (int type in Enum.GetValues(titleEnum))
                {
                    result.Add(listTbl[league][type]);
                }
                return result.ToArray();
            }
        }
    }

    /// <summary>
    /// 1タイトル分のランキング
    /// </summary>
    public class IndivRankList
    {
        public IndivRankList(TitleType type, RocIndividualRanking[] src, PennantLeague league, TeamInfoList teamList)
        {
            Type = type;
            ValidInfoList = new List<IndivRankInfo>();

            if (src != null)
            {
                foreach (RocIndividualRanking ro in src)
                {
                    // Looks the player up by ID and NPC flag in the season's team list; a row
                    // whose player has no team there, or whose team is in the other league, is
                    // dropped, so one server ranking splits into two league lists.
                    TeamBaseInfo team = teamList.GetTeamInfo(ro.PlayerId, (UserType)ro.NpcFlag);
                    // 自リーグの選手のみ
                    if (team == null || team.League != league)
                    {
                        continue;
                    }
                    ValidInfoList.Add(new IndivRankInfo(type, ro, team));
                }
                // Ascending by Rank, e.g. ranks 3, 1, 2 become 1, 2, 3; List.Sort is not stable,
                // so rows with equal rank may come out in any order.
                ValidInfoList.Sort((a, b) => a.Rank - b.Rank);
            }

            // 該当者がいなければ「なし」を1件
            InfoList = new List<IndivRankInfo>(ValidInfoList);
            // InfoList is a copy, so the placeholder added here never reaches ValidInfoList, which
            // callers filter by real rank.
            if (InfoList.Count <= 0)
            {
                InfoList.Add(new IndivRankInfo(type));
            }
        }

        /// <summary>タイトルの種別</summary>
        public TitleType Type { get; private set; }
        /// <summary>表示用(該当者なしの場合は無効な1件)</summary>
        public List<IndivRankInfo> InfoList { get; private set; }
        /// <summary>該当者のみ</summary>
        public List<IndivRankInfo> ValidInfoList { get; private set; }
    }

    /// <summary>
    /// 個人タイトルの1選手分の情報
    /// </summary>
    public class IndivRankInfo
    {
        /// <summary>
        /// 該当者なし
        /// </summary>
        public IndivRankInfo(TitleType type)
        {
            // Rank and PlayerID of -1 keep the placeholder out of rank-1 filters and make it fail
            // the positive-ID check before a user page opens; every text field shows the localized
            // "none" string while the title name stays real.
            string none = PennantLocalizeText.GetNoneStr();
            IsValid = false;
            PrizeTitle = PennantLocalizeText.GetIndividualTitleName((int)type);
            Rank = -1;
            PlayerID = -1;
            PlayerType = UserType.NPC;
            PrizeWinnerName = none;
            PrizeWinnerRarityStr = none;
            ResultStr = none;
            TeamName = none;
            IsMyTeam = false;
        }

        public IndivRankInfo(TitleType type, RocIndividualRanking ro, TeamBaseInfo team)
        {
            IsValid = true;
            PrizeTitle = PennantLocalizeText.GetIndividualTitleName((int)type);
            Rank = ro.Rank;
            PlayerID = ro.PlayerId;
            PlayerType = (UserType)ro.NpcFlag;
            // Name and rarity are looked up from the card ID, not taken from the ranking row.
            PrizeWinnerName = PennantHelper.GetPlayerFullName(ro.CardId);
            PrizeWinnerRarityStr = new PlayerCard(ro.CardId).Rarity.GetFullName();
            ResultStr = ToResultStr(type, ro.Value);
            TeamName = team.TeamName;
            IsMyTeam = team.IsMyself;
        }

        /// <summary>
        /// Batting average and ERA arrive as integers and go through their own PennantHelper
        /// formatters; every other title prints the integer as is, e.g. 32 home runs gives "32".
        /// </summary>
        static string ToResultStr(TitleType type, int value)
        {
            switch (type)
            {
            case TitleType.BattingAverage:		return PennantHelper.ConvRealNumResultString(value);
            case TitleType.EarnedRunAverage:	return PennantHelper.ConvERAToDispString(value);
            default:							return value.ToString();
            }
        }

        /// <summary>
        /// False only for the "none" placeholder.
        /// </summary>
        public bool IsValid { get; private set; }
        /// <summary>タイトル名</summary>
        public string PrizeTitle { get; private set; }
        public int Rank { get; private set; }
        public int PlayerID { get; private set; }
        public UserType PlayerType { get; private set; }
        public string PrizeWinnerName { get; private set; }
        public string PrizeWinnerRarityStr { get; private set; }
        /// <summary>成績の表示文字列</summary>
        public string ResultStr { get; private set; }
        public string TeamName { get; private set; }
        public bool IsMyTeam { get; private set; }
    }
}
