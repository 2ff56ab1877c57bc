/*
 * Abstract base for SNS components: subclasses supply plugin-backed login, logout, requests and
 * reward ids, and the base keeps the cached RocSnsInfo current. Init takes the cached info and
 * subscribes to the static change event, and OnDestroy unsubscribes, so Init must be called once
 * after the component is added.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public abstract class SNSBase : MonoBehaviour 
{
	public System.Action DidLoginSuccessEvent;

	#region private member

	protected RocSnsInfo m_info;
	Tm_sns_cooperation_prize_list_list[] m_presentList;
	#endregion

	#region abstract member
	protected enum LoginStatus {
		None	=	0,
		LoginStart,
		Login,
		Error
	}

	public enum TypeName {
		Twitter,
		Facebook
	}

	public abstract TypeName Type { get; }
	public abstract bool IsLogin { get; }
	public abstract string DefaultTweetMessage { get; }
	public abstract bool IsCanTweet { get; }

	public abstract void Login();
	public abstract void Logout();

	public abstract ReqApiBase LoginSuccessRequest();
	public abstract ReqApiBase TweetRequest( string message );

	public abstract Item LoginPresentItem{ get; }
	public abstract Item TweetPresentItem{ get; }
	
	#endregion
	
	protected void Init()
	{
		RocSnsInfo result = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocSnsInfo ] as RocSnsInfo ;
		m_info = result;
		// The static event holds this component until OnDestroy removes the handler.
		RocSnsInfo.DidChangeEvent += DidChangeRocSnsInfo;
	}

	void OnDestroy()
	{
		RocSnsInfo.DidChangeEvent -= DidChangeRocSnsInfo;
		DidLoginSuccessEvent = null;
	}

	public void TweetSuccess()
	{
	}
	
	#region private method

	void DidLoginSuccess( string message ) 
	{ 
		// The string argument is ignored; only the subscribed handlers, if any, are invoked.
		if( DidLoginSuccessEvent != null ) DidLoginSuccessEvent() ;
	}

	void DidChangeRocSnsInfo( RocSnsInfo ro ) 
	{
		m_info = ro ; 
	}

	/// <summary>
	/// Offers the tweet reward once logged in and the login reward before that.
	/// </summary>
	public Item PresentItem { get { return IsLogin? TweetPresentItem: LoginPresentItem; } }

	protected Item GetPresentItem( string id )
	{
		// Loaded on first use and then reused for every later lookup.
		if( m_presentList == null )
			m_presentList = YTSParams.GetSnsPresentList();
		
		var p = System.Array.Find( m_presentList, i =>  i.sns_cooperation_id == id ); 
		// Only the first prize slot of the matching entry is turned into the item.
		return new Item( p.item_prize_id_0, p.item_prize_count_0 );
	}

	#endregion
}
