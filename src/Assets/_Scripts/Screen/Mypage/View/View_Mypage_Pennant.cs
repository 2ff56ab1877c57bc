/*
 * Fills the my-page pennant card from the current user's static and dynamic info. Init starts a
 * coroutine that waits until Start has run. It then stores both info objects, shows the flag for
 * the pennant class, and fills the card with league results or with placeholder values, depending
 * on PennantHelper.IsEntryPennant. Most displayed values come from private properties near the end
 * that read each other, and MaxGameNum and CurrentDayNum are kept in fields after their first
 * read. Tapping the body blocks card touches through SetEnableMypageCard and restores them only if
 * navigation to the pennant scene fails.
 */
using PELDETRO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using PELDETRO.Net;

/// <summary>
/// GOD独自
/// マイページのペナント情報
/// </summary>
public class View_Mypage_Pennant : MCView
{
	/// <summary>
	/// Indexed by pennant class minus one. InitRankFlag activates only the entry at m_curFlagIndex
	/// and hides the rest.
	/// </summary>
	public GameObject[] RankFlagArray = null;	// 上部フラッグ(上から1～)
	/// <summary>
	/// Parallel to RankFlagArray. DisableFlagAnimation uses the same index, so this array must be
	/// at least as long as the highest index InitRankFlag can produce.
	/// </summary>
	public UISpriteAnimation[] RankFlagAnimArray = null;	// フラッグアニメ(上から1～)
	/// <summary>
	/// Active only while an unchecked result exists, except in the tutorial, where InitTutorial
	/// forces it off.
	/// </summary>
	public GameObject GoGlowEffect = null;		// ペナント結果GO!グロウエフェクト

	/// <summary>
	/// Parent for the logo prefab that InitEntryPennant creates outside post season.
	/// </summary>
	public GameObject LogoAnchor = null;		// ペナントアイコンロゴ
	/// <summary>
	/// Shown only in post season, when no logo is created under LogoAnchor.
	/// </summary>
	public GameObject PostSeasonLogo = null;	// クライマックスシリーズロゴ

	/// <summary>
	/// ペナントボタンのタッチ操作を可能にするフラグのセット処理
	/// </summary>
	public Action<bool> SetEnableMypageCard;	// マイページカードタッチ処理用

	//--------------------------------------------------------
	// メンバ変数.
	//--------------------------------------------------------
	RocPlayerSync infoStatic;
	/// <summary>
	/// Both info references are set only in InitInternal or InitTutorial. Every property below
	/// reads them, so none of those properties may be read earlier.
	/// </summary>
	RocPlayerAsync infoDynamic;
	/// <summary>
	/// -1 means not yet computed. MaxGameNum fills it on first read, and nothing here sets it back.
	/// </summary>
	int maxGameNum = -1;		// 当シーズンの最大ゲーム数を算出しキャッシュしておく
	/// <summary>
	/// -1 means not yet computed. CurrentDayNum fills it on first read and keeps it for later
	/// reads, including a later InitTutorialEnd.
	/// </summary>
	int currentDayNum = -1;		// 当シーズンの現在の日付を算出しキャッシュしておく

	/// <summary>
	/// Shared by InitRankFlag, which sets it, and DisableFlagAnimation, which reads it.
	/// </summary>
	int m_curFlagIndex;			// 現在のクラスフラッグインデックス
	/// <summary>
	/// InitInternal polls this flag so that no label or sprite is written before Start has set them
	/// up.
	/// </summary>
	bool bInit;					// Start終了フラグ

