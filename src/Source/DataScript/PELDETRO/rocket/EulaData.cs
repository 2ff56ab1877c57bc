/*
 * Fetches the agreement text with a GET request and stores it, decoded as UTF-16, in
 * AgreementText. The callback gets false on an error or an empty body, and the previous text is
 * then kept.
 */
using System;
using System.Text;
using MeldavelMC.Unity.Net;
using PELDETRO;

namespace PELDETRO {
	public static class EulaData {
		private const string NET_TAG = "EulaData";
		public static string AgreementText { get; private set; }

		public static void DownloadEulaFile(Action<bool> didLoad) {
			MCNetManager.SharedInstance.StartConnectGet(NET_TAG, MCDownloadDataType.EULA.GetNetPriority(), YTSNetManager.SharedInstance.ACCESS_URL_HOST + "/data/common/yts_eula.dat", MCDownloadDataType.EULA.ToString(), (con) => {
				if ( con.IsError || con.WWW.bytes.Length == 0 ) {
					didLoad(false);
					return;
				}

				AgreementText = Encoding.Unicode.GetString(con.WWW.bytes);
				didLoad(true);
			});
		}
	}
}
