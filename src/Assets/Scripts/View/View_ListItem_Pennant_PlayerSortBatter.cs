/*
 * Fills one row of a per-player batting and fielding table from a RocFielderRecord. It loads the
 * labels through InitInternalLabel, derives position and rarity from the card id, then writes each
 * stat. Unlike the team rows, it has no separate not-yet-played path.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// View list item_ pennant_ player.
/// </summary>
public class View_ListItem_Pennant_PlayerSortBatter : PennantListItemView {

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void InitDisp(PELDETRO.Net.RocFielderRecord record){
		InitInternalLabel();
		// Position and rarity are not in the record. Both are looked up from CardId, the rarity by
		// building a PlayerCard from it.
		Labels[ "PGM_DefensePos" ].text = PennantHelper.GetCardMainPosition(record.CardId).ToDispStr();
		Labels[ "PGM_Rarity" ].text = new PELDETRO.PlayerCard(record.CardId).Rarity.GetShortName();
		Labels[ "PGM_CardLevel" ].text = record.CardLevel.ToString();		
		Labels[ "PGM_GamesPlayed" ].text = record.GamesPlayed.ToString ();
		Labels[ "PGM_AtBats" ].text = record.AtBats.ToString ();
		Labels[ "PGM_BattingAverage" ].text = PennantHelper.ConvRealNumResultString (record.BattingAverage);
		Labels[ "PGM_Hits" ].text = record.Hits.ToString ();
		Labels[ "PGM_Doubles" ].text = record.Doubles.ToString ();
		Labels[ "PGM_Triples" ].text = record.Triples.ToString ();
		Labels[ "PGM_HomeRuns" ].text = record.HomeRuns.ToString ();
		Labels[ "PGM_RunsBattedIn" ].text = record.RunsBattedIn.ToString ();
		Labels[ "PGM_RunsScored" ].text = record.RunsScored.ToString ();
		Labels[ "PGM_Strikeouts" ].text = record.Strikeouts.ToString ();
		Labels[ "PGM_BbHbp" ].text = record.BbHbp.ToString ();
		Labels[ "PGM_SacrificeFlies" ].text = record.SacrificeFlies.ToString ();
		Labels[ "PGM_SacrificeHits" ].text = record.SacrificeHits.ToString ();
		Labels[ "PGM_StolenBases" ].text = record.StolenBases.ToString ();
		// Negative values mark a stat with nothing to show and appear as a literal dash: -1 shows
		// '-' while 0 shows 0. Field and label names differ here, and FailSteal feeds the
		// caught-stealing label.
		Labels[ "PGM_CaughtStealing" ].text = (record.FailSteal < 0) ? "-" : record.FailSteal.ToString();
		Labels[ "PGM_Putouts" ].text = record.Putouts.ToString ();
		Labels[ "PGM_DoublePlays" ].text = (record.DoublePlay < 0) ? "-" : record.DoublePlay.ToString ();
		Labels[ "PGM_Assists" ].text = record.Assists.ToString ();
		Labels[ "PGM_Errors" ].text = record.Errors.ToString ();
		// OutStolenBases feeds the stolen-base-allowed label and CaughtStealing feeds the
		// stolen-base-block label, so keep these pairings when editing.
		Labels[ "PGM_StolenBaseAllowed" ].text = (record.OutStolenBases < 0) ? "-" : record.OutStolenBases.ToString ();
		Labels[ "PGM_StolenBaseBlock" ].text = (record.CaughtStealing < 0) ? "-" : record.CaughtStealing.ToString ();
		Labels[ "PGM_RispBa" ].text = PennantHelper.ConvRealNumResultString (record.RispBa);
		Labels[ "PGM_Obp" ].text = PennantHelper.ConvRealNumResultString (record.Obp);
		// Slugging and OPS are checked for a negative value before formatting, so the dash
		// replaces the formatter's output.
		Labels[ "PGM_SluggingPercentage" ].text = (record.Slg < 0) ? "-" : PennantHelper.ConvRealNumResultString (record.Slg);
		Labels[ "PGM_OPS" ].text = (record.Ops < 0) ? "-" : PennantHelper.ConvRealNumResultString (record.Ops);
		Labels[ "PGM_FieldingPercentage" ].text = PennantHelper.ConvRealNumResultString (record.FieldingPercentage);
	}
}
