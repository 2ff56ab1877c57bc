namespace PELDETRO.OwnerVersus.Result
{
    /// <summary>オーナー対戦結果画面で使用する順位変動種別</summary>
    public enum OrderFluctuation
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>順位が１つ上がる</summary>
        RankUp = 1,

        /// <summary>順位が１つ下がる</summary>
        RankDown = 2,

        /// <summary>クラスが上がる</summary>
        ClassUp = 4,

        /// <summary>クラスが下がる</summary>
        ClassDown = 8,
    }
}
