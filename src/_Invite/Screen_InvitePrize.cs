/*
 * Builds the invite prize history from the cached RocInvitePlayerList and the invite management
 * record for its InviteId. AddInviteList and AddRegisterList fill one flat list with one entry per
 * configured prize per qualifying player, each with its own reason text. The list is then sorted
 * newest first and shown through a page-skip control. UpdatePage rebuilds the grid from the
 * current page each time the page changes. The back button asks Screen_InviteRoot to swap the
 * content back to Screen_Invite.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Screen_InvitePrize : MCView
{
    #region inspector

    #endregion

    #region property
    /// <summary>
    /// ルートスクリーンプロパティ
    /// </summary>
    public static Screen_InvitePrize SharedInstance;

    #endregion

    #region File-Internal Method
    private RocInvitePlayerList m_roc = null;
    /// <summary>
    /// Both Add methods dereference this record, so they need GetInviteManagement to return one for
    /// the InviteId.
    /// </summary>
    private Tm_invite_management_list m_inviteManagement = null;
    /// <summary>
    /// Holds one entry per prize, not per player, so a single player can produce several rows.
    /// </summary>
    private List< InvitePrizeList > m_list = null;
    private UIList m_grid = null;
    public View_ListItem_PageSkip m_pageSkip;

    #endregion

    #region LifeCycle

    public Screen_InvitePrize ()
    {
    }

    protected override void OnDestroy ()
    {
        if ( m_pageSkip != null )
        {
            m_pageSkip.DidChangeEvent -= DidChangePage;
            GameObject.Destroy ( m_pageSkip.gameObject );
            m_pageSkip = null;
        }

        base.OnDestroy ();
    }
    
    void Awake ()
    {
        SharedInstance = this;
    }
    
    public void Init ()
    {
        m_roc = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocInvitePlayerList ] as RocInvitePlayerList;
        
        if ( m_roc == null ) 
        {
            // エラーダイアログを開くだけ
            YTSNetManager.DispInvalidROErrorDialog ( null );
            return;
        }

        m_inviteManagement = YTSParams.GetInviteManagement ( m_roc.InviteId );

        m_list = new List < InvitePrizeList > ();

        // Adding in this order does not affect what is shown, because the sort below reorders
        // everything.
        AddInviteList ();
        AddRegisterList ();

        m_list.Sort ((InvitePrizeList i, InvitePrizeList j) => 
        {
            // Newest first: an entry with a larger date comes ahead of one with a smaller date.
            return (int)(j.date - i.date);
        });

        InitInternalLabel ();
        InitInternalSprite ();
        InitInternalButton ();
        m_grid = transform.Find ( "ScrollList/grid" ).GetComponent< UIList > ();
        // The row prefab is loaded once here and reused by UpdatePage for every row.
        m_listItem = Resources.Load ( "_Invite/Listitem_InvitePrize" ) as GameObject;
        m_pageSkip = View_ListItem_PageSkip.Create ();
        m_pageSkip.DidChangeEvent += DidChangePage;
        // The count given to the page-skip control is capped at 30.
        m_pageSkip.Init ( Mathf.Min ( ListItemCount, 30 ), 0 );
        // Unlike Screen_Invite, this screen always opens on the first page.
        m_pageSkip.SetPageIndex ( 0 );
        UpdatePage ();

        Buttons [ "BackListButton" ].target = gameObject;
        Buttons [ "BackListButton" ].functionName = "DidTapBackListButton";
    }

    /// <summary>
    /// 紹介者リストの登録
    /// </summary>
    private void AddInviteList ()
    {
        { // ソート
            // The copy is sorted oldest first so that the cap below keeps the earliest entries.
            // With 5 entries and invite_max_count 3, only the three oldest produce prizes.
            List< RocInvitePlayerInfo > list = new List< RocInvitePlayerInfo > ( m_roc.InvitePlayerInfoList );
            list.Sort ((RocInvitePlayerInfo i, RocInvitePlayerInfo j) => 
            {
                return (int)(i.InviteDate - j.InviteDate);
            });

            for ( int i = 0; i < Mathf.Min ( list.Count, m_inviteManagement.invite_max_count ); i++ )
            {
                var info = list[ i ];
                var date = info.InviteDate;
                var name = info.OwnerName;
                var reason = Localization.instance [ "INVITE_REASON_000" ];

                // Each prize slot with a non-zero id becomes its own row, and an id of 0 skips
                // that slot. For example, if only the point prize and item slot 0 are set, each
                // player yields 2 rows.
                if ( m_inviteManagement.point_prize_id != 0 )
                {
                    Item item = new Item ( m_inviteManagement.point_prize_id, m_inviteManagement.point_prize_count );
                    m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
                }

                if ( m_inviteManagement.manager_coach_prize_id != 0 )
                {
                    // The shown quantity is count times lot; a count of 2 with a lot of 3 shows 6.
                    // The point prize uses its count alone.
                    Item item = new Item ( m_inviteManagement.manager_coach_prize_id , m_inviteManagement.manager_coach_prize_count * m_inviteManagement.manager_coach_prize_lot );
                    m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );                                                       
                }

                if ( m_inviteManagement.item_prize_id_0 != 0 )
                {
                    // All three item slots share one item_prize_lot.
                    Item item = new Item ( m_inviteManagement.item_prize_id_0, m_inviteManagement.item_prize_count_0 * m_inviteManagement.item_prize_lot );
                    m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
                }

                if ( m_inviteManagement.item_prize_id_1 != 0 )
                {
                    Item item = new Item ( m_inviteManagement.item_prize_id_1, m_inviteManagement.item_prize_count_1 * m_inviteManagement.item_prize_lot );
                    m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
                }

                if ( m_inviteManagement.item_prize_id_2 != 0 )
                {
                    Item item = new Item ( m_inviteManagement.item_prize_id_2, m_inviteManagement.item_prize_count_2 * m_inviteManagement.item_prize_lot );
                    m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
                }
            }
        }
    }

    /// <summary>
    /// イベント登録
    /// </summary>
    private void AddRegisterList ()
    {
        foreach ( var info in m_roc.InvitePlayerInfo )
        {
            // The period check is inclusive: a date equal to start_day or end_day is kept.
            if ( info.InviteDate < m_inviteManagement.start_day ) continue;
            if ( info.InviteDate > m_inviteManagement.end_day ) continue;
            
            var date = info.InviteDate;
            var name = info.OwnerName;
            var reason = Localization.instance [ "INVITE_REASON_001" ];
            
            // The same one-row-per-non-zero-slot scheme as AddInviteList, but using the was_ prize
            // fields and the INVITE_REASON_001 text.
            if ( m_inviteManagement.was_point_prize_id != 0 )
            {
                Item item = new Item( m_inviteManagement.was_point_prize_id, m_inviteManagement.was_point_prize_count );
                m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
            }
            
            if ( m_inviteManagement.was_manager_coach_prize_id != 0 )
            {
                Item item = new Item ( m_inviteManagement.was_manager_coach_prize_id, 
                                       m_inviteManagement.was_manager_coach_prize_count * m_inviteManagement.was_manager_coach_prize_lot );
                m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
            }
            
            if ( m_inviteManagement.was_item_prize_id_0 != 0 )
            {
                Item item = new Item ( m_inviteManagement.was_item_prize_id_0, m_inviteManagement.was_item_prize_count_0 * m_inviteManagement.was_item_prize_lot );
                m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
            }
            
            if ( m_inviteManagement.was_item_prize_id_1 != 0 )
            {
                Item item = new Item ( m_inviteManagement.was_item_prize_id_1, m_inviteManagement.was_item_prize_count_1 * m_inviteManagement.was_item_prize_lot );
                m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
            }
            
            if ( m_inviteManagement.was_item_prize_id_2 != 0 )
            {
                Item item = new Item ( m_inviteManagement.was_item_prize_id_2, m_inviteManagement.was_item_prize_count_2 * m_inviteManagement.was_item_prize_lot );
                m_list.Add ( new InvitePrizeList ( item, date, name, reason ) );
            }
            
        }
        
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
        // The page-skip row is taken out before clearing and put back by AddListItem after the
        // rows are rebuilt.
        m_grid.Items.Remove ( m_pageSkip.GetComponent< UIListItem > () );
        m_grid.ClearItems ( true );
        m_grid.Reposition ( true );

        if ( ListItemCount == 0 )
        {
            m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InvitePrizeNoList" ) as GameObject );
        }
        else
        {
            var topIndex = m_pageSkip.GetNowPageTopIndex ();
            
            for ( int i = topIndex; i < topIndex + m_pageSkip.GetNowPageItemLength (); i++ )
            {
                var inviteInfo = m_list[ i ];
                ( m_grid.CreateItem ( m_listItem )).gameObject.AddComponent< ListItem_InvitePrize > ().Init( PELDETRO.UnixTimeHelper.UnixTimeToDateTimeString ( inviteInfo.date ), inviteInfo.name, inviteInfo.item.NameWithCount, inviteInfo.reason );
            }
            
            m_pageSkip.AddListItem ( m_grid );
        }

        m_grid.CreateItem ( Resources.Load ( "_Invite/Listitem_InvitePrizeNotes" ) as GameObject );
        m_grid.Reposition ( true );
    }

    #endregion

    #region Method
    
    // リスト項目数
    private int ListItemCount { get { return m_list.Count; } }
    // リスト項目のプレハブ
    public GameObject m_listItem;
    #endregion

    #region UnityCallback

    #endregion

    #region NGUI

    /// <summary>
    /// Switching back goes through Screen_InviteRoot, which destroys this screen and builds
    /// Screen_Invite in its place.
    /// </summary>
    public void DidTapBackListButton ()
    {
        Screen_InviteRoot.SharedInstance.GoToScreen_Invite ( ( bSuccess ) => {} );
    }

    #endregion

}

/// <summary>
/// A plain holder for one prize history row; date is a Unix time, as UpdatePage converts it.
/// </summary>
public class InvitePrizeList
{
    public Item item;
    public ulong date;
    public string name;
    public string reason;
    
    public InvitePrizeList ( Item _item, ulong _date, string _name, string _reason )
    {
        item = _item;
        date = _date;
        name = _name;
        reason = _reason;
    }
}
