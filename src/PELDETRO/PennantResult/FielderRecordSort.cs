/*
 * Supplies comparison delegates that order fielder records by one chosen statistic, either
 * ascending or descending. A caller picks a delegate from ComparisonTbl by direction row and
 * column index and hands it to a sort. Each delegate compares one key and, when the keys are
 * equal, falls back to comparing CardId, so records with equal stats still get a fixed order. The
 * Low comparers subtract b from a and break ties by ascending CardId, while the High comparers
 * subtract a from b and break ties by descending CardId, so a High order is the reverse of the
 * matching Low order. Defensive position and rarity are looked up from the card id through
 * PennantHelper on every comparison, and no state is kept besides the static table.
 */
using System;

namespace PELDETRO.PennantResult
{
	/// <summary>
	/// Has only static members, so nothing needs to be constructed or reset before a sort.
	/// </summary>
	public class FielderRecordSort
	{
		/// <summary>
		/// Indexed as ComparisonTbl[direction][column]: row 0 holds the ascending (Low) comparers
		/// and row 1 the descending (High) ones. Both rows list the same 29 keys in the same order,
		/// so one column index means the same statistic in either row; for example
		/// ComparisonTbl[1][6] orders by Hits with the most hits first. A new key has to go in at
		/// the same index in both rows, or the indexes after it will select different statistics in
		/// the two directions.
		/// </summary>
		static public Comparison<PELDETRO.Net.RocFielderRecord>[][] ComparisonTbl = new Comparison<PELDETRO.Net.RocFielderRecord>[][]{
			// Low
			new Comparison<PELDETRO.Net.RocFielderRecord>[]{
				FielderRecordSort.CompareDefensePosLow,
				FielderRecordSort.CompareRarityLow,
				FielderRecordSort.CompareCardLevelLow,
				FielderRecordSort.CompareGamesPlayedLow,
				FielderRecordSort.CompareAtBatsLow,
				FielderRecordSort.CompareBattingAverageLow,
				FielderRecordSort.CompareHitsLow,
				FielderRecordSort.CompareDoublesLow,
				FielderRecordSort.CompareTriplesLow,
				FielderRecordSort.CompareHomeRunsLow,
				FielderRecordSort.CompareRunsBattedInLow,
				FielderRecordSort.CompareRunsScoredLow,
				FielderRecordSort.CompareStrikeoutsLow,
				FielderRecordSort.CompareBbHbpLow,
				FielderRecordSort.CompareSacrificeFliesLow,
				FielderRecordSort.CompareSacrificeHitsLow,
				FielderRecordSort.CompareStolenBasesLow,
				FielderRecordSort.CompareCaughtStealingLow,
				FielderRecordSort.ComparePutoutsLow,
				FielderRecordSort.CompareAssistsLow,
				FielderRecordSort.CompareErrorsLow,
				FielderRecordSort.CompareRispBaLow,
				FielderRecordSort.CompareObpLow,
				FielderRecordSort.CompareFieldingPercentageLow,
				FielderRecordSort.CompareDoublePlaysLow,
				FielderRecordSort.CompareStolenBaseAllowedLow,
				FielderRecordSort.CompareStolenBaseBlockLow,
				FielderRecordSort.CompareSluggingPercentageLow,
				FielderRecordSort.CompareOPSLow,
			},
			// High
			new Comparison<PELDETRO.Net.RocFielderRecord>[]{
				FielderRecordSort.CompareDefensePosHigh,
				FielderRecordSort.CompareRarityHigh,
				FielderRecordSort.CompareCardLevelHigh,
				FielderRecordSort.CompareGamesPlayedHigh,
				FielderRecordSort.CompareAtBatsHigh,
				FielderRecordSort.CompareBattingAverageHigh,
				FielderRecordSort.CompareHitsHigh,
				FielderRecordSort.CompareDoublesHigh,
				FielderRecordSort.CompareTriplesHigh,
				FielderRecordSort.CompareHomeRunsHigh,
				FielderRecordSort.CompareRunsBattedInHigh,
				FielderRecordSort.CompareRunsScoredHigh,
				FielderRecordSort.CompareStrikeoutsHigh,
				FielderRecordSort.CompareBbHbpHigh,
				FielderRecordSort.CompareSacrificeFliesHigh,
				FielderRecordSort.CompareSacrificeHitsHigh,
				FielderRecordSort.CompareStolenBasesHigh,
				FielderRecordSort.CompareCaughtStealingHigh,
				FielderRecordSort.ComparePutoutsHigh,
				FielderRecordSort.CompareAssistsHigh,
				FielderRecordSort.CompareErrorsHigh,
				FielderRecordSort.CompareRispBaHigh,
				FielderRecordSort.CompareObpHigh,
				FielderRecordSort.CompareFieldingPercentageHigh,
				FielderRecordSort.CompareDoublePlaysHigh,
				FielderRecordSort.CompareStolenBaseAllowedHigh,
				FielderRecordSort.CompareStolenBaseBlockHigh,
				FielderRecordSort.CompareSluggingPercentageHigh,
				FielderRecordSort.CompareOPSHigh,
			},
		};

