/*
 * Decodes per-player batting and fielding records for a pennant game. RocPennantGameFielder.Parse
 * reads the class code at element 0 and passes the nested array at element 1 to
 * MsgPackHelper.ParseArrayList, producing FielderRecord entries whose Parse reads fourteen
 * positional values. The position of each assignment is the format, so inserting a field shifts
 * every later index.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// 守備成績取得のリザルト型
    /// </summary>
    public class RocPennantGameFielder : IMsgPack
    {
        //コンストラクタ
        public RocPennantGameFielder()
        {
        }

        /// <summary>
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// チーム成績リスト
        /// </summary>
        public FielderRecord[] FielderRecord { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            ClassCode = Convert.ToInt32(obj[0]);
            // When element 1 is not an object[], the helper receives null instead of this line
            // throwing.
            FielderRecord = MsgPackHelper.ParseArrayList<FielderRecord>(obj[1] as object[]);
        }
    }


    /// <summary>
    /// [チーム成績リスト]の部分型
    /// </summary>
    public class FielderRecord : IMsgPack
    {
        //コンストラクタ
        public FielderRecord()
        {
        }

        /// <summary>
        /// カードID
        /// </summary>
        public ulong CardId { get; protected set; }

        /// <summary>
        /// 打順
        /// </summary>
        public int BatOrder { get; protected set; }

        /// <summary>
        /// チェンジタイプ
        /// </summary>
        public int ChangeType { get; protected set; }

        /// <summary>      
        /// 打率
        /// </summary>
        public int BattingAverage { get; protected set; }

        /// <summary>
        /// 打席数
        /// </summary>
        public int AtBats { get; protected set; }

        /// <summary>
        /// 得点
        /// </summary>
        public int RunsScored { get; protected set; }

        /// <summary>
        /// 安打数
        /// </summary>
        public int Hits { get; protected set; }

        /// <summary>
        /// 打点
        /// </summary>
        public int RunsBattedIn { get; protected set; }

        /// <summary>
        /// 三振累計
        /// </summary>
        public int Strikeouts { get; protected set; }

        /// <summary>
        /// 四死球
        /// </summary>
        public int BbHbp { get; protected set; }

        /// <summary>
        /// 犠打
        /// </summary>
        public int SacrificeHits { get; protected set; }

        /// <summary>
        /// 盗塁
        /// </summary>
        public int StolenBases { get; protected set; }

        /// <summary>
        /// エラー
        /// </summary>        
        public int Errors { get; protected set; }

        /// <summary>
        /// 本塁打
        /// </summary>       
        public int HomeRuns { get; protected set; }

        public void Parse(object[] obj)
        {
            // Only a null array is rejected explicitly; fewer than fourteen elements throws
            // IndexOutOfRangeException at the first missing index.
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // The card ID at element 0 is read as ulong, so a negative value there throws
            // OverflowException, while the thirteen other fields are ints and a nil element in any
            // of them becomes 0.
            CardId = Convert.ToUInt64(obj[0]);
            BatOrder = Convert.ToInt32(obj[1]);
            ChangeType = Convert.ToInt32(obj[2]);
            // BattingAverage is stored as the int received; no scaling happens here, so any
            // decimal placement is left to the code that displays it.
            BattingAverage = Convert.ToInt32(obj[3]);
            AtBats = Convert.ToInt32(obj[4]);
            RunsScored = Convert.ToInt32(obj[5]);
            Hits = Convert.ToInt32(obj[6]);
            RunsBattedIn = Convert.ToInt32(obj[7]);
            Strikeouts = Convert.ToInt32(obj[8]);
            BbHbp = Convert.ToInt32(obj[9]);
            SacrificeHits = Convert.ToInt32(obj[10]);
            StolenBases = Convert.ToInt32(obj[11]);
            Errors = Convert.ToInt32(obj[12]);
            HomeRuns = Convert.ToInt32(obj[13]);
        }
    }
}
