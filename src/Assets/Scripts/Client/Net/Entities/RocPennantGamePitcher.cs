/*
 * Decodes per-pitcher records for a pennant game. RocPennantGamePitcher.Parse reads the class code
 * from element 0 and lets MsgPackHelper.ParseArrayList turn element 1 into PitcherRecord entries,
 * each of which reads eleven positional values from its own array.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// ペナント試合投手成績取得のリザルト型
    /// </summary>
    public class RocPennantGamePitcher : IMsgPack
    {
        //コンストラクタ
        public RocPennantGamePitcher()
        {
        }

        /// <summary>
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// チーム成績リスト
        /// </summary>
        public PitcherRecord[] PitcherRecord { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            ClassCode = Convert.ToInt32(obj[0]);
            // If element 1 is not an object[], the as cast passes null to the helper rather than
            // throwing here.
            PitcherRecord = MsgPackHelper.ParseArrayList<PitcherRecord>(obj[1] as object[]);
        }
    }


    /// <summary>
    /// [チーム成績リスト]の部分型
    /// </summary>
    public class PitcherRecord : IMsgPack
    {
        //コンストラクタ
        public PitcherRecord()
        {
        }

        /// <summary>
        /// カードID
        /// </summary>
        public ulong CardId { get; protected set; }

        /// <summary>
        /// 背番号
        /// </summary>
        public int Number { get; protected set; }

        /// <summary>
        /// 防御率
        /// </summary>
        public int EarnedRunAverage { get; protected set; }

        /// <summary>
        /// 投手区分
        /// </summary>
        public int Batter { get; protected set; }

        /// <summary>      
        /// 投球回
        /// </summary>
        public int InningsPitched { get; protected set; }

        /// <summary>
        /// 安打
        /// </summary>
        public int Hits { get; protected set; }

        /// <summary>
        /// 被本塁打
        /// </summary>
        public int HomeRuns { get; protected set; }

        /// <summary>
        /// 奪三振
        /// </summary>
        public int Strikeouts { get; protected set; }

        /// <summary>
        /// 与四死球
        /// </summary>
        public int BbHbp { get; protected set; }

        /// <summary>
        /// 失点
        /// </summary>
        public int Runs { get; protected set; }

        /// <summary>
        /// 自責点
        /// </summary>        
        public int EarnedRuns { get; protected set; }

        public void Parse(object[] obj)
        {
            // Only null is rejected up front; a shorter array throws IndexOutOfRangeException when
            // indexed.
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // Element 0 is the card ID, read as ulong so negative values throw OverflowException;
            // elements 1 to 10 are ints, where a nil element becomes 0 and an out-of-range number
            // throws.
            CardId = Convert.ToUInt64(obj[0]);
            Number = Convert.ToInt32(obj[1]);
            // EarnedRunAverage and InningsPitched are kept as the raw integers received; nothing
            // here divides or formats them.
            EarnedRunAverage = Convert.ToInt32(obj[2]);
            Batter = Convert.ToInt32(obj[3]);
            InningsPitched = Convert.ToInt32(obj[4]);
            Hits = Convert.ToInt32(obj[5]);
            HomeRuns = Convert.ToInt32(obj[6]);
            Strikeouts = Convert.ToInt32(obj[7]);
            BbHbp = Convert.ToInt32(obj[8]);
            Runs = Convert.ToInt32(obj[9]);
            // EarnedRuns at index 10 is the last read, so each record array needs at least eleven
            // elements.
            EarnedRuns = Convert.ToInt32(obj[10]);
        }
    }
}
