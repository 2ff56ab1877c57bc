/*
 * Fills one batting-line row of the scoreboard's player list from a fielder record. The batting
 * order is stored 0-based and shown 1-based. ChangeType packs two fields: the ones digit is the
 * defensive position and the tens digit is the substitution type. For example, 23 gives type 2 and
 * position 3, and any nonzero type wraps the position text in parentheses.
 */
using System.Text;
using PELDETRO;
using PELDETRO.Net;

public class View_ListItem_ScoreBoard_FielderScore : MCView
{
	void Start()
	{

	}


	public void InitDispScore(FielderRecord record)
	{
		InitInternalLabel();

		Labels["PGM_BattingOrder"].text = (record.BatOrder + 1).ToString();
		var exchangeAndSortPosType = record.ChangeType;
		var sortPosType = exchangeAndSortPosType % 10;
		var exchangeType = exchangeAndSortPosType / 10;
		var strPos = new StringBuilder();
		if (exchangeType > 0) {
			strPos.Append("(");
		}
		strPos.Append(PennantLocalizeText.GetExchangeTypeName(exchangeType));
		strPos.Append(PennantLocalizeText.GetDefensePosShortName(sortPosType));
		if (exchangeType > 0) {
			strPos.Append(")");
		}
		Labels["PGM_PositionName"].text = strPos.ToString();
		Labels["PGM_PlayerName"].text = PennantHelper.GetPlayerFullName(record.CardId);
		Labels["PGM_BattingAvarage"].text = PennantHelper.ConvRealNumResultString(record.BattingAverage);
		Labels["PGM_AtBats"].text = record.AtBats.ToString();
		Labels["PGM_Score"].text = record.RunsScored.ToString();
		Labels["PGM_Hit"].text = record.Hits.ToString();
		Labels["PGM_RunBattedIn"].text = record.RunsBattedIn.ToString();
		Labels["PGM_StruckOut"].text = record.Strikeouts.ToString();
		Labels["PGM_BasesonBall"].text = record.BbHbp.ToString();
		Labels["PGM_SacrificeBunts"].text = record.SacrificeHits.ToString();
		Labels["PGM_StolenBases"].text = record.StolenBases.ToString();
		Labels["PGM_Error"].text = record.Errors.ToString();
		Labels["PGM_HomeRuns"].text = record.HomeRuns.ToString();
	}
}
