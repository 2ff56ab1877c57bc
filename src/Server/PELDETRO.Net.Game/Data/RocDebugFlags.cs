using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 98 - 制御フラグ
    /// デバッグ用に機能の制御をする為のフラグ。基本的には常に0を返します。.
    /// </summary>
    public class RocDebugFlags : IMsgPack
    {
        /// <summary>
        /// Response for class code 98. It carries only the class code and one int of flags.
        /// </summary>
        public RocDebugFlags()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; }
        /// <summary>各フラグ（bit0、bit1で制御フラグ結果を判別）.</summary>
        public int Flags { get; protected set; }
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
            // Kept as the raw int. Per the summary, bit 0 (mask 1) and bit 1 (mask 2) hold the
            // flag results.
            this.Flags = System.Convert.ToInt32(obj[1]);
        }
    } // クラス：RocDebugFlags [終了]
} // 名前空間：YTS.Net [終了]
