/*
 * Coordinates network traffic by hooking the start and end events of MCNetManager. It sets
 * per-transfer timeouts, keeps a counted loading overlay, and stores each finished command's
 * result in NetCaches before completing the request's delegate. Server errors show a dialog and
 * then reboot, retry or return to the title scene depending on the result code. Connection
 * failures show a dialog unless the connect info opts out. It also resolves the API, CDN and other
 * hosts from version data and keeps a server clock extrapolated from the last sync.
 */
using UnityEngine;
using System;
using System.IO;
using PELDETRO;
using PELDETRO.Net;

using MeldavelMC.Unity;
using MeldavelMC.Unity.Net;

[RequireComponent(typeof(NetRequestQueue))]
[RequireComponent(typeof(MCNetManager))]
public class YTSNetManager : MonoBehaviour
{
	// ------------------------------
	// Serverとのタイムアウト時間
	public const int TIMEOUT_DURATION = 25;
	/// <summary>
	/// Voice and movie transfers get 300 seconds instead of TIMEOUT_DURATION, as chosen in
	/// WillStartConnect.
	/// </summary>
	private const int TIMEOUT_DURATION_BINARY = (60 * 5);

	// 起動APIをどのサーバーにアクセスするか
	public static YTSServer BootAccessServer;

	// ------------------------
	public static YTSNetManager SharedInstance = null;
	/// <summary>
	/// NetCaches is created in Start, so between Awake and Start SharedInstance is already set but
	/// IsReady is still false.
	/// </summary>
	public static bool IsReady {
		get {
			return (SharedInstance != null && SharedInstance.NetCaches != null);
		}
	}

	// ------------------------
	public bool IsServerDummyResponse = false;
	/// <summary>
	/// When true, NetCommandEndProc treats every finished command as a server error, even if the
	/// response succeeded.
	/// </summary>
	public bool IsAlwaysServerError = false;
    

	// ------------------------
	// アクセスサーバのホスト - version.datから取得
	string m_accessURLHost = null;
	string m_accessURLHostCDN = null;
	string m_accessURLHostPennant = null;
	string m_accessURLHostOwnerVS = null;

	/// <summary>
	/// Until ResolveAccessServer runs, the API host falls back to the boot server URL. The CDN host
	/// falls back to the API host, and through it to the boot server.
	/// </summary>
	public string ACCESS_URL_HOST { 
		get { return m_accessURLHost ?? YTSServerHelper.ToURL(BootAccessServer); }
		private set { m_accessURLHost = value; }
	}
	public string ACCESS_CDN_URL_HOST { 
		get { return m_accessURLHostCDN ?? ACCESS_URL_HOST; }
		private set { m_accessURLHostCDN = value; }
	}
	/// <summary>
	/// The pennant and owner VS hosts fall back straight to the boot server, not to a resolved API
	/// host.
	/// </summary>
	public string ACCESS_PENNANT_URL_HOST { 
		get { return m_accessURLHostPennant ?? YTSServerHelper.ToURL(BootAccessServer); }
		private set { m_accessURLHostPennant = value; }
	}
	public string ACCESS_OWNER_VS_URL_HOST { 
		get { return m_accessURLHostOwnerVS ?? YTSServerHelper.ToURL(BootAccessServer); }
		private set { m_accessURLHostOwnerVS = value; }
	}

	ulong m_serverTime;		// QA-2505
	ulong m_lastUpdateServerTime;	// web時刻と通信を同期した時間(クライアント時刻)

	/// <summary>
	/// サーバー時間
	/// </summary>
	/// <value>The server time.</value>
	public ulong ServerTime {
		get {
			// QA-2505 web時刻と通信を同期した時間(サーバー時刻)を取得し、毎回足し算する(無通信が続いても同期の遅延が起きないように)
			ulong now = MCSystem.GetUnixTimeFrom(System.DateTime.Now);
			// Example: a sync gave server time 1000 when the client clock read 500, so at client
			// time 530 this returns 1030. If the client clock is behind the sync point, the
			// elapsed time counts as 0 instead of wrapping the unsigned subtraction.
			ulong duration = (now > m_lastUpdateServerTime) ? now - m_lastUpdateServerTime : 0;
			return m_serverTime + duration;
		}
	}


	/// サーバー通信キャッシュ
	public NetCaches NetCaches { get; private set;}

	// ていき通信中にダイアログ表示で停止しないように
	public bool IsEnableLoadingDisp;

	// ------------------------
	public Action<NetRequest> WillConnectStartNetCommandEvent = null;
	public Action<bool> WillDispErrorDialogEvent;

