namespace PELDETRO.BurstChallenge {
    /// <summary>シーケンスの状態</summary>
    public enum Sequence {
        /// <summary>
        /// Values are implicit: Top 0 through Finish 4.
        /// </summary>
        Top,        // 覚醒チャレンジTOP画面
        Effect,     // 覚醒演出
        Result,     // 抽選結果
        Share,      // シェア
        Finish,     // 終了
    }

    /// <summary>シーケンスタイプ</summary>
    public enum ExecMode {
        /// <summary>
        /// Free is 0, so an unset ExecMode field reads as Free.
        /// </summary>
        Free,       // 無料回抽選
        Paid,       // 有料抽選
    }
}
