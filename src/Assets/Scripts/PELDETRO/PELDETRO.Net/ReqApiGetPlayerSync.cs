namespace PELDETRO.Net
{
    /// <summary>
    /// 同期通信プレイヤー情報
    /// </summary>
    public class ReqApiGetPlayerSync : ReqApiBase
    {
        /// <summary>
        /// API名を返す
        /// </summary>
        public override string ApiName
        {
            // This class adds no fields, so its post data and its Pack and Unpack output come only
            // from ReqApiBase.
            get { return "get_player_sync"; }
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
