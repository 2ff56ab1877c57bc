/*
 * Decodes the reply to an ability explosion request. Parse reads seven slots in fixed order,
 * converts the scalars with Convert.ToInt32, and hands the nested card array at slot 3 to
 * MsgPackHelper.ParseArrayList as RocCard items.
 */
using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 83 - 限界突破処理のレスポンス.
    /// </summary>
    public class RocCardAbilityExplosion : IMsgPack
    {
        public RocCardAbilityExplosion()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; } // クラスコード
        /// <summary>実行結果（ 0 ：成功）.</summary>
        public int Result { get; protected set; } // 実行結果（ 0 ：成功）
        /// <summary>処理種別（１～４）.</summary>
        public int ExecType { get; protected set; } // 処理種別（１～４）
        /// <summary>選手情報（RocArray：currentSetSource.cardListの中身）.</summary>
        public RocCard[] CardList { get; protected set; } // 選手情報（RocArray：currentSetSource.cardListの中身）
        /// <summary>プレイヤーポイント（パウンド）.</summary>
        public int Yp { get; protected set; } // プレイヤーポイント（パウンド）
        /// <summary>コインの枚数.</summary>
        public int Yc { get; protected set; }
        /// <summary>特別コーチチケットの数.</summary>
        public int SpecialCoachingTicketCount { get; protected set; }
        /// <summary>
        /// 渡された配列を自分に設定
        /// </summary>
        /// <param name="obj">渡されたローカル配列データ.</param>
        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                // A null array throws here; an array with fewer than seven slots throws
                // IndexOutOfRangeException at the missing slot, after the earlier properties are
                // already set.
                throw new System.ArgumentNullException();
            }
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.Result = System.Convert.ToInt32(obj[1]);
            this.ExecType = System.Convert.ToInt32(obj[2]);
            // If slot 3 is not an object[], the as cast passes null to the helper.
            this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[3] as object[]);
            this.Yp = System.Convert.ToInt32(obj[4]);
            this.Yc = System.Convert.ToInt32(obj[5]);
            this.SpecialCoachingTicketCount = System.Convert.ToInt32(obj[6]);
        }
    } // クラス：RocCardAbilityExplosion [終了]
} // 名前空間：YTS.Net [終了]
