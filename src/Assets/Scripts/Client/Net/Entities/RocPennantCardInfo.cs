/*
 * Decodes a pennant card-info result from a MessagePack array into a class code plus an array of
 * PennantCardList rows. RocPennantCardInfo.Parse reads the class code from element 0 and hands the
 * nested array at element 1 to MsgPackHelper.ParseArrayList, which builds the PennantCardList
 * entries. Each entry's own Parse then reads twelve positional integers. Both types keep their
 * setters protected, so outside code cannot assign their values; only Parse or a subclass can.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// /// Pennant・カード情報取得のリザルト型
    /// /// </summary>
    public class RocPennantCardInfo : IMsgPack
    {
        //コンストラクタ
        public RocPennantCardInfo()
        {
        }

        /// <summary>
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// ペナントMスター情報リスト
        /// </summary>
        public PennantCardList[] PennantCardList { get; protected set; }

        public void Parse(object[] obj)
        {
            // Only a null top-level array is rejected here; an array shorter than two elements
            // fails at the indexing below with IndexOutOfRangeException instead.
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            ClassCode = Convert.ToInt32(obj[0]);
            // When element 1 is missing as nil or is not an object[], the as cast passes null to
            // the helper rather than this line throwing.
            PennantCardList = MsgPackHelper.ParseArrayList<PennantCardList>(obj[1] as object[]);
        }
    }


    /// <summary>
    /// [ペナントMスター情報リスト]の部分型
    /// </summary>
    public class PennantCardList : IMsgPack
    {
        //コンストラクタ
        public PennantCardList()
        {
        }

        /// <summary>
        /// ペナントマスタ番号
        /// </summary>
        public int PennantNum { get; protected set; }

        /// <summary>
        /// 試合番号
        /// </summary>
        public int GamesPlayed { get; protected set; }

        /// <summary>
        /// 値0
        /// </summary>
        public int Value0 { get; protected set; }

        /// <summary>
        /// 値1
        /// </summary>
        public int Value1 { get; protected set; }

        /// <summary>
        /// 値2
        /// </summary>
        public int Value2 { get; protected set; }

        /// <summary>
        /// 値3
        /// </summary>
        public int Value3 { get; protected set; }

        /// <summary>
        /// 値4
        /// </summary>
        public int Value4 { get; protected set; }

        /// <summary>
        /// 値5
        /// </summary>
        public int Value5 { get; protected set; }

        /// <summary>
        /// 値6
        /// </summary>
        public int Value6 { get; protected set; }

        /// <summary>
        /// 値7
        /// </summary>
        public int Value7 { get; protected set; }

        /// <summary>
        /// 値8
        /// </summary>
        public int Value8 { get; protected set; }

        /// <summary>
        /// 値9
        /// </summary>
        public int Value9 { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // Fields are strictly positional: element 0 is the pennant number, 1 the games count,
            // and 2 through 11 map to Value0 through Value9, so the array needs at least twelve
            // elements and inserting a field shifts every later index.
            PennantNum = Convert.ToInt32(obj[0]);
            GamesPlayed = Convert.ToInt32(obj[1]);
            Value0 = Convert.ToInt32(obj[2]);
            Value1 = Convert.ToInt32(obj[3]);
            Value2 = Convert.ToInt32(obj[4]);
            Value3 = Convert.ToInt32(obj[5]);
            Value4 = Convert.ToInt32(obj[6]);
            Value5 = Convert.ToInt32(obj[7]);
            Value6 = Convert.ToInt32(obj[8]);
            Value7 = Convert.ToInt32(obj[9]);
            Value8 = Convert.ToInt32(obj[10]);
            Value9 = Convert.ToInt32(obj[11]);
        }
    }
}
