/*
 * Builds and shows the starting-lineup screen on a user page. Create makes the GameObject and
 * stores the shared page data. OnInit fetches the profile, then the team members. OnDispStart
 * attaches the screen under the anchor and loads the fielder or pitcher prefab, depending on the
 * current mode.
 */
using UnityEngine;

/// <summary>
/// ユーザーページ: スタメン(野手オーダー・投手オーダー)の画面
/// </summary>
public class UserPageTeamInfoSController : MCScreenController
{
    private UserPageData m_commonData;

    /// <summary>
    /// Use this instead of AddComponent directly, because OnInit and OnDispStart both read
    /// m_commonData and it is only set here.
    /// </summary>
    public static UserPageTeamInfoSController Create( UserPageData data )
    {
        var go = new GameObject( "TeamInfo" );
        var controller = go.AddComponent<UserPageTeamInfoSController>();
        controller.m_commonData = data;
        return controller;
    }

    public override void OnInit( System.Action<bool> didEnd )
    {
        var user = m_commonData.NowUserPageInfo;

        UserPageSController.RequireProfile( user, ( bool bReqProfile ) =>
            {
                // If the profile request fails, didEnd(false) is called and the team-member
                // request is never made. Otherwise didEnd is passed on, so the final result comes
                // from RequireTeamMember.
                if( bReqProfile == false ) { didEnd( false ); return; }
                UserPageSController.RequireTeamMember( user, m_commonData.StamenSet, didEnd );
            } );
    }

    public override void OnDispStart()
    {
        // 野手・投手で並びの違うプレハブを使う(各選手枠が自分の守備位置を持つ)
        string prefabName = ( m_commonData.NowMode == UserPageData.Mode.Pitcher ) ? "Screen_TeamInfoPitcher" : "Screen_TeamInfoFielder";
        // The screen is parented under the object tagged ScreenAnchor before the prefab is
        // instantiated as its child.
        MCUIManager.AddChild( GameObject.FindWithTag( "ScreenAnchor" ), gameObject );
        var go = MCUIManager.CreateChild( gameObject, Resources.Load( "_UserPage/" + prefabName ) as GameObject );
        go.GetComponent<Screen_TeamInfoFielder>().Init( m_commonData );
    }
}
