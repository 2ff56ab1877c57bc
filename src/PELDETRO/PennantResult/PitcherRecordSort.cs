/*
 * Supplies ascending and descending comparers that order pitcher records by one chosen stat or
 * card attribute. A caller picks a delegate from ComparisonTbl by direction and column and passes
 * it to a sort such as List.Sort. Each comparer orders by the sign of a subtraction of the two
 * values. When the values are equal, it falls back to comparing CardId in the same direction, so
 * records with tied stats still come out in a fixed order. Pitcher type and rarity are looked up
 * from the card id through PennantHelper; every other key is read straight from the record.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO.PennantResult
{
    /// <summary>
    /// ComparisonTbl is indexed first by direction, 0 for the Low (ascending) comparers and 1 for
    /// the High (descending) ones, then by column. Both rows hold 19 entries in the same order, so
    /// index 4 selects the earned run average in either row. A new column must be inserted at the
    /// same position in both rows, or the two directions stop matching.
    /// </summary>
    public class PitcherRecordSort
    {
        // -------------------------------------------------------------------
        // SortKey = { SortKeyASC, SortKeyDESC}
        // -------------------------------------------------------------------
        public static Comparison<RocPitcherRecord>[][] ComparisonTbl =
        new Comparison<RocPitcherRecord>[][]
        {
	        new Comparison<RocPitcherRecord>[]
	        {
			new Comparison<RocPitcherRecord>(ComparePitcherTypeLow),
			new Comparison<RocPitcherRecord>(CompareRarityLow),
			new Comparison<RocPitcherRecord>(CompareCardLevelLow),
			new Comparison<RocPitcherRecord>(CompareGamesPlayedLow),
			new Comparison<RocPitcherRecord>(CompareEarnedRunAverageLow),
			new Comparison<RocPitcherRecord>(CompareWinsLow),
			new Comparison<RocPitcherRecord>(CompareLossesLow),
			new Comparison<RocPitcherRecord>(CompareCompleteGamesLow),
			new Comparison<RocPitcherRecord>(CompareShutoutsLow),
			new Comparison<RocPitcherRecord>(CompareInningsPitchedLow),
			new Comparison<RocPitcherRecord>(CompareRunsLow),
			new Comparison<RocPitcherRecord>(CompareEarnedRunsLow),
			new Comparison<RocPitcherRecord>(CompareHomeRunsLow),
            new Comparison<RocPitcherRecord>(CompareBbHbpLow),
			new Comparison<RocPitcherRecord>(CompareStrikeoutsLow),
			new Comparison<RocPitcherRecord>(CompareHoldLow),
			new Comparison<RocPitcherRecord>(CompareSavesLow),
			new Comparison<RocPitcherRecord>(CompareQualityStartLow),
			new Comparison<RocPitcherRecord>(CompareWHIPLow)
	        },

	        new Comparison<RocPitcherRecord>[]
	        {
			new Comparison<RocPitcherRecord>(ComparePitcherTypeHigh),
			new Comparison<RocPitcherRecord>(CompareRarityHigh),
			new Comparison<RocPitcherRecord>(CompareCardLevelHigh),
			new Comparison<RocPitcherRecord>(CompareGamesPlayedHigh),
			new Comparison<RocPitcherRecord>(CompareEarnedRunAverageHigh),
			new Comparison<RocPitcherRecord>(CompareWinsHigh),
			new Comparison<RocPitcherRecord>(CompareLossesHigh),
			new Comparison<RocPitcherRecord>(CompareCompleteGamesHigh),
			new Comparison<RocPitcherRecord>(CompareShutoutsHigh),
			new Comparison<RocPitcherRecord>(CompareInningsPitchedHigh),
			new Comparison<RocPitcherRecord>(CompareRunsHigh),
			new Comparison<RocPitcherRecord>(CompareEarnedRunsHigh),
			new Comparison<RocPitcherRecord>(CompareHomeRunsHigh),
            new Comparison<RocPitcherRecord>(CompareBbHbpHigh),
			new Comparison<RocPitcherRecord>(CompareStrikeoutsHigh),
			new Comparison<RocPitcherRecord>(CompareHoldHigh),
			new Comparison<RocPitcherRecord>(CompareSavesHigh),
			new Comparison<RocPitcherRecord>(CompareQualityStartHigh),
			new Comparison<RocPitcherRecord>(CompareWHIPHigh)
	        }
        };
		
		// -------------------------------------------------------------------
        // ここから昇順ソートでの比較処理
        // -------------------------------------------------------------------
		private static int ComparePitcherTypeLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			// The looked-up pitcher value is cast to int so that its numeric value decides the
			// order.
			int aTypeId = (int)PennantHelper.GetCardProperPitcher(a.CardId);
			int bTypeId = (int)PennantHelper.GetCardProperPitcher(b.CardId);
			// Equal types fall through to the CardId tie-break instead of returning 0, so the sort
			// result does not depend on input order.
			if (aTypeId == bTypeId)
			return CompareDefaultLow(a, b);
			
			// Example: types 2 and 1 give 1, so a sorts after b, and smaller type values come
			// first.
			return aTypeId - bTypeId;
		}
		
		private static int CompareRarityLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			// Rarity also comes from the card id, not from the record, and is ordered by its
			// numeric value after the cast.
			int aRarity = (int)PennantHelper.GetCardRarityDetail(a.CardId);
			int bRarity = (int)PennantHelper.GetCardRarityDetail(b.CardId);
			if (aRarity == bRarity)
			return CompareDefaultLow(a, b);
			
			// Example: rarities 1 and 3 give -2, so the lower rarity comes first.
			return aRarity - bRarity;
		}
		
		private static int CompareCardLevelLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			// This shape recurs in every remaining ascending comparer: an equal check that defers
			// to CardId, then a plain difference whose sign gives the order.
			if (a.CardLevel == b.CardLevel)
			return CompareDefaultLow(a, b);
			
			return a.CardLevel - b.CardLevel;
		}
		
		private static int CompareGamesPlayedLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.GamesPlayed == b.GamesPlayed)
			return CompareDefaultLow(a, b);
			
			return a.GamesPlayed - b.GamesPlayed;
		}
		
		/// <summary>
		/// Earned run average is compared the same way as the counting stats, through the sign of
		/// the difference.
		/// </summary>
		private static int CompareEarnedRunAverageLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.EarnedRunAverage == b.EarnedRunAverage)
			return CompareDefaultLow(a, b);
			
			return a.EarnedRunAverage - b.EarnedRunAverage;
		}
		
		private static int CompareWinsLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Wins == b.Wins)
			return CompareDefaultLow(a, b);
			
			// Example: 5 wins against 3 gives 2, so the 5-win record sorts after the 3-win one.
			return a.Wins - b.Wins;
		}
		
		private static int CompareLossesLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Losses == b.Losses)
			return CompareDefaultLow(a, b);
			
			return a.Losses - b.Losses;
		}
		
		private static int CompareCompleteGamesLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.CompleteGames == b.CompleteGames)
			return CompareDefaultLow(a, b);
			
			return a.CompleteGames - b.CompleteGames;
		}

		private static int CompareShutoutsLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Shutouts == b.Shutouts)
			return CompareDefaultLow(a, b);
			
			return a.Shutouts - b.Shutouts;
		}
		
		private static int CompareInningsPitchedLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.InningsPitched == b.InningsPitched)
			return CompareDefaultLow(a, b);
			
			// Innings pitched is compared as one value, so the sort is only as fine as the value
			// stored in the record.
			return a.InningsPitched - b.InningsPitched;
		}
		
		private static int CompareRunsLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Runs == b.Runs)
			return CompareDefaultLow(a, b);
			
			return a.Runs - b.Runs;
		}

		private static int CompareEarnedRunsLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.EarnedRuns == b.EarnedRuns)
			return CompareDefaultLow(a, b);
			
			return a.EarnedRuns - b.EarnedRuns;
		}
		
		private static int CompareHomeRunsLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.HomeRuns == b.HomeRuns)
			return CompareDefaultLow(a, b);
			
			return a.HomeRuns - b.HomeRuns;
		}
		
		private static int CompareBbHbpLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.BbHbp == b.BbHbp)
			return CompareDefaultLow(a, b);
			
			return a.BbHbp - b.BbHbp;
		}
		
		private static int CompareStrikeoutsLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Strikeouts == b.Strikeouts)
			return CompareDefaultLow(a, b);
			
			return a.Strikeouts - b.Strikeouts;
		}
		
		private static int CompareHoldLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Hold == b.Hold)
			return CompareDefaultLow(a, b);
			
			return a.Hold - b.Hold;
		}
		
		private static int CompareSavesLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Saves == b.Saves)
			return CompareDefaultLow(a, b);
			
			return a.Saves - b.Saves;
		}
		
		private static int CompareQualityStartLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Qs == b.Qs)
			return CompareDefaultLow(a, b);
			
			return a.Qs - b.Qs;
		}
		
		private static int CompareWHIPLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			// WHIP is the last column, index 18 in both rows of the table.
			if (a.Whip == b.Whip)
			return CompareDefaultLow(a, b);
			
			return a.Whip - b.Whip;
		}
		
		/// <summary>
		/// Final tie-break for every ascending comparer. It orders by CardId ascending, so only
		/// records with equal CardId compare as 0. That keeps the output of an unstable sort such
		/// as List.Sort repeatable for tied stats.
		/// </summary>
		private static int CompareDefaultLow(RocPitcherRecord a, RocPitcherRecord b)
		{
			return a.CardId.CompareTo(b.CardId);
		}
		
		// -------------------------------------------------------------------
        // ここから降順ソートでの比較処理
        // -------------------------------------------------------------------
		private static int ComparePitcherTypeHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			// The descending comparers repeat the ascending lookups but swap the operands of the
			// subtraction and the tie-break.
			int aTypeId = (int)PennantHelper.GetCardProperPitcher(a.CardId);
			int bTypeId = (int)PennantHelper.GetCardProperPitcher(b.CardId);
			if (aTypeId == bTypeId)
			return CompareDefaultHigh(a, b);
			
			// Example: types 2 and 1 give -1, so the larger type value comes first.
			return bTypeId - aTypeId;
		}
		
		private static int CompareRarityHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			int aRarity = (int)PennantHelper.GetCardRarityDetail(a.CardId);
			int bRarity = (int)PennantHelper.GetCardRarityDetail(b.CardId);
			if (aRarity == bRarity)
			return CompareDefaultHigh(a, b);
			
			// Example: rarities 1 and 3 give 2, so the higher rarity comes first.
			return bRarity - aRarity;
		}
		
		private static int CompareCardLevelHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.CardLevel == b.CardLevel)
			return CompareDefaultHigh(a, b);
			
			// Operands are reversed here, as in every High comparer, rather than negating the
			// ascending result.
			return b.CardLevel - a.CardLevel;
		}
		
		private static int CompareGamesPlayedHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.GamesPlayed == b.GamesPlayed)
			return CompareDefaultHigh(a, b);
			
			return b.GamesPlayed - a.GamesPlayed;
		}
		
		private static int CompareEarnedRunAverageHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.EarnedRunAverage == b.EarnedRunAverage)
			return CompareDefaultHigh(a, b);
			
			return b.EarnedRunAverage - a.EarnedRunAverage;
		}
		
		private static int CompareWinsHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Wins == b.Wins)
			return CompareDefaultHigh(a, b);
			
			// Example: 5 wins against 3 gives -2, so the 5-win record is placed first.
			return b.Wins - a.Wins;
		}
		
		private static int CompareLossesHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Losses == b.Losses)
			return CompareDefaultHigh(a, b);
			
			return b.Losses - a.Losses;
		}
		
		private static int CompareCompleteGamesHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.CompleteGames == b.CompleteGames)
			return CompareDefaultHigh(a, b);
			
			return b.CompleteGames - a.CompleteGames;
		}

		private static int CompareShutoutsHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Shutouts == b.Shutouts)
			return CompareDefaultHigh(a, b);
			
			return b.Shutouts - a.Shutouts;
		}
		
		private static int CompareInningsPitchedHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.InningsPitched == b.InningsPitched)
			return CompareDefaultHigh(a, b);
			
			return b.InningsPitched - a.InningsPitched;
		}
		
		private static int CompareRunsHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Runs == b.Runs)
			return CompareDefaultHigh(a, b);
			
			return b.Runs - a.Runs;
		}

		private static int CompareEarnedRunsHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.EarnedRuns == b.EarnedRuns)
			return CompareDefaultHigh(a, b);
			
			// Earned runs are compared by the same reversed difference, so the most earned runs
			// come first.
			return b.EarnedRuns - a.EarnedRuns;
		}
		
		private static int CompareHomeRunsHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.HomeRuns == b.HomeRuns)
			return CompareDefaultHigh(a, b);
			
			return b.HomeRuns - a.HomeRuns;
		}
		
		private static int CompareBbHbpHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.BbHbp == b.BbHbp)
			return CompareDefaultHigh(a, b);
			
			return b.BbHbp - a.BbHbp;
		}
		
		private static int CompareStrikeoutsHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Strikeouts == b.Strikeouts)
			return CompareDefaultHigh(a, b);
			
			return b.Strikeouts - a.Strikeouts;
		}
		
		private static int CompareHoldHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Hold == b.Hold)
			return CompareDefaultHigh(a, b);
			
			return b.Hold - a.Hold;
		}
		
		private static int CompareSavesHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Saves == b.Saves)
			return CompareDefaultHigh(a, b);
			
			return b.Saves - a.Saves;
		}
		
		private static int CompareQualityStartHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Qs == b.Qs)
			return CompareDefaultHigh(a, b);
			
			return b.Qs - a.Qs;
		}
		
		private static int CompareWHIPHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			if (a.Whip == b.Whip)
			return CompareDefaultHigh(a, b);
			
			// With WHIP descending, the largest stored value comes first.
			return b.Whip - a.Whip;
		}
		
		/// <summary>
		/// Ties are broken by CardId descending. Switching direction therefore reverses the whole
		/// list, including the relative order of tied records.
		/// </summary>
		private static int CompareDefaultHigh(RocPitcherRecord a, RocPitcherRecord b)
		{
			return b.CardId.CompareTo(a.CardId);
		}
	}
}
