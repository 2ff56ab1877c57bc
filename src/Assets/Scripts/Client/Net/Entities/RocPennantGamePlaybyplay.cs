/*
 * Decodes play-by-play entries for a pennant game. RocPennantGamePlaybyplay.Parse takes the class
 * code from element 0 and sends element 1 to MsgPackHelper.ParseArrayList, which yields PlayByPlay
 * rows. Each row reads thirteen positional values, two of them nested integer arrays handled by
 * MsgPackHelper.ParseToPrimitiveArray.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// Playbyplay取得のリザルト型
    /// </summary>
    public class RocPennantGamePlaybyplay : IMsgPack
    {
        //コンストラクタ
        public RocPennantGamePlaybyplay()
        {
        }

        /// <summary>
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// PBP情報リスト
        /// </summary>
        public PlayByPlay[] Playbyplay { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            ClassCode = Convert.ToInt32(obj[0]);
            // A nested list that is not an object[] reaches the helper as null through the as
            // cast.
            Playbyplay = MsgPackHelper.ParseArrayList<PlayByPlay>(obj[1] as object[]);     
        }
    }


    /// <summary>
    /// [Playbyplay情報リスト]の部分型
    /// </summary>
    public class PlayByPlay : IMsgPack
    {
        //コンストラクタ
        public PlayByPlay()
        {
        }

        /// <summary>
        /// ペナントID
        /// </summary>
        public int PennantId { get; protected set; }

        /// <summary>
        /// 試合番号
        /// </summary>
        public int GamesPlayed { get; protected set; }

        /// <summary>
        /// PBPの件数
        /// </summary>
        public int NumPbp { get; protected set; }

        /// <summary>
        /// 1打席分のPBPのID
        /// </summary>
        public int[] Pbp { get; protected set; }

        /// <summary>      
        /// イニング
        /// </summary>
        public int Inning { get; protected set; }

        /// <summary>
        /// カードID
        /// </summary>
        public ulong PlayerId { get; protected set; }

        /// <summary>
        /// チーム識別番号
        /// </summary>
        public int TeamIdex { get; protected set; }

        /// <summary>
        /// 出塁フラグ
        /// </summary>
        public int BaseOn { get; protected set; }

        /// <summary>
        /// 打点
        /// </summary>
        public int Rbi { get; protected set; }

        /// <summary>
        /// スコア（配列要素数４固定）
        /// </summary>
        public int[] Score { get; protected set; }

        /// <summary>
        /// 投手カードID
        /// </summary>
        public ulong PitcherId { get; protected set; }

        /// <summary>
        /// 走者
        /// </summary>
        public int Runner { get; protected set; }

        /// <summary>
        /// アウト件数
        /// </summary>        
        public int Out { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            PennantId = Convert.ToInt32(obj[0]);
            GamesPlayed = Convert.ToInt32(obj[1]);
            // NumPbp comes from element 2 and the Pbp array from element 3 independently; Parse
            // does not compare NumPbp with the array length.
            NumPbp = Convert.ToInt32(obj[2]);
            // Elements 3 and 9 are the nested arrays; the as cast gives the helper null if either
            // is not an object[].
            Pbp = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
            Inning = Convert.ToInt32(obj[4]);
            // PlayerId and PitcherId hold card IDs as ulong, so a negative value throws
            // OverflowException.
            PlayerId = Convert.ToUInt64(obj[5]);
            TeamIdex = Convert.ToInt32(obj[6]);
            BaseOn = Convert.ToInt32(obj[7]);
            Rbi = Convert.ToInt32(obj[8]);
            // Score takes the nested array at element 9 at whatever length it arrives with; no
            // length is enforced here.
            Score = MsgPackHelper.ParseToPrimitiveArray<int>(obj[9] as object[]);
            PitcherId = Convert.ToUInt64(obj[10]);
            Runner = Convert.ToInt32(obj[11]);
            // Out at index 12 is the last read, so each row needs at least thirteen elements.
            Out = Convert.ToInt32(obj[12]);
        }
    }
}
