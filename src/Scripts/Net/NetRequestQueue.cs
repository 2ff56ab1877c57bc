/*
 * A MonoBehaviour that sends queued NetRequests one at a time from Update. It waits while the
 * current request is connecting and skips dequeued requests that are no longer connecting.
 */
using System.Collections.Generic;
using UnityEngine;
using MeldavelMC.Unity.Net;

namespace PELDETRO.Net
{
	/// <summary>
	/// APIリクエストの送信待ち
	/// 
	/// 1件ずつ順番に送る(前のリクエストが完了してから次を送る)
	/// </summary>
	public class NetRequestQueue : MonoBehaviour
	{
		readonly Queue<NetRequest> m_queue = new Queue<NetRequest>();
		NetRequest m_current;

		public void Enqueue(NetRequest request)
		{
			m_queue.Enqueue(request);
		}

		public void Clear()
		{
			m_queue.Clear();
			m_current = null;
		}

		void Update()
		{
			if (m_current != null && m_current.IsConnecting) {
				return;
			}
			m_current = null;
			while (m_current == null && m_queue.Count > 0) {
				var request = m_queue.Dequeue();
				// Requests that have already ended, or were never prepared, are dropped here
				// without being sent.
				if (request.IsConnecting) {
					m_current = request;
				}
			}
			if (m_current == null) {
				return;
			}
			// Captured so the HTTPS callback ends this request even if Clear resets m_current.
			var sending = m_current;
			if (sending.API.IsSecure) {
				// HTTPSは専用の接続で送る
				gameObject.AddComponent<YTSHttpsConnection>().ConnectToServer(sending.API, res => sending.End(res));
			}
			else {
				MCNetManager.SharedInstance.StartConnect(sending.CreateConnectInfo());
			}
		}
	}
}
