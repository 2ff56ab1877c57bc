/*
 * Shows a player's award collection for one league at a time, with a two-way switch choosing
 * between the normal league and the premier league. Init stores the collection info, creates a
 * single main list item and draws the totals; each switch change redraws both the totals and that
 * item. When the item reports a tap on an award or title, WillDispDelegate takes the player list
 * cached on the league info. If it is not cached yet, it requests the list from the server and
 * caches it. It then opens the detail screen, and this screen stays hidden until the detail screen
 * closes.
 */
using UnityEngine;

public class Screen_UserPageCollection : YTSView
{
    public UIList List;
    public UISwitch TypeSwitch;
    public GameObject ListItemPrefab;

    private int m_targetPId;
    private PELDETRO.CollectionInfo m_info;
    private View_ListItem_UserPageCollectionMain m_viewListItem;

    private PELDETRO.UserPageHelper.LeagueType m_leagueType;

    protected override void OnDestroy()
    {
        TypeSwitch.DidChangeEvent -= DidChangeSwitch;
        base.OnDestroy();
    }

    public void Init( UserPageData data )
    {
        m_info = data.NowUserPageInfo.CollectionInfo;
        m_targetPId = data.NowUserPageInfo.PlayerID;

        InitInternalLabel();
        TypeSwitch.DidChangeEvent += DidChangeSwitch;

        m_viewListItem = List.CreateItem( ListItemPrefab ).GetComponent<View_ListItem_UserPageCollectionMain>();
        m_viewListItem.Init( data.NowUserPageInfo.CollectionInfo, WillDispDelegate );

        UpdateDisp();
    }

    // Delegate.

    private void DidChangeSwitch( UISwitch sw )
    {
        // Left selects the premier league, right selects the normal league.
        m_leagueType = sw.IsLeft ? PELDETRO.UserPageHelper.LeagueType.Premire : PELDETRO.UserPageHelper.LeagueType.Normal;
        UpdateDisp();
    }

    // Internal.

    private void UpdateDisp()
    {
        // Any league type other than normal uses the premier league data.
        var info = ( int )m_leagueType == ( int )PELDETRO.UserPageHelper.LeagueType.Normal ? m_info.NormalLeague : m_info.PremireLeague;

        Labels[ "PGM_Data1" ].text = info.LeaguePrizeTotal.ToString();
        Labels[ "PGM_Data2" ].text = info.MvpTotal.ToString();
        Labels[ "PGM_Data3" ].text = info.TitleTotal.ToString();

        m_viewListItem.UpdateDisp( m_leagueType );
    }

    private void WillDispDelegate( PELDETRO.UserPageHelper.AwardType award, PELDETRO.UserPageHelper.TitleType title = PELDETRO.UserPageHelper.TitleType.None )
    {
        var isNormal = m_leagueType == PELDETRO.UserPageHelper.LeagueType.Normal;
        var leagueInfo = isNormal ? m_info.NormalLeague : m_info.PremireLeague;
        // A null result means this award and title pair has not been loaded for the current league
        // yet.
        var playerInfoList = leagueInfo.GetPlayerInfoList( award, title );

        if( playerInfoList != null )
        {
            DispDetailView( playerInfoList );
        }
        else
        {
            PELDETRO.UserPageHelper.RequestCollectionPlayer( m_targetPId, m_leagueType, award, title, ( bool bSuccess ) =>
                {
                    // A failed request, or a screen destroyed while waiting, ends silently without
                    // opening a detail view.
                    if( IsDestroyed || bSuccess == false ) { return; }

                    var ro = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocPennantPlayersCollection ] as PELDETRO.Net.RocPennantPlayersCollection;
                    if( ro == null ) { return; }

                    playerInfoList = new PELDETRO.CollectionPlayersInfoList( ro, m_leagueType, award, title );
                    // The list is stored on the league info, so a later tap on the same entry
                    // opens the detail without another request.
                    leagueInfo.SetPlayerInfoList( playerInfoList, award, title );

                    DispDetailView( playerInfoList );
                } );
        }
    }

    private void DispDetailView( PELDETRO.CollectionPlayersInfoList infoList )
    {
        var prefab = Resources.Load( "_UserPage/Screen_UserPageCollectionDetail" ) as GameObject;

        // This screen is hidden rather than destroyed, and the detail screen's close callback
        // shows it again, so the switch and list keep their state.
        gameObject.SetActive( false );
        var screen = ( Instantiate( prefab ) as GameObject ).GetComponent<Screen_UserPageCollectionDetail>();
        screen.Init( infoList, () =>
            {
                gameObject.SetActive( true );
            } );
    }
}
