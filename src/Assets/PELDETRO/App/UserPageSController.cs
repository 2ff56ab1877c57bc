/*
 * Implements a user page that shows one viewed user at a time across several sub-screens and keeps
 * a history of the users visited. UserPageHelper fills and sends server requests and reports only
 * success. The static Require methods on the controller then copy the results out of
 * YTSNetManager's NetCaches into a UserPageUserInfo, and they skip the request when the data is
 * already there. UserPageSController must get Init, then OnInit, then OnDispStart. OnInit builds
 * the first sub-screen after a player sync, and OnDispStart waits for Unity's Start before wiring
 * the HUD and menu. UserPageData is shared by all views: its ChangeMode, GoToOtherUserPage,
 * BackToOtherUserPage and CloseUserPage raise events that the controller handles, so sub-screens
 * can navigate without holding the controller.
 */
using System;
using System.Collections;
using PELDETRO.Net;

namespace PELDETRO
{
    /// <summary>
    /// Static request helpers: each one gets its request object from a NetCommand value, copies the
    /// arguments into its fields, and calls back with true when the response has no error. None of
    /// them passes response data to the caller; the data is read from NetCaches afterwards, as the
    /// Require methods on the controller do.
    /// </summary>
    public static class UserPageHelper {
        /// <summary>
        /// そのユーザのチームを要求する。
        /// </summary>
        public static void RequestProfile( UserType type, int targetId, Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_GET_TEAM.ToRequest() as Net.ReqApiGetTeam;
            req.target_player_id = targetId;
            req.player_type = (int)type;
            req.ConnectToServer( obj => {
                // Only the success flag reaches the caller; RequireProfile reads the team
                // afterwards from NetCaches under RocTeam.
                didLoad( !obj.IsError ); } );
        }
        /// <summary>
        /// そのユーザのチームメンバーを要求する
        /// </summary>
        public static void RequestTeamMember( UserType type, int targetId, Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_GET_STARTING_MEMBERS.ToRequest() as Net.ReqApiGetStartingMembers;
            req.target_player_id = targetId;
            req.player_type = (int)type;
            req.ConnectToServer( obj => {
                didLoad( !obj.IsError ); } );
        }
        /// <summary>
        /// そのユーザのアルバムを要求する
        /// </summary>
        public static void RequestAlbum( int targetId, int year,
                                        Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_GET_ALBUM.ToRequest() as Net.ReqApiGetAlbum;
            req.target_player_id = targetId;
            req.year = year;
            req.ConnectToServer( obj => {
                didLoad( !obj.IsError ); } );
        }
        /// <summary>
        /// 指定したユーザの所持フレンド情報を
        /// 要求する。
        /// </summary>
        /// <param name="targetId"></param>
        /// <param name="didLoad"></param>
        public static void RequestFriendList( int targetId, Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_GET_FRIEND_LIST.ToRequest() as Net.ReqApiGetFriendList;
            req.target_player_id = targetId;
            req.ConnectToServer( ( obj ) => {
                didLoad( !obj.IsError ); } );
        }

        /// <summary>
        /// 掲示板内容を要求する。
        /// </summary>
        /// <param name="offset">Deprecated 常に0指定</param>
        /// <param name="count">個数</param>
        /// <param name="filterType">フィルタータイプ</param>
        /// <param name="didLoad">コールバック</param>
        public static void RequestMessageBoardList( int targetPlayerId, int offset, int count,
                                                  MessageFilterType filterType, Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_GET_MESSAGE_BOARD_LIST.ToRequest()
                                    as Net.ReqApiGetMessageBoardList;
            req.target_player_id = targetPlayerId;
            req.offset = offset;
            req.count = count;
            // The enum goes out as its position: None sends 0 and IgnoreFixedPhrase sends 1.
            req.filter = (int)filterType;
            req.ConnectToServer( ( res ) => {
                didLoad( !res.IsError ); } );
        }

        public static void RequestMessageBoardDelete( int targetPlayerId, int messageIndex, ulong registerDate, Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_DELETE_MESSAGE_BOARD_COMMENT.ToRequest()
                                    as Net.ReqApiDeleteMessageBoardComment;
            req.target_player_id = targetPlayerId;
            req.message_index = messageIndex;
            req.register_date = (int)registerDate;
            req.ConnectToServer( ( res ) => {
                didLoad( !res.IsError ); } );
        }

        public static void RequestCollection( int targetPlayerId, Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_GET_PENNANT_COLLECTION
                                    .ToRequest() as Net.ReqApiGetPennantCollection;
            req.target_player_id = targetPlayerId;
            req.ConnectToServer( ( res ) => {
                didLoad( !res.IsError ); } );
        }

