/*
 * Screen controller for a user's album. Create makes a host object that holds the shared user page
 * data. OnInit loads the profile and then the album before reporting the result. OnDispStart
 * attaches the host under the screen anchor and builds the album screen from its prefab.
 */
using UnityEngine;

public class UserPageAlbumSController : MCScreenController
{
    private UserPageData m_commonData;

    public static UserPageAlbumSController Create( UserPageData data )
    {
        var go = new GameObject( "Album" );
        var controller = go.AddComponent<UserPageAlbumSController>();
        controller.m_commonData = data;
        return controller;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void OnInit( System.Action<bool> didEnd )
    {
        var user = m_commonData.NowUserPageInfo;

        UserPageSController.RequireProfile( user, ( bool bReqProfile ) =>
            {
                // A failed profile request ends init with false, and the album is then never
                // requested.
                if( bReqProfile == false ) { didEnd( false ); return; }
                UserPageSController.RequireAlbum( user, didEnd );
            } );
    }

    public override void OnDispStart()
    {
        // Anchor
        MCUIManager.AddChild( GameObject.FindWithTag( "ScreenAnchor" ), gameObject );
        var go = MCUIManager.CreateChild( gameObject, Resources.Load( "_UserPage/Screen_UserPageAlbum" ) as GameObject );
        go.GetComponent<Screen_UserPageAlbum>().Init( m_commonData );
    }
}
