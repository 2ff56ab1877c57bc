/*
 * Loads message board data and shows the board screen that fits the viewer. OnInit first requires
 * the viewed user's profile and then requests that user's message list with the locally saved
 * filter. didEnd receives the list request's result, or false if the profile step fails.
 * OnDispStart picks the owner's board or another user's board prefab depending on whether the
 * viewed user is you.
 */
using UnityEngine;
using PELDETRO.UserPage;

public class UserPageMessageBoardSController : MCScreenController 
{
	UserPageData					m_commonData;

	/// <summary>
	/// A static flag that is set to true only when your own board is shown; nothing in this class
	/// sets it back to false.
	/// </summary>
	public static bool				IsLoadedMessageBoard = false;
	
	public static UserPageMessageBoardSController Create( UserPageData data )
	{
		GameObject go								= new GameObject("MessageBoard");
		UserPageMessageBoardSController ret			= go.AddComponent<UserPageMessageBoardSController>();
		
		ret.m_commonData							= data;
		
		return ret;
	}
	
	public override void Dispose()
	{
		base.Dispose();
	}
	
	public override void OnInit( System.Action<bool> didEnd )
	{
		PELDETRO.UserPageUserInfo user 					= m_commonData.NowUserPageInfo;

		UserPageSController.RequireProfile( user, ( bool bReqProfile ) => 
		{
			// A failed profile request ends init without requesting any messages.
			if ( !bReqProfile )
			{
				didEnd( false );

				return;
			}

			PELDETRO.UserPageHelper.MessageFilterType filter	= YTSApp.SharedInstance.LocalData.Filter.MessageBoardFilterType;

			PELDETRO.UserPageHelper.RequestMessageBoardList( user.PlayerID, 0, 10, filter, didEnd );
		});
	}
	
	public override void OnDispStart()
	{
		MCUIManager.AddChild( GameObject.FindWithTag( "ScreenAnchor" ), gameObject );

		GameObject obj;
		
		if( m_commonData.NowUserPageInfo.IsSelfUser )
		{
			obj										= MCUIManager.CreateChild(gameObject, Resources.Load( "_UserPage/Screen_MessageBord" ) as GameObject );
			obj.GetComponent<Screen_MessageBoardSelf>().Init( m_commonData );

			IsLoadedMessageBoard = true;
		}
		else 
		{
			obj										= MCUIManager.CreateChild(gameObject, Resources.Load( "_UserPage/Screen_MessageBordFriend" ) as GameObject );
			obj.GetComponent<Screen_MessageBoardOther>().Init(m_commonData);
		}
	}

}