        /// <summary>
        /// Each enum argument is sent as its integer value, so AwardType.OpenMvp goes out as 8 and
        /// TitleType.None as -1.
        /// </summary>
        public static void RequestCollectionPlayer( int targetPlayerId, LeagueType league, AwardType award, TitleType title, Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_GET_PENNANT_PLAYERS_COLLECTION.ToRequest() as Net.ReqApiGetPennantPlayersCollection;
            req.target_player_id = targetPlayerId;
            req.league = (int)league;
            req.award = (int)award;
            req.title = (int)title;
            req.ConnectToServer( ( res ) => {
                didLoad( !res.IsError ); } );
        }

        public static void RequestHistory( int targetPlayerId, Action<bool> didLoad ) {
            var req = Net.NetCommand.REQ_API_GET_PENNANT_SEASON_HISTORY.ToRequest() as Net.ReqApiGetPennantSeasonHistory;
            req.target_player_id = targetPlayerId;
            req.ConnectToServer( ( res ) => {
                didLoad( !res.IsError ); } );
        }

        /// <summary> 掲示板フィルタータイプ </summary>
        public enum MessageFilterType {
            /// <summary> 全て </summary>
            None,
            /// <summary> 定型文を除く </summary>
            IgnoreFixedPhrase
        }

        /// <summary> 表彰作成リミットにより制約 </summary>
        public enum AwardType {
            /// <summary>
            /// These explicit values are what RequestCollectionPlayer sends, so they must keep
            /// matching what the server expects; values 6 and 7 are not defined here.
            /// </summary>
            LeagueMvp = 4,
            PlayerTitle = 5,
            OpenMvp = 8,
            CTMvp = 9,
            CSMvp = 10,
        }

        public enum LeagueType {
            Normal,
            Premire,
        }

        public enum TitleType {
            /// <summary>
            /// None is fixed at -1 so that the counting starts at zero from BattingAverage:
            /// BattingAverage is 0, Homeruns 1, and so on up to Saves at 9.
            /// </summary>
            None = -1,
            BattingAverage,
            Homeruns,
            RunBattedIn,
            StolenBase,
            Hits,
            EarnedRunAverage,
            Wins,
            StrikeOuts,
            Hold,
            Saves,
        }
        
        /// <summary>
        /// Builds the localization key from the enum member name; Homeruns looks up
        /// "COLLECTION_TITLE_Homeruns", and None looks up "COLLECTION_TITLE_None". Renaming a
        /// member therefore changes the key.
        /// </summary>
        public static string GetTitleName( this TitleType title ) {
            return Localization.instance["COLLECTION_TITLE_" + title.ToString()];
        }

        /// <summary>
        /// Same scheme as GetTitleName with the "COLLECTION_STATS_" prefix, e.g. Wins reads
        /// "COLLECTION_STATS_Wins".
        /// </summary>
        public static string GetStatsName( this TitleType title ) {
            return Localization.instance["COLLECTION_STATS_" + title.ToString()];
        }
    }
}

/// <summary>
/// ユーザーページ管理S
/// </summary>
public class UserPageSController : MCScreenController
{
    // MARK: - Public members

    public Action<Action<bool>> WillGoNextSceneDelegate = null;

    // MARK: - Private members

    /// <summary>
    /// このユーザーページの場面タイプ
    /// </summary>
    private PELDETRO.OrderSetInfo.SetType m_teamSet;
    /// <summary>
    /// 初期表示プレイヤーID
    /// </summary>
    private int m_iniPlayerId;
    /// <summary>
    /// 初期表示ユーザータイプ
    /// </summary>
    private PELDETRO.UserType m_iniUserType;
    /// <summary>
    /// 初期表示モード
    /// </summary>
    private UserPageData.Mode m_iniMode;

    /// <summary>
    /// このクラスが表示すべき一貫したデータ
    /// </summary>
    private UserPageData m_commonData;

    /// <summary>
    /// 今表示しているもの
    /// </summary>
    private UnityEngine.GameObject m_nowScreen;

    /// <summary>
    /// Unityが呼びだすStart関数が呼ばれたか
    /// </summary>
    private bool m_bStarted = false;
    /// <summary>
    /// OnInit が完了した
    /// </summary>
    private bool m_bInitEnd = false;

    /// <summary>
    /// 閲覧したユーザーの履歴
    /// </summary>
    readonly PELDETRO.UserPageStackList m_userInfoStack = new PELDETRO.UserPageStackList();

    // MARK: - Accessor

    public View_UserPage_HUD ViewHUD { get; private set; }
    /// <summary>
    /// Both views are found in the scene by InitDispProc and stay null until then. DidChangeUser
    /// uses both, and it is reached from InitDispProc, GoPrevUser and GoNextUser.
    /// </summary>
    public View_UserPageMenu ViewMenu { get; private set; }

    // MARK: - Public method

