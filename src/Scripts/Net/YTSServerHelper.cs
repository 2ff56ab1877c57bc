/*
 * Maps YTSServer values to base URLs and implementation version tables by enum ordinal, and checks
 * a host against an allow list by exact match. It also defines YTSNetConnectInfo, whose
 * IsDispErrorDialog flag lets a request suppress the connection error dialog in YTSNetManager.
 */
using PELDETRO.Net;

namespace PELDETRO.Net
{
	public class YTSNetConnectInfo : MeldavelMC.Unity.Net.MCNetConnectInfo
	{
		// エラーダイアログ表示を行うか
		public bool IsDispErrorDialog = true;

		public YTSNetConnectInfo(string url, System.Action<MCNetConnection> didLoad)
			: base (url, didLoad) {
		}
		public YTSNetConnectInfo(string url, byte[] postData, System.Action<MCNetConnection> didLoad)
			: base (url, postData, didLoad) {
		}
	}


    public static class YTSServerHelper
    {
        /// サーバへのURLが格納された文字列
        private static readonly string[] URL_LIST = 
		{ 	
			"http://dev1.studio.example/client/yts", 
// 甲子園で利用していたメインサーバ
			"http://api1.game.example",
// ロードバランサが作成された後にメインサーバはこちらになる。
// ロードバランサ無しでは通信できない。
			"http://api2.game.example",


			"http://dev2.studio.example/jog/yts", 
			"http://dev3.studio.example/yts", 
			"http://app.test.game.example", 
			"http://dev4.studio.example/today/yts",
			"http://app.game.example",
			"http://app.game.example",
		};

		/// 遷移を許可するURL
		private static readonly string[] VALID_URL_LIST = 
		{
			"http://dev1.studio.example/client/yts",
			"http://api1.game.example",
			"http://api2.game.example",
			"http://dev2.studio.example/jog/yts", 
			"http://dev3.studio.example/yts", 
			"http://app.test.game.example",
			"http://dev4.studio.example/today/yts",
			"http://app.ios.game.example",
			"http://app.game.example",
		};
        
        /// @brief URLを返す
        public static string ToURL(this YTSServer s)
        {
			// The enum's integer value indexes URL_LIST directly, so the list order must match the
			// enum. A value outside the list throws IndexOutOfRangeException.
			return URL_LIST[(int)s];
		}

        /// @brief URLが有効かどうか検証する
        public static bool CheckValidServer(string url)
        {
            for (int i = 0; i < VALID_URL_LIST.Length; i++)
            {
                // The comparison is exact and case-sensitive, so a trailing slash or a different
                // scheme fails the check.
                if (url.Equals(VALID_URL_LIST[i]))
                {
                    return true;
                }
            }
            return false;
        }

        public static uint[] ClientVersions(this YTSServer s)
        {
            return ImplementVersion.Client[(int)s];
        }
        public static uint OSVersion(this YTSServer s)
        {
            // Only the first entry of the server's OS table is returned.
            return ImplementVersion.OS[(int)s][0];
        }
    }
}
