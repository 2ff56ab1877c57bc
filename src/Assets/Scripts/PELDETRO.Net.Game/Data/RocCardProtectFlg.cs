using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 93 - 事故保護状態のレスポンス.
    /// </summary>
    public class RocCardProtectFlg : IMsgPack
    {
        /// <summary>
        /// Response for class code 93. It carries only the class code and one int flag.
        /// </summary>
        public RocCardProtectFlg()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; }
        /// <summary>選手カードごとの事故保護フラグ.</summary>
        public int CardProtectFlg { get; protected set; }
        /// <summary>
        /// 渡された配列を自分に設定
        /// </summary>
        /// <param name="obj">渡されたローカル配列データ.</param>
        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            // The flag is kept as the raw int from position 1, with no bit decoding.
            this.CardProtectFlg = System.Convert.ToInt32(obj[1]);
        }
    } // クラス：RocCardProtectFlg [終了]
} // 名前空間：YTS.Net [終了]
