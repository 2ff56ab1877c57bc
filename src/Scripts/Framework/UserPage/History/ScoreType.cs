/*
 * Fifteen score categories valued 0 to 14 in listed order; the explicit 0 on GameNum is what C#
 * would assign anyway.
 */
namespace PELDETRO.UserPage.History
{
    public enum ScoreType
    {
        GameNum = 0,
        Wins,
        Losses,
        WinningPercentage,
        RunsScored,
        RunsAgainst,
        BattingAverage,
        HomeRuns,
        SacrificeHits,
        StolenBases,
        Errors,
        Hits,
        FieldingPercentage,
        EarnedRunAverage,
        Strikeouts
    }
}
