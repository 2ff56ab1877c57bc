/*
 * Twitter side of SNSBase: login state, login with a callback URL, logout and the OAuth token and
 * secret all come from an Android Java plugin class. Create makes a child GameObject, adds this
 * component and then calls Init, and Awake first has to create the plugin handle and pass it the
 * consumer key and secret. Both request builders read the token and secret fresh through the
 * AccessToken and AccessSecret properties, so each read is a separate plugin call. Unlike the
 * Facebook component, the handle belongs to each instance.
 */
using UnityEngine;

using System;

using PELDETRO;
using PELDETRO.Net;

public class YTSTwitter : SNSBase 
{
	#region private member

	/// <summary>
	/// Null until Awake runs, so every member that calls the plugin depends on Awake having run
	/// first.
	/// </summary>
	AndroidJavaClass m_plugin;

	#endregion

	#region mono behavior
	public override TypeName Type { get { return TypeName.Twitter; } }

	public override bool IsLogin { get { return m_plugin.CallStatic<bool>( "isLogin" ) ; } }
	
	public override string DefaultTweetMessage { get { 
			RocSnsPostMessage post = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocSnsPostMessage ] as RocSnsPostMessage ;
			if (post == null) return string.Empty;
			return post.TwitterPostMessage  ; } }

	public override bool IsCanTweet { get { return m_info.IsEnableTwitterButton; } }

	public string AccessToken { get { return m_plugin.CallStatic<string>( "getAccessToken" ) ; } }

	public string AccessSecret { get { return m_plugin.CallStatic<string>( "getAccessSecret" ) ; } }

	public static YTSTwitter Create( GameObject parent )
	{
		GameObject go = new GameObject("TwitterControl");
		MCUIManager.AddChild( parent, go );
		YTSTwitter twitter = go.AddComponent<YTSTwitter>();
		twitter.Init();
		return twitter;
	}

	void Awake()
	{
		string twitter_consumar_key    = ClientDefine.TWITTER_CONSUMAR_KEY;
		string twitter_consumar_secret = ClientDefine.TWITTER_CONSUMAR_SECRET;

		m_plugin = new AndroidJavaClass( "com.dorbetor.yts.twitterplugin.TwitterPlugin" );

		// The plugin needs the consumer key and secret before login, which passes only the
		// callback URL.
		m_plugin.CallStatic( "init", twitter_consumar_key, twitter_consumar_secret ); 
	}

	public override void Login() { m_plugin.CallStatic( "login", ClientDefine.TWITTER_CALLBACK_URL ); }

	public override void Logout() { m_plugin.CallStatic( "logout" ); }

	#endregion

	#region private method

	public override ReqApiBase LoginSuccessRequest()
	{
		var req = NetCommand.REQ_API_RECEIVE_SNS_ENTRY_PRESENT.ToRequest() as ReqApiReceiveSnsEntryPresent ;

		// sns_type 0 marks Twitter here, where the Facebook component sends 1.
		req.sns_type = 0;
		// Token and secret come from two separate plugin calls.
		req.tw_oauth_token = AccessToken;
		req.tw_oauth_token_secret = AccessSecret;

		return req;
	}

	public override ReqApiBase TweetRequest( string message )
	{
		var req = NetCommand.REQ_API_POST_SNS_MESSAGE.ToRequest() as ReqApiPostSnsMessage;

		req.sns_type = 0;
		req.tw_oauth_token = AccessToken;
		req.tw_oauth_token_secret = AccessSecret;
		// The message is URL-escaped before it is stored in the request.
		req.message = WWW.EscapeURL( message );

		return req;
	}
	#endregion

	/// <summary>
	/// Login reward uses id "twitter_0" and tweet reward "twitter_1".
	/// </summary>
	public override Item LoginPresentItem { get { return GetPresentItem( "twitter_0" ); } }
	public override Item TweetPresentItem { get { return GetPresentItem( "twitter_1" ); } }
}
