/*
 * Supplies comparison delegates that order TeamRecordData entries by a single statistic, either
 * ascending or descending. A caller picks one delegate from ComparisonTbl by direction and by
 * statistic index and passes it to a sort; nothing here sorts or holds state. Each comparer
 * returns the sign-bearing difference of one field, and the descending set swaps the operands to
 * reverse the order. The team level, league level, team power and last-ten comparers break ties on
 * rank, while the rest return zero and leave tied entries in whatever order the sort produces.
 */
namespace PELDETRO.PennantResult {
	public class TeamRecordSort {

		/// <summary>
		/// Indexed as ComparisonTbl[direction][statistic]: row 0 holds the ascending comparers and
		/// row 1 the descending ones. Both rows list the same 37 statistics in the same order, so
		/// one statistic index picks the same field in either direction. Adding or reordering a
		/// statistic means changing both rows in step, or the two directions would sort by
		/// different fields for the same index.
		/// </summary>
		public static System.Comparison<TeamRecordData>[][] ComparisonTbl = new System.Comparison<TeamRecordData>[][]{
			new System.Comparison<TeamRecordData>[]{ //低い順でソート
				CompareRankLow,
				CompareGamesPlayedLow,
				CompareRestGamesLow,
				CompareWinsLow,
				CompareLossesLow,
				CompareDrawLow,
				CompareWinningPercentageLow,
				CompareWinningStreakLow,
				CompareRunsScoredLow,
				CompareRunsAgainstLow,
				CompareBattingAverageLow,
				CompareHomeRunsLow,
				CompareSacrificeHitsLow,
				CompareStolenBasesLow,
				CompareErrorsLow,
				CompareHitsLow,
				CompareBbHbpLow,
				CompareFieldingPercentageLow,
				CompareAtBatsLow,
				CompareAssistsLow,
				ComparePutoutsLow,
				CompareEarnedRunAverageLow,
				CompareStrikeoutsLow,
				CompareHomeRunsAllowedLow,
				CompareByHitsLow,
				CompareBbHbLow,
				CompareInningsPitchedLow,
				CompareEarnedRunsLow,
				CompareGamesBehindLow,
				CompareCaughtStealingLow,
				CompareStolenBaseAllowedLow,
				CompareStolenBaseBlockLow,
				CompareDoublePlaysLow,
				CompareTeamLevelLow,
				CompareLeagueLevelLow,
				CompareL10Low,
				CompareTeamPowerLow
			},
			new System.Comparison<TeamRecordData>[]{ //高い順でソート
				CompareRankHigh,
				CompareGamesPlayedHigh,
				CompareRestGamesHigh,
				CompareWinsHigh,
				CompareLossesHigh,
				CompareDrawHigh,
				CompareWinningPercentageHigh,
				CompareWinningStreakHigh,
				CompareRunsScoredHigh,
				CompareRunsAgainstHigh,
				CompareBattingAverageHigh,
				CompareHomeRunsHigh,
				CompareSacrificeHitsHigh,
				CompareStolenBasesHigh,
				CompareErrorsHigh,
				CompareHitsHigh,
				CompareBbHbpHigh,
				CompareFieldingPercentageHigh,
				CompareAtBatsHigh,
				CompareAssistsHigh,
				ComparePutoutsHigh,
				CompareEarnedRunAverageHigh,
				CompareStrikeoutsHigh,
				CompareHomeRunsAllowedHigh,
				CompareByHitsHigh,
				CompareBbHbHigh,
				CompareInningsPitchedHigh,
				CompareEarnedRunsHigh,
				CompareGamesBehindHigh,
				CompareCaughtStealingHigh,
				CompareStolenBaseAllowedHigh,
				CompareStolenBaseBlockHigh,
				CompareDoublePlaysHigh,
				CompareTeamLevelHigh,
				CompareLeagueLevelHigh,
				CompareL10High,
				CompareTeamPowerHigh
			}
		};

