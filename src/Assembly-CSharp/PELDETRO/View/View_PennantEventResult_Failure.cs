/*
 * Result screen for a loss. After the base setup it fills a mini title, the top team's name,
 * league level and team level, and the player's rank text from GetRankStr. Each team field shows
 * "-" when the team info is not cached. DidScreenIn does nothing here.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.Net;

/// <summary>
/// 公式戦リザルト演出/敗戦の場合
/// </summary>
public class View_PennantEventResult_Failure : View_PennantEventResult
{
    public override void InitDisp(MatchListEventResultWork dispSrc)
    {
        base.InitDisp(dispSrc);

        // The key suffix is 1 for the climax first stage and 2 otherwise.
        string labelKey = string.Format("PENNANT_RESULT_MINI_TITLE_{0}", isCT1st ? 1 : 2);
        Labels["PGM_MiniTitle"].text = Localization.instance[labelKey];

        // Shows the top team, identified by TopPlayerId and NpcFlag, rather than the player's own
        // team.
        RocPennantTeamInfo teamInfo = PennantHelper.GetTeamInfoFromCache(pennantID, eventInfo.TopPlayerId, eventInfo.NpcFlag);
        SFLabels["PGM_TeamName"].Text = (teamInfo != null) ? teamInfo.TeamName : "-";
        Labels["PGM_LeagueLevel"].text = (teamInfo != null) ? teamInfo.LeagueLevelStr : "-";
        Labels["PGM_TeamLevel"].text = (teamInfo != null) ? teamInfo.TeamLevelStr : "-";
        SFLabels["PGM_Rank"].Text = GetRankStr(eventInfo, officialGame);
    }

    public override void DidScreenIn()
    {
    }
}