	// ------------------------------
	public static string UserAgent {
		get {
			// Built from Unity's SystemInfo. Start also sets it as the MCNetManager header, and
			// the HTTPS path sends it too.
			return "OS("+SystemInfo.operatingSystem+") Device("+SystemInfo.deviceModel+")";
		}
	}


	// ------------------------------
	// Loading Mview 数
	int m_dispLoadingCount = 0;

	// ------------------------------
	void Awake()
	{
		SharedInstance = this;
		IsEnableLoadingDisp = true;
		IsAlwaysServerError = false;
		// An empty handler is attached so that DispErrorDialog can invoke WillDispErrorDialogEvent
		// without a null check.
		WillDispErrorDialogEvent += (bool a) => { };
		// リリースが近づいたらstatic初期化ではなく起動から切替にする
		BootAccessServer = YTSServer.AppleReview;
	}

	void Start()
	{
		MCNetManager manager = GetComponent<MCNetManager>();
		manager.EventWillStart += WillStartConnect;
		manager.EventDidEnd += DidEndConnect;
		manager.HttpHeaders["User-Agent"] = UserAgent;

		m_netRequestQueue = GetComponent<NetRequestQueue>();

		NetCaches = new NetCaches();
	}

	void OnDestroy()
	{
		MCNetManager manager = MCNetManager.SharedInstance;
		if (manager != null) {
			manager.EventWillStart -= WillStartConnect;
			manager.EventDidEnd -= DidEndConnect;
		}
		SharedInstance = null;
	}

	/// <summary>
	/// シーン移動時は、通信イベントと、通信キャッシュをリセット。
	/// リセットしないとシーン変更で通信が途中で止まる(コルーチンの phase END に失敗)現象が起きたり
	/// </summary>
	public void Reset()
	{
		m_netRequestQueue.Clear();
		MCNetManager.SharedInstance.StopAll();
		NetCaches.ClearAll();
		WillConnectStartNetCommandEvent = null;
		// Reset lowers the loading count by at most one.
		DispNowLoading(false);
	}

	/// <summary>
	/// 起動はversion.datからアクセス先URLを返して頂いて切り替える
	/// </summary>
	/// <param name="versionInfo">Version info.</param>
	public bool ResolveAccessServer(Tm_version_list_list versionInfo)
	{
		//文字列末尾の"/"を除いている
		ACCESS_URL_HOST = versionInfo.host_api.Substring (0, versionInfo.host_api.Length - 1);
		// An empty host string makes Substring throw, because the length becomes -1. Only the API
		// host is then checked against the allow list.
		ACCESS_CDN_URL_HOST = versionInfo.host_cdn.Substring (0, versionInfo.host_cdn.Length - 1);
		ACCESS_PENNANT_URL_HOST = versionInfo.pennant_api.Substring(0, versionInfo.pennant_api.Length - 1);
		ACCESS_OWNER_VS_URL_HOST = versionInfo.owner_vs_api.Substring (0, versionInfo.owner_vs_api.Length - 1);
		
		// バージョンファイルに書かれているURLがホワイトリストにあるかどうか
		return YTSServerHelper.CheckValidServer(ACCESS_URL_HOST);
	}

	public void UpdateServerTime(ulong serverTimeUT)
	{
		m_serverTime = serverTimeUT;
		m_lastUpdateServerTime = MCSystem.GetUnixTimeFrom(System.DateTime.Now);
	}

	/// <summary>
	/// 現在の鯖時間が startTime～endTime のあいだかどうか
	/// </summary>
	public bool IsDuringThePeriod(ulong startTime, ulong endTime)
	{
		// Both ends are inclusive: with start 100 and end 200, server times 100 through 200 give
		// true.
		return startTime <= ServerTime && !(ServerTime > endTime);
	}
	
    // サーバー接続
	public void Connect(NetRequest request)
    {
		// 接続開始イベント
		if( WillConnectStartNetCommandEvent != null ) {
			WillConnectStartNetCommandEvent( request );
		}

		// The request is queued first. The checks below only decide whether NoahHandler also sends
		// the player ID.
		m_netRequestQueue.Enqueue(request);

		// サービス終了時、またはサービス終了確認APIではID送信しない
		if (LoginControll.IsEndOfService || request.API.Command == NetCommand.REQ_API_IS_END_OF_SERVICE) {
			return;
		}
		// プレイヤーIDが確定していなければ送信しない
		if (!YTSApp.SharedInstance.MyUser.IsFixedPlayerId) {
			return;
		}
		NoahHandler noah = NoahHandler.SharedInstance;
		if (noah.IsNeedSendID) {
			noah.ConnectToSendID();
		}
    }