	/// <summary>
	/// Calls the base-class label and sprite setup, then raises bInit so a waiting InitInternal can
	/// continue.
	/// </summary>
	void Start ()
	{
		InitInternalLabel();
		InitInternalSprite();
		bInit = true;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化完了
	/// </summary>
	public void Init()
	{
		// Init may be called before Start. The coroutine defers all work until bInit is set.
		StartCoroutine( InitInternal() );
	}

	IEnumerator InitInternal()
	{
		// Checks once per frame until Start has finished.
		while( bInit == false ) {
			yield return null;
		}

		infoStatic = YTSApp.SharedInstance.MyUser.Info.Static;
		infoDynamic = YTSApp.SharedInstance.MyUser.Info.Dynamic;
		
		// The flag depends only on the class, so it is set before the entered/not-entered split.
		InitRankFlag( infoStatic.PennantClass );
		
		if( PennantHelper.IsEntryPennant() )
			InitEntryPennant();
		else
			InitNotEntryPennant();
	}

	//--------------------------------------------------------
	// ペナント参加中
	//--------------------------------------------------------

	void InitEntryPennant()
	{
		// リーグ番号
		Labels[ "PGM_Text_Pennant" ].text = LeagueNum.ToString();
		
		//  経過日数
		Labels[ "PGM_Text_Day" ].text = CurrentDayNum.ToString();
		
		// 成績
		Labels[ "PGM_Text_Victory" ].text = GetVodStr();

		/// 順位
		Sprites[ "RankFlag_num" ].spriteName = string.Format( "RankFlag_num_{0:D2}", Rank );
		
		// グロウエフェクト
		SetActiveGlowEffect( IsExistNoCheckGame );
		
		// やることコメント
		Labels[ "PGM_PennantSituation" ].text = GetPennantSituationStr();
		
		// 次の試合時刻
		Labels[ "PGM_NextGameTime" ].text = GetGameTimeStr();

		// 監督レベル
		Labels[ "PGM_LeagueLv" ].text = LeagueLevelStr;
		
		// 監督名（使用箇所がないのでローカライズが無い状態で残してあります)
		if( Labels.ContainsKey( "PGM_LeagueName" ) )		// LS_UI_Locale_MyPage_Card.prefabに貼ってあります

			Labels[ "PGM_LeagueName" ].text = PennantLocalizeText.GetPennantClassName( PennantClass );

		// ［クライマックスシリーズロゴ］（スプライトを差し替える)
		PostSeasonLogo.SetActive( IsPostSeason );

		// ［ペナントロゴ］
		if( !IsPostSeason )
		{
			// Creates a new logo instance on each call. InitSprite must run before its Sprites
			// lookup can be indexed by "PennantLogo".
			GameObject obj = MCUIManager.CreateChild( LogoAnchor, Resources.Load( "_Mypage/MyPage_PennantLogo" ) as GameObject );
			MCSimpleView sv = obj.GetComponent< MCSimpleView >();
			sv.InitSprite();
			sv.Sprites[ "PennantLogo" ].spriteName = GetPennantLogoName();
		}

		// アニメ停止
		if( !IsExistNoCheckGame ) { 
			// The flag keeps animating only while a result is still unchecked.
			DisableFlagAnimation();
		}
	}

	// 勝率取得
	string GetWinPerStr()
	{
		// During interleague, before any interleague game has been played, the rate is reported as
		// 0.
		int winPer = infoStatic.PennantWinningPercentage;
		
		if( IsInterleagueNotPlayGame )
			winPer = 0;
		
		string iInt = PennantHelper.ConvRealNumResultString( winPer );
		return string.Format( Localization.instance["MYPAGE_PENNANT_WIN_PER"], iInt );
	}

	// 成績取得
	string GetVodStr()
	{
		// Win and loss counts are zeroed under the same interleague-not-played condition as the
		// win rate.
		int win = WinNum;
		int lose = LoseNum;
		
		// ペナントの状態を確認
		if( IsInterleagueNotPlayGame ) {
			win = 0;
			lose = 0;
		}
		
		// Draws are not stored. GetDrawNum infers them from games played minus wins and losses.
		int draw = GetDrawNum( GameNum, win, lose );
		return PennantLocalizeText.GetGameRecordStr( win, lose, draw );
	}

	/// <summary>
	/// Interleague removes 50 games from the draw count. For example, 80 played, 15 won and 12 lost
	/// gives 80 - 27 - 50 = 3. If GetVodStr zeroed the wins and losses, 50 played gives 50 - 0 - 50
	/// = 0.
	/// </summary>
	int GetDrawNum( int gameNum, int win, int lose ) {
		int dravNum = gameNum - (win + lose);
		
		// 交流戦中は50試合分を差し引く
		if( IsInterleague ) {
			dravNum -= 50;
		}
		return dravNum;
	}

	// ペナントロゴパス取得
	string GetPennantLogoName()
	{
		// 新人戦
		if( IsRookie )
			return "LeagueIcon1";

		// 交流戦
		if( IsInterleague )
			return "PennantLogo_1";
		
		// クライマックスシリーズ
		if( IsPostSeason )
			return "PennantLogo_3";
		
		// Reached only after the rookie, interleague and post-season checks fail. Class 0 gets the
		// same icon as rookie; every other class gets the general logo.
		if( infoStatic.PennantClass == 0 )
			return "LeagueIcon1";

		// 一般
		return "PennantLogo_4";
	}
	
	// やることコメント
	string GetPennantSituationStr()
	{
		// ゲーム中
		if( IsExistNoCheckGame )
			return Localization.instance[ "MYPAGE_PENNANT_GAME_DONE" ];
		
		// 空白期間
		if( IsBlankPeriod )
			return Localization.instance[ "MYPAGE_PENNANT_OPENING_TIME" ];	// "オープニングゲームまで・・・"
		
		// 空白期間じゃない
		return Localization.instance[ "MYPAGE_PENNANT_NEXT_GAME_TIME" ];
	}

	// 次の試合時刻
	string GetGameTimeStr()
	{
		// No time is shown while a result is unchecked or during the blank period.
		// GetPennantSituationStr supplies the message for those cases.
		if( IsExistNoCheckGame )
			return System.String.Empty;

		if( IsBlankPeriod )
			return System.String.Empty;

		// The section number picks which start time PennantLocalizeText reports for the class.
		int iSection = GetNextSectionNum( EventNum );

		return PennantLocalizeText.GetGameStartTimeStr( PennantClass, iSection );
	}

	// 次の試合の区分番号を取得
	int GetNextSectionNum( int eventNum )
	{
		// Outside post season, the section comes from the next game number, clamped to MaxGameNum.
		// For example, 143 played gives 144, and 144 played in a non-rookie season stays 144.
		if( !IsPostSeason ) {

			// シーズン中
			int nextGame = ( ( GameNum + 1) > MaxGameNum ) ? MaxGameNum : GameNum + 1; // シーズンオフの場合はシーズン最終ゲーム番号をいれる

			return PennantHelper.GetSectionNum( nextGame, IsRookie );

		} else {
			
			// ポストシーズン中
			if( eventNum <= 9 ) {	return 2;				}	// 準決勝第一戦
			if( eventNum <= 11 ) {	return 3;				}	// 準決勝第二戦
			if( eventNum <= 13 ) {	return 4;				}	// ファイナル第一戦
			if( eventNum <= 14 ) {	return 5;				}	// ファイナル第二戦
			// Event numbers above 14 have no section and yield -1.
			return -1;
		}
	}

	//--------------------------------------------------------
	// ペナント未参加中（初シーズン中、当シーズン開幕前等)
	//--------------------------------------------------------

	/// <summary>
	/// ペナント未参加中の初期化
	/// </summary>
	void InitNotEntryPennant()
	{
		// ペナントタイトル (未エントリーの場合はシーズンNo.を素直に表記)
		Labels[ "PGM_Text_Pennant" ].text = GetSeasonStrNotEntry();

		// 経過日数
		Labels[ "PGM_Text_Day" ].text = GetDayFromGameNum( GameNum ).ToString();
		
		// 順位
		Sprites[ "RankFlag_num" ].spriteName = "RankFlag_num_00";
		
		// 成績
		Labels[ "PGM_Text_Victory" ].text = PennantLocalizeText.GetGameRecordStr( 0, 0, 0 );	// "0勝 0敗 0分"
		
		// グロウエフェクト
		SetActiveGlowEffect( IsExistNoCheckGame );

		// 状態
		Labels[ "PGM_PennantSituation" ].text = Localization.instance[ "MYPAGE_PENNANT_OPENING_TIME" ];		// "オープニングゲームまで・・・" 

		// 次の試合時刻
		Labels[ "PGM_NextGameTime" ].text = System.String.Empty;

		// 監督レベル
		Labels[ "PGM_LeagueLv" ].text = LeagueLevelStr;

		// 監督名（使用箇所がないのでローカライズが無い状態で残してあります)
		if( Labels.ContainsKey( "PGM_LeagueName" ) )		 // LS_UI_Locale_MyPage_Card.prefabに貼ってあります
			Labels[ "PGM_LeagueName" ].text = System.String.Empty;

		DisableFlagAnimation();
	}

	// ペナント未参加中のシーズン数文字列
	string GetSeasonStrNotEntry()
	{
		// If the cached object is null or is not a RocPennantId, the title becomes an empty string
		// and the invalid-data error dialog is shown.
		RocPennantId rocPennantId = YTSNetManager.SharedInstance.NetCaches[ ServerClassCode.RocPennantId ] as RocPennantId;
		
		string iInt = System.String.Empty;
		
		if( rocPennantId != null ) {
			iInt = rocPennantId.PennantNum.ToString();
		} else {
			YTSNetManager.DispInvalidROErrorDialog( null );			// 配信が来ていないので、エラーダイアログを表示
		}
		
		return iInt;
	}

	/// <summary>
	/// フラグの初期化
	/// </summary>
	void InitRankFlag( int pennantClass )
	{
		// Class 1 maps to index 0. Class 0 or below is clamped to 0, so those users also see the
		// first flag.
		m_curFlagIndex = pennantClass - 1;
		
		if( m_curFlagIndex < 0 )
			m_curFlagIndex = 0;
		
		// Every flag except the one at m_curFlagIndex is hidden.
		for( int i = 0; i < RankFlagArray.Length; i ++ ) 
			RankFlagArray[ i ].SetActive( i == m_curFlagIndex );
	}

	/// <summary>
	/// フラグの回転停止処理(ペナント結果を見たら止まるから停止する)
	/// </summary>
	void DisableFlagAnimation()
	{
		// Uses the index set by InitRankFlag. Without that call, the index is still 0, so the
		// first animation is the one stopped.
		RankFlagAnimArray[ m_curFlagIndex ].Reset();		// 停止時に元の状態に戻す
		RankFlagAnimArray[ m_curFlagIndex ].enabled = false;
	}
	
	/// <summary>
	/// グロウエフェクトセット
	/// </summary>
	void SetActiveGlowEffect( bool bExistNoCheckGame )
	{
		GoGlowEffect.SetActive( bExistNoCheckGame );
	}

	/// <summary>
	/// ペナント結果を見に行く
	/// </summary>
	void DidTapBody()
	{
		// Touches stay blocked during navigation and are given back only through the failure
		// branch of the callback.
		SetEnableMypageCard( false );
		
		YTSScreenNavigator.SharedInstance.GoToScenePennant( ( ( bSuccess ) => {
			if( !bSuccess ) {
				SetEnableMypageCard( true );
			}
		} ) );
	}

	//--------------------------------------------------------
	// データユーティリ
	//--------------------------------------------------------

	/// <summary>
	/// 未確認試合が存在するかどうか
	/// </summary>
	bool IsExistNoCheckGame { get {
		// Any positive count means at least one result has not been viewed yet.
		return infoDynamic.IsPennantNocheck > 0;
	} }

	/// <summary>
	/// 順位
	/// </summary>
	int Rank { get {
		return infoStatic.PennantRanking;
	} }

	/// <summary>
	/// 消化試合数
	/// </summary>
	int GameNum { get {
		return infoStatic.PennantGamesPlayed;
	} }
	
	/// <summary>
	/// 勝利数
	/// </summary>
	int WinNum { get {
		return infoStatic.PennantWins;
	} }
	
	/// <summary>
	/// 敗北数
	/// </summary>
	int LoseNum { get {
		return infoStatic.PennantLosses;
	} }

	/// <summary>
	/// リーグ番号
	/// </summary>
	int LeagueNum { get {
		return infoStatic.PennantLeagueNum;
	} }

	/// <summary>
	/// 監督レベル
	/// </summary>
	string LeagueLevelStr { get {
		int leagueLv = infoStatic.PennantLeagueLevel;
		
		// Levels of 1000 or more display as 999, and 0 or less displays as "-". For example, 1234
		// gives "999", 37 gives "37", and 0 gives "-".
		if( leagueLv >= 1000 )
			leagueLv = 999;
		
		return ( leagueLv > 0 ) ? leagueLv.ToString() : "-";
	} }
	
	// リーグ階級
	int PennantClass { get {
		return infoStatic.PennantClass;
	} }

	/// <summary>
	/// 消化イベント数
	/// </summary>
	int EventNum { get {
		return infoStatic.EventNum;
	} }

	/// <summary>
	/// 新人戦か
	/// </summary>
	bool IsRookie { get {
		// Class 1 is the rookie league. Most properties below take a separate branch for it.
		return ( infoStatic.PennantClass == 1 );
	} }

	/// <summary>
	/// シーズンの最大ゲーム数
	/// </summary>
	int MaxGameNum { get {
		
		if( maxGameNum >= 0 )
			return maxGameNum;
		
		// Rookie seasons count 145 games and the others 144. Once computed, the value is returned
		// from the field.
		maxGameNum = ( IsRookie ) ? 145 : 144;
		return maxGameNum;
	} }
	
	/// <summary>
	/// 新人戦の最終戦で試合が休止してたゲーム数を確認
	/// </summary>
	bool IsDoneLastGameRookie( int gameNum )
	{
		// 最終戦まで消化済み
		if( gameNum == 145 )
			return true;
		
		// A rookie season is finished after 145 games. Otherwise it counts as finished only from
		// Sunday 18:00 JST onward, and then only for the game counts accepted by
		// IsDoneAllGamesJoinMiddle.
		ulong serverTime = YTSNetManager.SharedInstance.ServerTime;
		
		// 日曜ではない
		if( PELDETRO.UnixTimeHelper.GetDayOfWeek( serverTime ) != DayOfWeek.Sunday )
			return false;
		
		// The hour check uses the JST conversion of server time, not device time.
		DateTime dateTime = PELDETRO.UnixTimeHelper.GetDateTimeJST( serverTime );
		
		// 時間まで
		if( dateTime.Hour < 18 )
			return false;
		
		// 新人戦はシーズン中にゲームがあったかを確認 ( 残りは試合をやってなかったら 終わってない )
		return IsDoneAllGamesJoinMiddle( gameNum );
	}

	/// <summary>
	/// Only 20, 45, 70, 95 or 120 completed games return true. Any other count, such as 46, keeps a
	/// rookie season unfinished even after Sunday 18:00.
	/// </summary>
	bool IsDoneAllGamesJoinMiddle( int doneGameNum )
	{
		// 20 45 70 95 120 はシーズン中に試合が無い期間なので、サーバの成績生成時刻で終了になる
		if( doneGameNum == 120 ||
			doneGameNum == 95 ||
			doneGameNum == 70 ||
			doneGameNum == 45 ||
			doneGameNum == 20  )
			return true;
		
		return false;
	}
	
	/// <summary>
	/// 現在日数(フロント側のロジック)
	/// </summary>
	int CurrentDayNum { get {
		
		// Later reads return the cached day, so the branches below run once per component.
		if( currentDayNum >= 0 )
			return currentDayNum;
		
		// やる日判定
		if( !IsRookie && IsPennantEnd && EventNum >= 8 ) {
			
			// Applies to a non-rookie season at the full game count with at least 8 events. The
			// day then comes from the event number instead of the game count.
			currentDayNum = GetDayFromEventNum( EventNum );
			
		} else {
			// 消化試合からシーズンの日番号をゲット
			currentDayNum = GetDayFromGameNum( GameNum );
			
			// 交流戦の日数計算が日をまたいだ直後に1回狂って交流戦になる
			if( !IsRookie && GameNum == 50 && EventNum == 4 ) {
				// The single case of 50 games and event 4 is forced to day 3, which IsInterleague
				// treats as interleague.
				currentDayNum = 3;
			}
		}
		
		return currentDayNum;
	} }

	// 消化試合日の日からシーズンの日数を取得する
	int GetDayFromGameNum( int gameNum )
	{
		return PennantHelper.GetDayInSeasonFromGameNum( gameNum, IsRookie );
	}

	// イベント数から日数を取得(イベント番号を直で渡す)
	int GetDayFromEventNum( int eventNum )
	{
		return PennantHelper.GetDayInSeasonFromEventType( eventNum );
	}

	/// <summary>
	/// 交流戦中（交流戦日数を取得する）
	/// </summary>
	bool IsInterleague { get {
		
		// 交流戦なし
		if( IsRookie )
			return false;
		
		// 交流戦の日数なら
		return ( CurrentDayNum == 3 );
	} }
	
	/// <summary>
	/// 交流戦中で、ゲームプレイをしてないか
	/// </summary>
	bool IsInterleagueNotPlayGame { get {

		// 交流戦以外
		if( !IsInterleague )
			return false;
		
		// 消化試合が交流戦以外なら、未プレイ
		return ( GameNum < 51 );
	} }

	/// <summary>
	/// ポストシーズン中か
	/// </summary>
	bool IsPostSeason { get {

			// 新人戦はポストシーズンが無い
		if( IsRookie )
			return false;

		// Day 7 of a non-rookie season is post season. This choice decides the logo, the
		// post-season logo object, and the section lookup in GetNextSectionNum.
		return ( CurrentDayNum == 7 );
	} }
	
	/// <summary>
	/// 空白期間中かどうか
	/// </summary>
	bool IsBlankPeriod { get {
		// For example, a non-rookie user with 144 games at event 5 is in the blank period. At
		// event 9 to 13 they are not, and at event 14 or later they are blank again through
		// IsSeasonEnd.
		return ( IsPennantEnd && EventNum < 9 ) ||
				IsSeasonEnd;
	} }
	
	/// <summary>
	/// シーズン終了処理に入ったかどうか
	/// </summary>
	bool IsPennantEnd { get {
		if( IsRookie )
			return false;

		// Rookie seasons never report pennant end, so their blank period depends only on
		// IsSeasonEnd.
		return ( GameNum == MaxGameNum );
	} }
	
	/// <summary>
	/// シーズン終了状態か
	/// </summary>
	bool IsSeasonEnd { get {
		if( IsRookie ) {
			// A rookie season ends at event 8 or later, or through the Sunday-evening rule in
			// IsDoneLastGameRookie.
			return ( EventNum >= 8 ) ||
						IsDoneLastGameRookie( GameNum );
		
		} else {
			// Non-rookie seasons end only from event 14 onward.
			return ( EventNum >= 14 );
		}
	} }
	
	#region チュートリアル初期化

	/// <summary>
	/// チュートリアル用初期化
	/// </summary>
	public void InitTutorial()
	{
		// Does nothing once the tutorial has ended, so the normal Init path applies from then on.
		if( YTSApp.SharedInstance.Tutorial.IsEnd )
			return;
		
		infoStatic = YTSApp.SharedInstance.MyUser.Info.Static;
		infoDynamic = YTSApp.SharedInstance.MyUser.Info.Dynamic;
		
		// InitRankFlag is not called here. m_curFlagIndex keeps its value, 0 unless InitInternal
		// has already run, and that index is the flag animation this layout stops.
		InitNotEntryPennant();
		
		// 対戦への行き方が違うので、未プレイでもエフェクトが出るのが狂うのので、切っておく。
		SetActiveGlowEffect( false );
	}

	/// <summary>
	/// チュートリアル終了後の再初期化
	/// </summary>
	public void InitTutorialEnd()
	{
		// Runs the same coroutine as Init. MaxGameNum and CurrentDayNum keep any values already
		// cached.
		StartCoroutine( InitInternal() );
	}
	#endregion

	//--------------------------------------------------------
}
