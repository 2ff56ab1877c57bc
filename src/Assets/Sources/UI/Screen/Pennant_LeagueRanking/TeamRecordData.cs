/*
 * Holds one team's row for the league ranking tables: identity and team-level fields come from
 * TeamBaseInfo, and results and stats come from a server RocTeamRecord. The full constructor
 * copies the record and derives RestGames and Draw from it. The one-argument constructor builds a
 * placeholder for a season that has not started: every stat is -1 and Rank is 1, but team level,
 * league level and team power stay real so those sorts still work. The ranking screen tests
 * GamesPlayed < 0 to recognise placeholder rows. All values are fixed at construction except
 * MagicNumber, which is publicly settable.
 */
using System;
using UnityEngine;

using PELDETRO.Net;
using PELDETRO.Pennant;

namespace PELDETRO.PennantResult
{
    public class TeamRecordData
    {
        /// <summary>
        /// gamesBehind is computed by the caller against the rank-1 team; maxGameNum and
        /// gamesOffset are used only to derive RestGames.
        /// </summary>
        public TeamRecordData(TeamBaseInfo teamInfo,
		                      RocTeamRecord record, float gamesBehind, int maxGameNum, int gamesOffset)
		{
			PlayerID           = teamInfo.PlayerID;
			PlayerType         = teamInfo.PlayerType;
			TeamName           = teamInfo.TeamName;
			Rank               = record.Rank;
			GamesPlayed        = record.GamesPlayed;
			// Example: maxGameNum 24, 10 games played and offset 0 leave 14 games; with a rookie
			// offset of 5, 9 games remain.
			RestGames          = maxGameNum - (GamesPlayed + gamesOffset);
			Wins               = record.Wins;
			Losses             = record.Losses;
			// Draws are what remains of the games played after wins and losses, e.g. 10 played
			// with 6 wins and 3 losses gives 1.
			Draw               = GamesPlayed - (Wins + Losses);
			WinningPercentage  = record.WinningPercentage;
			WinningStreak      = record.WinningStreak;
			RunsScored         = record.RunsScored;
			RunsAgainst        = record.RunsAgainst;
			BattingAverage     = record.BattingAverage;
			HomeRuns           = record.HomeRuns;
			SacrificeHits      = record.SacrificeHits;
			StolenBases        = record.StolenBases;
			Errors             = record.Errors;
			Hits               = record.Hits;
			BbHbp              = record.BbHbp;
			FieldingPercentage = record.FieldingPercentage;
			AtBats             = record.AtBats;
			Assists            = record.Assists;
			Putouts            = record.Putouts;
			EarnedRunAverage   = record.EarnedRunAverage;
			Strikeouts         = record.Strikeouts;
			HomeRunsAllowed    = record.HomeRunsAllowed;
			ByHits             = record.ByHits;
			BbHb               = record.BbHb;
			InningsPitched     = record.InningsPitched;
			EarnedRuns         = record.EarnedRuns;
			RankingWeek        = record.RankingWeek;
			GamesBehind        = gamesBehind;
			// Both constructors leave MagicNumber at -1; only a later assignment through the
			// public setter changes it.
			MagicNumber        = -1;
			// These three property names differ from the record fields they are copied from, so go
			// by this mapping rather than by the names.
			CaughtStealing     = record.FailSteal;		// 盗塁失敗
			StolenBaseAllowed  = record.OutStolenBases;		// 盗塁阻止
            StolenBaseBlock    = record.CaughtStealing;	// 捕殺
			DoublePlays        = record.DoublePlay;
			TeamLevel          = teamInfo.TeamLevel;
			TeamLevelStr       = teamInfo.TeamLevelStr;
			LeagueLevel        = teamInfo.LeagueLevel;
			LeagueLevelStr     = teamInfo.LeagueLevelStr;
			TeamPower          = teamInfo.TeamPower;
			// Last-ten results come from team info, not from the server record.
			L10Win             = teamInfo.L10Win;
			L10Lose            = teamInfo.L10Lose;
		}

