/*
 * Decodes the reward reply after a game ends from an eight-slot positional array: experience and
 * AP values, level-up data, newly obtained cards and the resulting card count.
 */
using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 81 - ゲーム終了時の報酬受け取りのレスポンス.
    /// </summary>
    public class RocForwardPassedGame : IMsgPack
    {
        public RocForwardPassedGame()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; }
        /// <summary>現在の経験値.</summary>
        public int NowExp { get; protected set; }
        /// <summary>現在のAP.</summary>
        public int NowAp { get; protected set; }
        /// <summary>最大AP.</summary>
        public int MaxAp { get; protected set; }
        /// <summary>レベルアップ時のレベル.</summary>
        public int LvupLevel { get; protected set; }
        /// <summary>次のレベルまでの必要経験値.</summary>
        public int LvupNextExp { get; protected set; }
        /// <summary>新たに得られた選手.</summary>
        public RocCard[] Cards { get; protected set; }
        /// <summary>変化後の所持数.</summary>
        public int NowNumCard { get; protected set; }
        /// <summary>
        /// 渡された配列を自分に設定
        /// </summary>
        /// <param name="obj">渡されたローカル配列データ.</param>
        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                // A shorter array throws IndexOutOfRangeException at the first missing slot, with
                // the earlier properties already set.
                throw new System.ArgumentNullException();
            }
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.NowExp = System.Convert.ToInt32(obj[1]);
            this.NowAp = System.Convert.ToInt32(obj[2]);
            this.MaxAp = System.Convert.ToInt32(obj[3]);
            this.LvupLevel = System.Convert.ToInt32(obj[4]);
            this.LvupNextExp = System.Convert.ToInt32(obj[5]);
            // Slot 6 holds the nested card array, passed to MsgPackHelper.ParseArrayList as
            // RocCard items; a slot that is not an object[] reaches the helper as null.
            this.Cards = MsgPackHelper.ParseArrayList<RocCard>(obj[6] as object[]);
            this.NowNumCard = System.Convert.ToInt32(obj[7]);
        }
    } // クラス：RocForwardPassedGame [終了]
} // 名前空間：YTS.Net [終了]
