namespace PELDETRO.Pennant
{
    /// <summary>
    /// ペナント内データを保持管理するクラス
    /// </summary>
    public class PennantMatchListScreenData : PennantScreenBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="requiredData">取得した必須データ</param>
        /// <param name="teamData">取得したチームデータ</param>
        public PennantMatchListScreenData(PennantRequiredData requiredData, PennantTeamData teamData)
            : base(requiredData, teamData)
        {
            
        }

        #region ペナントID関連メソッド
        /// <summary>
        /// 指定したシーズンに対応するペナントIDを返す
        /// </summary>
        /// <param name="season">指定シーズン</param>
        /// <returns>指定シーズンに対応するペナントID</returns>
        public int SeasonToPennantID(PennantSeason season)
        {
            // Uses the GetSeasonInfo overload that takes a PennantSeason, not the int overload
            // below.
            return GetSeasonInfo(season).PennantID;
        }

        /// <summary>
        /// 指定したペナントIDのシーズン情報を返す
        /// </summary>
        /// <param name="pennantID">指定ペナントID</param>
        public SeasonBaseInfo GetSeasonInfo(int pennantID)
        {
            // The lookup is delegated to the season info held in the required data passed to the
            // constructor.
            return requiredData.SeasonInfo.GetSeasonInfo(pennantID);
        }
        #endregion
    }
}