		/// <summary>
		/// Orders by the main position that PennantHelper returns for the card id, cast to int,
		/// smallest value first; the lookup runs for both records on every call rather than reading
		/// a field of the record.
		/// </summary>
		static int CompareDefensePosLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			int pos_a = (int)PennantHelper.GetCardMainPosition(a.CardId);
			int pos_b = (int)PennantHelper.GetCardMainPosition(b.CardId);
			// Equal positions fall through to the CardId tie-break, so fielders sharing a position
			// come out in ascending card id order instead of whatever order the sort leaves equal
			// items in; Array.Sort and List<T>.Sort are not stable.
			if(pos_a == pos_b) return CompareDefaultLow(a, b);
			// Only the sign matters to a sort: with positions 3 and 1 this returns 2, placing a
			// after b.
			return(pos_a - pos_b);
		}
		/// <summary>
		/// Same pattern as the position comparer, but keyed on the detailed rarity from
		/// PennantHelper, lowest value first.
		/// </summary>
		static int CompareRarityLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			int rarity_a = (int)PennantHelper.GetCardRarityDetail(a.CardId);
			int rarity_b = (int)PennantHelper.GetCardRarityDetail(b.CardId);
			if(rarity_a == rarity_b) return CompareDefaultLow(a, b);
			return(rarity_a - rarity_b);
		}
		/// <summary>
		/// From here on each Low comparer reads one field straight off the record and returns a
		/// minus b, using CardId only when the two field values are equal. Example: with
		/// a.CardLevel 40 and b.CardLevel 25 the result is 15, so a sorts after b.
		/// </summary>
		static int CompareCardLevelLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.CardLevel == b.CardLevel) return CompareDefaultLow(a, b);
			return(a.CardLevel - b.CardLevel);
		}
		static int CompareGamesPlayedLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.GamesPlayed == b.GamesPlayed) return CompareDefaultLow(a, b);
			return(a.GamesPlayed - b.GamesPlayed);
		}
		static int CompareAtBatsLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.AtBats == b.AtBats) return CompareDefaultLow(a, b);
			return(a.AtBats - b.AtBats);
		}
		/// <summary>
		/// The raw field values are compared, so whatever precision the record stores for the
		/// average decides the order; two records whose fields are equal are tied and go on to the
		/// CardId comparison.
		/// </summary>
		static int CompareBattingAverageLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.BattingAverage == b.BattingAverage) return CompareDefaultLow(a, b);
			return(a.BattingAverage - b.BattingAverage);
		}
		static int CompareHitsLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Hits == b.Hits) return CompareDefaultLow(a, b);
			return(a.Hits - b.Hits);
		}
		static int CompareDoublesLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Doubles == b.Doubles) return CompareDefaultLow(a, b);
			return(a.Doubles - b.Doubles);
		}
		static int CompareTriplesLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Triples == b.Triples) return CompareDefaultLow(a, b);
			return(a.Triples - b.Triples);
		}
		static int CompareHomeRunsLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.HomeRuns == b.HomeRuns) return CompareDefaultLow(a, b);
			return(a.HomeRuns - b.HomeRuns);
		}
		static int CompareRunsBattedInLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.RunsBattedIn == b.RunsBattedIn) return CompareDefaultLow(a, b);
			return(a.RunsBattedIn - b.RunsBattedIn);
		}
		static int CompareRunsScoredLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.RunsScored == b.RunsScored) return CompareDefaultLow(a, b);
			return(a.RunsScored - b.RunsScored);
		}
		static int CompareStrikeoutsLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Strikeouts == b.Strikeouts) return CompareDefaultLow(a, b);
			return(a.Strikeouts - b.Strikeouts);
		}
		static int CompareBbHbpLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.BbHbp == b.BbHbp) return CompareDefaultLow(a, b);
			return(a.BbHbp - b.BbHbp);
		}
		static int CompareSacrificeFliesLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.SacrificeFlies == b.SacrificeFlies) return CompareDefaultLow(a, b);
			return(a.SacrificeFlies - b.SacrificeFlies);
		}
		static int CompareSacrificeHitsLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.SacrificeHits == b.SacrificeHits) return CompareDefaultLow(a, b);
			return(a.SacrificeHits - b.SacrificeHits);
		}
		static int CompareStolenBasesLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.StolenBases == b.StolenBases) return CompareDefaultLow(a, b);
			return(a.StolenBases - b.StolenBases);
		}
		/// <summary>
		/// This compares the FailSteal field; the record's CaughtStealing field is the key of
		/// CompareStolenBaseBlockLow further down.
		/// </summary>
		static int CompareCaughtStealingLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.FailSteal == b.FailSteal) return CompareDefaultLow(a, b);
			return(a.FailSteal - b.FailSteal);
		}
		static int ComparePutoutsLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Putouts == b.Putouts) return CompareDefaultLow(a, b);
			return(a.Putouts - b.Putouts);
		}
		static int CompareAssistsLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Assists == b.Assists) return CompareDefaultLow(a, b);
			return(a.Assists - b.Assists);
		}
		static int CompareErrorsLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Errors == b.Errors) return CompareDefaultLow(a, b);
			return(a.Errors - b.Errors);
		}
		static int CompareRispBaLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.RispBa == b.RispBa) return CompareDefaultLow(a, b);
			return(a.RispBa - b.RispBa);
		}
		static int CompareObpLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Obp == b.Obp) return CompareDefaultLow(a, b);
			return(a.Obp - b.Obp);
		}
		static int CompareFieldingPercentageLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.FieldingPercentage == b.FieldingPercentage) return CompareDefaultLow(a, b);
			return(a.FieldingPercentage - b.FieldingPercentage);
		}
		static int CompareDoublePlaysLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.DoublePlay == b.DoublePlay) return CompareDefaultLow(a, b);
			return(a.DoublePlay - b.DoublePlay);
		}
		/// <summary>
		/// Keyed on the record's OutStolenBases field, ascending.
		/// </summary>
		static int CompareStolenBaseAllowedLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.OutStolenBases == b.OutStolenBases) return CompareDefaultLow(a, b);
			return(a.OutStolenBases - b.OutStolenBases);
		}
		/// <summary>
		/// Keyed on the record's CaughtStealing field, which is a different field from the
		/// FailSteal value used by CompareCaughtStealingLow.
		/// </summary>
		static int CompareStolenBaseBlockLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.CaughtStealing == b.CaughtStealing) return CompareDefaultLow(a, b);
			return(a.CaughtStealing - b.CaughtStealing);
		}
		static int CompareSluggingPercentageLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Slg == b.Slg) return CompareDefaultLow(a, b);
			return(a.Slg - b.Slg);
		}
		static int CompareOPSLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Ops == b.Ops) return CompareDefaultLow(a, b);
			return(a.Ops - b.Ops);
		}
		/// <summary>
		/// Final tie-break for every Low comparer: ascending CardId through CompareTo. It returns 0
		/// only when both records carry equal card ids, so for records with distinct ids the chain
		/// of key then id gives a total order, and repeated sorts of the same list give the same
		/// result.
		/// </summary>
		static int CompareDefaultLow(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			return(a.CardId.CompareTo(b.CardId));
		}

		/// <summary>
		/// High comparers mirror the Low ones by swapping the operands to b minus a and by using
		/// the descending CardId tie-break, so each returns the opposite sign of its Low
		/// counterpart. Example: positions 3 for a and 1 for b give 1 - 3 = -2, putting a before b.
		/// </summary>
		static int CompareDefensePosHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			int pos_a = (int)PennantHelper.GetCardMainPosition(a.CardId);
			int pos_b = (int)PennantHelper.GetCardMainPosition(b.CardId);
			if(pos_a == pos_b) return CompareDefaultHigh(a, b);
			return(pos_b - pos_a);
		}
		/// <summary>
		/// Highest detailed rarity first; equal rarities are ordered by descending CardId.
		/// </summary>
		static int CompareRarityHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			int rarity_a = (int)PennantHelper.GetCardRarityDetail(a.CardId);
			int rarity_b = (int)PennantHelper.GetCardRarityDetail(b.CardId);
			if(rarity_a == rarity_b) return CompareDefaultHigh(a, b);
			return(rarity_b - rarity_a);
		}
		/// <summary>
		/// Example: a.CardLevel 25 and b.CardLevel 40 return 15, so the higher-level b sorts ahead
		/// of a.
		/// </summary>
		static int CompareCardLevelHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.CardLevel == b.CardLevel) return CompareDefaultHigh(a, b);
			return(b.CardLevel - a.CardLevel);
		}
		static int CompareGamesPlayedHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.GamesPlayed == b.GamesPlayed) return CompareDefaultHigh(a, b);
			return(b.GamesPlayed - a.GamesPlayed);
		}
		static int CompareAtBatsHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.AtBats == b.AtBats) return CompareDefaultHigh(a, b);
			return(b.AtBats - a.AtBats);
		}
		static int CompareBattingAverageHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.BattingAverage == b.BattingAverage) return CompareDefaultHigh(a, b);
			return(b.BattingAverage - a.BattingAverage);
		}
		static int CompareHitsHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Hits == b.Hits) return CompareDefaultHigh(a, b);
			return(b.Hits - a.Hits);
		}
		static int CompareDoublesHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Doubles == b.Doubles) return CompareDefaultHigh(a, b);
			return(b.Doubles - a.Doubles);
		}
		static int CompareTriplesHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Triples == b.Triples) return CompareDefaultHigh(a, b);
			return(b.Triples - a.Triples);
		}
		static int CompareHomeRunsHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.HomeRuns == b.HomeRuns) return CompareDefaultHigh(a, b);
			return(b.HomeRuns - a.HomeRuns);
		}
		static int CompareRunsBattedInHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.RunsBattedIn == b.RunsBattedIn) return CompareDefaultHigh(a, b);
			return(b.RunsBattedIn - a.RunsBattedIn);
		}
		static int CompareRunsScoredHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.RunsScored == b.RunsScored) return CompareDefaultHigh(a, b);
			return(b.RunsScored - a.RunsScored);
		}
		static int CompareStrikeoutsHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Strikeouts == b.Strikeouts) return CompareDefaultHigh(a, b);
			return(b.Strikeouts - a.Strikeouts);
		}
		static int CompareBbHbpHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.BbHbp == b.BbHbp) return CompareDefaultHigh(a, b);
			return(b.BbHbp - a.BbHbp);
		}
		static int CompareSacrificeFliesHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.SacrificeFlies == b.SacrificeFlies) return CompareDefaultHigh(a, b);
			return(b.SacrificeFlies - a.SacrificeFlies);
		}
		static int CompareSacrificeHitsHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.SacrificeHits == b.SacrificeHits) return CompareDefaultHigh(a, b);
			return(b.SacrificeHits - a.SacrificeHits);
		}
		static int CompareStolenBasesHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.StolenBases == b.StolenBases) return CompareDefaultHigh(a, b);
			return(b.StolenBases - a.StolenBases);
		}
		/// <summary>
		/// Uses FailSteal, like its Low counterpart, not the CaughtStealing field.
		/// </summary>
		static int CompareCaughtStealingHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.FailSteal == b.FailSteal) return CompareDefaultHigh(a, b);
			return(b.FailSteal - a.FailSteal);
		}
		static int ComparePutoutsHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Putouts == b.Putouts) return CompareDefaultHigh(a, b);
			return(b.Putouts - a.Putouts);
		}
		static int CompareAssistsHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Assists == b.Assists) return CompareDefaultHigh(a, b);
			return(b.Assists - a.Assists);
		}
		/// <summary>
		/// Descending here puts the record with the most errors first; the table gives no special
		/// direction to statistics where a smaller number is better, so the caller's choice of row
		/// alone decides.
		/// </summary>
		static int CompareErrorsHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Errors == b.Errors) return CompareDefaultHigh(a, b);
			return(b.Errors - a.Errors);
		}
		static int CompareRispBaHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.RispBa == b.RispBa) return CompareDefaultHigh(a, b);
			return(b.RispBa - a.RispBa);
		}
		static int CompareObpHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Obp == b.Obp) return CompareDefaultHigh(a, b);
			return(b.Obp - a.Obp);
		}
		static int CompareFieldingPercentageHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.FieldingPercentage == b.FieldingPercentage) return CompareDefaultHigh(a, b);
			return(b.FieldingPercentage - a.FieldingPercentage);
		}
		static int CompareDoublePlaysHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.DoublePlay == b.DoublePlay) return CompareDefaultHigh(a, b);
			return(b.DoublePlay - a.DoublePlay);
		}
		/// <summary>
		/// Descending on the OutStolenBases field.
		/// </summary>
		static int CompareStolenBaseAllowedHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.OutStolenBases == b.OutStolenBases) return CompareDefaultHigh(a, b);
			return(b.OutStolenBases - a.OutStolenBases);
		}
		/// <summary>
		/// Descending on the record's CaughtStealing field.
		/// </summary>
		static int CompareStolenBaseBlockHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.CaughtStealing == b.CaughtStealing) return CompareDefaultHigh(a, b);
			return(b.CaughtStealing - a.CaughtStealing);
		}
		static int CompareSluggingPercentageHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Slg == b.Slg) return CompareDefaultHigh(a, b);
			return(b.Slg - a.Slg);
		}
		static int CompareOPSHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			if(a.Ops == b.Ops) return CompareDefaultHigh(a, b);
			return(b.Ops - a.Ops);
		}
		/// <summary>
		/// Arguments are swapped relative to CompareDefaultLow, so equal keys list the larger card
		/// id first; this keeps the High order the exact reverse of the Low order instead of
		/// reversing only the primary key.
		/// </summary>
		static int CompareDefaultHigh(PELDETRO.Net.RocFielderRecord a, PELDETRO.Net.RocFielderRecord b) {
			return(b.CardId.CompareTo(a.CardId));
		}
	}
}