    public override void Dispose()
    {
        //nullが発生しないようにアプリケーション終了じゃないかどうか
        if ( UserPageMessageBoardSController.IsLoadedMessageBoard &&
            YTSApp.SharedInstance != null )
        {
            // Only when a message board was loaded during this page's life: the current server
            // time is stored as the board's checked time and written to the local file. The flag
            // is then reset so a later Dispose does not write again.
            YTSApp.SharedInstance.LocalData.CheckedTime.UpdateCheckMessageBoardTime( YTSNetManager.SharedInstance.ServerTime );
            YTSApp.SharedInstance.LocalData.WriteToFile();
            UserPageMessageBoardSController.IsLoadedMessageBoard = false;
        }
        // Undoes the true set in OnDispStart, and empties the viewed-user history so nothing from
        // this page outlives it.
        View_CardDetail.LastDispState.IsEnable = false;
		m_userInfoStack.Clear();
		base.Dispose();
    }

    private void Start() {
        // InitDispProc polls this flag, so the HUD and menu setup never runs before Unity's Start.
        m_bStarted = true;
    }

    /// <summary>
    /// 表示前に呼ぶ
    /// </summary>
    /// <param name="targetPlayerId"></param>
    /// <param name="type"></param>
    /// <param name="mode"></param>
    public void Init( int targetPlayerId, PELDETRO.UserType type, UserPageData.Mode mode, PELDETRO.YTSScene rootScene ) {
        // Init only stores values; OnInit reads m_teamSet, m_iniPlayerId and m_iniUserType, and
        // InitDispProc reads m_iniMode, so Init has to come first.
        m_iniPlayerId = targetPlayerId;
        m_iniUserType = type;
        m_iniMode = mode;

        // Maps the scene the page was opened from to an order set: Raid gives Raid, OwnerVersus
        // gives OwnerVS, and every other scene gives Main.
        switch ( rootScene )
        {
            case PELDETRO.YTSScene.Raid:
                m_teamSet = PELDETRO.OrderSetInfo.SetType.Raid;
                break;
            case PELDETRO.YTSScene.OwnerVersus:
                m_teamSet = PELDETRO.OrderSetInfo.SetType.OwnerVS;
                break;
            default:
                m_teamSet = PELDETRO.OrderSetInfo.SetType.Main;
                break;
        }
    }

    public override void OnInit( Action<bool> didEnd ) {
        // A fresh UserPageData is made on each OnInit, and the controller subscribes its
        // navigation handlers to it. Mode changes from any view go through GoNextScreen, and user
        // switches go through GoNextUser and GoPrevUser.
        m_commonData = new UserPageData( m_teamSet );
        m_commonData.WillBackOtherUserPageEvent += this.GoPrevUser;
        m_commonData.WillGotoOtherUserPageEvent += this.GoNextUser;
        m_commonData.WillCloseUserPageEvent += this.WillClosePage;
        m_commonData.DidChangeMode += this.GoNextScreen;

        // The loading lock stays on for the whole async chain. Every exit path below sets it back
        // to false.
        View_NowLoading.SharedInstance.IsVisibleLock = true;

        //プレイヤー情報の同期
        PELDETRO.Net.NetCommand.REQ_API_GET_PLAYER_ASYNC.ToRequest()
            .ConnectToServer( (res) => {
                //削除された場合はコールバックさせない。
                if ( IsDestroyed ) {
                    // When the controller was destroyed while waiting, the lock is released but
                    // didEnd is deliberately not called.
                    View_NowLoading.SharedInstance.IsVisibleLock = false;
                    return;
                }

                if ( res.IsError ) {
                    View_NowLoading.SharedInstance.IsVisibleLock = false;
                    didEnd( !res.IsError );
                    return;
                }

                // Pushes the initial user onto the history and makes it the current user before
                // any sub-screen reads m_commonData.
                var user = m_userInfoStack.GoNextUser( m_iniPlayerId, m_iniUserType );
                m_commonData.NowUserPageInfo = user;

                // The initial mode picks the sub-controller. FriendList has no case in
                // CreateSController and returns null, so opening the page directly in FriendList
                // mode ends with didEnd(false).
                var sc = this.CreateSController( m_iniMode );
                if ( sc == null ) {
                    View_NowLoading.SharedInstance.IsVisibleLock = false;
                    didEnd( false );
                    return;
                }
                // The screen is recorded before its OnInit finishes. InitDispProc later starts its
                // display through m_nowScreen.
                m_nowScreen = sc.gameObject;
                sc.OnInit( ( bScSuccess ) => {
                    View_NowLoading.SharedInstance.IsVisibleLock = false;
                    didEnd( bScSuccess );
                } );
            } );
    }

    public override void OnDispStart() {
        YTSApp.SharedInstance.PartsAssets.ClearMemCache();

        YTSSoundControl.SharedInstance.PlayBGM( YTSSoundClip.BGM_Main, true );

        View_CardDetail.LastDispState.IsEnable = true;
        // This runs as a coroutine because the setup has to wait, frame by frame, until Start has
        // run.
        StartCoroutine( InitDispProc() );
    }

