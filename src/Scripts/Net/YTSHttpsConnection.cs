/*
 * Sends one API request as a form-encoded HTTPS POST through UniWeb and passes the raw reply to
 * YTSNetManager.DidEndConnectHttps, so caching, error dialogs and the loading overlay follow the
 * same path as other requests. ConnectToServer prepares the NetRequest and starts the Connect
 * coroutine. The success path and the coroutine's failure paths end with the component destroying
 * itself, so each instance serves one request.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;

// iOSでhttpsで繋がらない件
// 他OSから送信されたPOSTデータが消滅、
// 定期的に送信されるpingなどはレスポンスが帰ってくるが、明示的に送信したデータのみレスポンスが帰ってこない
// 送信が失敗しているのか、レスポンス待ちで止まっているのか、原因がよくわからない
// iOSのバージョンによるのか不明
// 他ゲームではpost,getの通信でhttps通信に何らかの問題があり、このクラスにhttps通信を切り出している模様
// https://groups.google.com/forum/?fromgroups#!topic/unitygameengine/VzQ02g34XlE
public class YTSHttpsConnection : MonoBehaviour
{
	public bool IsBusy { get; private set;}
	
	void Awake()
	{
		IsBusy = false;
	}
	
	public void ConnectToServer(ReqApiBase api, Action<NetResponse> callback)
	{
		// While a request is in flight, further calls return at once and their callback is never
		// invoked.
		if(IsBusy)
			return;
		
		IsBusy = true;

		var request = new NetRequest();
		bool isPrepared = request.PrepareConnect(api, obj => {
		});
		if(!isPrepared) {
			ErrorProc (request, callback);
			return;
		}
		
		StartCoroutine( Connect(request, callback) );
	}
	
	IEnumerator Connect(NetRequest baseRequest, Action<NetResponse> callback)
	{
		var info = baseRequest.CreateConnectInfo ();
		YTSNetManager.SharedInstance.WillStartConnect(info);
		UniWeb.HTTP.Response response = null;
		using (var request = new UniWeb.HTTP.Request("POST", info.Url)) {
			request.bytes = info.GetPostData();
			// The 25 second limit is checked once per frame while polling. When it runs out, the
			// request is aborted and handled as a connection failure.
			var timeout = DateTime.Now.AddSeconds(25.0);
			request.SetHeader("Content-Type", "application/x-www-form-urlencoded");
			request.SetHeader("Accept", "*/*");
			request.SetHeader("User-Agent", YTSNetManager.UserAgent);
			request.Send();
			
			while (!request.isDone) {
				if (DateTime.Now > timeout) {
					request.Abort();
					IsBusy = false;
					ErrorProc(baseRequest, callback);
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}
			IsBusy = false;

			if (request.exception != null) {
				ErrorProc(baseRequest, callback);
				yield break;
			}
			response = request.response;
		}
		// Any status other than 200 goes through the same error path as a timeout.
		if(response.status != 200) {
			ErrorProc(baseRequest, callback);
			yield break;
		}

		YTSNetManager.SharedInstance.DidEndConnectHttps(baseRequest, response.bytes, () => {
			callback( baseRequest.Response );
		});
		
		// 役目が終わったので消滅
		Destroy(this);
	}

	void ErrorProc(NetRequest request, Action<NetResponse> callback)
	{
		YTSNetManager.SharedInstance.DidEndConnectHttps (request, null, () => {
			// Null data makes DidEndConnectHttps show the connection error dialog before the
			// callback gets the result built from null.
			callback(request.ReceiveResultFromHttps(null));
		});
		// 役目が終わったので消滅
		Destroy(this);
	}
}