		#region Low
		/// <summary>
		/// Every ascending comparer follows the System.Comparison contract by subtracting b's field
		/// from a's: a negative result puts a first. For example, Wins of 5 and 8 give 5 - 8 = -3,
		/// so the 5-win team comes first.
		/// </summary>
		static int CompareRankLow(TeamRecordData a, TeamRecordData b) {
			return a.Rank - b.Rank;
		}

		static int CompareGamesPlayedLow(TeamRecordData a, TeamRecordData b) {
			return a.GamesPlayed - b.GamesPlayed;
		}

		static int CompareRestGamesLow(TeamRecordData a, TeamRecordData b) {
			return a.RestGames - b.RestGames;
		}

		static int CompareWinsLow(TeamRecordData a, TeamRecordData b) {
			return a.Wins - b.Wins;
		}

		static int CompareLossesLow(TeamRecordData a, TeamRecordData b) {
			return a.Losses - b.Losses;
		}

		static int CompareDrawLow(TeamRecordData a, TeamRecordData b) {
			return a.Draw - b.Draw;
		}

		/// <summary>
		/// The winning percentage is subtracted like the count fields, so the comparison depends on
		/// whatever integer form TeamRecordData stores it in.
		/// </summary>
		static int CompareWinningPercentageLow(TeamRecordData a, TeamRecordData b) {
			return a.WinningPercentage - b.WinningPercentage;
		}

		static int CompareWinningStreakLow(TeamRecordData a, TeamRecordData b) {
			return a.WinningStreak - b.WinningStreak;
		}

		static int CompareRunsScoredLow(TeamRecordData a, TeamRecordData b) {
			return a.RunsScored - b.RunsScored;
		}

		static int CompareRunsAgainstLow(TeamRecordData a, TeamRecordData b) {
			return a.RunsAgainst - b.RunsAgainst;
		}

		static int CompareBattingAverageLow(TeamRecordData a, TeamRecordData b) {
			return a.BattingAverage - b.BattingAverage;
		}

		static int CompareHomeRunsLow(TeamRecordData a, TeamRecordData b) {
			return a.HomeRuns - b.HomeRuns;
		}

		static int CompareSacrificeHitsLow(TeamRecordData a, TeamRecordData b) {
			return a.SacrificeHits - b.SacrificeHits;
		}

		static int CompareStolenBasesLow(TeamRecordData a, TeamRecordData b) {
			return a.StolenBases - b.StolenBases;
		}

		static int CompareErrorsLow(TeamRecordData a, TeamRecordData b) {
			return a.Errors - b.Errors;
		}

		static int CompareHitsLow(TeamRecordData a, TeamRecordData b) {
			return a.Hits - b.Hits;
		}

		static int CompareBbHbpLow(TeamRecordData a, TeamRecordData b) {
			return a.BbHbp - b.BbHbp;
		}

		static int CompareFieldingPercentageLow(TeamRecordData a, TeamRecordData b) {
			return a.FieldingPercentage - b.FieldingPercentage;
		}

		static int CompareAtBatsLow(TeamRecordData a, TeamRecordData b) {
			return a.AtBats - b.AtBats;
		}

		static int CompareAssistsLow(TeamRecordData a, TeamRecordData b) {
			return a.Assists - b.Assists;
		}

		static int ComparePutoutsLow(TeamRecordData a, TeamRecordData b) {
			return a.Putouts - b.Putouts;
		}

		/// <summary>
		/// Ascending order puts the smallest stored value first, whatever the statistic means, so a
		/// caller wanting the best earned run average on top picks this row rather than the
		/// descending one.
		/// </summary>
		static int CompareEarnedRunAverageLow(TeamRecordData a, TeamRecordData b) {
			return a.EarnedRunAverage - b.EarnedRunAverage;
		}

		static int CompareStrikeoutsLow(TeamRecordData a, TeamRecordData b) {
			return a.Strikeouts - b.Strikeouts;
		}

		static int CompareHomeRunsAllowedLow(TeamRecordData a, TeamRecordData b) {
			return a.HomeRunsAllowed - b.HomeRunsAllowed;
		}