    /// <summary>
    /// 表示前初期化処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator InitDispProc() {
        //Startが呼ばれるまで待つ
        while ( !m_bStarted ) {
            // Waits one frame per pass until Start sets m_bStarted.
            yield return null;
        }

        // HUD
        this.ViewHUD = FindObjectOfType( typeof( View_UserPage_HUD ) )
                            as View_UserPage_HUD;
        // Both views receive the same UserPageData, so they see the same current user and events
        // as the sub-screens.
        ViewHUD.Init( m_commonData );

        //MenuView
        this.ViewMenu = FindObjectOfType( typeof( View_UserPageMenu ) )
                            as View_UserPageMenu;
        ViewMenu.Init( m_commonData );

        // Waits one more frame after the views are initialized before the first mode change.
        yield return null;
        // This raises DidChangeMode and so reaches GoNextScreen and then CreateScreen. Because
        // m_bInitEnd is still false, CreateScreen only reports success, so the screen built in
        // OnInit stays and NowMode becomes m_iniMode.
        m_commonData.ChangeMode( m_iniMode, ( _ ) => { } );

        // 基本情報の更新
        DidChangeUser();

        // アニメーション開始
        m_nowScreen.GetComponent<MCScreenController>().OnDispStart();


        // From here on, CreateScreen builds new sub-screens and DestroyNowScreen actually removes
        // the old one.
        m_bInitEnd = true;
    }

    /// <summary>
    /// ひとつ前のユーザーに戻る
    /// </summary>
    private void GoPrevUser() {
        // Returns null when there is no earlier user, and then nothing changes. Going back always
        // lands on the Profile mode, whatever mode was showing.
        var info = m_userInfoStack.GoPrevUser();
        if ( info == null ) {
            return;
        }
        m_commonData.NowUserPageInfo = info;
        m_commonData.ChangeMode( UserPageData.Mode.Profile, ( _ ) => { } );

        //前がいるかの確認をして表示最適化をする関数
        DidChangeUser();
    }

    /// <summary>
    /// 指定ユーザーの情報に遷移する
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="type"></param>
    /// <param name="mode"></param>
    /// <param name="didLoad"></param>
    private void GoNextUser( int playerId, PELDETRO.UserType type,
        UserPageData.Mode mode, Action<bool> didLoad ) {
        // The new user becomes current right away, before the mode change finishes loading.
        // DidChangeUser therefore updates the HUD and menu without waiting for didLoad.
        var info = m_userInfoStack.GoNextUser( playerId, type );
        m_commonData.NowUserPageInfo = info;
        m_commonData.ChangeMode( mode, didLoad );

        //前がいるかの確認をして表示最適化をする関数
        DidChangeUser();
    }

    /// <summary>
    /// このユーザーページが不要になる
    /// </summary>
    private void WillClosePage() {
        // Closing is left entirely to the delegate; the callback handed to it only checks whether
        // the controller is destroyed and does nothing else.
        if ( WillGoNextSceneDelegate != null )
        {
            WillGoNextSceneDelegate( ( bSuccess ) => {
                if ( IsDestroyed ) { return; }
            } );
        }
    }

    #region Privates
    // MARK: - Private methods

    /// <summary>
    /// ユーザ情報が変わったときに行う処理
    /// </summary>
    private void DidChangeUser() {
        // The back button depends on whether the history has an earlier user. The close animation
        // is needed only when a next-scene delegate is set.
        bool isExistPrevUser = m_userInfoStack.isExistPrevUser();
        bool isNeedCloseAnim = WillGoNextSceneDelegate != null;
        // ボタン表示の更新
        ViewHUD.UpdateButton( isExistPrevUser, isNeedCloseAnim );
        // メニューの有効化・無効化
        ViewMenu.DidChangeUser( m_commonData.NowUserPageInfo );
    }

    /// <summary>
    /// 次の場面に進む
    /// </summary>
    /// <param name="newMode"></param>
    private void GoNextScreen( UserPageData.Mode newMode, Action<bool> didLoad ) {

        // Stops pending card asset loads before the screen is swapped.
        YTSApp.SharedInstance.CardAssets.StopLoad();

        //ドックを閉じる
        if ( Dock.SharedInstance.IsNowOpen ) {
            // DidTapOpenClose toggles the dock, so it is called only when the dock is open, which
            // leaves it closed.
            Dock.SharedInstance.DidTapOpenClose();
        }

        // The user is captured before the request starts, so the friend list is stored on this
        // user even if the current user changes while the request is in flight.
        var user = m_commonData.NowUserPageInfo;
        switch ( newMode ) {
        case UserPageData.Mode.Profile:
        case UserPageData.Mode.Fielder:
        case UserPageData.Mode.Pitcher:
        case UserPageData.Mode.Album:
        case UserPageData.Mode.MessageBoard:
        case UserPageData.Mode.Record:
        case UserPageData.Mode.Collection:
            // These modes go through a sub-controller that loads its own data in OnInit.
            this.CreateScreen( newMode, didLoad );
            break;
        case UserPageData.Mode.FriendList:
            // 一度サーバから取ってくる
            PELDETRO.UserPageHelper.RequestFriendList( user.PlayerID, ( bSuccess ) => {
                if (bSuccess) {
                    // The friend list is stored on the user, and only then is the old screen
                    // replaced with the prefab-based friend list screen. When the request fails,
                    // the current screen stays and didLoad gets false.
                    user.FriendListRO = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocFriendInfoList ] as PELDETRO.Net.RocFriendInfoList;
                    
                    this.DestroyNowScreen();
                    this.CreateScreen( "Screen_UserPageFriendList" );
                    m_nowScreen.GetComponent<Screen_UserPageFriendList>()
                                .Init( m_commonData );

                }
                didLoad( bSuccess );
            } );
            break;
        }
    }

    /// <summary>
    /// Fielder and Pitcher share one controller. FriendList, and any mode not listed, yields null,
    /// which CreateScreen and OnInit report as failure.
    /// </summary>
    private MCScreenController CreateSController( UserPageData.Mode mode ) {
        switch ( mode ) {
        case UserPageData.Mode.Profile:
            return UserPageProfileSController.Create( m_commonData );
        case UserPageData.Mode.Fielder:
        case UserPageData.Mode.Pitcher:
            return UserPageTeamInfoSController.Create( m_commonData );
        case UserPageData.Mode.Album:
            return UserPageAlbumSController.Create( m_commonData );
        case UserPageData.Mode.MessageBoard:
            return UserPageMessageBoardSController.Create( m_commonData );
        case UserPageData.Mode.Record:
            // Record also gets the self-user cache kept by the history list, which RequireHistory
            // can reuse instead of requesting the user's own history again.
            return PELDETRO.UserPage.History.UserPageRecordSController.Create( m_commonData, m_userInfoStack.GetSelfUserInfoCache() );
        case UserPageData.Mode.Collection:
            return UserPageCollectionSController.Create( m_commonData );
        }
        return null;
    }

    /// <summary>
    /// 指定した画面を作る
    /// </summary>
    /// <param name="mode"></param>
    private void CreateScreen( UserPageData.Mode mode, Action<bool> didLoad ) {
        // 初期化が終わっていなかったら
        if ( !m_bInitEnd ) {
            // Before InitDispProc finishes, the screen from OnInit is already in place. Reporting
            // success without building lets the first ChangeMode commit the mode without creating
            // a second screen.
            didLoad( true );
            return;
        }

        var sc = this.CreateSController( mode );
        if ( sc == null ) {
            didLoad( false );
            return;
        }
        
        // The new screen is fully initialized before the old one is destroyed. On failure, the new
        // object is destroyed and the old screen keeps showing.
        sc.OnInit(  ( bSuccess ) => {
            if ( bSuccess ) {
                this.DestroyNowScreen();
                m_nowScreen = sc.gameObject;
                // The caller is told of success before the new screen starts displaying.
                didLoad( true );

                // 表示開始
                sc.OnDispStart();
            } else {
                Destroy( sc.gameObject );
                didLoad( false );
            }
        } );
    }

    private void CreateScreen( string prefabName ) {
        // Loads the prefab from Resources under "_UserPage/", e.g.
        // "_UserPage/Screen_UserPageFriendList", and creates it under the object tagged
        // ScreenAnchor.
        m_nowScreen = MCUIManager.CreateChild( 
            UnityEngine.GameObject.FindWithTag( "ScreenAnchor" ),
            UnityEngine.Resources.Load("_UserPage/" + prefabName) as UnityEngine.GameObject );
    }

    private void DestroyNowScreen() {
        // Before initialization ends, nothing is destroyed, so the screen created in OnInit
        // survives the first ChangeMode.
        if ( m_bInitEnd && m_nowScreen != null ) {
            MCUIManager.SafeDestroy( ref m_nowScreen );
        }
    }
    #endregion

    #region Require things

    /// <summary>
    /// 指定ユーザーのチーム情報
    /// </summary>
    /// <param name="target"></param>
    /// <param name="didLoad"></param>
    public static void RequireProfile( PELDETRO.UserPageUserInfo target, Action<bool> didLoad ) {
        //存在しているなら読まない
        if ( target.ProfileRO != null ) {
            // When the data is already cached, the callback runs synchronously and no request is
            // sent.
            didLoad( true );
            return;
        }

        PELDETRO.UserPageHelper.RequestProfile( target.Type, target.PlayerID, ( bSuccess ) => {
            if ( bSuccess ) {
                // The `as` cast leaves ProfileRO null if the cache entry is missing or of another
                // type, so the next call requests it again.
                target.ProfileRO = YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocTeam ] as PELDETRO.Net.RocTeam;
            }
            didLoad( bSuccess );
        } );
    }

    /// <summary>
    /// 指定ユーザーのスタメン情報
    /// </summary>
    /// <param name="target"></param>
    /// <param name="teamSet"></param>
    /// <param name="didLoad"></param>
    public static void RequireTeamMember( PELDETRO.UserPageUserInfo target,
        PELDETRO.OrderSetInfo.SetType teamSet, Action<bool> didLoad ) {
        //存在しているなら読まない
        if ( target.TeamMemberRO != null ) {
            didLoad( true );
            return;
        }

        //リクエスト
        PELDETRO.UserPageHelper.RequestTeamMember( target.Type, target.PlayerID,
                                               ( bSuccess ) => {
            if ( bSuccess ) {
                target.TeamMemberRO = YTSNetManager.SharedInstance.NetCaches[
                    PELDETRO.Net.ServerClassCode.RocStartingMembers]
                    as PELDETRO.Net.RocStartingMembers;
                // The order set is stored together with the members it was fetched for.
                target.TeamSetType = teamSet;
            }
            didLoad( bSuccess );
        } );
    }

    /// <summary>
    /// 指定ユーザーのアルバム情報
    /// </summary>
    /// <param name="target"></param>
    /// <param name="didLoad"></param>
    public static void RequireAlbum( PELDETRO.UserPageUserInfo target, Action<bool> didLoad ) {
        //存在しているなら読まない
        if ( target.AlbumRO != null ) {
            didLoad( true );
            return;
        }

        // The album year comes from the players_year field of the first row of the
        // Tm_batting_analyze_0 parameter table.
        var analyze = YTSApp.SharedInstance.ParamManager.GetParam<
            PELDETRO.Net.Tm_batting_analyze_0>().items[0];

        //リクエスト
        PELDETRO.UserPageHelper.RequestAlbum( target.PlayerID, analyze.players_year,
                                               ( bSuccess ) => {
            if ( bSuccess ) {
                target.AlbumRO = YTSNetManager.SharedInstance.NetCaches[
                    PELDETRO.Net.ServerClassCode.RocAlbum]
                    as PELDETRO.Net.RocAlbum;
            }
            didLoad( bSuccess );
        } );
    }

    /// <summary>
    /// 指定ユーザーの試合記録情報
    /// </summary>
    /// <param name="target"></param>
    /// <param name="didLoad"></param>
    public static void RequireRecord( PELDETRO.UserPageUserInfo target, Action<bool> didLoad ) {
        //存在しているなら読まない
        if ( target.RecordRO != null ) {
            didLoad( true );
            return;
        }

        // The record request needs the user's starting member set. Without it, the method fails at
        // once without contacting the server.
        var startingSet = target.GetStartingMember();
        if ( startingSet == null ) {
            didLoad( false );
            return;
        }

        //リクエスト
        PELDETRO.PlayerPennantRecordHelper.Request( target.PlayerID, startingSet, (bSuccess) => {
            if ( bSuccess ) {
                target.RecordRO = YTSNetManager.SharedInstance.NetCaches[
                    PELDETRO.Net.ServerClassCode.RocPennantCardInfo]
                    as PELDETRO.Net.RocPennantCardInfo;
            }
            didLoad( bSuccess );
        } );
    }

    /// <summary>
    /// 履歴情報を要求
    /// 自身が情報未取得の場合は自身の履歴データを要求
    /// </summary>
    public static void RequireHistory( UserPageData commonData, PELDETRO.UserPageUserInfo selfInfoCache, Action<bool> didLoad ) {
        // Wraps the caller's callback: on success, the target's score history is prepared for
        // display against the user's own score history before didLoad runs.
        Action<bool> didLoadCustom = ( bool isSuccess ) => {
            if ( isSuccess ) {
                var targetHistory = commonData.NowUserPageInfo.ScoreHistory;
                var selfHistory = commonData.SelfUserPageInfo.ScoreHistory;
                targetHistory.GenerateDispInfo( selfHistory );
            }
            didLoad( isSuccess );
        };

        // When the user's own season and score histories are both present, only the target still
        // needs loading.
        if ( commonData.SelfUserPageInfo != null && commonData.SelfUserPageInfo.SeasonHistory != null && commonData.SelfUserPageInfo.ScoreHistory != null ) {
            RequireTargetHistoryPreCheck( commonData, didLoadCustom );
            return;
        }

        // Otherwise the user's own history is loaded first and the target after it. A failure in
        // the first step ends the chain with false.
        RequireSelfHistory( commonData, selfInfoCache, ( isSuccess ) => {
            if ( !isSuccess ) {
                didLoadCustom( false );
                return;
            }

            RequireTargetHistoryPreCheck( commonData, didLoadCustom );
        } );
    }

    private static void RequireTargetHistoryPreCheck( UserPageData commonData, Action<bool> didLoad ) {
        var targetInfo = commonData.NowUserPageInfo;

        //自身の場合は通信しない
        if ( targetInfo.IsSelfUser ) {
            var selfInfo = commonData.SelfUserPageInfo;
            targetInfo.SeasonHistory = new PELDETRO.UserPage.History.SeasonHistoryData( selfInfo.SeasonHistory.OriginRO );
            targetInfo.ScoreHistory = new PELDETRO.UserPage.History.ScoreHistoryData( selfInfo.ScoreHistory.OriginRO );
            didLoad( true );
            return;
        }

        //他ユーザの情報を取得する
        RequireTargetHistory( commonData.NowUserPageInfo, didLoad );
    }

    private static void RequireTargetHistory( PELDETRO.UserPageUserInfo target, Action<bool> didLoad ) {
        //存在しているなら読まない
        if ( target.SeasonHistory != null && target.ScoreHistory != null ) {
            didLoad( true );
            return;
        }

        //リクエスト
        PELDETRO.UserPageHelper.RequestHistory( target.PlayerID, ( bSuccess ) => {
            if ( !bSuccess ) {
                didLoad( false );
                return;
            }

            //レスポンス取得
            var rocSeasonRes = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocPennantSeasonHistory] as PELDETRO.Net.RocPennantSeasonHistory;
            if ( rocSeasonRes == null ) {
                // The failure callback is handed to the error dialog call instead of being called
                // directly.
                YTSNetManager.DispInvalidROErrorDialog( () => { didLoad( false ); } );
                return;
            }
            // SeasonHistory is set before the score response is checked. If that check fails, the
            // season data stays but ScoreHistory is null, so the next call requests both again.
            target.SeasonHistory = new PELDETRO.UserPage.History.SeasonHistoryData( rocSeasonRes );

            //レスポンス取得
            var rocScoreRes = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocPennantScoreHistory] as PELDETRO.Net.RocPennantScoreHistory;
            if ( rocScoreRes == null ) {
                YTSNetManager.DispInvalidROErrorDialog( () => { didLoad( false ); } );
                return;
            }
            target.ScoreHistory = new PELDETRO.UserPage.History.ScoreHistoryData( rocScoreRes );
            didLoad( true );
        } );
    }

    /// <summary>
    /// 自身の履歴情報を取得する。
    /// キャッシュがあればリクエストを投げずに再利用する。
    /// </summary>
    /// <param name="didLoad"></param>
    private static void RequireSelfHistory( UserPageData commonData, PELDETRO.UserPageUserInfo selfInfoCache, Action<bool> didLoad ) {
        var self = commonData.SelfUserPageInfo;
        
        // The user's own info is created on first use from MyUser's player id with type PC, and
        // stored on the shared data.
        if ( self == null ) {
            PELDETRO.Net.RocPlayerSync rocData = YTSApp.SharedInstance.MyUser.Info.Static;
            self = new PELDETRO.UserPageUserInfo( rocData.PlayerId, PELDETRO.UserType.PC );
            commonData.SelfUserPageInfo = self;
        }
        // Both histories are cleared first, so the cache copy below or RequireTargetHistory always
        // refills them instead of keeping older data.
        self.SeasonHistory = null;
        self.ScoreHistory = null;

        //キャッシュがあれば再利用する
        if ( selfInfoCache != null && selfInfoCache.SeasonHistory != null && selfInfoCache.ScoreHistory != null ) {
            self.SeasonHistory = new PELDETRO.UserPage.History.SeasonHistoryData( selfInfoCache.SeasonHistory.OriginRO );
            self.ScoreHistory = new PELDETRO.UserPage.History.ScoreHistoryData( selfInfoCache.ScoreHistory.OriginRO );
            didLoad( true );
            return;
        }

        //リクエスト
        RequireTargetHistory( self, didLoad );
	}
    #endregion
}

