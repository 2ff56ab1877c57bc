/*
 * Facebook side of SNSBase: login state, login, logout and the access token all come from a static
 * Android Java plugin class, and the server requests it builds carry that token. Create makes a
 * child GameObject, adds this component and then calls Init, so Awake has to create and initialise
 * the Java class handle before IsLogin, Login or the request builders use it. The handle is
 * static, so every instance shares it and each Awake replaces it.
 */
using UnityEngine;

using System;

using PELDETRO;
using PELDETRO.Net;

public class YTSFacebook : SNSBase
{
	public override TypeName Type { get { return TypeName.Facebook; } }
	
	public override bool IsLogin { get { return m_plugin.CallStatic<bool>( "isLogin" ) ; } }

	public override string DefaultTweetMessage { get {
		// The post text comes from the cached server object; an empty string is returned if the
		// cache holds none of that type.
		RocSnsPostMessage post = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocSnsPostMessage ] as RocSnsPostMessage ;
		if (post == null) return string.Empty;
		return post.FacebookPostMessage ; } }

	public override bool IsCanTweet { get { return m_info.IsEnableFacebookButton; } }

	public override void Login() { m_plugin.CallStatic( "login" ); }

	public override void Logout() { m_plugin.CallStatic( "logout" ); }
	
	static AndroidJavaClass m_plugin = null;
	
	#region mono methods

	public static YTSFacebook Create( GameObject parent )
	{
		GameObject go = new GameObject("FacebookControl");
		MCUIManager.AddChild( parent, go );
		YTSFacebook facebook = go.AddComponent<YTSFacebook>();
		facebook.Init();
		return facebook;
	}

	void Awake()
	{
		string appId          = ClientDefine.FACEBOOK_APP_ID;
		
		m_plugin = new AndroidJavaClass( "com.dorbetor.yts.facebookplugin.FacebookPlugin" );
		m_plugin.CallStatic( "init", appId );
	}
	
	#endregion
	
	#region private method

	public override ReqApiBase LoginSuccessRequest()
	{
		var req = NetCommand.REQ_API_RECEIVE_SNS_ENTRY_PRESENT.ToRequest() as ReqApiReceiveSnsEntryPresent;
		// sns_type 1 marks Facebook here, where the Twitter component sends 0.
		req.sns_type = 1;
		
		// The token is read from the plugin each time the request is built, not cached.
		req.fb_access_token    = m_plugin.CallStatic<string>( "getAccessToken"  );

		return req;
	}
	
	public override ReqApiBase TweetRequest( string message )
	{
		var req = NetCommand.REQ_API_POST_SNS_MESSAGE.ToRequest() as ReqApiPostSnsMessage;

		req.sns_type = 1;
		req.fb_access_token    = m_plugin.CallStatic<string>( "getAccessToken" );
		// The message is URL-escaped before it is stored in the request.
		req.message = WWW.EscapeURL( message ) ;
		
		return req;
	}
	#endregion

	/// <summary>
	/// Login reward uses id "facebook_0" and tweet reward "facebook_1", both looked up in the
	/// shared SNS present list.
	/// </summary>
	public override Item LoginPresentItem { get { return GetPresentItem( "facebook_0" ); } }
	public override Item TweetPresentItem { get { return GetPresentItem( "facebook_1" ); } }
}
