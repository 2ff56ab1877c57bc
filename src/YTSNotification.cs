using UnityEngine;
using PELDETRO.Net;
using MeldavelMC.Unity;

/// <summary>
/// プッシュ通知
/// </summary>
public class YTSNotification : MonoBehaviour
{
    #region シングルトン処理

	public static YTSNotification SharedInstance { get; private set; }
	public bool bToken = false;

	public void Awake()
	{
		SharedInstance = this;

		// ローカル通知初期化
		CrearNotifications();

	}

	#endregion

	private void OnApplicationPause( bool bEvent )
	{
		if( bEvent == true ) {
			return;
		}

		// ローカル通知初期化
		CrearNotifications();
	}
	
	private void OnApplicationQuit()
	{

	}
	
	/// <summary>
	/// プッシュ通知初期化
	/// </summary>
	public void InitTypes()
	{	
#if UNITY_ANDROID
		// プッシュ通知登録
		AndroidJavaObject GCMPlugin = new AndroidJavaObject("com.dorbetor.yts.gcmplugin.GCMPlugin");
		GCMPlugin.Call("Register", ClientDefine.GCM_REGISTER_ID );

#else

#endif
    }

	/// <summary>
	/// プッシュ通知トークンの更新
	/// </summary>
	public void UpdateDeviceToken()
	{	
		// 初回実行
		if( bToken == true ) {
			return;
		}

		RocPlayerSync player = YTSApp.SharedInstance.MyUser.Info.Static;
		
		if( player == null ) {
			return;
		}
			
        // ママロにトークン登録
#if UNITY_ANDROID
		// プッシュ通知トークン取得
		AndroidJavaObject GCMPlugin = new AndroidJavaObject("com.dorbetor.yts.gcmplugin.GCMPlugin");
		string token = GCMPlugin.Call<string>("GetRegistrationId");
		
		if( token == null ) {
			return;
		}

		// プッシュ通知トークン更新リクエスト
		 UpdateDeviceTokenReq( token );

		 // ママロトークン取得
		 AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 AndroidJavaObject Activity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		 string PlayerId = player.PlayerId.ToString();
		 string ConsumerKey = ClientDefine.PNOTE_APP_ID;
		 string ConsumerSecret = ClientDefine.PNOTE_CONSUMER_SECRET;
		 string ExternalPlayerId = NoahUnity.Noah.Instance.GetNoahID();
 
		 Activity.Call("RegistDevicePnote", token, PlayerId, ConsumerKey, ConsumerSecret, ExternalPlayerId);

		 bToken = true;

#else

#endif
	}

	/// <summary>
	/// プッシュ通知トークンの更新リクエスト
	/// </summary>
    public void UpdateDeviceTokenReq( string token )
	{
		AppLogger.Write("[YTSNotification] UpdateDeviceToken Start : " + token);

		var req = NetCommand.REQ_API_PUSH_NOTIFICATION_UPDATE_DEVICE_TOKEN.ToRequest()
		as ReqApiPushNotificationUpdateDeviceToken;
		
		req.device_token = token;
		
		req.ConnectToServer( ( PELDETRO.Net.NetResponse res ) =>
		{
			AppLogger.Write("[YTSNotification] UpdateDeviceToken  End : bError = " + res.IsError.ToString());
		});
	}

	/// <summary>
	/// ローカル通知のクリア
	/// </summary>
	public void CrearNotifications()
	{
	}
}