/// <summary>
/// ユーザーページのデータ
/// </summary>
public class UserPageData {
    #region Member
    /// <summary> stamenSet場面タイプ </summary>
    readonly PELDETRO.OrderSetInfo.SetType m_teamSet;

    /// <summary>
    /// Starts at Profile and changes only when a ChangeMode handler reports success.
    /// </summary>
    private Mode m_nowMode = Mode.Profile;
    private bool m_bDispDetail = false;

    /// <summary>
    /// Filled lazily by RequireSelfHistory and read by RequireHistory to compare the target with
    /// the viewing user.
    /// </summary>
    public PELDETRO.UserPageUserInfo SelfUserPageInfo = null;
    #endregion
    public UserPageData( PELDETRO.OrderSetInfo.SetType teamSet ) {
        m_teamSet = teamSet;
    }

    /// <summary>
    /// 指定した表示に切り替わるべきか決定するイベント
    /// </summary>
    public event Action<Mode, Action<bool>> DidChangeMode;

    /// <summary>
    /// 他ユーザーページに遷移する際のイベント
    /// </summary>
    public event Action<int, PELDETRO.UserType, Mode, Action<bool>>
        WillGotoOtherUserPageEvent;

    /// <summary>
    /// 他ユーザーページから戻る際のイベント
    /// </summary>
    public event Action WillBackOtherUserPageEvent;

