/*
 * Decodes the pennant game listings: RocPennantGameList carries a class code and six arrays of
 * RocPennantGame, one for the regular game list and five for the CT and CS brackets. Each array is
 * parsed from its own nested element through MsgPackHelper.ParseArrayList. Each RocPennantGame
 * reads sixteen positional values covering both sides' flags, IDs, scores, YP, captain IDs, record
 * strings and prior rankings.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// 試合リスト取得のリザルト型
    /// </summary>
    public class RocPennantGameList : IMsgPack
    {
        //コンストラクタ
        public RocPennantGameList()
        {
        }

        /// <summary>
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// 試合リスト
        /// </summary>
        public RocPennantGame[] GameList { get; protected set; }

        /// <summary>
        /// CTリスト（リーグ1位）
        /// </summary>
        public RocPennantGame[] CtGamelist1stA { get; protected set; }

        /// <summary>
        /// CTリスト（リーグ2位）
        /// </summary>
        public RocPennantGame[] CtGamelist1stB { get; protected set; }

        /// <summary>
        /// CTリスト(勝者） 
        /// </summary>
        public RocPennantGame[] CtGamelistFinalA { get; protected set; }

        /// <summary>
        /// CTリスト(敗者） 
        /// </summary>
        public RocPennantGame[] CtGamelistFinalB { get; protected set; }

        /// <summary>
        /// CSリスト
        /// </summary>
        public RocPennantGame[] CsGamelist { get; protected set; }

        public void Parse(object[] obj)
        {
            // A null array throws ArgumentNullException; the element count is not checked before
            // indexing.
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // Element order is fixed: 1 is the game list, 2 and 3 the first CT lists, 4 and 5 the
            // final CT lists and 6 the CS list, so seven elements are required.
            ClassCode = Convert.ToInt32(obj[0]);
            // Any element that is not an object[] reaches the helper as null through the as cast
            // instead of failing here.
            GameList = MsgPackHelper.ParseArrayList<RocPennantGame>(obj[1] as object[]);
            CtGamelist1stA = MsgPackHelper.ParseArrayList<RocPennantGame>(obj[2] as object[]);
            CtGamelist1stB = MsgPackHelper.ParseArrayList<RocPennantGame>(obj[3] as object[]);
            CtGamelistFinalA = MsgPackHelper.ParseArrayList<RocPennantGame>(obj[4] as object[]);
            CtGamelistFinalB = MsgPackHelper.ParseArrayList<RocPennantGame>(obj[5] as object[]);
            CsGamelist = MsgPackHelper.ParseArrayList<RocPennantGame>(obj[6] as object[]);
        }
    }


    /// <summary>
    /// [試合リスト]の部分型
    /// </summary>
    public class RocPennantGame : IMsgPack
    {
        //コンストラクタ
        public RocPennantGame()
        {
        }

        /// <summary>
        /// ペナントID
        /// </summary>
        public int PennantId { get; protected set; }

        /// <summary>
        /// 試合数
        /// </summary>
        public int GameNum { get; protected set; }

        /// <summary>
        /// 先攻側NPCフラグ
        /// </summary>
        public int FastNpcFlag { get; protected set; }

        /// <summary>
        /// 先攻側プレイヤーID
        /// </summary>
        public int FastPlayerId { get; protected set; }

        /// <summary>
        /// 後攻側NPCフラグ
        /// </summary>
        public int LastNpcFlag { get; protected set; }

        /// <summary>
        /// 後攻側プレイヤーID
        /// </summary>
        public int LastPlayerId { get; protected set; }

        /// <summary>
        /// 先攻得点
        /// </summary> 
        public int FastScore { get; protected set; }

        /// <summary>
        /// 後攻得点
        /// </summary> 
        public int LastScore { get; protected set; }

        /// <summary>
        /// 先攻YP
        /// </summary>
        public int FastYp { get; protected set; }

        /// <summary>
        /// 後攻YP
        /// </summary>
        public int LastYp { get; protected set; }

        /// <summary>
        /// 先攻指揮者ID
        /// </summary>
        public ulong FastCaptainId { get; protected set; }

        /// <summary>
        /// 後攻指揮者ID
        /// </summary>
        public ulong LastCaptainId { get; protected set; }

        /// <summary>
        /// 先攻試合後戦績
        /// </summary>
        public string FastRecord { get; protected set; }

        /// <summary>
        /// 後攻試合後戦績
        /// </summary>
        public string LastRecord { get; protected set; }

        /// <summary>
        /// 先攻ペナント順位
        /// </summary>
        public int FastRankingBefore { get; protected set; }

        /// <summary>
        /// 後攻ペナント順位
        /// </summary>
        public int LastRankingBefore { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // Fast and Last values interleave in pairs with Fast first: flag and player ID at 2-3
            // and 4-5, then scores 6-7, YP 8-9, captain IDs 10-11, records 12-13 and rankings
            // 14-15.
            PennantId = Convert.ToInt32(obj[0]);
            GameNum = Convert.ToInt32(obj[1]);
            FastNpcFlag = Convert.ToInt32(obj[2]);
            FastPlayerId = Convert.ToInt32(obj[3]);
            LastNpcFlag = Convert.ToInt32(obj[4]);
            LastPlayerId = Convert.ToInt32(obj[5]);
            FastScore = Convert.ToInt32(obj[6]);
            LastScore = Convert.ToInt32(obj[7]);
            FastYp = Convert.ToInt32(obj[8]);
            LastYp = Convert.ToInt32(obj[9]);
            // Captain IDs are unsigned 64-bit, so a negative number in element 10 or 11 throws
            // OverflowException.
            FastCaptainId = Convert.ToUInt64(obj[10]);
            LastCaptainId = Convert.ToUInt64(obj[11]);
            // Record strings come as UTF-8 bytes; a nil or non-binary element leaves the as cast
            // null, and GetString then throws ArgumentNullException.
            FastRecord = System.Text.Encoding.UTF8.GetString(obj[12] as byte[]);
            LastRecord = System.Text.Encoding.UTF8.GetString(obj[13] as byte[]);
            // The last index read is 15, so the array needs at least sixteen elements.
            FastRankingBefore = Convert.ToInt32(obj[14]);
            LastRankingBefore = Convert.ToInt32(obj[15]);
        }
    }
}