        /// <summary>
        /// Placeholder row for a season with no games yet; GamesPlayed -1 is the value the screen
        /// checks to skip stat sorting.
        /// </summary>
        public TeamRecordData(TeamBaseInfo teamInfo)
        {
            PlayerID           = teamInfo.PlayerID;
            PlayerType         = teamInfo.PlayerType;
            TeamName           = teamInfo.TeamName;
            // Every placeholder row reports rank 1.
            Rank               = 1;
            GamesPlayed        = -1;
            RestGames          = -1;
            Wins               = -1;
            Losses             = -1;
            Draw               = -1;
            WinningPercentage  = -1;
            WinningStreak      = -1;
            RunsScored         = -1;
            RunsAgainst        = -1;
            BattingAverage     = -1;
            HomeRuns           = -1;
            SacrificeHits      = -1;
            StolenBases        = -1;
            Errors             = -1;
            Hits               = -1;
            BbHbp              = -1;
            FieldingPercentage = -1;
            AtBats             = -1;
            Assists            = -1;
            Putouts            = -1;
            EarnedRunAverage   = -1;
            Strikeouts         = -1;
            HomeRunsAllowed    = -1;
            ByHits             = -1;
            BbHb               = -1;
            InningsPitched     = -1;
            EarnedRuns         = -1;
            RankingWeek        = String.Empty;
            GamesBehind        = -1.0f;
            MagicNumber        = -1;
            CaughtStealing     = -1;
            StolenBaseAllowed  = -1;
            StolenBaseBlock    = -1;
            DoublePlays        = -1;
			// Team attributes stay real so that team level, league level and team power sorts
			// still give an order.
			TeamLevel          = teamInfo.TeamLevel;
			TeamLevelStr       = teamInfo.TeamLevelStr;
			LeagueLevel        = teamInfo.LeagueLevel;
			LeagueLevelStr     = teamInfo.LeagueLevelStr;
			TeamPower          = teamInfo.TeamPower;
            // Both at -1, so L10Str shows the none text for placeholder rows.
            L10Win             = -1;
            L10Lose            = -1;
        }

        public int PlayerID
        {
            get;
            private set;
        }

        public UserType PlayerType
        {
            get;
            private set;
        }

        public string TeamName
        {
            get;
            private set;
        }

        public int Rank
        {
            get;
            private set;
        }

        public int GamesPlayed
        {
            get;
            private set;
        }

        public int RestGames
        {
            get;
            private set;
        }

        public int Wins
        {
            get;
            private set;
        }

        public int Losses
        {
            get;
            private set;
        }

        public int Draw
        {
            get;
            private set;
        }

        /// <summary>
        /// Copied unchanged from the record as an int, like the other rate stats here.
        /// </summary>
        public int WinningPercentage
        {
            get;
            private set;
        }

        public int WinningStreak
        {
            get;
            private set;
        }

        public int RunsScored
        {
            get;
            private set;
        }

        public int RunsAgainst
        {
            get;
            private set;
        }

        public int BattingAverage
        {
            get;
            private set;
        }

        public int HomeRuns
        {
            get;
            private set;
        }

        public int SacrificeHits
        {
            get;
            private set;
        }

        public int StolenBases
        {
            get;
            private set;
        }

        public int Errors
        {
            get;
            private set;
        }

        public int Hits
        {
            get;
            private set;
        }

        public int BbHbp
        {
            get;
            private set;
        }

        public int FieldingPercentage
        {
            get;
            private set;
        }

        public int AtBats
        {
            get;
            private set;
        }

        public int Assists
        {
            get;
            private set;
        }

        public int Putouts
        {
            get;
            private set;
        }

        public int EarnedRunAverage
        {
            get;
            private set;
        }

        public int Strikeouts
        {
            get;
            private set;
        }

        public int HomeRunsAllowed
        {
            get;
            private set;
        }

        public int ByHits
        {
            get;
            private set;
        }

        public int BbHb
        {
            get;
            private set;
        }

        public int InningsPitched
        {
            get;
            private set;
        }

        public int EarnedRuns
        {
            get;
            private set;
        }

        /// <summary>
        /// Empty string in placeholder rows.
        /// </summary>
        public string RankingWeek
        {
            get;
            private set;
        }

        public int CaughtStealing
        {
            get;
            private set;
        }

        public int StolenBaseAllowed
        {
            get;
            private set;
        }

        public int StolenBaseBlock
        {
            get;
            private set;
        }

        public int DoublePlays
        {
            get;
            private set;
        }

		public int TeamLevel
		{
			get;
			private set;
		}
		
		public string TeamLevelStr
		{
			get;
			private set;
		}

		public int LeagueLevel
		{
			get;
			private set;
		}
		
		public string LeagueLevelStr
		{
			get;
			private set;
		}

		public int TeamPower
		{
			get;
			private set;
		}

        public int L10Win
        {
            get;
            private set;
        }

        public int L10Lose
        {
            get;
            private set;
        }

        public string L10Str
        {
            get
            {
                // The none text is used only when both counts are negative; e.g. 7 wins and 3
                // losses are formatted into the localized L10 template as 7 and 3.
                if(L10Win < 0 && L10Lose < 0) return PennantLocalizeText.GetNoneStr();
                return string.Format(Localization.instance["PENNANT_RESULT_L10"], L10Win, L10Lose);
            }
        }

        /// <summary>
        /// Distance from the slice's rank-1 team as computed by PennantHelper.CalcGamesBehind, or
        /// -1 in placeholder rows.
        /// </summary>
        public float GamesBehind
        {
            get;
            private set;
        }

		/// <summary>
		/// The only property with a public setter; both constructors start it at -1.
		/// </summary>
		public int MagicNumber
		{
			set;
			get;
		}
    }
}
