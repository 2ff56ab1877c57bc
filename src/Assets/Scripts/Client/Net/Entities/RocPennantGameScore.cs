/*
 * Decodes an inning-score result: Parse reads the class code from element 0 and passes the nested
 * array at element 1 to MsgPackHelper.ParseArrayList to build the GameScore list, throwing
 * ArgumentNullException only when the whole array is null.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>
    /// イニングスコア取得のリザルト型
    /// </summary>
    public class RocPennantGameScore : IMsgPack
    {
        //コンストラクタ
        public RocPennantGameScore()
        {
        }

        /// <summary>
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// イニングスコアリスト
        /// </summary>
        public GameScore[] GameScoreList { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            ClassCode = Convert.ToInt32(obj[0]);
            GameScoreList = MsgPackHelper.ParseArrayList<GameScore>(obj[1] as object[]);     
        }
    }
}
