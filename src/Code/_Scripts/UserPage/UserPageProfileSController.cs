/*
 * Loads the viewed user's profile and then shows the profile screen. OnInit passes its completion
 * straight to UserPageSController.RequireProfile. OnDispStart builds the profile prefab from the
 * shared page data and then checks for the first-visit explanation for the user page.
 */
using UnityEngine;
using PELDETRO.UserPage;

public class UserPageProfileSController : MCScreenController 
{
	UserPageData					m_commonData;

	public static UserPageProfileSController Create( UserPageData data )
	{
		GameObject go								= new GameObject("Profile");
		UserPageProfileSController ret				= go.AddComponent<UserPageProfileSController>();
		
		ret.m_commonData							= data;
		
		return ret;
	}
	
	public override void Dispose()
	{
		base.Dispose();
	}
	
	public override void OnInit( System.Action<bool> didEnd )
	{
		PELDETRO.UserPageUserInfo user					= m_commonData.NowUserPageInfo;

		UserPageSController.RequireProfile( user, didEnd );
	}

	public override void OnDispStart()
	{
		MCUIManager.AddChild( GameObject.FindWithTag( "ScreenAnchor" ), gameObject );
		GameObject obj								= MCUIManager.CreateChild(gameObject, Resources.Load( "_UserPage/Screen_UserPageProfile" ) as GameObject );
		obj.GetComponent<Screen_UserPageProfile>().Init(m_commonData);

		PELDETRO.FirstDescriptHelper.CheckDisp( PELDETRO.FirstDescriptType.UserPage, gameObject );
	}

}
