/*
 * Loads a user's history and then shows the record screen. Create builds a new GameObject that
 * holds the controller, the shared page data and the self-info cache. OnInit asks
 * UserPageSController.RequireHistory for the data. It reports false if the request fails or if the
 * controller was destroyed while waiting. OnDispStart, which runs after a successful init,
 * attaches the object under the ScreenAnchor-tagged object and builds the record screen prefab
 * from the page data.
 */
using UnityEngine;
using PELDETRO.UserPage;

namespace PELDETRO.UserPage.History
{
	public class UserPageRecordSController : MCScreenController 
	{
		UserPageData						commonData;
		UserPageUserInfo					selfInfoCache;

		public static UserPageRecordSController Create( UserPageData data, UserPageUserInfo selfInfoCache )
		{
			GameObject go							= new GameObject( "Record" );
			UserPageRecordSController ret			= go.AddComponent<UserPageRecordSController>();
			
			ret.commonData							= data;
			ret.selfInfoCache						= selfInfoCache;
			
			return ret;
		}
		
		public override void Dispose()
		{
			base.Dispose();
		}
		
		public override void OnInit( System.Action<bool> didEnd )
		{
			UserPageSController.RequireHistory( commonData, selfInfoCache, (bool bSuccess) => 
			{
				if( !bSuccess || IsDestroyed )
				{
					didEnd(false);
					return;
				}
				
				didEnd(true);
			});
		}
		
		public override void OnDispStart()
		{
			MCUIManager.AddChild( GameObject.FindWithTag( "ScreenAnchor" ), gameObject );
			
			GameObject obj							= MCUIManager.CreateChild( gameObject, Resources.Load( "_UserPage/Screen_UserPageRecord" )as GameObject );
			obj.GetComponent<Screen_UserPageRecord>().Init( commonData );
		}
	}
}
