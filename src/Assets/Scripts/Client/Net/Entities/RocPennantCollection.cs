/*
 * Decodes a collection result into a class code and a list of per-league award tallies.
 * RocPennantCollection.Parse takes the class code from element 0 and passes the nested array at
 * element 1 to MsgPackHelper.ParseArrayList, which produces CollectionLeagues entries. Each of
 * those reads twenty-one positional integers. The order of assignments in CollectionLeagues.Parse
 * is the wire layout, so inserting or reordering a property means shifting every later index.
 */
using System;

namespace PELDETRO.Net
{
    /// <summary>    
    /// コレクション取得のリザルト型
    /// </summary> 
    public class RocPennantCollection : IMsgPack
    {
        //コンストラクタ
        public RocPennantCollection()
        {
        }

        /// <summary>  
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// リーグリスト
        /// </summary>
        public CollectionLeagues[] League { get; protected set; }

        public void Parse(object[] obj)
        {
            // A null array throws ArgumentNullException; a short array instead fails with
            // IndexOutOfRangeException at the first missing index.
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // Convert.ToInt32 returns 0 for a null element and throws OverflowException for a
            // number outside the int range, so a nil class code reads as 0 rather than failing.
            ClassCode = Convert.ToInt32(obj[0]);
            // If element 1 is nil or not an object[], the as cast passes null to the helper
            // instead of throwing here.
            League = MsgPackHelper.ParseArrayList<CollectionLeagues>(obj[1] as object[]);
        }
    }


    /// <summary>
    /// [コレクション情報リスト]の部分型
    /// </summary>
    public class CollectionLeagues : IMsgPack
    {
        //コンストラクタ
        public CollectionLeagues()
        {
        }

        /// <summary>
        /// リーグ1st
        /// </summary>
        public int League1st { get; protected set; }

        /// <summary>
        /// リーグMVP
        /// </summary>        
        public int LeagueMvp { get; protected set; }

        /// <summary>
        /// 交流戦1st
        /// </summary>
        public int InterLeague1st { get; protected set; }

        /// <summary>
        /// 交流戦MVP
        /// </summary>
        public int InterLeagueMvp { get; protected set; }

        /// <summary>
        /// CT1st
        /// </summary>
        public int Ct1st { get; protected set; }

        /// <summary>
        /// CT2nd
        /// </summary>
        public int Ct2nd { get; protected set; }

        /// <summary>
        /// CT3rd
        /// </summary>
        public int Ct3rd { get; protected set; }

        /// <summary>
        /// CTMVP
        /// </summary>
        public int CtMvp { get; protected set; }

        /// <summary>
        /// CS1st
        /// </summary>
        public int Cs1st { get; protected set; }

        /// <summary>
        /// CS2nd
        /// </summary>        
        public int Cs2nd { get; protected set; }

        /// <summary>
        /// CSMVP
        /// </summary>   
        public int CsMvp { get; protected set; }

        /// <summary>
        /// タイトル_打率
        /// </summary>
        public int TitleBattingAverage { get; protected set; }

        /// <summary>
        /// タイトル_本塁打
        /// </summary>
        public int TitleHomeruns { get; protected set; }

        /// <summary>
        /// タイトル_打点
        /// </summary>
        public int TitleRunsBatted { get; protected set; }

        /// <summary>
        /// タイトル_盗塁
        /// </summary>
        public int TitleStolenBases { get; protected set; }

        /// <summary>
        /// タイトル_安打
        /// </summary>
        public int TitleHits { get; protected set; }

        /// <summary>
        /// タイトル_防御率
        /// </summary>
        public int TitleEarnedRunAverage { get; protected set; }

        /// <summary>
        /// タイトル_勝ち星
        /// </summary>
        public int TitleWins { get; protected set; }

        /// <summary>
        /// タイトル_奪三振
        /// </summary>      
        public int TitleStrikeouts { get; protected set; }

        /// <summary>
        /// タイトル_ホールド
        /// </summary>       
        public int TitleHold { get; protected set; }

        /// <summary>
        /// /// タイトル_セーブ
        /// </summary>    
        public int TitleSaves { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            // Indexes 0 to 3 cover the league and inter-league fields, 4 to 7 the CT placings and
            // MVP, 8 to 10 the CS placings and MVP, and 11 to 20 the ten title counts; the array
            // must hold at least 21 elements, so an array of 20 throws at obj[20].
            League1st = Convert.ToInt32(obj[0]);
            LeagueMvp = Convert.ToInt32(obj[1]);
            InterLeague1st = Convert.ToInt32(obj[2]);
            InterLeagueMvp = Convert.ToInt32(obj[3]);
            Ct1st = Convert.ToInt32(obj[4]);
            Ct2nd = Convert.ToInt32(obj[5]);
            Ct3rd = Convert.ToInt32(obj[6]);
            CtMvp = Convert.ToInt32(obj[7]);
            Cs1st = Convert.ToInt32(obj[8]);
            Cs2nd = Convert.ToInt32(obj[9]);
            CsMvp = Convert.ToInt32(obj[10]);
            // Title counts start at index 11, right after CsMvp at 10, and TitleSaves at 20 is the
            // last element read.
            TitleBattingAverage = Convert.ToInt32(obj[11]);
            TitleHomeruns = Convert.ToInt32(obj[12]);
            TitleRunsBatted = Convert.ToInt32(obj[13]);
            TitleStolenBases = Convert.ToInt32(obj[14]);
            TitleHits = Convert.ToInt32(obj[15]);
            TitleEarnedRunAverage = Convert.ToInt32(obj[16]);
            TitleWins = Convert.ToInt32(obj[17]);
            TitleStrikeouts = Convert.ToInt32(obj[18]);
            TitleHold = Convert.ToInt32(obj[19]);
            TitleSaves = Convert.ToInt32(obj[20]);
        }
    }
}
