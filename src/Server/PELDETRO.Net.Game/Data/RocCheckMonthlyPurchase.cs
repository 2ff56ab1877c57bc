/*
 * Decodes a monthly purchase check reply: Parse reads six int slots in fixed order into the class
 * code and five counters.
 */
using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 95 - 定額制アイテム購入履歴を確認
    /// </summary>
    public class RocCheckMonthlyPurchase : IMsgPack
    {
        public RocCheckMonthlyPurchase()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// Amount through Maxage map to slots 1 to 5 in declared order; Convert.ToInt32 gives 0 for
        /// a null slot and throws OverflowException outside int range.
        /// </summary>
        public int Amount { get; protected set; }
        public int Scamount { get; protected set; }
        public int Limit { get; protected set; }
        public int Sclimit { get; protected set; }
        public int Maxage { get; protected set; }
        /// <summary>
        /// 渡された配列を自分に設定
        /// </summary>
        /// <param name="obj">渡されたローカル配列データ.</param>
        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                // An array shorter than six slots throws IndexOutOfRangeException after the
                // earlier slots are stored.
                throw new System.ArgumentNullException();
            }
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.Amount = System.Convert.ToInt32(obj[1]);
            this.Scamount = System.Convert.ToInt32(obj[2]);
            this.Limit = System.Convert.ToInt32(obj[3]);
            this.Sclimit = System.Convert.ToInt32(obj[4]);
            this.Maxage = System.Convert.ToInt32(obj[5]);
        }
    } // クラス：RocCheckMonthlyPurchase [終了]
} // 名前空間：YTS.Net [終了]
