namespace PELDETRO.AnnounceResult
{
    public enum AnnounceResultType
    {
        /// <summary>
        /// LeagueLevel is 0, so default(AnnounceResultType) reads as LeagueLevel.
        /// </summary>
        LeagueLevel, // リーグレベルUP
        RaidEvent,   // レイドイベント勝利
        OwnerVsEvent,// オーナーバーサスイベント勝利
        Burst,       // 覚醒
        RaidNormal,  // レイド通常勝利
        OwnerVsNormal,  // オーナーバーサス通常勝利
        OwnerVsWorkout,  // オーナーバーサスワークアウト
    }
}
