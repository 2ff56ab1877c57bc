/*
 * Holds the identifying trio of a pennant (its ID, class and season number), which the constructor
 * sets once and exposes read-only through private setters.
 */
namespace PELDETRO
{
    /// <summary>
    /// ペナントの基礎データ
    /// </summary>
    public class PennantBaseData
    {
        public PennantBaseData(int pntID, int seasonNum, int pntClass)
        {
            this.PennantID = pntID;
            this.PennantClass = pntClass;
            this.SeasonNum = seasonNum;
        }

        /// <summary>
        /// ペナントID
        /// </summary>
        public int PennantID { get; private set; }

        /// <summary>
        /// ペナント種別
        /// </summary>
        public int PennantClass { get; private set; }

        /// <summary>
        /// 何年度
        /// </summary>
        public int SeasonNum { get; private set; }
    }
}