		static int CompareByHitsLow(TeamRecordData a, TeamRecordData b) {
			return a.ByHits - b.ByHits;
		}

		static int CompareBbHbLow(TeamRecordData a, TeamRecordData b) {
			return a.BbHb - b.BbHb;
		}

		static int CompareInningsPitchedLow(TeamRecordData a, TeamRecordData b) {
			return a.InningsPitched - b.InningsPitched;
		}

		static int CompareEarnedRunsLow(TeamRecordData a, TeamRecordData b) {
			return a.EarnedRuns - b.EarnedRuns;
		}

		/// <summary>
		/// The difference is held as a float and collapsed to -1, 0 or 1 because a Comparison must
		/// return an int. Casting instead would truncate small gaps: 0.5 - 1.0 = -0.5 would become
		/// 0 and the two teams would tie, while the sign test returns -1 and keeps 0.5 games behind
		/// ahead.
		/// </summary>
		static int CompareGamesBehindLow(TeamRecordData a, TeamRecordData b) {
			float v = a.GamesBehind - b.GamesBehind;
			return v > 0f ? 1 : (v < 0f ? -1 : 0);
		}

		static int CompareCaughtStealingLow(TeamRecordData a, TeamRecordData b) {
			return a.CaughtStealing - b.CaughtStealing;
		}

		static int CompareStolenBaseAllowedLow(TeamRecordData a, TeamRecordData b) {
			return a.StolenBaseAllowed - b.StolenBaseAllowed;
		}

		static int CompareStolenBaseBlockLow(TeamRecordData a, TeamRecordData b) {
			return a.StolenBaseBlock - b.StolenBaseBlock;
		}

		static int CompareDoublePlaysLow(TeamRecordData a, TeamRecordData b) {
			return a.DoublePlays - b.DoublePlays;
		}

		/// <summary>
		/// Unlike the plain field comparers, equal team levels fall through to a rank comparison,
		/// so teams of the same level come out in ascending rank order.
		/// </summary>
		static int CompareTeamLevelLow(TeamRecordData a, TeamRecordData b) {
			if(a.TeamLevel == b.TeamLevel) return CompareDefaultLow(a, b);
			return a.TeamLevel - b.TeamLevel;
		}

		/// <summary>
		/// Equal league levels are broken by ascending rank, as in CompareTeamLevelLow.
		/// </summary>
		static int CompareLeagueLevelLow(TeamRecordData a, TeamRecordData b) {
			if(a.LeagueLevel == b.LeagueLevel) return CompareDefaultLow(a, b);
			return a.LeagueLevel - b.LeagueLevel;
		}

		/// <summary>
		/// Orders by the last-ten record: fewer L10Win first; on equal wins, more L10Lose first,
		/// since the operands are reversed for losses; and on an identical record, lower rank
		/// first. For example, with 6 wins each, a at 4 losses and b at 3 gives 3 - 4 = -1, so a
		/// comes first as the weaker record.
		/// </summary>
		static int CompareL10Low(TeamRecordData a, TeamRecordData b) {
			if(a.L10Win == b.L10Win) {
				if(a.L10Lose == b.L10Lose) return CompareDefaultLow(a, b);
				return b.L10Lose - a.L10Lose;
			}
			return a.L10Win - b.L10Win;
		}

		/// <summary>
		/// Equal team power falls back to ascending rank, so tied teams keep a fixed order.
		/// </summary>
		static int CompareTeamPowerLow(TeamRecordData a, TeamRecordData b) {
			if(a.TeamPower == b.TeamPower) return CompareDefaultLow(a, b);
			return a.TeamPower - b.TeamPower;
		}

		/// <summary>
		/// Shared tie-breaker for the ascending comparers that need one; it gives the same result
		/// as CompareRankLow.
		/// </summary>
		static int CompareDefaultLow(TeamRecordData a, TeamRecordData b) {
			return a.Rank - b.Rank;
		}
		#endregion

