/*
 * Shows one event entry in the pennant schedule list: a left logo icon, a right medal icon, a
 * title and a description. SetInfo derives an event number from the MatchInfo and uses it as the
 * row index into four parallel 17-row tables of sprite names and localization keys. Each Get
 * method picks the column within that row from the player's pennant class, rookie status or event
 * parameters. A confirmed entry gets its lock panel shown, and DidSelected swaps the backgrounds
 * to their "_Select" variants.
 */
using UnityEngine;

using PELDETRO;

public class View_ListItem_PennantMatchList_Event : MCView
{

    //--------------------------------------------------
    #region プロパティ

    #region スプライト名関連プロパティ
    private const string SELECT_SUFFIX = "_Select";             //選択時のスプライト名の接尾辞
    #endregion

    #endregion

    #region 子Viewアクセス用プロパティ

    /// <summary> タイトルBGのウィジェット</summary>
    public UISprite TitleBg;
    /// <summary>
    /// The body background, switched together with TitleBg by DidSelected.
    /// </summary>
    public UISprite BodyBg;

    /// <summary>
    /// InitDisp shows this panel for confirmed entries; otherwise the panel keeps whatever state it
    /// already had.
    /// </summary>
    public GameObject LockPanel;
    #endregion


    #region スプライト名関連定数

    //各イベントの左アイコン画像名データ
    readonly string[][] LEFT_ICON_SPRITE_NAME_TBL = {
                                                 new string[] { string.Empty },                                                 //国民体育大会
                                                 new string[] { string.Empty, "LeagueIcon1", "LeagueIcon2", "LeagueIcon3" },    //ペナントレース開幕(ゴールド、実業団、チャレンジ)
                                                 new string[] { "PennantLogo_4" },                                              //J1昇格プレーオフ
                                                 new string[] { "PennantLogo_4" },                                              //J1残留プレーオフ
                                                 new string[] { "PennantLogo_1" },                                              //ゴールドペナントフォーム
                                                 new string[] { "PennantLogo_1", "PennantLogo_4" },                             //ゴールドペナント表彰式
                                                 new string[] { "PennantLogo_4" },                                              //エキスパートクラス開幕戦
                                                 new string[] { "PennantLogo_4" },                                              //エキスパートペナントフォーム
                                                 new string[] { "PennantLogo_4" },                                              //選手権ジュニアトーナメント
                                                 new string[] { "PennantLogo_3" },                                              //チャレンジ特別枠争奪戦
                                                 new string[] { "PennantLogo_3" },                                              //実業団特別枠争奪戦
                                                 new string[] { "PennantLogo_3" },                                              //C1昇格プレーオフ
                                                 new string[] { "PennantLogo_3" },                                              //C1残留プレーオフ
                                                 new string[] { "PennantLogo_2" },                                              //アンリミテッド開幕戦
                                                 new string[] { "PennantLogo_2" },                                              //アンリミテッドペナントフォーム
                                                 new string[] { "PennantLogo_4" },                                              //U-17大会
                                                 new string[] { string.Empty, "LeagueIcon1", "LeagueIcon2", "LeagueIcon3" },    //リーグごとのクライマックスシリーズ
                                            };

    //各イベントの右アイコン画像名データ
    readonly string[][] RIGHT_ICON_SPRITE_NAME_TBL = {
                                                 new string[] { string.Empty },                                             //国民体育大会
                                                 new string[] { string.Empty },                                             //ペナントレース開幕(ゴールド、実業団、チャレンジ)
                                                 new string[] { string.Empty, "medal_mvp_01", "medal_mvp_00" },             //J1昇格プレーオフ
                                                 new string[] { string.Empty, "medal_mvp_01", "medal_mvp_00" },             //J1残留プレーオフ
                                                 new string[] { string.Empty },                                             //ゴールドペナントフォーム
                                                 new string[] { string.Empty, "medal_mvp_01", "medal_mvp_00" },             //ゴールドペナント表彰式
                                                 new string[] { string.Empty, "medal_mvp_01", "medal_mvp_00" },             //エキスパートクラス開幕戦
                                                 new string[] { string.Empty, "medal_mvp_01", "medal_mvp_00" },             //エキスパートペナントフォーム
                                                 new string[] { string.Empty },                                             //選手権ジュニアトーナメント
                                                 new string[] { string.Empty },                                             //チャレンジ特別枠争奪戦
                                                 new string[] { string.Empty },                                             //実業団特別枠争奪戦
                                                 new string[] { string.Empty },                                             //C1昇格プレーオフ
                                                 new string[] { string.Empty },                                             //C1残留プレーオフ
                                                 new string[] { string.Empty },                                             //アンリミテッド開幕戦
                                                 new string[] { string.Empty },                                             //アンリミテッドペナントフォーム
                                                 new string[] { string.Empty },                                             //U-17大会
                                                 new string[] { string.Empty },                                             //リーグごとのクライマックスシリーズ
                                            };