    /// <summary>
    /// ユーザーページを閉じる際のイベント
    /// </summary>
    public event Action WillCloseUserPageEvent;

    /// <summary>
    /// 詳細をみているか変化したとき呼ばれるイベント
    /// </summary>
    public event Action<bool> DidChangeDetailEvent;

    /// <summary>
    /// The order set is fixed when the object is constructed and cannot change afterwards.
    /// </summary>
    public PELDETRO.OrderSetInfo.SetType StamenSet {
        get { return m_teamSet; }
    }
    /// <summary>
    /// 現在のモード
    /// </summary>
    public Mode NowMode {
        get { return m_nowMode; }
    }

    /// <summary>
    /// モードを切り替える
    /// </summary>
    /// <param name="mode"></param>
    public void ChangeMode( Mode mode, Action<bool> didLoad ) {
        // With no subscriber, the change fails at once with false and NowMode stays as it was.
        if ( DidChangeMode != null )
        {
            DidChangeMode( mode, ( bSuccess ) => {
                if ( bSuccess ) {
                    // The mode is committed only after the handler reports success, so a failed
                    // load leaves NowMode on the previous mode.
                    m_nowMode = mode;
                }
                didLoad( bSuccess );
            } );
        }
        else
        {
            didLoad( false );
        }
    }
    
