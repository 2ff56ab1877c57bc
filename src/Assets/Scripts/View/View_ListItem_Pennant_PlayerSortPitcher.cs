/*
 * Fills one row of a per-player pitching table from a RocPitcherRecord. Labels are loaded with
 * InitInternalLabel, the pitcher type and rarity are derived from CardId, and each stat is
 * written, with no separate not-yet-played path.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// View list item_ pennant_ player.
/// </summary>
public class View_ListItem_Pennant_PlayerSortPitcher : PennantListItemView {

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void InitDisp(PELDETRO.Net.RocPitcherRecord record){
		InitInternalLabel();
		Labels[ "PGM_PitcherType" ].text = PennantHelper.GetCardProperPitcher(record.CardId).GetShortName();
		Labels[ "PGM_Rarity" ].text = new PELDETRO.PlayerCard(record.CardId).Rarity.GetShortName();
		Labels[ "PGM_CardLevel" ].text = record.CardLevel.ToString();
		Labels [ "PGM_GamesPlayed" ].text = record.GamesPlayed.ToString ();
		Labels [ "PGM_EarnedRunAverage" ].text = PennantHelper.ConvERAToDispString (record.EarnedRunAverage);
		Labels [ "PGM_Wins" ].text = record.Wins.ToString ();
		Labels [ "PGM_Losses" ].text = record.Losses.ToString ();
		Labels [ "PGM_CompleteGames" ].text = record.CompleteGames.ToString ();
		Labels [ "PGM_Shutouts" ].text = record.Shutouts.ToString ();
		// Innings pitched has its own PennantHelper formatter, as do ERA and WHIP, rather than
		// plain ToString.
		Labels [ "PGM_InningsPitched" ].text = PennantHelper.InnningPitchToDispStr (record.InningsPitched);
		Labels [ "PGM_Runs" ].text = record.Runs.ToString ();
		Labels [ "PGM_EarnedRuns" ].text = record.EarnedRuns.ToString ();
		Labels [ "PGM_HomeRuns" ].text = record.HomeRuns.ToString ();
		Labels [ "PGM_BbHbp" ].text = record.BbHbp.ToString ();
		Labels [ "PGM_Strikeouts" ].text = record.Strikeouts.ToString ();
		Labels [ "PGM_Hold" ].text = record.Hold.ToString ();
		Labels [ "PGM_Saves" ].text = record.Saves.ToString ();
		// Quality starts and WHIP use a negative value to mean nothing to show and display a dash;
		// for WHIP the check comes before formatting.
		Labels [ "PGM_QualityStart" ].text = (record.Qs < 0) ? "-" : record.Qs.ToString();
		Labels [ "PGM_WalksPlusHitsPerInningPitched" ].text = (record.Whip < 0) ? "-" : PennantHelper.ConvWHIPToDispString (record.Whip);

	}
}
