/*
 * Copies the player IDs, NPC flags and pre-game rankings of both sides of one pennant game into a
 * read-only object. It accepts either a RocPennantGame or a RocPennantNocheckGame, so callers can
 * use the same fields whichever record type they hold.
 */
using PELDETRO.Net;

namespace PELDETRO
{
    /// <summary>
    /// 試合の基本情報
    /// </summary>
    public class PennantGameData
    {
        public PennantGameData(RocPennantGame ro)
        {
            this.FastPlayerId = ro.FastPlayerId;
            this.FastNpcFlag = ro.FastNpcFlag;
            this.LastPlayerId = ro.LastPlayerId;
            this.LastNpcFlag = ro.LastNpcFlag;
            this.FastRankingBefore = ro.FastRankingBefore;
            this.LastRankingBefore = ro.LastRankingBefore;
        }

        /// <summary>
        /// Both constructors copy the same six fields. A field added to one belongs in the other
        /// too, so that both sources stay interchangeable.
        /// </summary>
        public PennantGameData(RocPennantNocheckGame ro)
        {
            this.FastPlayerId = ro.FastPlayerId;
            this.FastNpcFlag = ro.FastNpcFlag;
            this.LastPlayerId = ro.LastPlayerId;
            this.LastNpcFlag = ro.LastNpcFlag;
            this.FastRankingBefore = ro.FastRankingBefore;
            this.LastRankingBefore = ro.LastRankingBefore;
        }

        /// <summary>
        /// 先行プレイヤーのID
        /// </summary>
        public int FastPlayerId { get; private set; }

        /// <summary>
        /// 先行プレイヤーのNPCフラグ
        /// </summary>
        public int FastNpcFlag { get; private set; }

        /// <summary>
        /// 先後プレイヤーのID
        /// </summary>
        public int LastPlayerId { get; private set; }

        /// <summary>
        /// 先後プレイヤーのNPCフラグ
        /// </summary>
        public int LastNpcFlag { get; private set; }

        /// <summary>
        /// 先行プレイヤーの試合前順位
        /// </summary>
        public int FastRankingBefore { get; private set; }

        /// <summary>
        /// 先後プレイヤーの試合前順位
        /// </summary>
        public int LastRankingBefore { get; private set; }
    }
}