    //各イベントの番組名キーテーブル
    readonly string[][] SCHEDULE_TITLE_KEY_TBL = {
                                                 new string[] { "NOTHING" },                                    //国民体育大会
                                                 new string[] { "SEASON_NUM" },                                 //ペナントレース開幕(ゴールド、実業団、チャレンジ)
                                                 new string[] { "LEAGUE_SCHEDULE_0" },                          //J1昇格プレーオフ
                                                 new string[] { "LEAGUE_SCHEDULE_1" },                          //J1残留プレーオフ
                                                 new string[] { "OFFICIAL_GAME_2" },                            //ゴールドペナントフォーム
                                                 new string[] { "OFFICIAL_GAME_2", "LEAGUE_SCHEDULE_2" },       //ゴールドペナント表彰式
                                                 new string[] { "LEAGUE_SCHEDULE_3" },                          //エキスパートクラス開幕戦
                                                 new string[] { "LEAGUE_SCHEDULE_4" },                          //エキスパートペナントフォーム
                                                 new string[] { "SEASON_NUM" },                                 //選手権ジュニアトーナメント
                                                 new string[] { "OFFICIAL_GAME_3" },                            //チャレンジ特別枠争奪戦
                                                 new string[] { "OFFICIAL_GAME_3" },                            //実業団特別枠争奪戦
                                                 new string[] { "OFFICIAL_GAME_4" },                            //C1昇格プレーオフ
                                                 new string[] { "OFFICIAL_GAME_4" },                            //C1残留プレーオフ
                                                 new string[] { "OFFICIAL_GAME_5" },                            //アンリミテッド開幕戦
                                                 new string[] { "OFFICIAL_GAME_5" },                            //アンリミテッドペナントフォーム
                                                 new string[] { "SEASON_NUM" },                                 //U-17大会
                                                 new string[] { "SEASON_NUM" },                                 //リーグごとのクライマックスシリーズ
                                            };

    //各イベントの番組概要キーテーブル
    readonly string[][] EVENT_CONTENTS_KEY_TBL = {
                                                 new string[] { "PENNANT_EVENT_TITLE_0" },                                              //国民体育大会
                                                 new string[] { "PENNANT_EVENT_TITLE_1" },                                              //ペナントレース開幕(ゴールド、実業団、チャレンジ)
                                                 new string[] { "PENNANT_EVENT_TITLE_2" },                                              //J1昇格プレーオフ
                                                 new string[] { "PENNANT_EVENT_TITLE_2" },                                              //J1残留プレーオフ
                                                 new string[] { "PENNANT_EVENT_TITLE_3" },                                              //ゴールドペナントフォーム
                                                 new string[] { "PENNANT_EVENT_TITLE_4", "PENNANT_EVENT_TITLE_2" },                     //ゴールドペナント表彰式
                                                 new string[] { "PENNANT_EVENT_TITLE_2" },                                              //エキスパートクラス開幕戦
                                                 new string[] { "PENNANT_EVENT_TITLE_2" },                                              //エキスパートペナントフォーム
                                                 new string[] { "PENNANT_EVENT_TITLE_5" },                                              //選手権ジュニアトーナメント
                                                 new string[] { "PENNANT_EVENT_TITLE_3" },                                              //チャレンジ特別枠争奪戦
                                                 new string[] { "PENNANT_EVENT_TITLE_4" },                                              //実業団特別枠争奪戦
                                                 new string[] { "PENNANT_EVENT_TITLE_3" },                                              //C1昇格プレーオフ
                                                 new string[] { "PENNANT_EVENT_TITLE_4" },                                              //C1残留プレーオフ
                                                 new string[] { "PENNANT_EVENT_TITLE_3" },                                              //アンリミテッド開幕戦
                                                 new string[] { "PENNANT_EVENT_TITLE_4" },                                              //アンリミテッドペナントフォーム
                                                 new string[] { "PENNANT_EVENT_TITLE_4" },                                              //U-17大会
                                                 new string[] { "PENNANT_EVENT_TITLE_6" },                                              //リーグごとのクライマックスシリーズ
                                            };
    #endregion


    //--------------------------------------------------
    #region 解放・終了処理

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    #endregion