    /// <summary>
    /// 詳細をみているか
    /// </summary>
    public bool IsDispDetail {
        get { return m_bDispDetail; }
        set {
            // Setting the same value again raises no event.
            if ( m_bDispDetail == value ) {
                return;
            }
            m_bDispDetail = value;
            if ( DidChangeDetailEvent != null ) {
                DidChangeDetailEvent( value );
            }
        }
    }

    /// <summary>
    /// Unlike the IsDispDetail setter, this raises DidChangeDetailEvent with the current value even
    /// when nothing has changed.
    /// </summary>
    public void SendEvent() {
        if ( DidChangeDetailEvent != null )
        {
            DidChangeDetailEvent( IsDispDetail );
        }
    }

    /// <summary>
    /// 別のユーザーページに移動する
    /// </summary>
    /// <param name="playerId">プレイヤーID</param>
    /// <param name="type">ユーザータイプ</param>
    /// <param name="mode">移動後のモード</param>
    /// <param name="didLoad">移動できたか</param>
    public void GoToOtherUserPage( int playerId, PELDETRO.UserType type, Mode mode, Action<bool> didLoad ) {
        // With no subscriber, didLoad is never called, so callers should not rely on it in that
        // case.
        if ( WillGotoOtherUserPageEvent != null ) {
            WillGotoOtherUserPageEvent( playerId, type, mode, didLoad );
        }
    }

