namespace PELDETRO.PennantResult
{
    /// <summary>野手の成績ソート種別定義</summary>
    public enum SortTypeFielderRecord
    {
        /// <summary>
        /// Values are explicit and contiguous from 0. A new key should take the next free number,
        /// so the existing sort keys keep their values.
        /// </summary>
        DefensePos = 0,         // 守備位置
        Rarity = 1,             // レアリティ
        CardLevel = 2,          // カードレベル
        GamesPlayed = 3,        // 試合
        AtBats = 4,             // 打席
        BattingAverage = 5,     // 打率
        Hits = 6,               // 安打
        Doubles = 7,            // 二塁打
        Triples = 8,            // 三塁打
        HomeRuns = 9,           // 本塁打
        RunsBattedIn = 10,      // 打点
        RunsScored = 11,        // 得点
        Strikeouts = 12,        // 三振
        BbHbp = 13,             // 四球
        SacrificeFlies = 14,    // 犠飛
        SacrificeHits = 15,     // 犠打
        StolenBases = 16,       // 盗塁
        CaughtStealing = 17,    // 盗塁死
        Putouts = 18,           // 刺殺
        Assists = 19,           // 補殺
        Errors = 20,            // 失策
        RispBa = 21,            // 得点圏打率
        Obp = 22,               // 出塁率
        FieldingPercentage = 23,// 守備率
        DoublePlays = 24,       // 併殺打
        StolenBaseAllowed = 25, // 盗塁阻止
        StolenBaseBlock = 26,   // 盗塁刺
        SluggingPercentage = 27,// 長打率
        /// <summary>
        /// OPS is the last value at 28, so the enum holds 29 keys in all.
        /// </summary>
        OPS = 28,               // OPS
    }
}
