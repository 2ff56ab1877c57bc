/*
 * Chooses the standings tab: league A, league B or interleague.
 */
namespace PELDETRO.PennantResult
{
    /// <summary>順位表のタブ種別</summary>
    public enum LeagueRankingTabType
    {
        LeagueA = 0,
        LeagueB = 1,
        InterLeague = 2,
    }
}