    /// <summary>
    /// 覗き見ユーザーページを終了する
    /// </summary>
    public void BackToOtherUserPage() {
        // Raises the back event; UserPageSController handles it with GoPrevUser, which returns to
        // the previous user.
        if ( WillBackOtherUserPageEvent != null ) {
            WillBackOtherUserPageEvent();
        }
    }

    /// <summary>
    /// ユーザーページを終了する
    /// </summary>
    public void CloseUserPage() {
        // Raises the close event; the controller passes it on to WillGoNextSceneDelegate when one
        // is set.
        if ( WillCloseUserPageEvent != null ) {
            WillCloseUserPageEvent();
        }
    }

    /// <summary>
    /// 現在表示しているユーザーインフォ
    /// </summary>
    public PELDETRO.UserPageUserInfo NowUserPageInfo { get; set; }

    /// <summary>
    /// 内部モード定義
    /// </summary>
    public enum Mode {
        /// <summary> チーム情報 </summary>
        Profile,
        /// <summary> 野手オーダー </summary>
        Fielder,
        /// <summary> 投手オーダー </summary>
        Pitcher,
        /// <summary> アルバム </summary>
        Album,
        /// <summary> 掲示板 </summary>
        MessageBoard,
        /// <summary> フレンドリスト </summary>
        FriendList,
        /// <summary> 記録試合のスコア </summary>
        Record,
        /// <summary> 図鑑 </summary>
        Collection,
    }
}