    #region 初期化処理
    /// <summary>
    /// 表示情報の初期化
    /// </summary>
    /// <param name="info">試合情報</param>
    public void InitDisp( MatchInfo info )
    {
        // These run before SetInfo reads Sprites and Labels, which depend on them.
        this.InitInternalSprite();      //内部のスプライトの初期化
        this.InitInternalLabel();       //内部のラベルの初期化
        // Confirmed entries show the lock panel; the regular match item hides its lock panel for
        // confirmed entries instead.
        this.SetInfo( info );

        //確認済み
        if( info.IsConfirm ) DidChangeLockState( true );
    }

    /// <summary>
    /// 予定情報をセットする
    /// </summary>
    /// <param name="info">試合情報</param>
    private void SetInfo( MatchInfo info )
    {
        int pntID   = info.PennantID;
        // Entries that are not events use row 0 of every table, which gives no icons, the
        // "NOTHING" title key and the first description key.
        int eventNo = ( info.InfoType == MatchInfoType.Event ) ? info.EventType : 0;

        //左アイコン
        this.Sprites["LogoIcon"].enabled = false;
        // Each icon is hidden first and shown again only when its table entry is non-empty, so
        // empty cells leave the icon invisible.
        string spriteName = GetLeftIconSpriteName( pntID, eventNo, info.EventInfo );
        if( spriteName != string.Empty )
        {
            this.Sprites["LogoIcon"].spriteName = spriteName;
            this.Sprites["LogoIcon"].enabled = true;
        }

        //右アイコン
        this.Sprites["MedalIcon"].enabled = false;
        // The right icon goes through the same hide-then-show steps with its own table.
        spriteName = GetRightIconSpriteName( pntID, eventNo );
        if( spriteName != string.Empty )
        {
            this.Sprites["MedalIcon"].spriteName = spriteName;
            this.Sprites["MedalIcon"].enabled = true;
        }

        //タイトル
        this.Labels["PGM_LabelTitle"].text = GetEventScheduleText( pntID, eventNo, info.SeasonNum );

        //概要
        this.Labels["PGM_LabelContents"].text = GetEventContentsText( pntID, eventNo );
    }
    #endregion

    /// <summary>
    ///  左アイコンのスプライト名を取得する
    /// </summary>
    /// <param name="pntID">ペナントID</param>
    /// <param name="eventNo">番組番号</param>
    /// <param name="eventInfo">番組の引数情報</param>
    private string GetLeftIconSpriteName( int pntID, int eventNo, MatchEventInfo eventInfo = null )
    {
        // Column 0 is the default. Each table row has only as many columns as listed, so any index
        // or eventNo outside a row's range throws.
        int index = 0;

        //新人の場合は右に切り替わる
        if( PennantHelper.IsMyPennantClassRookieFromID( pntID ) && ( eventNo == 5 ) )      //Ｕ１７は非表示なので表示切替が必要
        {
            // Row 5 has two columns, so a rookie gets "PennantLogo_4" instead of "PennantLogo_1".
            index = 1;
        }
        //ペナントレース開幕(ゴールド、実業団、チャレンジ)
        else if( eventNo == 1 )
        {
            // Row 1 has four columns, and the player's pennant class picks one directly; class 0
            // gives an empty name and so no logo. For example, class 2 gives "LeagueIcon2".
            index = PennantHelper.GetMyPennantClassFromID( pntID );
        }
        //リーグ内CS(ファイナル)
        else if( eventNo == 16 && eventInfo != null )
        {
            // Row 16 also has four columns, indexed by the event's GeneralParam. Without event
            // info the index stays 0, which means no logo.
            index = eventInfo.GeneralParam;
        }

        return LEFT_ICON_SPRITE_NAME_TBL[eventNo][index];
    }

    /// <summary>
    /// 右アイコンのスプライト名を取得する
    /// </summary>
    /// <param name="pntID">ペナントID</param>
    /// <param name="eventNo">番組番号</param>
    private string GetRightIconSpriteName( int pntID, int eventNo )
    {
        // Column 0 is empty in every row, so only the cases below produce a medal icon.
        int index = 0;
        //表彰式の場合はゴールドと非ゴールドで切り替わる
        if( ( eventNo == 2 ) || ( eventNo == 3 ) || ( eventNo == 6 ) || ( eventNo == 7 ) )
        {
            // Rows 2, 3, 6 and 7 have three columns. Class 3 picks column 2 ("medal_mvp_00"), and
            // any other class picks column 1 ("medal_mvp_01").
            index = ( PennantHelper.GetMyPennantClassFromID( pntID ) == 3 ) ? 2 : 1;
        }
        //新人の場合は右に切り替わる
        else if( PennantHelper.IsMyPennantClassRookieFromID( pntID ) && ( eventNo == 5 ) )  //Ｕ１７は非表示なので表示切替が必要
        {
            // Row 5 has two columns here too, so a rookie gets "medal_mvp_01" and everyone else
            // gets no medal.
            index = 1;
        }

        return RIGHT_ICON_SPRITE_NAME_TBL[eventNo][index];
    }

