/*
 * Pages through the players behind one collection entry, drawing either title rows or MVP rows
 * depending on the award type. Init must run first: it stores the list and the close callback, and
 * it shows a warning when the list is empty, picking the title or MVP warning text. Start waits
 * for that list, builds a page-skip over its length and draws the first page. Each page change
 * clears the rows and draws the current page again. Closing destroys the screen and then runs the
 * callback.
 */
using PELDETRO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Screen_UserPageCollectionDetail : YTSView
{
    public UIList List;
    public GameObject ListItemMvpPrefab;
    public GameObject ListItemTitlePrefab;
    public GameObject WarningGO;

    private PELDETRO.CollectionPlayersInfoList m_playerInfoList;
    private View_ListItem_PageSkip m_pageSkip;

    private System.Action m_didClose;

    protected override void OnDestroy()
    {
        if( m_pageSkip != null )
        {
            m_pageSkip.DidChangeEvent -= DidChangePage;
            Destroy( m_pageSkip.gameObject );
        }

        base.OnDestroy();
    }

    private IEnumerator Start ()
    {
        // Start polls every frame until Init has supplied the list, because the page-skip needs
        // its length.
        while( m_playerInfoList == null ) { yield return null; }

        m_pageSkip = View_ListItem_PageSkip.Create();
        m_pageSkip.Init( m_playerInfoList.List.Length, 0 );
        m_pageSkip.DidChangeEvent += DidChangePage;

        UpdateDispPage();
    }

    public void Init( PELDETRO.CollectionPlayersInfoList playerInfoList, System.Action didClose )
    {
        m_didClose = didClose;
        m_playerInfoList = playerInfoList;

        InitInternalLabel();

        var isTitle = m_playerInfoList.AwardType == PELDETRO.UserPageHelper.AwardType.PlayerTitle;
        WarningGO.SetActive( m_playerInfoList.List.Length == 0 );
        var key = isTitle ? "USERPAGE_COLLECTION_WARN_1" : "USERPAGE_COLLECTION_WARN_0";
        Labels[ "PGM_WarningText" ].text = Localization.instance[ key ];
    }

    // Delegate.

    private void DidChangePage( View_ListItem_PageSkip sender )
    {
        UpdateDispPage();
    }

    // Internal fundtion.

    private void UpdateDispPage()
    {
        // The page-skip item is removed before clearing so it is not cleared with the rows and can
        // be appended again after the new ones.
        List.Items.Remove( m_pageSkip.GetComponent<UIListItem>() );
        List.ClearItems( true );

        var isTitle = m_playerInfoList.AwardType == PELDETRO.UserPageHelper.AwardType.PlayerTitle;
        if( isTitle ) { UpdateDispPageTitle(); }       // ’·ƒŠ[ƒO
        else { UpdateDispPageMVP(); }                   // MVP

        m_pageSkip.AddListItem( List );
        List.Reposition( true );
    }

    private void UpdateDispPageTitle()
    {
        // Rows are drawn starting at the current page's first list index, for as many items as the
        // page-skip says that page holds.
        var topI = m_pageSkip.GetNowPageTopIndex();
        for( int i = 0; i < m_pageSkip.GetNowPageItemLength(); i++ )
        {
            var view = List.CreateItem( ListItemTitlePrefab ).gameObject.GetComponent<View_ListItem_UserPageCollectionDetailTitle>();
            view.Init( m_playerInfoList.List[ topI + i ], m_playerInfoList.LeagueType, m_playerInfoList.TitleType );
        }
    }

    private void UpdateDispPageMVP()
    {
        var topI = m_pageSkip.GetNowPageTopIndex();
        for( var i = 0; i < m_pageSkip.GetNowPageItemLength(); i++ )
        {
            var view = List.CreateItem( ListItemMvpPrefab ).gameObject.GetComponent<View_ListItem_UserPageCollectionDetailMVP>();
            view.Init( m_playerInfoList.List[ topI + i ], m_playerInfoList.LeagueType, m_playerInfoList.AwardType );
        }
    }

    // Response.

    private void DidTapClose()
    {
        // The callback still runs after Destroy, because Unity destroys objects at the end of the
        // frame; this lets the hidden collection screen be shown again.
        Destroy( gameObject );
        if( m_didClose != null ) { m_didClose(); }
    }
}
