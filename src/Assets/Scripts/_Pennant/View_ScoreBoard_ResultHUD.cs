/*
 * Shows the post-game scoreboard result screen for pennant, mission, raid, owner-versus and
 * tutorial games. Create loads the prefab off-screen, finds the HUD and menu views already in the
 * scene and starts their initialization. Each DispStart overload stores the game score, the sorted
 * fielder and pitcher lists and the play-by-play, maps the caller's delegates onto right, left and
 * center buttons, then starts Disp. Disp waits until both views report IsInit, moves the view
 * on-screen, replaces any earlier result screen under "MovePoint" and wires its buttons. Changing
 * the mode in the menu calls ChangeResultContent, which swaps the panel under the result anchor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;
using PELDETRO.Raid;

public class View_ScoreBoard_ResultHUD : MCView
{
	/// <summary>
	/// Set by each DispStart; it picks the bottom-button layout, whether the HUD exit button shows,
	/// and the mode passed to the result screen and panels.
	/// </summary>
	ScoreBoardType m_scoreboardType;

	// 以下は遷移オブジェクト
	GameObject m_curView = null;

	GameObject m_resultContentAnchor;  // ScoreBoard_Result の初期化完了後に設定する。
	/// <summary>
	/// The meaning depends on the mode: pennant uses right for close and left for next; raid uses
	/// right for rematch and left for rematch with item; owner-versus uses right for next game,
	/// center for the owner list and left for the previous game. A null delegate hides its button.
	/// </summary>
	System.Action m_didTapRightBtnDelegate = null;
	System.Action m_didTapLeftBtnDelegate = null;
	System.Action m_didTapCenterBtnDelegate = null;

	// ScoreBoard表示のための共通パラメータ
	GameScore m_roGameScore = null;
	/// <summary>
	/// Stays null when the source array is null or empty, and in the tutorial.
	/// </summary>
	List<FielderRecord> m_roFielderScoreTopList = null;
	List<FielderRecord> m_roFielderScoreBottomList = null;
	List<PitcherRecord> m_roPitcherScoreTopList = null;
	List<PitcherRecord> m_roPitcherScoreBottomList = null;
	PlayByPlay[] m_roPlayByPlay = null;
	/// <summary>
	/// Only the raid overload assigns this; other modes leave whatever value it already holds.
	/// </summary>
	RaidAttackInfo m_attackInfo = null;

	// アドバイス
	RocAdviceData m_roAdviceData = null;

	// オーナークラス情報
	OwnerVersusClassData m_myOwnerClass;
	OwnerVersusClassData m_opponentOwnerClass;

	/// <summary>
	/// Invoked once at the end of InitDispCommon; only the raid overload assigns it.
	/// </summary>
	System.Action m_didDispStart;

// ========================================================================================
// 初期化
// ========================================================================================
	public View_ScoreBoard_HUD ViewHUD { get; private set; }
	public View_ScoreBoardMenu ViewMenu { get; private set; }

	/// <summary>
	/// Returns at once; the views are initialized over the following frames, so Disp must not run
	/// before both report IsInit.
	/// </summary>
	public static View_ScoreBoard_ResultHUD Create()
	{
		// [スコアボードリザルト]
		// リソースロード
		View_ScoreBoard_ResultHUD view = MCUIManager.CreateChild(null, Resources.Load("_Pennant/View_ScoreBoard_ResultHUD") as GameObject).GetComponent<View_ScoreBoard_ResultHUD>();
		view.InitScoreBoardMenu();
		// Parked far off-screen so nothing shows until Disp moves it to the origin.
		view.gameObject.transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
		return view;
	}

	// スコアボード側のビューを作成
	public void InitScoreBoardMenu()
	{
		// ビュー作成
		ViewHUD = FindObjectOfType(typeof(View_ScoreBoard_HUD)) as View_ScoreBoard_HUD;
		ViewMenu = FindObjectOfType(typeof(View_ScoreBoardMenu)) as View_ScoreBoardMenu;

		// ビューの初期化
		StartCoroutine(InitViewHUD());
		InitViewMenu();  // 時間差チェックしない
	}

	IEnumerator InitViewHUD()
	{
		// 他ビューのインスタンス化待ち
		while(!ViewMenu.IsStarted){
			yield return null;
		}

		// ボタンの初期化を呼ぶ
		ViewHUD.Init();
	}

	void InitViewMenu()
	{
		// スコアメニューの初期化
		ViewMenu.ChangeModeDelegate = ChangeResultContent;
		ViewMenu.Init();
	}

	protected override void OnDestroy()
	{
		// 順序厳守
		DestroyViewHUD();
		DestroyViewMenu();
		DestroyCurrentView();
		// Forces a full collection right after the child views are scheduled for destruction.
		System.GC.Collect();
		m_didTapRightBtnDelegate = null;
		m_didTapLeftBtnDelegate = null;
		m_didTapCenterBtnDelegate = null;
		base.OnDestroy();
	}

	void DestroyCurrentView()
	{
		if( m_curView != null ){
			GameObject.Destroy(m_curView);
			m_curView = null;
		}
	}

	void DestroyViewHUD()
	{
		if( ViewHUD != null ){
			GameObject.Destroy(ViewHUD.gameObject);
			ViewHUD = null;
		}
	}
	void DestroyViewMenu()
	{
		if( ViewMenu != null ){
			GameObject.Destroy(ViewMenu.gameObject);
			ViewMenu = null;
		}
	}

// ========================================================================================
// ペナントメイン用
// ========================================================================================
	public void DispStart(RocPennantGameScoreboard ro, RocAdviceData roAdvice, System.Action closeDelegate, System.Action nextDelegate)
	{
		// A null scoreboard skips display entirely and hands control back through closeDelegate,
		// which is called without a null check.
		if( ro == null ){
			closeDelegate();
			return;
		}

		m_scoreboardType = ScoreBoardType.Pennant;
		m_didTapRightBtnDelegate = closeDelegate;
		m_didTapLeftBtnDelegate = nextDelegate;

		// 選手基本情報をリセット(スコアボードを直接送ってくる通信用)
		ro.ResetPlayersBaseInfo();

		// --------------------------------
		// スコアボード表示用データ更新
		// --------------------------------
		m_roGameScore = ro.GameScoreList[0];
		m_roFielderScoreTopList = CreateSortedFielderScoreList(ro.FastFielderRecord);
		m_roFielderScoreBottomList = CreateSortedFielderScoreList(ro.LastFielderRecord);
		m_roPitcherScoreTopList = CreateSortedPitcherScoreList(ro.FastPitcherRecord);
		m_roPitcherScoreBottomList = CreateSortedPitcherScoreList(ro.LastPitcherRecord);
		m_roPlayByPlay = ro.Playbyplay;

		// --------------------------------
		// スコアボードアドバイス用データ更新
		// --------------------------------
		m_roAdviceData = roAdvice;
		
		// スコアボードをだす
		StartCoroutine(Disp());
	}

// ========================================================================================
// ミッション用
// ========================================================================================
	public void DispStart(RocMissionGame ro, System.Action closeDelegate)
	{
		if( ro == null ){
			closeDelegate();
			return;
		}

		m_scoreboardType = ScoreBoardType.Mission;
		m_didTapRightBtnDelegate = closeDelegate;
		// A null left delegate makes InitDispCommon hide the left button.
		m_didTapLeftBtnDelegate = null;

		// --------------------------------
		// スコアボード表示用データ更新
		// --------------------------------
		m_roGameScore = ro.GameScoreList[0];
		
		m_roGameScore.ResetPlayersBaseInfoFromMission();
		
		m_roFielderScoreTopList = CreateSortedFielderScoreList(ro.FastFielderRecord);
		m_roFielderScoreBottomList = CreateSortedFielderScoreList(ro.LastFielderRecord);
		m_roPitcherScoreTopList = CreateSortedPitcherScoreList(ro.FastPitcherRecord);
		m_roPitcherScoreBottomList = CreateSortedPitcherScoreList(ro.LastPitcherRecord);
		m_roPlayByPlay = ro.Playbyplay;

		// スコアボードをだす
		StartCoroutine(Disp());
	}

// ========================================================================================
// レイド用
// ========================================================================================
	public void DispStart(RocRaidGamePlay roScoreBoard, RaidAttackInfo atkInfo, System.Action rematchDelegate, System.Action rematchUseItemDelegate, System.Action closeDelegate, System.Action didDispStart)
	{
		m_scoreboardType = ScoreBoardType.Raid;
		m_didTapRightBtnDelegate = rematchDelegate;
		m_didTapLeftBtnDelegate = rematchUseItemDelegate;
		// Assigned before the null check so that a missing scoreboard closes through the same
		// handler that the exit button uses: notify the caller, then destroy this view.
		ViewHUD.DidTapCloseDelegate = ()=> {
			
			// レイドの時は、HUDは自分で消す。
			if(closeDelegate != null){
				closeDelegate();
			}
			Destroy(this.gameObject);
		};
		
		// With no raid data, this runs the close handler immediately and shows nothing.
		if( roScoreBoard == null ){
			ViewHUD.DidTapCloseDelegate();
			return;
		}

		// --------------------------------
		// スコアボード表示用データ更新
		// --------------------------------
		m_roGameScore = roScoreBoard.GameScoreList[0];
		
		// レイドの時は名前にユーザー名をいれて表示する
		m_roGameScore.ResetPlayersBaseInfoFromRaid();

		m_roFielderScoreTopList = CreateSortedFielderScoreList(roScoreBoard.FastFielderRecord);
		m_roFielderScoreBottomList = CreateSortedFielderScoreList(roScoreBoard.LastFielderRecord);
		m_roPitcherScoreTopList = CreateSortedPitcherScoreList(roScoreBoard.FastPitcherRecord);
		m_roPitcherScoreBottomList = CreateSortedPitcherScoreList(roScoreBoard.LastPitcherRecord);
		m_roPlayByPlay = roScoreBoard.Playbyplay;
		m_attackInfo = atkInfo;
		
		// スコアボード挙動の通知先
		m_didDispStart = didDispStart;

		// スコアボードをだす
		StartCoroutine(Disp());
	}

// ========================================================================================
// オーナーVS用
// ========================================================================================
	public void DispStart(RocOwnerVsGameInfo roOwnerVs, RocAdviceData roAdvice, OwnerVersusClassData myOnwerClass, OwnerVersusClassData opponentOwnerClass, System.Action nextDelegate, System.Action closeDelegate, System.Action beforeDelegate)
	{
		if( roOwnerVs == null ){
			closeDelegate();
			return;
		}

		m_myOwnerClass = myOnwerClass;
		m_opponentOwnerClass = opponentOwnerClass;

		m_scoreboardType = ScoreBoardType.OwnerVersus;
		m_didTapRightBtnDelegate = nextDelegate;	// オーナーVS「次試合」へ
		m_didTapCenterBtnDelegate = closeDelegate;	// オーナーVS「オーナー一覧」へ
		m_didTapLeftBtnDelegate = beforeDelegate;	// オーナーVS「前試合」へ

		// --------------------------------
		// スコアボード表示用データ更新
		// --------------------------------
		m_roGameScore = roOwnerVs.GameScoreList[0];
		m_roFielderScoreTopList = CreateSortedFielderScoreList(roOwnerVs.FastFielderRecord);
		m_roFielderScoreBottomList = CreateSortedFielderScoreList(roOwnerVs.LastFielderRecord);
		m_roPitcherScoreTopList = CreateSortedPitcherScoreList(roOwnerVs.FastPitcherRecord);
		m_roPitcherScoreBottomList = CreateSortedPitcherScoreList(roOwnerVs.LastPitcherRecord);
		m_roPlayByPlay = roOwnerVs.Playbyplay;

		// --------------------------------
		// スコアボードアドバイス用データ更新
		// --------------------------------
		m_roAdviceData = roAdvice;
		
		// スコアボードをだす
		StartCoroutine(Disp());
	}

	public void DispStart_Tutorial4(System.Action closeDelegate)
	{
		// テンプレートにデータを詰めた後にそれを渡します。
		GameScore gs = new GameScore();
		gs.UpdateTutorialDataFromTemplate_1();
		DispStart_Tutorial(gs,closeDelegate);
	}

	public void DispStart_Tutorial6(System.Action closeDelegate)
	{
		// テンプレートにデータを詰めた後にそれを渡します。
		GameScore gs = new GameScore();
		gs.UpdateTutorialDataFromTemplate_2();
		DispStart_Tutorial(gs,closeDelegate);
	}

	/// <summary>
	/// Unlike the other modes, this does not start Disp; it hands control to a
	/// ScoreboardTutorialSController added to this object. The public _Tutorial methods below
	/// expose the display steps and do nothing outside the tutorial.
	/// </summary>
	void DispStart_Tutorial(GameScore ro, System.Action closeDelegate)
	{
		m_scoreboardType = ScoreBoardType.Mission;
		m_didTapRightBtnDelegate = closeDelegate;
		m_didTapLeftBtnDelegate = null;

		// --------------------------------
		// スコアボード表示用データ更新
		// --------------------------------
		m_roGameScore = ro;
		// Only the game score has data, so the play-by-play and player-score panels receive nulls.
		m_roFielderScoreTopList = null;
		m_roFielderScoreBottomList = null;
		m_roPitcherScoreTopList = null;
		m_roPitcherScoreBottomList = null;
		m_roPlayByPlay = null;
		
		// チュートリアル用スコアボードコントローラを起動する。
		ScoreboardTutorialSController	viewTutoSC = this.gameObject.AddComponent<ScoreboardTutorialSController>();
		viewTutoSC.Init(this,closeDelegate);
	}

	// -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- --
	// 演出
	// -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- -- --
	IEnumerator Disp()
	{
		// Input stays locked until InitDispCommon has shown the game info.
		MCUIManager.SharedInstance.LockInput = true;

		// ビューの初期化が終わるまで演出開始をディレイする
		while( !ViewHUD.IsInit || !ViewMenu.IsInit ){
			yield return null;
		}

		ViewMenu.SetScoreBoardType(m_scoreboardType);
		// Only raid results show the HUD exit button, whose handler is set in the raid DispStart.
		ViewHUD.SetActiveExitButton(m_scoreboardType == ScoreBoardType.Raid);
		
		WillScoreAnimation();
		yield return null;  // メニューが準備できてから本編に行く。

		this.gameObject.transform.localPosition = Vector3.zero;

		ClearScreenAnchorChild();
		yield return null;  // 掃除できてから本編に行く。

		GameObject go = MCUIManager.CreateChild( GameObject.Find("MovePoint"), Resources.Load("_Pennant/Screen_ScoreBoard_Result") as GameObject );
		Screen_ScoreBoard_Result scoreboardResult = go.GetComponent<Screen_ScoreBoard_Result>();
		// DidScoreAnimation is passed as the completion callback and re-enables the HUD buttons
		// that WillScoreAnimation disabled.
		scoreboardResult.Init(m_scoreboardType, DidScoreAnimation);

		InitDispCommon(scoreboardResult);
	}

	void InitDispCommon(Screen_ScoreBoard_Result scoreboardResult)
	{
		// ボタン押下動作をセットする
		if( m_scoreboardType == ScoreBoardType.Raid ){
			// A raid with no rematch-with-item delegate offers only the receipt button; otherwise
			// it offers both restart options.
			if(m_didTapLeftBtnDelegate == null){
				// 敗戦記念品を受け取れる。
				scoreboardResult.InitBottomButtonsRaid(DidTapReceipt, null);
			}else{
				// リトライ・数値を引き継いでリトライを受け付ける。
				scoreboardResult.InitBottomButtonsRaid(DidTapRestart, DidTapRestartConfigInherit);
			}
		}
		else if( m_scoreboardType == ScoreBoardType.OwnerVersus ){
			// GamesPlayed is passed along so the owner-versus buttons can reflect the series
			// position.
			scoreboardResult.InitBottomButtonsOwnerVersus(DidTapNextGame, DidTapReturnResult, DidTapBeforeGame, m_roGameScore.GamesPlayed);
		}
		else{
			scoreboardResult.InitBottomButtons(DidTapClose, DidTapNext);
		}

		// ボタン表示を制御する。
		if (m_didTapRightBtnDelegate==null) {
			scoreboardResult.HideRightButton();
		}
		if (m_didTapLeftBtnDelegate==null) {
			scoreboardResult.HideLeftButton();
		}
		
		scoreboardResult.InitGameInfoView(m_roGameScore);

		MCUIManager.SharedInstance.LockInput = false; // 試合情報表示後にインプットのロックを解除する

		scoreboardResult.InitScoreBoardView(m_roGameScore, m_attackInfo);
		
		if( m_scoreboardType == ScoreBoardType.OwnerVersus){
			// オーナークラス情報を表示
			scoreboardResult.InitOwnerClass(m_myOwnerClass, m_opponentOwnerClass);
		}
		
		// 結果パネルを表示する。
		m_resultContentAnchor = scoreboardResult.ResultContentAnchor;
		// The anchor must be taken from the new result screen before this call, because every
		// panel is created under it.
		ChangeResultContent(ScoreBoardMode.Result);
		
		if( m_didDispStart != null ){
			m_didDispStart();
		}
	}

	/// <summary>
	/// Removes a result screen left from an earlier display. It is deactivated first because
	/// Destroy only takes effect at the end of the frame, and Disp waits a frame before creating
	/// the replacement.
	/// </summary>
	void ClearScreenAnchorChild()
	{
		GameObject go = GameObject.Find("MovePoint");
		if( go == null ){
			return;
		}
		Screen_ScoreBoard_Result bedOfHerb = go.GetComponentInChildren<Screen_ScoreBoard_Result>();
		if( bedOfHerb != null ){
			bedOfHerb.gameObject.SetActive(false);
			Destroy(bedOfHerb.gameObject);
			bedOfHerb = null;
		}
	}

	void WillScoreAnimation()
	{
		// スコア演出開始
		// ビューの表示切替

		ViewHUD.SetEnableSlideMenuButton(false);
		ViewHUD.SetEnableExitButton(false);
		ViewHUD.SetEnableMyPageButton(false);
	}
	
	void DidScoreAnimation()
	{
		// スコア演出終了
		// ビューの表示切替
		
		ViewHUD.SetEnableSlideMenuButton(true);
		ViewHUD.SetEnableExitButton(true);
		ViewHUD.SetEnableMyPageButton(true);
	}

	void ChangeResultContent(ScoreBoardMode mode)
	{
		// Only one panel exists at a time; the previous one is destroyed before its replacement is
		// created.
		DestroyCurrentView();
		
		switch(mode) 
		{
			// 結果パネル
			case ScoreBoardMode.Result:
			{
				m_curView = MCUIManager.CreateChild(m_resultContentAnchor, Resources.Load("_Pennant/View_ScoreBoard_GameResult") as GameObject);
				View_ScoreBoard_GameResult gameResult = m_curView.GetComponent<View_ScoreBoard_GameResult>();
				// The advice button sends "DidTapAdviceButton" to this object by name, so renaming
				// that method breaks the button.
				if (IsDispAdvice) {
					UIButtonMessage scrollBarDowner = gameResult.AdviceButton.GetComponent<UIButtonMessage>();
					scrollBarDowner.target = this.gameObject;
					scrollBarDowner.functionName = "DidTapAdviceButton";
				} else {
					gameResult.AdviceButton.SetActive(false);
				}
				gameResult.InitView(m_roGameScore, m_scoreboardType, m_attackInfo);
				break;
			}
			
			// プレイバイプレイ
			case ScoreBoardMode.PlayByPlay:
			{
				m_curView = MCUIManager.CreateChild(m_resultContentAnchor, Resources.Load("_Pennant/View_ScoreBoard_PlayByPlay") as GameObject);
				m_curView.GetComponent<View_ScoreBoard_PlayByPlay>().Init(m_roPlayByPlay, m_roFielderScoreTopList, m_roFielderScoreBottomList);
				break;
			}
			
			// 野手score
			case ScoreBoardMode.FielderScore:
			{
				m_curView = MCUIManager.CreateChild(m_resultContentAnchor, Resources.Load("_Pennant/View_ScoreBoard_PlayersScore") as GameObject);
				m_curView.GetComponent<View_ScoreBoard_PlayersScore>().InitCommon(m_roGameScore);
				m_curView.GetComponent<View_ScoreBoard_PlayersScore>().InitDisp(m_roFielderScoreTopList, m_roFielderScoreBottomList);
				break;
			}
			
			// ピッチャーscore
			case ScoreBoardMode.PitcherScore:
			{
				// Fielder and pitcher scores share one prefab and differ only in the lists passed
				// to InitDisp.
				m_curView = MCUIManager.CreateChild(m_resultContentAnchor, Resources.Load("_Pennant/View_ScoreBoard_PlayersScore") as GameObject);
				m_curView.GetComponent<View_ScoreBoard_PlayersScore>().InitCommon(m_roGameScore);
				m_curView.GetComponent<View_ScoreBoard_PlayersScore>().InitDisp(m_roPitcherScoreTopList, m_roPitcherScoreBottomList);
				break;
			}
		}
	}

	/// <summary>
	/// Starters (ChangeType below 10) are sorted by BatOrder. Then, for each order from 0 to 8,
	/// substitutes with that order are inserted after that order's starter, keeping their array
	/// order. Example: starters with orders 0, 1, 2 and substitutes X and Y both with order 1 give
	/// 0, 1, X, Y, 2. If no starter has that order, FindIndex returns -1 and the substitutes go to
	/// the front. Substitutes with an order outside 0 to 8 are left out.
	/// </summary>
	List<FielderRecord> CreateSortedFielderScoreList(FielderRecord[] fielderRecord)
	{
		if( fielderRecord == null || fielderRecord.Length <= 0 ){
			return null;
		}
		
		List<FielderRecord>	recordListAll = new List<FielderRecord>(fielderRecord);
		List<FielderRecord> recordListInit = new List<FielderRecord>();
		recordListInit = recordListAll.FindAll(record=>record.ChangeType < 10);  // ChangeType: 10未満：スタメン（10以上：途中出場）
		
		// オーダー順でソートする。
		recordListInit.Sort(delegate(FielderRecord a, FielderRecord b) {
			// Subtraction gives ascending batting order.
			return a.BatOrder - b.BatOrder;
		});
		
		// 途中出場の選手を、同じ打順のスタメン選手の後ろに差し込む。
		List<FielderRecord>	recordListTmp = new List<FielderRecord>();
		for(int order = 0; order < 9; order++){
			while(true){
				int idx = recordListAll.FindIndex(record=>{return (record.ChangeType >= 10) && (record.BatOrder == order);});
				if(idx < 0) break;  // 打順がorderの途中出場選手がいない場合。
				recordListTmp.Add(recordListAll[idx]);
				recordListAll.RemoveAt(idx);
			}
			int idxInit = recordListInit.FindIndex(record=>{return record.BatOrder == order;});
			// idxInit + 1 places the batch directly after the matching starter.
			recordListInit.InsertRange(idxInit + 1, recordListTmp);
			recordListTmp.Clear();
		}
		
		recordListTmp = null;
		recordListAll = null;
		
		return recordListInit;
	}
	
	/// <summary>
	/// Returns a new list sorted in ascending Number order, or null for a null or empty array.
	/// </summary>
	List<PitcherRecord> CreateSortedPitcherScoreList(PitcherRecord[] pitcherRecord)
	{
		if( pitcherRecord == null || pitcherRecord.Length <= 0 ){
			return null;
		}
		
		List<PitcherRecord>	recordList = new List<PitcherRecord>(pitcherRecord);
		recordList.Sort(delegate(PitcherRecord a, PitcherRecord b) {
			return a.Number - b.Number;
		});
		
		return recordList;
	}
	
	public void DisableRightButton()
	{
		// Searches only the children of this object for the result screen.
		Screen_ScoreBoard_Result result = this.gameObject.GetComponentInChildren<Screen_ScoreBoard_Result>();
		result.DisableRightButton();
	}

	public void DisableLeftButton()
	{
		Screen_ScoreBoard_Result result = this.gameObject.GetComponentInChildren<Screen_ScoreBoard_Result>();
		result.DisableLeftButton();
	}

// --------------------------------------------------------
// タップハンドラ
// --------------------------------------------------------
	void DidTapClose()
	{
		// とにかく閉じる
		if(m_didTapRightBtnDelegate != null){
			// The right delegate runs before Destroy, and the object lives until the end of the
			// frame.
			m_didTapRightBtnDelegate();
		}
		Destroy(this.gameObject);
	}

	void DidTapNext()
	{
		// デリゲートを通知する。閉じる制御は通知側に任せる。
		if(m_didTapLeftBtnDelegate != null){
			// Unlike close, this only notifies; the caller decides whether to close.
			m_didTapLeftBtnDelegate();
		}
	}

// レイド用
	void DidTapReceipt()
	{
		// スコアボードを消してから通知する。
		Destroy(this.gameObject);
		// Destroy is deferred, so the object still exists while the delegate runs.
		if(m_didTapRightBtnDelegate != null){
			m_didTapRightBtnDelegate();
		}
	}

	void DidTapRestart()
	{
		if(m_didTapRightBtnDelegate != null){
			m_didTapRightBtnDelegate();
		}
	}

	void DidTapRestartConfigInherit()
	{
		if(m_didTapLeftBtnDelegate != null){
			m_didTapLeftBtnDelegate();
		}
	}

// オーナーVS用
	void DidTapNextGame()
	{
		if(m_didTapRightBtnDelegate != null){
			m_didTapRightBtnDelegate();
		}
	}

	void DidTapBeforeGame()
	{
		if(m_didTapLeftBtnDelegate != null){
			m_didTapLeftBtnDelegate();
		}
	}

	void DidTapReturnResult()
	{
		if(m_didTapCenterBtnDelegate != null){
			m_didTapCenterBtnDelegate();
		}
	}

	void DidTapAdviceButton()
	{
		// Opens the advice screen as a child of this view; without advice data the tap does
		// nothing.
		if (m_roAdviceData == null) {
			return;
		}
		GameObject adviceObj = MCUIManager.CreateChild( this.gameObject, Resources.Load("_SecretaryAdvice/Screen_SecretaryAdvice") as GameObject );
		adviceObj.GetComponent<Screen_SecretaryAdvice>().Init(m_roAdviceData, m_roGameScore.IsMyTeamFast);
	}

	// チュートリアル中のみ処理する
	public void InitDispCommon_Tutorial(Screen_ScoreBoard_Result scoreboardResult)
	{ if (!YTSApp.SharedInstance.IsTutorial) { return; }
		// These wrappers let the tutorial controller drive the display steps and do nothing
		// outside the tutorial.
		InitDispCommon(scoreboardResult);
	}

	public void WillScoreAnimation_Tutorial()
	{ if (!YTSApp.SharedInstance.IsTutorial) { return; }
		WillScoreAnimation();
	}

	public void DidScoreAnimation_Tutorial()
	{ if (!YTSApp.SharedInstance.IsTutorial) { return; }
		DidScoreAnimation();
	}

	// プロパティ
	bool IsDispAdvice { get{ return !(m_roAdviceData == null); } }
}
