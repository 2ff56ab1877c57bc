/*
 * Runs one API call from start to end. PrepareConnect stores the API and the completion callback
 * and marks the request as connecting. A sender then either builds a POST connection with
 * CreateConnectInfo or sends the request over HTTPS. Received bytes become a NetResponse through
 * ReceiveResult or ReceiveResultFromHttps, which also passes any server time to the net manager.
 * End finishes the call once and gives the response to the callback.
 */
using System;
using System.Text;
using MeldavelMC.Unity;
using MeldavelMC.Unity.Net;

namespace PELDETRO.Net
{
	/// <summary>
	/// APIリクエスト1回分の通信
	/// 
	/// ReqApiBase を送り、NetResponse を受け取って完了通知する
	/// </summary>
	public class NetRequest
	{
		public const string NET_TAG = "NetRequest";

		Action<NetResponse> m_didEnd;

		public ReqApiBase API { get; private set; }
		public NetResponse Response { get; private set; }
		/// <summary>送信してから完了通知するまで true</summary>
		public bool IsConnecting { get; private set; }
		/// <summary>通信中ローディング表示を行うか</summary>
		public bool IsDispNowLoading { get; set; }

		/// <summary>
		/// 送信準備。パラメータが不正なら false
		/// </summary>
		public bool PrepareConnect(ReqApiBase api, Action<NetResponse> didEnd)
		{
			API = api;
			m_didEnd = didEnd;
			Response = null;
			IsDispNowLoading = true;
			IsConnecting = true;
			return api != null && api.IsValid();
		}

		/// <summary>
		/// 接続情報 : POST {ACCESS_URL_HOST}/api/{ApiName}、本文は ToPostData
		/// </summary>
		public NetConnectCommandInfo CreateConnectInfo()
		{
			string url = YTSNetManager.SharedInstance.ACCESS_URL_HOST + "/api/" + API.ApiName;
			// When the connection completes it calls End(null), which keeps any Response already
			// stored by ReceiveResult or otherwise records a connect error.
			var info = new NetConnectCommandInfo(this, url, Encoding.UTF8.GetBytes(API.ToPostData()), con => End(null));
			info.Tag = NET_TAG;
			info.DataType = MCDownloadDataType.Command.ToString();
			info.Priority = MCDownloadDataType.Command.GetNetPriority();
			return info;
		}

		public NetResponse ReceiveResult(MCNetConnection con)
		{
			return Receive(con != null && !con.IsError ? con.ResponseData : null);
		}

		public NetResponse ReceiveResultFromHttps(byte[] data)
		{
			return Receive(data);
		}

		NetResponse Receive(byte[] data)
		{
			Response = new NetResponse(API != null ? API.Command : default(NetCommand), data);
			var net = YTSNetManager.SharedInstance;
			foreach (var i in Response.ResultObjects) {
				var time = i.Value as RocServertime;
				if (time != null && net != null) {
					net.UpdateServerTime(time.ServerTime);
				}
			}
			return Response;
		}

		/// <summary>
		/// 通信完了。応答が無ければ(接続失敗)接続エラーの応答で終える
		/// </summary>
		public void End(NetResponse response)
		{
			// This check makes End run once; any later call returns without calling back.
			if (!IsConnecting) {
				return;
			}
			// Uses the given response first, then one already received, and only then a
			// NetResponse with null data, which marks a connect error.
			Response = response ?? Response ?? new NetResponse(API != null ? API.Command : default(NetCommand), null);
			IsConnecting = false;
			if (m_didEnd != null) {
				m_didEnd(Response);
			}
		}
	}
}
