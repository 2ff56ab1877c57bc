/*
 * Wraps the base connection info for one API command, adding the NetRequest that created it and a
 * public accessor for the POST body bytes.
 */
using System;
using MeldavelMC.Unity.Net;

namespace PELDETRO.Net
{
	/// <summary>
	/// API(コマンド)通信の接続情報 : 送信元の NetRequest を持つ
	/// </summary>
	public class NetConnectCommandInfo : YTSNetConnectInfo
	{
		public NetRequest Request { get; private set; }

		public NetConnectCommandInfo(NetRequest request, string url, byte[] postData, Action<MCNetConnection> didLoad)
			: base(url, postData, didLoad)
		{
			Request = request;
		}

		/// <summary>送信データ(ReqApiBase.ToPostData の UTF-8)</summary>
		public byte[] GetPostData()
		{
			return PostData;
		}
	}
}
