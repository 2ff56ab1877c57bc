/*
 * Decodes the result of a special scout run and offers derived views of it. Parse fills eight
 * slots. ResTypeList converts the raw ResultType ints to SecretScout.ResultType once and caches
 * them, and IsAllFail and SuccessNum count over that cached list. SuccessCardList wraps cards and
 * present items as OwnPlayerCard objects, and GetSuccessScoutData picks the caller's entries whose
 * present index appears in PresentIndex.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PELDETRO.SecretScout;

namespace PELDETRO.Net
{
    /// <summary>
    /// クラスコード 87 - 極秘スカウト実行のレスポンス.
    /// </summary>
    public class RocExecSpecialScout : IMsgPack
    {
        public RocExecSpecialScout()
        {
        } // コンストラクタ.
        /// <summary>服クラスコード . クラスコードはレスポンスごとに一定のものなので識別用として使われる.</summary>
        public int ClassCode { get; protected set; } // クラスコード
        /// <summary>獲得した選手・収穫アイテムのプレゼントボックス内部ID（獲得したIDの分だけ配列が入ること）.</summary>
        public int[] PresentIndex { get; protected set; } // 獲得した選手・収穫アイテムのプレゼントボックス内部ID（獲得した IDの分だけ配列が入ること）
        /// <summary>消費したゴールドの量.</summary>
        public int Yc { get; protected set; } // 消費したゴールドの量
        /// <summary>獲得した選手情報.</summary>
        public RocCard[] CardList { get; protected set; } // 獲得した選手情報
        public int NowNumCard { get; protected set; }
        public RocGachaPresent[] PresentList { get; protected set; } // 獲得した収穫アイテム情報
        /// <summary>
        /// Raw result codes. Inside this class a bare ResultType in an expression means this int[]
        /// property, which is why the enum is written as SecretScout.ResultType.
        /// </summary>
        public int[] ResultType { get; protected set; }
        public int FreshScoutCount { get; protected set; } // 残りの新着スカウトの回数
        /// <summary>
        /// Cache for ResTypeList, built on the first read; Parse does not reset it, so it reflects
        /// the ResultType present at that first read.
        /// </summary>
        private SecretScout.ResultType[] m_resTypeList;

        public void Parse(object[] obj)
        {
            // 引数が空なら
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.PresentIndex = MsgPackHelper.ParseToPrimitiveArray<int>(obj[1] as object[]);
            this.Yc = System.Convert.ToInt32(obj[2]);
            this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[3] as object[]);
            this.NowNumCard = System.Convert.ToInt32(obj[4]);
            this.PresentList = MsgPackHelper.ParseArrayList<RocGachaPresent>(obj[5] as object[]);
            this.ResultType = MsgPackHelper.ParseToPrimitiveArray<int>(obj[6] as object[]);
            this.FreshScoutCount = System.Convert.ToInt32(obj[7]);
        }

        /// <summary>全スカウトの種類リストを取得</summary>
        public ResultType[] ResTypeList
        {
            get
            {
                if (null == m_resTypeList)
                {
                    m_resTypeList = ResultType.Select(i => (SecretScout.ResultType)i).ToArray();
                }
                return m_resTypeList;
            }
        }

        /// <summary>全て失敗かどうか</summary>
        public bool IsAllFail
        {
            get
            {
                // An empty result list counts as all failed, since the loop never runs and true is
                // returned.
                foreach (var i in ResTypeList)
                {
                    if (i != SecretScout.ResultType.Fail)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>スカウト報酬を持っているかどうか</summary>
        public bool IsHavePresentCard
        {
            get
            {
                return (PresentList.Length > 0);
            }
        }

        /// <summary> 成功したスカウトの数を取得 </summary>
        public int SuccessNum
        {
            get
            {
                int num = 0;
                // Counts every result that is not Fail: three results where only the second
                // differs from Fail give 1.
                foreach (var i in ResTypeList)
                {
                    if (i != SecretScout.ResultType.Fail)
                    {
                        ++num;
                    }
                }

                return num;
            }
        }

        /// <summary> スカウト成功で入手できたカードを取得 </summary>
        public OwnPlayerCard[] SuccessCardList
        {
            get
            {
                // Cards from CardList come first, then items from PresentList, each wrapped as a
                // new OwnPlayerCard; a fresh array is built on every read.
                List<IRocCard> ll = new List<IRocCard>();
                foreach (var i in this.CardList)
                {
                    ll.Add(i);
                }

                foreach (var i in this.PresentList)
                {
                    ll.Add(i);
                }

                return ll.Select(i => new OwnPlayerCard(i)).ToArray();
            }
        }

        /// <summary> スカウトの成功データ一覧を取得 </summary>
        public SecretScoutData[] GetSuccessScoutData(SecretScoutData[] dataList)
        {
            var ll = new List<SecretScoutData>();

            // Output follows the order of PresentIndex, not of dataList: PresentIndex 5 then 2
            // yields the entries with index 5 first. A repeated index adds its entries again, and
            // an index with no match adds nothing.
            foreach (var i in this.PresentIndex)
            {
                int index = i;
                ll.AddRange(dataList.Where(j => j.PresentItem.Index == index));
            }
            return ll.ToArray();
        }
    } // クラス：RocExecSpecialScout [終了]
} // 名前空間：YTS.Net [終了]
