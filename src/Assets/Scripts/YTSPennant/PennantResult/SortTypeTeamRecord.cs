namespace PELDETRO.PennantResult
{
    /// <summary>チーム成績ソートの種別定義</summary>
    public enum SortTypeTeamRecord
    {
        //             TEAM_FIELDER                                    TEAM_PITCHER

        Rank = 0,                 // 順位

        /// <summary>
        /// The right-hand TEAM_PITCHER labels and numbers are a separate listing and do not match
        /// this enum's values. For example, 勝利 is 1 there, but Wins is 3 here.
        /// </summary>
        GamesPlayed = 1,          // 試合                  投球回                5
        RestGames = 2,            // 残数                  防御率                6
        Wins = 3,                 // 勝利                  奪三振                7 
        Losses = 4,               // 敗戦                  被本塁打              8
        Draw = 5,                 // 引分                  四死球                9
        WinningPercentage = 6,    // 勝率                  被安打                10
        WinningStreak = 7,        // 連勝                  自責点                11
        RunsScored = 8,           // 得点                  失点                  12
        RunsAgainst = 9,          // 失点                  勝利                  1
        BattingAverage = 10,       // 打率                  敗戦                  2
        HomeRuns = 11,             // 本塁打                L10                   21
        SacrificeHits = 12,        // 犠打                  PS                    22
        StolenBases = 13,          // 盗塁                  G差                   20
        Errors = 14,               // 失策                  チーム力              23
        Hits = 15,                 // 安打                  順位                  0
        BbHbp = 16,                // 四死球
        FieldingPercentage = 17,   // 守備率
        AtBats = 18,               // 打席
        Assists = 19,              // 補殺
        Putouts = 20,               // 刺殺
        EarnedRunAverage = 21,      // 防御率
        Strikeouts = 22,            // 奪三振
        HomeRunsAllowed = 23,       // 被本塁打
        ByHits = 24,                // 被安打
        /// <summary>
        /// BbHbp (16) and BbHb (25) share the label 四死球, but they are distinct keys. Select by
        /// value, not by label.
        /// </summary>
        BbHb = 25,                  // 四死球
        InningsPitched = 26,        // 投球回
        EarnedRuns = 27,            // 自責点
        GamesBehind = 28,           // 差分
        CaughtStealing = 29,        // 盗塁刺
        StolenBaseAllowed = 30,     // 盗塁阻止
        StolenBaseBlock = 31,       // 盗塁刺
        DoublePlays = 32,           // 併殺打
        TeamLevel = 33,             // チームレベル
        LeagueLevel = 34,           // リーグレベル
        L10 = 35,                   // L10
        /// <summary>
        /// TeamPower is the highest value at 36, and the values run from 0 to 36 with no gaps.
        /// </summary>
        TeamPower = 36,             // チーム力

    }
}
