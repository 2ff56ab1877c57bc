/*
 * Decodes the owner training reply: a single trained card plus the training stage, level, power
 * and two counters, read from a seven-slot array.
 */
using System;
namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 55 - オーナーの特訓のレスポンス .
    /// </summary>
    public class RocExecOwnerTraining : IMsgPack
    {
        public RocExecOwnerTraining()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// Holds one RocCard, not an array, parsed from the nested array at slot 1.
        /// </summary>
        public RocCard CardList { get; protected set; }
        /// <summary>特訓段階.</summary>
        public int TrainingStage { get; protected set; }
        /// <summary>特訓後のレベル.</summary>
        public int AfterLevel { get; protected set; }
        /// <summary>特訓後のパワー.</summary>
        public int AfterPower { get; protected set; }
        public int IsBonus { get; protected set; }
        public int AllTrainingNum { get; protected set; }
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
            // A fresh RocCard is created on each Parse. If slot 1 is not an object[], the as cast
            // yields null, and RocCard.Parse throws ArgumentNullException before the later slots
            // are read.
            this.CardList = new RocCard();
            this.CardList.Parse(obj[1] as object[]);
            this.TrainingStage = System.Convert.ToInt32(obj[2]);
            this.AfterLevel = System.Convert.ToInt32(obj[3]);
            this.AfterPower = System.Convert.ToInt32(obj[4]);
            this.IsBonus = System.Convert.ToInt32(obj[5]);
            this.AllTrainingNum = System.Convert.ToInt32(obj[6]);
        }
    } // クラス：RocExecOwnerTraining [終了]
} // 名前空間：YTS.Net [終了]
