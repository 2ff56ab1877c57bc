/*
 * Lists one player's message board, ten messages per page, with a page-skip control and a filter
 * switch. Start reads the cached message board list, builds the page-skip item, restores the saved
 * filter, and creates the empty-board placeholder before the first UpdateDisp. Page changes and
 * filter changes both go through ReloadMessageList, which requests a page from the server. On
 * success the cache is read again and the list is rebuilt; on failure the page-skip returns to the
 * last page that was drawn. The rows themselves come from a virtual CreateMessageListItems, which
 * does nothing here.
 */
using UnityEngine;
using PELDETRO.Net;

public class Screen_MessageBoard : MCView
{
    public UIList MessagesAnchor;
    public UISwitch FilterSwitch;
    public GameObject ViewMessageBordNoMessagePrefab;

    protected GameObject ViewMessageBordNoMessageGO;

    protected UserPageData m_commonData;
    protected RocMessageBoardList m_ro;
    protected View_ListItem_PageSkip m_pageSkip;

    protected PELDETRO.UserPageHelper.MessageFilterType m_filterType;

    // def : ÚüÝÀ°ÙÏÀ°Ù‚É¬Œ÷‚µ‚½‚çÝÀ°ÙÏÀ°ÙÔ††A¸Ä×°‚Í‚Á‚«‚è‚Å‚«‚È‚¢‚©‚çÔİÀ°ÙÏÀ°Ù‚É–ß‚·
    private int m_prevPageIndex;

    public int OwnerPlayerId { get; protected set; }

    void Start()
    {
        // €”õ
        m_ro = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocMessageBoardList ] as RocMessageBoardList;
        // Without the cached list there is nothing to show, so the error dialog is raised and
        // setup stops before the page-skip and placeholder are created.
        if( m_ro == null ) { YTSNetManager.DispInvalidROErrorDialog( null ); return; }

        // PageSkipA–{‘Ì‚Íë¢À°Ù(OnDispReady‚É“ü‚ê‚è‚½‚©‚Á‚½‚ªA¢ºİÃŞÙÄ‚ª‹ê‘ä‚É“®‚©‚È‚¢‚Ì‚Å–{‘Ì‚ğëî‚·‚é)
        m_pageSkip = View_ListItem_PageSkip.Create();
        m_pageSkip.DidChangeEvent += DidChangePage;
        // Starts on page 0 with the total message count, so the page-skip knows how many pages
        // exist before any rows are drawn.
        m_pageSkip.Init( m_ro.MessageCount, 0 );

        // Switch
        if( FilterSwitch != null )
        {
            var filterType = YTSApp.SharedInstance.LocalData.Filter.MessageBoardFilterType;
            // The switch sits on the left only for the unfiltered type; any other saved type puts
            // it on the right.
            var isLeft = filterType == PELDETRO.UserPageHelper.MessageFilterType.None;
            FilterSwitch.Switch( isLeft, true );
            FilterSwitch.DidChangeEvent += DidChangeFilterSwitch;
        }
        // This is set even when the screen has no switch, so requests still use the saved filter.
        m_filterType = YTSApp.SharedInstance.LocalData.Filter.MessageBoardFilterType;

        // ÒŞ¯¼Ù•\¦—p”­¶
        ViewMessageBordNoMessageGO = MCUIManager.CreateChild( gameObject, ViewMessageBordNoMessagePrefab );

        UpdateDisp();
    }

    protected override void OnDestroy()
    {
        if( m_pageSkip != null )
        {
            m_pageSkip.DidChangeEvent -= DidChangePage;
            Destroy( m_pageSkip.gameObject );
        }

        if( FilterSwitch != null )
        {
            FilterSwitch.DidChangeEvent -= DidChangeFilterSwitch;
        }

        base.OnDestroy();
    }

    public void Init( UserPageData data )
    {
        m_commonData = data;
        OwnerPlayerId = data.NowUserPageInfo.PlayerID;
    }

    protected void UpdateDisp()
    {
        // Listì‚ÌŠÂ‹«‚ğC³
        MessagesAnchor.Items.Remove( m_pageSkip.GetComponent<UIListItem>() );
        // The page-skip item was taken out of the list just before this, so clearing the message
        // rows leaves it alone; it is appended again after the new rows.
        MessagesAnchor.ClearItems( true );
        MessagesAnchor.Reposition( true );

        // ÒŞ¯¼Ù—pGameObject
        if( m_ro.MessageBoardInfo.Length <= 0 )
        {
            // An empty page shows the placeholder and returns early. The page-skip is then neither
            // re-initialised nor re-added, and m_prevPageIndex keeps its old value.
            ViewMessageBordNoMessageGO.SetActive( true );
            return;
        }
        ViewMessageBordNoMessageGO.SetActive( false );

        // ì¬
        CreateMessageListItems();

        // PageSkip‚ÌPageAddƒŠƒXƒg
        m_pageSkip.Init( m_ro.MessageCount, m_pageSkip.PageIndex );
        // Re-initialising with the current index picks up a changed total while keeping the page.
        // The page-skip is then appended after the rows, and the drawn page is recorded for
        // rollback.
        m_pageSkip.AddListItem( MessagesAnchor );
        m_prevPageIndex = m_pageSkip.PageIndex;
        MessagesAnchor.Reposition( true );
    }

    protected virtual void CreateMessageListItems()
    {

    }


    // Response

    private void DidChangePage( View_ListItem_PageSkip pageSkip )
    {
        ReloadMessageList( pageSkip.PageIndex );
    }

    private void DidChangeFilterSwitch( UISwitch sw )
    {
        // Left means unfiltered, right skips fixed-phrase messages. The choice is saved to local
        // data so the next visit starts with it, and paging restarts from the first page.
        m_filterType = sw.IsLeft ? PELDETRO.UserPageHelper.MessageFilterType.None : PELDETRO.UserPageHelper.MessageFilterType.IgnoreFixedPhrase;

        YTSApp.SharedInstance.LocalData.Filter.MessageBoardFilterType = m_filterType;
        YTSApp.SharedInstance.LocalData.WriteToFile();

        m_pageSkip.SetPageIndex( 0 );
        ReloadMessageList( 0 );
    }

    // Internal

    protected void ReloadMessageList( int pageIndex )
    {
        // The pageIndex parameter is not used here; the start offset comes from the page-skip's
        // current index. For example, page 2 requests 10 messages starting at offset 20.
        var start = m_pageSkip.PageIndex * 10;
        var count = 10;

        PELDETRO.UserPageHelper.RequestMessageBoardList( OwnerPlayerId, start, count, m_filterType, ( bool bSuccess ) =>
            {
                // If the request failed or this screen has been destroyed, the page-skip goes back
                // to the last page that was drawn.
                if( IsDestroyed || bSuccess == false ) { m_pageSkip.SetPageIndex( m_prevPageIndex ); return; }

                m_ro = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocMessageBoardList ] as RocMessageBoardList;
                if( m_ro == null ) { YTSNetManager.DispInvalidROErrorDialog( null ); return; }

                // TLãÌßÌÕƒO
                if( m_ro.MessageCount != 0 && m_ro.MessageBoardInfo.Length == 0 && m_pageSkip.PageIndex > 0 )
                {
                    // A non-zero total with an empty page past the first means the index is beyond
                    // the last page, so the code steps back one page and requests again.
                    m_pageSkip.SetPageIndex( m_pageSkip.PageIndex - 1 );
                    DidChangePage( m_pageSkip );
                    return;
                }

                UpdateDisp();
            } );
    }
}