	/// <summary>
	/// 通信開限時のコールバック
	/// </summary>
	/// <param name="info">Con.</param>
	public void WillStartConnect(MCNetConnectInfo info)
	{
		// 終了時間は取りあえずAPIサーバーアクセス時の制限時間
		// プレイ動画の転送とか受け取りなどに時間が掛かるので限界ギリギリを返す(CDNはback)
		
		// バイナリは５分
		if (info.DataType == MCDownloadDataType.Voice.ToString() || 
			info.DataType == MCDownloadDataType.Movie.ToString()) {
			info.TimeoutDuration = TIMEOUT_DURATION_BINARY;
		} else {
			info.TimeoutDuration = TIMEOUT_DURATION;
		}
		
		// データダウンロードロード中はロード画面を制御しない
		if (info.DataType == MCDownloadDataType.Movie.ToString() ||
			info.DataType == MCDownloadDataType.Version.ToString() ||
			info.DataType == MCDownloadDataType.File.ToString()) {
			// Movie, version and file downloads skip the overlay. Voice downloads still show it,
			// though they share the long timeout.
			return;
		}
		
		// TodoRequestInfo で飛ばす場合はダイアログ出さない
		var todoRequestInfo = info as NetConnectCommandInfo;
		// A connect info that is not a NetConnectCommandInfo always shows the overlay. A command
		// request shows it only when IsDispNowLoading is set.
		if (todoRequestInfo == null || todoRequestInfo.Request.IsDispNowLoading) {
			DispNowLoading(true);
		}
	}

	// 接続終了時のコールバック
	void DidEndConnect(MCNetConnection con, Action didEndDelegate)
	{
		DispNowLoading(false);

		if (con == null || con.IsError) {
			// A null connection is passed on as null info, which makes ConnectErrorProc show the
			// dialog.
			ConnectErrorProc(con != null ? con.Info : null, didEndDelegate);
			return;
		}
		
		// ファイルデータならここで処理終了
		if (con.Info.DataType != MCDownloadDataType.Command.ToString()) {
			didEndDelegate();
			return;
		}

		// バイナリコマンドはこの後処理を継続
		var connectInfo = con.Info as NetConnectCommandInfo;
		// Only command transfers reach here, and their info is expected to be a
		// NetConnectCommandInfo that carries the original NetRequest.
		NetRequest baseRequest = connectInfo.Request;
		NetResponse baseResponse = baseRequest.ReceiveResult(con);

		NetCommandEndProc(baseRequest, baseResponse, didEndDelegate);
	}

	/// <summary>
	/// HTTPS通信が終わった後処理
	/// </summary>
	public void DidEndConnectHttps(NetRequest request, byte[] data, Action didEndDelegate)
	{
		DispNowLoading(false);
		// データが取れなかった→通信失敗
		if(data == null) {
			// 通信失敗
			ConnectErrorProc(new MCNetConnectInfo(String.Empty,null), didEndDelegate);
			return;
		}

		NetResponse response = request.ReceiveResultFromHttps(data);
		NetCommandEndProc(request, response, didEndDelegate);
	}

	/// <summary>
	/// 通信が成功したときの共通処理
	/// </summary>
	void NetCommandEndProc(NetRequest request, NetResponse response, Action didEndDelegate)
	{
		// Serverからのコマンドの結果をResultCacheへ保存し、
		// 各ViewのModelやPresenterにデータを行き渡らせる
		try {
			NetCaches.Update(request.API.Command, response.ResultBase, response.ResultObjects);
		}
		catch (Exception e) {
			Debug.LogError("通信キャッシュ更新に失敗\n" + e.Message + "\n" + e.StackTrace);
			// When the cache update fails, the response is marked as a server error, the app
			// enters the fatal error state, and didEndDelegate is not called.
			response.ForceServerError();
			YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal, null);
			return;
		}
			
