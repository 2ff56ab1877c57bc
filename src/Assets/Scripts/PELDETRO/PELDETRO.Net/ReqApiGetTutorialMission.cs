namespace PELDETRO.Net
{
    /// <summary>
    /// チュートリアルミッション情報取得
    /// </summary>
    public class ReqApiGetTutorialMission : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            // This class adds no fields, so its post data and its Pack and Unpack output come only
            // from ReqApiBase.
            get { return "get_tutorial_mission"; }
        }

        /// <summary>
        /// APIを同期で実行するか
        /// </summary>
        public override bool IsSync
        {
            get { return false; }
        }

        /// <summary>
        /// APIのセキュリティレベル
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }
    }
}
