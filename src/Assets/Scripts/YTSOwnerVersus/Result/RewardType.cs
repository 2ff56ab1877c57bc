namespace PELDETRO.OwnerVersus.Result
{
    /// <summary>報酬の種別</summary>
    public enum RewardType
    {
        /// <summary>小勝ち</summary>
        Win = 256,
        /// <summary>大勝ち</summary>
        WinStar = 512,
        /// <summary>順位上昇</summary>
        RankUp = 1024,
        /// <summary>クラス昇格</summary>
        ClassUp = 2048,
    }
}