		// サーバーからレスポンスがあった時に次APIコール時刻をサーバータイムから再計算
		// レスポンスがエラーコードでも、時刻が更新されていればこちらも更新
		// QA-5125自然回復とかの回復タイマの調整
		if (IsAlwaysServerError || response.IsServerError) {
			MCUIManager.SharedInstance.UnlockBlockBegin();
			// UnlockBlockBegin is paired with UnlockBlockEnd in the dialog callback. Other command
			// transfers are stopped, and recovery runs only after the dialog closes.
			MCNetManager.SharedInstance.StopForDataType(MCDownloadDataType.Command.ToString());
			var resCode = request.Response.ResultCode;
			DispErrorDialog(GetSerErrorMessage(resCode), 
				() => {
				MCUIManager.SharedInstance.UnlockBlockEnd();
				ServerErrorProc(resCode, didEndDelegate);
			});
		}
		else {
			request.API.UpdateNextTime();
			didEndDelegate();
		}
	}
	
	void ServerErrorProc(ServerResultCode resCode, Action didEndDelegate)
	{
		if (YTSApp.IsBatchMode) {
			// In batch mode no recovery runs and the delegate is completed directly.
			didEndDelegate();
			return;
		}

		// エラーが発生したら、エラーが決定した各種復旧方法を実行
		// 現在のシーンがなにかによって処理が違うため、ここでは処理を分岐させる
		switch (resCode.ToRecoverType()) {
		// Reboot
		case RecoverType.Reboot:
		case RecoverType.Maintenance:
		case RecoverType.AppUpdate:
			// Reboot, maintenance and app update codes reboot without calling didEndDelegate.
			YTSApp.SharedInstance.Reboot();
			break;
				
		// リトライ
		case RecoverType.Retry:
			didEndDelegate();
			break;
			
		// Title画面遷移
		case RecoverType.Title:
			var screenNavi = YTSScreenNavigator.SharedInstance;
			YTSScene currScene = screenNavi.NowScene;
			// Only the title and option scenes complete the delegate here. The reboot and
			// title-transition branches leave it uncalled.
			if (YTSScene.Title == currScene || YTSScene.Option == currScene) {
				// タイトル、オプション中なら特にすることなくリトライ
				didEndDelegate();
			}
			else
				if(YTSScene.None == currScene) {
				// ロード中なら再起動
				YTSApp.SharedInstance.Reboot();
			}
			else {
				// Title画面へ遷移
				// 全キャッシュをクリア && Modelなどもすべてクリア && Titleに飛ばす
				screenNavi.GoToSceneTitle();
			}
			break;
				
		default:
			// Unknown recover types are logged, and didEndDelegate is not called.
			Debug.LogError("[YTSNetManager] ERROR !! unknown recover type : " + resCode.ToRecoverType());
			break;
		}
	}



	/// <summary>
	/// 接続失敗時の処理
	/// </summary>
	void ConnectErrorProc(MCNetConnectInfo baseInfo, Action didEndDelegate)
	{
		// エラーダイアログ抑止が設定されている場合はダイアログ出さない
		var ytsInfo = baseInfo as YTSNetConnectInfo;
		// Null info, or any info that is not a YTSNetConnectInfo, shows the dialog. Only a
		// YTSNetConnectInfo with IsDispErrorDialog set to false skips it.
		if (ytsInfo == null || ytsInfo.IsDispErrorDialog) {
			MCUIManager.SharedInstance.UnlockBlockBegin();
			DispErrorDialog(Localization.instance["SYSTEM_ERROR_NET_CONNECT"], 
				() => { 
				MCUIManager.SharedInstance.UnlockBlockEnd();
				didEndDelegate();
			});
		}
		else{
			didEndDelegate();
		}
	}

	/// <summary>
	/// エラーダーアログ表示
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="didEnd">Did end.</param>
	void DispErrorDialog(string message, Action didEnd)
	{
		if (YTSApp.IsBatchMode) {
			didEnd();
			return;
		}

		// Listeners get true when the dialog opens and false when it closes, before didEnd runs.
		WillDispErrorDialogEvent(true);
		CommonDialogFactory.CreateSystemErrorWithClose().
			Init(message, () => {
			WillDispErrorDialogEvent(false);
			didEnd();
		});
	}

	/// <summary>
	/// 通信エラーメッセージ(デバッグか,ユーザー用か切替可能)
	/// </summary>
	string GetSerErrorMessage(ServerResultCode resCode)
	{
		// 詳細エラー
		if (YTSNetManager.BootAccessServer == YTSServer.Local) {
			// Only the local server shows the debug form of the result code. Every other server
			// shows the user description.
			return resCode.ToDebugString();
		}
		else{
			// ユーザー向けエラー
			return resCode.ToDescription();
		}
	}


	/// <summary>
	/// ローディング表示の切替
	/// </summary>
	void DispNowLoading(bool bOn)
	{
		if (bOn) {
            if (IsEnableLoadingDisp)
            {
                View_NowLoading.SharedInstance.IsVisibleLock = true;
				m_dispLoadingCount++;
			}
		}
		else {
			// Example: two starts raise the count to 2, two ends bring it back to 0, and any
			// further end is ignored. Starts made while IsEnableLoadingDisp is false are not
			// counted.
			if (m_dispLoadingCount > 0 ) {
                View_NowLoading.SharedInstance.IsVisibleLock = false;
				m_dispLoadingCount--;
			}
		}
	}

	/// <summary>
	/// API用サーバーが不正な場合のエラーダイアログ
	/// </summary>
	public static void DispInvalidROErrorDialog(Action didEnd = null)
	{
        CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["APPError_InvalidServerRO"], didEnd);
    }

	// ---------------------------------------------
	// リクエスト制御
	// 接続待ち中のリクエスト
	NetRequestQueue m_netRequestQueue;
}
