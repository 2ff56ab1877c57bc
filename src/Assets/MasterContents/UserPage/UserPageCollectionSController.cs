/*
 * Screen controller for a user's collection. OnInit makes sure collection info is loaded on the
 * shared user page data, reusing it if present. OnDispStart then places the host under the screen
 * anchor and builds the collection screen from its prefab with that data.
 */
using UnityEngine;
using PELDETRO.Net;


public class UserPageCollectionSController : MCScreenController
{
    private UserPageData m_commonData;

    public static UserPageCollectionSController Create( UserPageData data )
    {
        var go = new GameObject( "Collection" );
        var controller = go.AddComponent<UserPageCollectionSController>();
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

        // ”»’vÏ‚È‚ç‚»‚Ì‚Ü‚Üdid’T
        if( user.CollectionInfo != null ) { didEnd( true ); return; }

        // Š±¿‚È‚ç‹æ¯Ï‚Ý‚©‚çÄæ“¾‚µ‚Ä‚«‚Ä–Ê“W•B
        PELDETRO.UserPageHelper.RequestCollection( user.PlayerID, ( bool bSuccess ) =>
            {
                // After a successful request, the cached response is wrapped into collection info
                // on the user record, so later visits skip the request. A missing response shows
                // the error dialog and reports failure.
                if( bSuccess )
                {
                    var ro = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocPennantCollection ] as RocPennantCollection;
                    if( ro == null ) { YTSNetManager.DispInvalidROErrorDialog( null ); didEnd( false ); return; }
                    user.CollectionInfo = new PELDETRO.CollectionInfo( ro );
                }
                didEnd( bSuccess );
            } );
    }

    public override void OnDispStart()
    {
        // Anchor
        MCUIManager.AddChild( GameObject.FindWithTag( "ScreenAnchor" ), gameObject );
        var go = MCUIManager.CreateChild( gameObject, Resources.Load( "_UserPage/Screen_UserPageCollection" ) as GameObject );
        go.GetComponent<Screen_UserPageCollection>().Init( m_commonData );
    }
}
