/*
 * Builds the invite screen from the cached RocInvitePlayerList. Init copies and sorts the list
 * newest first, creates the page-skip control and opens on the page stored in g_bootPage.
 * UpdatePage rebuilds the whole grid, and the control's change event calls it again each time the
 * page changes. The rows always come in the same order: a header, then a middle block chosen by
 * IsInviteUsed and IsInviteCampaign, then the count row, the current page of entries (or a no-list
 * row), and finally a notes row. SharedInstance is set in Awake, and ListItem_InviteMenu2 reads
 * IsInviteCampaign through it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Screen_Invite : MCView
{
    #region inspector

    #endregion

    #region property

    /// <summary>
    /// ルートスクリーンプロパティ
    /// </summary>
    public static Screen_Invite SharedInstance;

    #endregion

    #region File-Internal Method

    /// <summary>
    /// This stays null until Init reads the cache. IsInviteUsed and IsInviteCampaign dereference
    /// it, so they need Init to have found the cache.
    /// </summary>
    private RocInvitePlayerList m_roc = null;
    /// <summary>
    /// A sorted copy of the cached list; the page indexes in UpdatePage point into it.
    /// </summary>
    private List< RocInvitePlayerInfo > m_list = null;
    public UIList m_grid;
    public View_ListItem_PageSkip m_pageSkip;

    #endregion

    #region LifeCycle

    public Screen_Invite ()
    {
    }

    protected override void OnDestroy ()
    {
        if ( m_pageSkip != null )
        {
            // The handler is detached before the control is destroyed, so a late page change
            // cannot reach this screen once it is gone.
            m_pageSkip.DidChangeEvent -= DidChangePage;
            GameObject.Destroy ( m_pageSkip.gameObject );
            m_pageSkip = null;
        }

        base.OnDestroy ();
    }

    void Awake ()
    {
        // Each new instance replaces the static reference, so it always points at the screen built
        // most recently.
        SharedInstance = this;
    }

    public void Init ()
    {
        m_roc = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocInvitePlayerList ] as RocInvitePlayerList;
        
        // If the cache is missing, only an error dialog appears and the grid is never built.
        if ( m_roc == null ) 
        {
            // エラーダイアログを開くだけ
            YTSNetManager.DispInvalidROErrorDialog ( null );
            return;
        }

        m_list = new List< RocInvitePlayerInfo > ( m_roc.InvitePlayerInfoList );
        m_list.Sort ((RocInvitePlayerInfo i, RocInvitePlayerInfo j) => 
        {
            // Putting j before i in the subtraction sorts descending, so the entry with the larger
            // InviteDate comes first.
            return (int)(j.InviteDate - i.InviteDate);
        });

        InitInternalLabel ();
        InitInternalSprite ();
        InitInternalButton ();
        m_grid = transform.Find ( "ScrollList/grid" ).GetComponent< UIList > ();

        m_pageSkip = View_ListItem_PageSkip.Create ();
        m_pageSkip.DidChangeEvent += DidChangePage;
        m_pageSkip.Init ( ListItemCount, 0 );
        m_pageSkip.SetPageIndex ( g_bootPage );
        // The boot page is used once and then reset, so later openings start on the first page
        // unless SetBootPage is called again.
        g_bootPage = 0;
        UpdatePage ();

        Screen_Banner.Open ( transform.Find ( "_Banner" ), Screen_Banner.Category.Invite, 96 );

        //付属説明書あったら処理する
        FirstDescriptHelper.CheckDisp ( FirstDescriptType.Invite, this.gameObject );
    }

    /// <summary>
    /// ページスキップビューの更新処理
    /// </summary>
    private void DidChangePage ( View_ListItem_PageSkip sender )
    {
        UpdatePage ();
    }

    private void UpdatePage ()
    {
        // The page-skip row is taken out of the grid's items before clearing, and AddListItem puts
        // it back after the new rows are built.
        m_grid.Items.Remove ( m_pageSkip.GetComponent< UIListItem > () );
        m_grid.ClearItems ( true );
        m_grid.Reposition ( true );
        //セット共通部分を作る
        ( m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteMenu1" ) as GameObject )).gameObject.AddComponent< ListItem_InviteMenu1 > ().Init();
        
        if ( IsInviteUsed () ) {
            m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteMenu4" ) as GameObject );

            // These rows come from InvitePlayerInfo, not the sorted list, and are created with
            // number 0.
            foreach ( RocInvitePlayerInfo info in m_roc.InvitePlayerInfo ){
                ( m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteFriend" ) as GameObject )).gameObject.AddComponent< ListItem_InviteFriend > ().Init ( info, 0 );
            }
        }else{
            // An unregistered player gets the registration input row only while eligible for the
            // campaign; otherwise the not-eligible row is shown.
            if ( IsInviteCampaign () ) {
                //招待対象、未登録の場合
                ( m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteMenu2" ) as GameObject )).gameObject.AddComponent< ListItem_InviteMenu2 > ().Init();
            }else{
                //対象外の場合
                m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteMenu5" ) as GameObject );
            }
        }

        //プレゼント一覧ボタンは共通
        ( m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteMenu3" ) as GameObject )).gameObject.AddComponent< ListItem_InviteMenu3 > ().Init ( ListItemCount );

        if ( ListItemCount == 0 )
        {
            m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteNoList" ) as GameObject );
        }
        else
        {
            var topIndex = m_pageSkip.GetNowPageTopIndex ();

            // The rows are numbered counting down from the total. With 25 entries, index 0 shows
            // 25 and index 24 shows 1.
            for ( int i = topIndex; i < topIndex + m_pageSkip.GetNowPageItemLength (); i++ )
            {
                var inviteInfo = m_list[ i ];
                var number = ListItemCount - i;
                ( m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteFriend" ) as GameObject )).gameObject.AddComponent< ListItem_InviteFriend > ().Init( inviteInfo, number );
            }

            m_pageSkip.AddListItem ( m_grid );
        }

        m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InviteNotes" ) as GameObject );
        m_grid.Reposition ( true );
    }

    public bool IsInviteUsed ()
    {
        return m_roc.IsInvite == 1;
    }
    
    public bool IsInviteCampaign ()
    {
        return m_roc.IsInvitePlayer == 1;
    }

    #endregion

    #region Method

    // リスト項目数
    private int ListItemCount { get { return m_list.Count; } }

    #endregion

    #region SceneNavigate

    /// <summary>
    /// Set this before the screen is built to open on a given page; Init reads it once and clears
    /// it.
    /// </summary>
    public static int g_bootPage;
    public static void SetBootPage(int page)
    {
        g_bootPage = page;
    }

    #endregion
}