		#region High
		/// <summary>
		/// Each descending comparer subtracts a's field from b's, reversing the ascending result so
		/// the largest value comes first. For example, Rank 2 and 5 give 5 - 2 = 3, so the entry
		/// with rank 5 sorts ahead.
		/// </summary>
		static int CompareRankHigh(TeamRecordData a, TeamRecordData b) {
			return b.Rank - a.Rank;
		}

		static int CompareGamesPlayedHigh(TeamRecordData a, TeamRecordData b) {
			return b.GamesPlayed - a.GamesPlayed;
		}

		static int CompareRestGamesHigh(TeamRecordData a, TeamRecordData b) {
			return b.RestGames - a.RestGames;
		}

		static int CompareWinsHigh(TeamRecordData a, TeamRecordData b) {
			return b.Wins - a.Wins;
		}

		static int CompareLossesHigh(TeamRecordData a, TeamRecordData b) {
			return b.Losses - a.Losses;
		}

		static int CompareDrawHigh(TeamRecordData a, TeamRecordData b) {
			return b.Draw - a.Draw;
		}

		/// <summary>
		/// Mirrors CompareWinningPercentageLow, so the larger stored winning percentage comes
		/// first.
		/// </summary>
		static int CompareWinningPercentageHigh(TeamRecordData a, TeamRecordData b) {
			return b.WinningPercentage - a.WinningPercentage;
		}

		static int CompareWinningStreakHigh(TeamRecordData a, TeamRecordData b) {
			return b.WinningStreak - a.WinningStreak;
		}

		static int CompareRunsScoredHigh(TeamRecordData a, TeamRecordData b) {
			return b.RunsScored - a.RunsScored;
		}

		static int CompareRunsAgainstHigh(TeamRecordData a, TeamRecordData b) {
			return b.RunsAgainst - a.RunsAgainst;
		}

		static int CompareBattingAverageHigh(TeamRecordData a, TeamRecordData b) {
			return b.BattingAverage - a.BattingAverage;
		}

		static int CompareHomeRunsHigh(TeamRecordData a, TeamRecordData b) {
			return b.HomeRuns - a.HomeRuns;
		}

		static int CompareSacrificeHitsHigh(TeamRecordData a, TeamRecordData b) {
			return b.SacrificeHits - a.SacrificeHits;
		}

		static int CompareStolenBasesHigh(TeamRecordData a, TeamRecordData b) {
			return b.StolenBases - a.StolenBases;
		}

		static int CompareErrorsHigh(TeamRecordData a, TeamRecordData b) {
			return b.Errors - a.Errors;
		}

		static int CompareHitsHigh(TeamRecordData a, TeamRecordData b) {
			return b.Hits - a.Hits;
		}

		static int CompareBbHbpHigh(TeamRecordData a, TeamRecordData b) {
			return b.BbHbp - a.BbHbp;
		}

		static int CompareFieldingPercentageHigh(TeamRecordData a, TeamRecordData b) {
			return b.FieldingPercentage - a.FieldingPercentage;
		}

		static int CompareAtBatsHigh(TeamRecordData a, TeamRecordData b) {
			return b.AtBats - a.AtBats;
		}

		static int CompareAssistsHigh(TeamRecordData a, TeamRecordData b) {
			return b.Assists - a.Assists;
		}

		static int ComparePutoutsHigh(TeamRecordData a, TeamRecordData b) {
			return b.Putouts - a.Putouts;
		}

		/// <summary>
		/// Descending order puts the largest stored value first here too, so the highest earned run
		/// average leads in this row.
		/// </summary>
		static int CompareEarnedRunAverageHigh(TeamRecordData a, TeamRecordData b) {
			return b.EarnedRunAverage - a.EarnedRunAverage;
		}

		static int CompareStrikeoutsHigh(TeamRecordData a, TeamRecordData b) {
			return b.Strikeouts - a.Strikeouts;
		}

		static int CompareHomeRunsAllowedHigh(TeamRecordData a, TeamRecordData b) {
			return b.HomeRunsAllowed - a.HomeRunsAllowed;
		}

