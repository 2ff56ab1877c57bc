/*
 * Turns one season history entry into localized strings ready to show, all built at construction;
 * the getters only return the stored results.
 */
using PELDETRO.Net;

namespace PELDETRO.UserPage.History
{
/// <summary>
/// シーズン情報を保持するデータクラス
/// </summary>
public class SeasonData
{
    public SeasonData(Historys ro)
    {
        // シーズン数
        strSeasonNum = string.Format(Localization.instance["USERPAGE_RECORD_SEASON_NUM"], ro.SeasonNum);
        // 順位
        var strRank         = Localization.instance["USERPAGE_RECORD_RANK"];
        // 未参加
        var strNotPlayed    = Localization.instance["USERPAGE_RECORD_NOT_PLAYED"];
        // 優勝
        var strVictory      = Localization.instance["USERPAGE_RECORD_VICTORY"];
        // 2位
        var strSecondPlace  = Localization.instance["USERPAGE_RECORD_SECOND_PLACE"];
		
        strLeagueRank       = string.Format(strRank, ro.LeagueRank);
        // A rank of 1 or below shows the victory text; higher ranks are formatted, so 3 fills the
        // rank format with 3.
        strInterLeagueRank  = ro.InterLeagueRank > 1 ? string.Format(strRank, ro.InterLeagueRank) : strVictory;
        // Zero or below means not played, 1 means victory, and anything higher is a formatted
        // rank.
        strCtRank           = ro.CtRank > 0 ? (ro.CtRank > 1 ? string.Format(strRank, ro.CtRank) : strVictory) : strNotPlayed;
        // Here any rank above 1 shows the second-place text rather than a number; 1 is victory and
        // zero or below is not played.
        strCsRank           = ro.CsRank > 0 ? (ro.CsRank > 1 ? strSecondPlace : strVictory) : strNotPlayed;
        // Zero or negative levels show a dash.
        strLeagueLevel      = ro.PennantLeagueLevel <= 0 ? "-" : ro.PennantLeagueLevel.ToString();
        // Any nonzero Class counts as premiere.
        bPremiere			= ro.Class != 0;
    }
	
	/// <summary>
	/// シーズン数
	/// </summary>
	public string SeasonNum { get { return strSeasonNum; } }
	/// <summary>
	/// リーグ順位
	/// </summary>
    public string LeagueRank { get { return strLeagueRank; } }
    public string InterLeagueRank { get { return strInterLeagueRank; } }
    public string CtRank { get { return strCtRank; } }
    public string CsRank { get { return strCsRank; } }
    public string LeagueLevel { get { return strLeagueLevel; } }
	/// <summary>
	/// プレミア
	/// </summary>
    public bool IsPremiere { get { return bPremiere; } }

    private string strSeasonNum;
    private string strLeagueRank;
    private string strInterLeagueRank;
    private string strCtRank;
    private string strCsRank;
    private string strLeagueLevel;
    private bool   bPremiere;
}
}
