namespace PELDETRO.PennantResult
{
    /// <summary>順位表の表示モード</summary>
    public enum LeagueRankingDispMode
    {
        /// <summary>順位</summary>
        Ranking = 0,
        /// <summary>順位変動</summary>
        RankingTransition = 1,
        /// <summary>野手</summary>
        Fielder = 2,
        /// <summary>投手</summary>
        Pitcher = 3,
    }
}