		static int CompareByHitsHigh(TeamRecordData a, TeamRecordData b) {
			return b.ByHits - a.ByHits;
		}

		static int CompareBbHbHigh(TeamRecordData a, TeamRecordData b) {
			return b.BbHb - a.BbHb;
		}

		static int CompareInningsPitchedHigh(TeamRecordData a, TeamRecordData b) {
			return b.InningsPitched - a.InningsPitched;
		}

		static int CompareEarnedRunsHigh(TeamRecordData a, TeamRecordData b) {
			return b.EarnedRuns - a.EarnedRuns;
		}

		/// <summary>
		/// Same sign collapse as CompareGamesBehindLow with the operands swapped. For example, 1.5
		/// and 0.5 games behind give 0.5 - 1.5 = -1.0, which returns -1, so the team 1.5 games
		/// behind sorts first.
		/// </summary>
		static int CompareGamesBehindHigh(TeamRecordData a, TeamRecordData b) {
			float v = b.GamesBehind - a.GamesBehind;
			return v > 0f ? 1 : (v < 0f ? -1 : 0);
		}

		static int CompareCaughtStealingHigh(TeamRecordData a, TeamRecordData b) {
			return b.CaughtStealing - a.CaughtStealing;
		}

		static int CompareStolenBaseAllowedHigh(TeamRecordData a, TeamRecordData b) {
			return b.StolenBaseAllowed - a.StolenBaseAllowed;
		}

		static int CompareStolenBaseBlockHigh(TeamRecordData a, TeamRecordData b) {
			return b.StolenBaseBlock - a.StolenBaseBlock;
		}

		static int CompareDoublePlaysHigh(TeamRecordData a, TeamRecordData b) {
			return b.DoublePlays - a.DoublePlays;
		}

		/// <summary>
		/// Equal team levels fall back to CompareDefaultHigh, so ties come out in descending rank
		/// order, the reverse of the ascending tie-break.
		/// </summary>
		static int CompareTeamLevelHigh(TeamRecordData a, TeamRecordData b) {
			if(b.TeamLevel == a.TeamLevel) return CompareDefaultHigh(a, b);
			return b.TeamLevel - a.TeamLevel;
		}

		/// <summary>
		/// Equal league levels are broken by descending rank, matching CompareTeamLevelHigh.
		/// </summary>
		static int CompareLeagueLevelHigh(TeamRecordData a, TeamRecordData b) {
			if(b.LeagueLevel == a.LeagueLevel) return CompareDefaultHigh(a, b);
			return b.LeagueLevel - a.LeagueLevel;
		}

		/// <summary>
		/// Mirrors CompareL10Low: more L10Win first; on equal wins, fewer L10Lose first; and on an
		/// identical record, the higher rank number first. For example, with 6 wins each, a at 3
		/// losses and b at 4 gives 3 - 4 = -1, so a comes first as the stronger record.
		/// </summary>
		static int CompareL10High(TeamRecordData a, TeamRecordData b) {
			if(b.L10Win == a.L10Win) {
				if(b.L10Lose == a.L10Lose) return CompareDefaultHigh(a, b);
				return a.L10Lose - b.L10Lose;
			}
			return b.L10Win - a.L10Win;
		}

		/// <summary>
		/// Equal team power falls back to descending rank, so tied teams still get a fixed order.
		/// </summary>
		static int CompareTeamPowerHigh(TeamRecordData a, TeamRecordData b) {
			if(b.TeamPower == a.TeamPower) return CompareDefaultHigh(a, b);
			return b.TeamPower - a.TeamPower;
		}

		/// <summary>
		/// Shared tie-breaker for the descending comparers; it gives the same result as
		/// CompareRankHigh and reverses CompareDefaultLow.
		/// </summary>
		static int CompareDefaultHigh(TeamRecordData a, TeamRecordData b) {
			return b.Rank - a.Rank;
		}
		#endregion
	}
}
