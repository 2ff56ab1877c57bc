namespace PELDETRO.PennantResult
{
    /// <summary>成績画面の表示タブ種別</summary>
    public enum ViewDetailMode
    {
        /// <summary>
        /// None (0) is the state with no tab; real tabs start at 1.
        /// </summary>
        None = 0,
        Ranking = 1,                // 順位表
        DailyResult = 2,            // 日程・結果
        IndividualRanking = 3,      // 個人成績
        IndividualAward = 4,        // 個人タイトル
    }
    
    /// <summary>リーグ戦交流戦の種別</summary>
    public enum TermType
    {
        /// <summary>
        /// Normal 0 and Interleague 1 equal NORMAL_IN_REGULAR_SEASON and
        /// INTERLEAGUE_IN_REGULAR_SEASON in PennantResultDefine.
        /// </summary>
        Normal = 0,         // 通常
        Interleague = 1,    // 交流戦
        Climax = 2,         // セ・パ順位順表
        Champion = 3,       // クライマックスシリーズ（リーグ戦交流戦）
        LeagueLvRanking = 4,
    }

    /// <summary>日程の種別</summary>
    public enum GameScheduleType
    {
        Done = 0,       // 試合消化済
        Undone = 1,     // 未消化
    }

    /// <summary>タイトルの種別</summary>
    public enum TitleType
    {
        BattingAverage = 0,     // 打率
        Homerun = 1,            // 本塁打
        RunBatted = 2,          // 打点
        StolenBases = 3,        // 盗塁
        Hits = 4,               // 安打
        EarnedRunAverage = 5,   // 防御率
        Wins = 6,               // 勝利
        StrikeOuts = 7,         // 奪三振
        Hold = 8,               // ホールド
        Save = 9,               // セーブ
    }

    /// <summary>打者タイトルの種別</summary>
    public enum FielderTitleType
    {
        /// <summary>
        /// These values equal the first five TitleType members, 0 to 4.
        /// </summary>
        BattingAverage = 0,     // 打率
        Homerun = 1,            // 本塁打
        RunBatted = 2,          // 打点
        StolenBases = 3,        // 盗塁
        Hits = 4,               // 安打
    }

    /// <summary>投手タイトルの種別</summary>
    public enum PitcherTitleType
    {
        /// <summary>
        /// This enum starts at 5, so each pitcher title has the same value as in TitleType. For
        /// example, EarnedRunAverage is 5 in both.
        /// </summary>
        EarnedRunAverage = 5,   //防御率
        Wins = 6,               // 勝利
        StrikeOuts = 7,         // 奪三振
        Hold = 8,               // ホールド
        Save = 9,               // セーブ
    }
}
