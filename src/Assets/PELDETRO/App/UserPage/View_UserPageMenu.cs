/*
 * Drives the user page's slide menu. Init finds the UISlideMenu among the children and hooks its
 * events, so the dock hides as the menu opens and shows again once it has closed. Each mode button
 * goes through DidTap, which locks input, disables the buttons and asks the shared UserPageData to
 * change mode. When that finishes, it enables the buttons again and closes the menu after a delay,
 * then shows the dock and unlocks input. A button is enabled only for a mode other than the
 * current one, and, for a user whose type is not PC, only for profile, fielder and pitcher.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// ユーザーページのスライドメニュー(チーム情報・オーダー・アルバム・掲示板・フレンド・記録・図鑑の切り替え).
/// </summary>
public class View_UserPageMenu : MCView
{
    public UISlideMenu SlideMenu { get; private set; }
    public UILabel OpenButtonLabel;

    UserPageData m_commonData;
    PELDETRO.UserPageUserInfo m_user;

    static readonly UserPageData.Mode[] MODES = (UserPageData.Mode[])System.Enum.GetValues( typeof( UserPageData.Mode ) );

    protected override void OnDestroy()
    {
        if ( SlideMenu != null ) {
            SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
        }
        base.OnDestroy();
    }

    public void Init( UserPageData commonData )
    {
        m_commonData = commonData;
        InitInternalButton();
        SlideMenu = GetComponentInChildren<UISlideMenu>();
        SlideMenu.Init();
        SlideMenu.WillOpenCloseMoveEvent += ( UISlideMenu sender, bool IsWillOpen ) => {
            if ( IsWillOpen ) Dock.SharedInstance.IsVisible = false;
        };
        SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
        // Starting as closed shows the dock and puts the submenu text on the open button.
        DidChangeOpen( null, false );
    }

    /// <summary>表示するユーザーが変わった(NPCはアルバム・掲示板・フレンド・記録・図鑑を持たない)</summary>
    public void DidChangeUser( PELDETRO.UserPageUserInfo user )
    {
        m_user = user;
        SetButtonEnable( true );
    }

    bool IsEnableMode( UserPageData.Mode mode )
    {
        // Until DidChangeUser has been called, m_user is null and every button stays off.
        if ( m_user == null || mode == m_commonData.NowMode ) {
            return false;
        }
        return m_user.Type == UserType.PC ||
            mode == UserPageData.Mode.Profile || mode == UserPageData.Mode.Fielder || mode == UserPageData.Mode.Pitcher;
    }

    void SetButtonEnable( bool bEnable )
    {
        foreach ( var mode in MODES ) {
            // The buttons are looked up by the mode's name, so each Mode value is matched to a
            // button of the same name.
            Buttons[mode.ToString()].SetEnable( bEnable && IsEnableMode( mode ) );
        }
    }

    void DidChangeOpen( UISlideMenu sender, bool bOpened )
    {
        if ( !bOpened ) Dock.SharedInstance.IsVisible = true;
        OpenButtonLabel.text = Localization.instance[bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU"];
    }

    public void DidTapOpenClose()
    {
        // IsOpened is read before the move starts: an open menu is about to close, so the dock
        // shows; a closed one is about to open, so the dock hides.
        Dock.SharedInstance.IsVisible = SlideMenu.IsOpened;
        SetButtonEnable( false );
        SlideMenu.StartOpenCloseMove( () => SetButtonEnable( true ) );
    }

    void DidTapProfile()      { DidTap( UserPageData.Mode.Profile ); }
    void DidTapFielder()      { DidTap( UserPageData.Mode.Fielder ); }
    void DidTapPitcher()      { DidTap( UserPageData.Mode.Pitcher ); }
    void DidTapAlbum()        { DidTap( UserPageData.Mode.Album ); }
    void DidTapMessageBoard() { DidTap( UserPageData.Mode.MessageBoard ); }
    void DidTapFriendList()   { DidTap( UserPageData.Mode.FriendList ); }
    void DidTapRecord()       { DidTap( UserPageData.Mode.Record ); }
    void DidTapCollection()   { DidTap( UserPageData.Mode.Collection ); }

    void DidTap( UserPageData.Mode mode )
    {
        MCUIManager.SharedInstance.LockInput = true;
        SetButtonEnable( false );
        m_commonData.ChangeMode( mode, ( bSuccess ) => {
            // The mode change may finish after this view has been destroyed; the view is left
            // untouched then.
            if ( IsDestroyed ) return;
            SetButtonEnable( true );
            SlideMenu.StartCloseDelay( 0.5f, () => {
                Dock.SharedInstance.IsVisible = true;
                MCUIManager.SharedInstance.LockInput = false;
            } );
        } );
    }
}
