using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 50 - 選手情報一覧のレスポンス.
    /// </summary>
    public class RocCardList : IMsgPack
    {
        /// <summary>
        /// Response for class code 50. Parse reads exactly positions 0 to 2: class code, cards and
        /// team colours.
        /// </summary>
        public RocCardList()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; } // クラスコード
        /// <summary>選手情報（成長変化無し、特隠無し　RocArray：currentSetSource.cardListの中身）.</summary>
        public RocCard[] CardList { get; protected set; } // 選手情報（成長変化無し、特隠無し　RocArray：currentSetSource.cardListの中身）
        /// <summary>チーム色（RocArray：currentSetSource.TeamColorsの中身 ）.</summary>
        public RocTeamColorList[] TeamColors { get; protected set; } // チーム色（RocArray：currentSetSource.TeamColorsの中身 ）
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
            // Both lists are cast with "as object[]", so a non-array element is passed on as null.
            this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
            this.TeamColors = MsgPackHelper.ParseArrayList<RocTeamColorList>(obj[2] as object[]);
        }
    } // クラス：RocCardList [終了]
} // 名前空間：YTS.Net [終了]
