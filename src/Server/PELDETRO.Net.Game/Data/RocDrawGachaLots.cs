/*
 * Decodes the result of a gacha draw from an eleven-slot positional array. All properties are
 * ints: the gacha, the currency or ticket used, the amounts before and after, the remaining counts
 * and the card count.
 */
using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 173 - ガチャ実行時のレスポンス.
    /// </summary>
    public class RocDrawGachaLots : IMsgPack
    {
        public RocDrawGachaLots()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; }
        /// <summary>実行したガチャのID.</summary>
        public int GachaId { get; protected set; }
        /// <summary>ガチャの種類.</summary>
        public int GachaType { get; protected set; }
        /// <summary>消費する通貨の種類.</summary>
        public int UseValueType { get; protected set; }
        /// <summary>消費するチケットの種類.</summary>
        public int UseTicketType { get; protected set; }
        /// <summary>消費した量.</summary>
        public int UseValue { get; protected set; }
        /// <summary>消費した結果の現在の量.</summary>
        public int NowValue { get; protected set; }
        /// <summary>消費前の量.</summary>
        public int OldValue { get; protected set; }
        /// <summary>残りの初回無料挑戦回数.</summary>
        public int RemainFirstValueCount { get; protected set; }
        /// <summary>現在の所持選手数.</summary>
        public int NowNumCard { get; protected set; }
        /// <summary>残りのリミテッドガチャ回数.</summary>
        public int RemainLimitedGachaCount { get; protected set; }
        /// <summary>
        /// 渡された配列を自分に設定
        /// </summary>
        /// <param name="obj">渡されたローカル配列データ.</param>
        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                // An array with fewer than eleven slots throws IndexOutOfRangeException partway
                // through, with the earlier properties already set.
                throw new System.ArgumentNullException();
            }
            // Slots 0 to 10 map one to one onto the properties in declared order, so the sender's
            // field order must not change. Convert.ToInt32 turns null into 0 and throws
            // OverflowException outside int range.
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.GachaId = System.Convert.ToInt32(obj[1]);
            this.GachaType = System.Convert.ToInt32(obj[2]);
            this.UseValueType = System.Convert.ToInt32(obj[3]);
            this.UseTicketType = System.Convert.ToInt32(obj[4]);
            this.UseValue = System.Convert.ToInt32(obj[5]);
            this.NowValue = System.Convert.ToInt32(obj[6]);
            this.OldValue = System.Convert.ToInt32(obj[7]);
            this.RemainFirstValueCount = System.Convert.ToInt32(obj[8]);
            this.NowNumCard = System.Convert.ToInt32(obj[9]);
            this.RemainLimitedGachaCount = System.Convert.ToInt32(obj[10]);
        }
    } // クラス：RocDrawGachaLots [終了]
} // 名前空間：YTS.Net [終了]
