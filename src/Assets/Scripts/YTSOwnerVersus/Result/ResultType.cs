namespace PELDETRO.OwnerVersus.Result
{
    /// <summary>オーナー対戦の結果種別</summary>
    public enum ResultType
    {
        /// <summary>勝ち</summary>
        Win,
        /// <summary>勝ち ※ 順位が上がる</summary>
        WinRankUp,
        /// <summary>勝ち ※ クラスが上がる</summary>
        WinClassUp,

        /// <summary>MS達成 勝ち</summary>
        MSVictory,
        /// <summary>MS達成 勝ち ※ 順位が上がる</summary>
        MSVictoryRankUp,
        /// <summary>MS達成 勝ち ※ クラスが上がる</summary>
        MSVictoryClassUp,

        /// <summary>負け</summary>
        Lose,
        /// <summary>負け ※ 順位が下がる</summary>
        LoseRankDown,
        /// <summary>負け ※ クラスが下がる</summary>
        LoseClassDown,

        /// <summary>引き分け</summary>
        Draw,

        /// <summary>勝ち ※ ボーナス発生</summary>
        WinWithBonus,
        /// <summary>勝ち ※ ボーナス発生 ※ 順位が上がる</summary>
        WinRankUpWithBonus,
        /// <summary>勝ち ※ ボーナス発生 ※ クラスが上がる</summary>
        WinClassUpWithBonus,

        /// <summary>勝ち ※ 連勝継続中</summary>
        WinningStreak,
        /// <summary>勝ち ※ 連勝継続中 ※ 順位が上がる</summary>
        WinningStreakRankUp,
        /// <summary>勝ち ※ 連勝継続中 ※ クラスが上がる</summary>
        WinningStreakClassUp,
        
        /// <summary>MS達成 勝ち</summary>
        MSVictoryEvent,
        /// <summary>MS達成 勝ち ※ 順位が上がる</summary>
        MSVictoryRankUpEvent,
        /// <summary>MS達成 勝ち ※ クラスが上がる</summary>
        MSVictoryClassUpEvent,
    }
}