    /// <summary>
    /// ペナント番組カードの番組名文言を取得する
    /// </summary>
    /// <param name="pntID">第何回ペナントか格納されているペナントID</param>
    /// <param name="eventNo">番組番号</param>
    /// <param name="curSeasonNum">シーズン数</param>
    private string GetEventScheduleText( int pntID, int eventNo, int curSeasonNum )
    {
        // Column 0 is used everywhere except for a rookie at event 5, the only row with two title
        // keys.
        int index = 0;

        //新人の場合は名前が変わる
        if( PennantHelper.IsMyPennantClassRookieFromID( pntID ) && ( eventNo == 5 ) )       //Ｕ１７は非表示なので名前切替が必要
        {
            index = 1;
        }
        
        // Plain lookup, used as-is for every event except those reformatted below.
        string text = Localization.instance[SCHEDULE_TITLE_KEY_TBL[eventNo][index]];

        //ペナントシリーズ/ジュニアトーナメント/リーグCSはペナント回数のテキストが必要
        if( eventNo == 1 || eventNo == 8 || eventNo == 15 )
        {
            // Events 1, 8 and 15 insert the season number into the localized format string.
            text = string.Format( Localization.instance[SCHEDULE_TITLE_KEY_TBL[eventNo][index]], curSeasonNum );
        }
        else if ( eventNo == 16 )
        {
            // Event 16 shows the season number plus one; for example, curSeasonNum 4 is shown as
            // 5.
            text = string.Format( Localization.instance[SCHEDULE_TITLE_KEY_TBL[eventNo][index]], curSeasonNum + 1 ); //リーグCSの年数表記は+1してから表示
        }
        return text;
    }

    /// <summary>
    /// ペナント番組カードの番組説明文言を取得する
    /// </summary>
    /// <param name="pntID">ペナントID</param>
    /// <param name="eventNo">番組番号</param>
    private string GetEventContentsText( int pntID, int eventNo )
    {
        // Only a rookie at event 5 reads the second description key, "PENNANT_EVENT_TITLE_2".
        int index = 0;

        //新人の場合は文言が変わる
        if( PennantHelper.IsMyPennantClassRookieFromID( pntID ) && ( eventNo == 5 ) )       //Ｕ１７は非表示なので表示切替が必要
        {
            index = 1;
        }
        return Localization.instance[EVENT_CONTENTS_KEY_TBL[eventNo][index]];
    }

    /// <summary>
    /// Both backgrounds are switched together, so title and body always agree on the selected look.
    /// </summary>
    public void DidSelected( bool bSelected )
    {
        this.TitleBg.spriteName = AdjustmentSpriteName( this.TitleBg.spriteName, bSelected );
        this.BodyBg.spriteName = AdjustmentSpriteName( this.BodyBg.spriteName, bSelected );
    }

    /// <summary>
    /// Returns the name unchanged when it already matches the requested state. For example, "Bg"
    /// with true gives "Bg_Select", and "Bg_Select" with false gives "Bg". A name holding the
    /// suffix anywhere after its first character counts as selected, and deselecting cuts the last
    /// seven characters.
    /// </summary>
    private string AdjustmentSpriteName( string baseName, bool bSelected )
    {
        //既に末尾に「選択中」という文字列が入っている場合
        if( baseName.IndexOf( SELECT_SUFFIX ) > 0 )
        {
            //既に選択中だが選択を解除するぞ、な状態だったら
            if( !bSelected )
            {
                baseName = baseName.Substring( 0, baseName.Length - SELECT_SUFFIX.Length );
            }
        }
        else //「選択中」の文字がスプライト名に入っていないな時
        {
            //選択しているのだったら、末尾に「選択中」を入れる
            if( bSelected )
            {
                baseName += SELECT_SUFFIX;
            }
        }
        return baseName;
    }

    /// <summary>
    /// True shows the lock panel and false hides it.
    /// </summary>
    public void DidChangeLockState( bool isLock )
    {
        this.LockPanel.SetActive( isLock );
    }
}
