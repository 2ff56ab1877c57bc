/*
 * Hosts the invite area. Awake creates the slide menu and HUD, and Init builds Screen_Invite as
 * the first content, wires the menu events and buttons, and shows the current and maximum invite
 * counts. Only one content screen exists at a time, held in m_screen: CreateScreen_Invite and
 * CreateScreen_InvitePrize destroy the previous one before building the next. SetEnableButton
 * disables the menu button for whichever screen is showing. The slide menu's will-move and
 * did-move events hide and restore the dock and lock and unlock the menu buttons.
 */
using PELDETRO;
using UnityEngine;
using System;
using PELDETRO.Net;

public class Screen_InviteRoot : MCView
{
    #region inspector
    #endregion

    #region property
    /// <summary>
    /// ルートスクリーンプロパティ
    /// </summary>
    public static Screen_InviteRoot SharedInstance;
    public UISlideMenu m_slideMenu;
    /// <summary>
    /// The current content screen. SetEnableButton reads its name to decide which menu button to
    /// disable.
    /// </summary>
    public GameObject m_screen = null;

    #endregion

    #region File-Internal Method

    private RocInvitePlayerList m_roc = null;

    #endregion

    #region LifeCycle

    public Screen_InviteRoot ()
    {
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    void Awake ()
    {
        SharedInstance = this;

        // Both children are built in Awake, so m_slideMenu already exists when Init runs.
        m_slideMenu = MCUIManager.CreateChild ( gameObject, Resources.Load ( "_Invite/View_InviteMenu" ) as GameObject ).GetComponent< UISlideMenu > ();
        MCUIManager.CreateChild ( gameObject, Resources.Load ( "_Invite/View_Invite_HUD" ) as GameObject );
    }
    
    public void Init ()
    {
        m_roc = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocInvitePlayerList ] as RocInvitePlayerList;
        
        InitInternalLabel ();
        InitInternalSprite ();
        InitInternalButton ();
        CreateScreen_Invite ();
        m_slideMenu.Init ( GameObject.FindWithTag ( "ScreenAnchor" ) );
        m_slideMenu.WillOpenCloseMoveEvent += WillOpenCloseMove;
        m_slideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
        // Calling this by hand applies the closed state at startup: the dock is shown, the buttons
        // are on and the label reads COMMON_SUBMENU.
        DidChangeOpen ( null, false );
        Buttons [ "FriendMenuButton" ].target = gameObject;
        Buttons [ "FriendMenuButton" ].functionName = "DidTapMenu";
        Buttons [ "ListInvite" ].target = gameObject;
        Buttons [ "ListInvite" ].functionName = "DidTapListInvite";
        Buttons [ "ListPrize" ].target = gameObject;
        // ListPrize is wired to DidTapFriendList, which builds the prize screen.
        Buttons [ "ListPrize" ].functionName = "DidTapFriendList";

        string countMessage = String.Empty;

        if ( m_roc == null ) 
        {
            // エラーダイアログを開くだけ
            YTSNetManager.DispInvalidROErrorDialog ( null );
        }
        else
        {
            // For example, 2 now and 5 max shows "2/5". With no cache the label is left empty.
            countMessage = string.Format ("{0}/{1}", m_roc.InviteCountNow, m_roc.InviteCountMax );
        }

        Labels [ "PGM_PrizeNum" ].text = countMessage;
        Sprites [ "New" ].enabled = false;
    }

#endregion

#region Method

    public void DidTapMenu ()
    {
        m_slideMenu.StartOpenCloseMove ( null );
    }

    public void DidTapListInvite ()
    {
        CreateScreen_Invite ();
        // Input stays locked until the menu finishes closing after a 0.5 second delay, and the
        // callback unlocks it.
        MCUIManager.SharedInstance.LockInput = true;
        m_slideMenu.StartCloseDelay ( 0.5f, () => { MCUIManager.SharedInstance.LockInput = false; } );
    }

    public void DidTapFriendList ()
    {
        CreateScreen_InvitePrize ();
        MCUIManager.SharedInstance.LockInput = true;
        m_slideMenu.StartCloseDelay ( 0.5f, () => { MCUIManager.SharedInstance.LockInput = false; } );
    }

    private void WillOpenCloseMove ( UISlideMenu sender, bool IsWillOpen )
    {
        if ( IsWillOpen )
        {
            // The dock is hidden only when the menu opens, and DidChangeOpen shows it again once a
            // close has finished.
            Dock.SharedInstance.IsVisible = false;
        }

        // The menu buttons stay off while the menu moves, and DidChangeOpen turns them back on.
        SetEnableButton( false );
    }

    private void DidChangeOpen ( UISlideMenu sender, bool bOpened )
    {
        if ( ! bOpened )
        {
            Dock.SharedInstance.IsVisible = true;
        }

        SetEnableButton ( true );
        string key = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
        Labels [ "PGM_MenuBtnText" ].text = Localization.instance [ key ];
    }

    private void SetEnableButton ( bool bEnable )
    {
        Buttons [ "ListInvite" ].SetEnable ( bEnable );
        Buttons [ "ListPrize" ].SetEnable ( bEnable );

        if ( m_screen != null )
        {
            // This strips the "(Clone)" suffix Unity adds to instantiated objects.
            // "Screen_Invite(Clone)" becomes "Screen_Invite", which disables ListInvite.
            var name = m_screen.name.Replace ( "(Clone)", String.Empty );
            if ( name == "Screen_Invite" )
            {
                Buttons [ "ListInvite" ].SetEnable ( false );
            }
            else if ( name == "Screen_InvitePrize" )
            {
                Buttons [ "ListPrize" ].SetEnable ( false );
            }
        }
    }

    public void RemoveScreen ()
    {
        if( m_screen == null )
            return;

        // Unity destroys the object at the end of the frame, so the old screen still exists
        // briefly after the Create methods assign the new one.
        GameObject.Destroy ( m_screen );
    }

    /// <summary>
    /// 招待専用ページへ移行(ListInvite)
    /// </summary>
    /// <param name="didEnd"></param>
    public void GoToScreen_Invite ( Action< bool > didEnd )
    {
        // didEnd always gets true, and it is called before the screen is created.
        didEnd ( true );
        
        CreateScreen_Invite ();
    }

    /// <summary>
    /// 招待専用ページへ移行(ListPrize)
    /// </summary>
    /// <param name="didEnd"></param>
    public void GoToScreen_InvitePrize ( Action< bool > didEnd )
    {
        didEnd ( true );

        CreateScreen_InvitePrize ();
    }

    /// <summary>
    /// ページの切替(作成)(ListInvite)
    /// </summary>
    public void CreateScreen_Invite ()
    {
        RemoveScreen ();
        
        m_screen = MCUIManager.CreateChild ( gameObject, Resources.Load ("_Invite/Screen_Invite") as GameObject );
        // On an active object, AddComponent runs Awake, which sets Screen_Invite.SharedInstance,
        // before Init.
        m_screen.AddComponent< Screen_Invite > ().Init ();
    }

    /// <summary>
    /// ページの切替(作成)(ListPrize)
    /// </summary>
    public void CreateScreen_InvitePrize ()
    {
        RemoveScreen ();
        
        m_screen = MCUIManager.CreateChild ( gameObject, Resources.Load ("_Invite/Screen_InvitePrize") as GameObject );
        m_screen.AddComponent< Screen_InvitePrize > ().Init ();
    }

    #endregion
}
