/*
 * Drives the open-game mode. Init shows a preview with start and back buttons. A start tap locks
 * input and calls the mission-game API in a coroutine that polls a flag set by the response
 * callback, then reads the cached RocMissionGame result. While that result's digest and result HUD
 * play, this object and the team HUD are hidden; they are then restored to show the inning scores
 * and a win or lose animation, and on a win the item gacha and a request for the next game. Two
 * tutorial coroutines replay fixed outcomes from scoreboard parameter rows without calling the
 * server.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using System;

using PELDETRO;
using PELDETRO.Net;

public class MissionOpenGame : MonoBehaviour
{
	//========================================
	// member
	//========================================
	
	MissionScoreBoard m_scoreBoardView;
	View_MissionScreenInfo m_screenInfoView;
	MissionMiniView m_miniView;
	MissionBottomButton m_bottomButtons;
	View_BottomFooter m_footer;
	View_MissionMiniViewPreviewOpenGame m_miniViewOpenPreview;
		
	MissionData m_commonData;
	/// <summary>
	/// Read from the net cache after a successful call; DispScoreBoard and DispResult both depend
	/// on it.
	/// </summary>
	RocMissionGame m_ro;
	/// <summary>
	/// Set by the response callback in CallApiOpenGame and checked by ExecuteOpenGame once that
	/// call has finished.
	/// </summary>
	bool m_isError;
	
	//========================================
	// lifecycle
	//========================================
	
	void Awake()
	{
		m_scoreBoardView = GetComponentInChildren<MissionScoreBoard>();
		m_miniView = GetComponentInChildren<MissionMiniView>();
		m_screenInfoView = GetComponentInChildren<View_MissionScreenInfo>();
		m_bottomButtons = GetComponentInChildren<MissionBottomButton>();
		// Looked up across the whole scene with FindObjectOfType, not among this object's
		// children.
		m_footer = FindObjectOfType(typeof(View_BottomFooter)) as View_BottomFooter;
	}
	
	//========================================
	// initialize call from parent
	//========================================
	
	public void Init(MissionData data)
	{
		m_commonData = data;
		// Needs Awake to have run first, because GoOpenGame uses the child views it found.
		GoOpenGame();
	}
	
	//========================================
	// screen logic
	//========================================
	
	public void GoOpenGame()
	{
		// preview
		m_miniViewOpenPreview = m_miniView.ChangeToPreviewOpenGame(m_commonData.NowMissionData,m_commonData.IsFromStageSelect);
		// button
		m_bottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.View, DidTapStartOpenGame, DidTapBack);
		// screen
		m_scoreBoardView.Clear();
		// The player's own abbreviated team name goes in the first logo slot; vs_v from the
		// mission parameters goes in the second.
		m_scoreBoardView.DisplayTeamLogo(YTSApp.SharedInstance.MyUser.Info.Static.AbbreviatedTeamName, m_commonData.NowMissionData.ParamInfo.vs_v);
		m_screenInfoView.UpdateDispAll(false,false);
		m_screenInfoView.SetEnableAutoSellImpossibleSprite(true);
	}
	
	void DidTapStartOpenGame()
	{
		// Input is turned off before the coroutine starts; only the error path in ExecuteOpenGame
		// turns the mini view buttons and card camera back on.
		m_miniView.SetEnableButton(false);
		m_bottomButtons.IsEnableButton = false;
		if (m_miniViewOpenPreview != null)
		{
			m_miniViewOpenPreview.CardCamera.enabled = false;
		}
		StartCoroutine(ExecuteOpenGame());
	}
	
	IEnumerator ExecuteOpenGame()
	{
		SetEnableButton(false);

		RocMission mission = m_commonData.NowMissionData;
		// Returns once the response callback has cleared the connecting flag.
		yield return StartCoroutine(CallApiOpenGame(mission));
		
		if (m_isError)
		{
			if (m_miniViewOpenPreview != null)
			{
				m_miniViewOpenPreview.CardCamera.enabled = true;
			}
			SetEnableButton(true);
			m_miniView.SetEnableButton(true);
			yield break;
		}
		
		//--------------------------------------------
		// execute result
		//--------------------------------------------
		
		// set data
		m_ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocMissionGame] as RocMissionGame;
		DispScoreBoard();
	}

	void DispScoreBoard()
	{
		// 自チーム表示を消す
		View_Mission_HUD hud = FindObjectOfType(typeof(View_Mission_HUD)) as View_Mission_HUD;
		// The HUD and this object stay hidden while the digest and result HUD play; the innermost
		// callback reactivates both.
		hud.gameObject.SetActive(false);
		m_miniView.Clear();
		this.gameObject.SetActive(false);
		
		// 倒せた場合は、Missionを更新
		if (m_ro.isWin())
		{
			// On a win the cached mission list is dropped, so a later GoToNewGame with bReload
			// false cannot reuse the old list.
			YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocMissionList);
		}
		
		// 初回演出ダイジェスト
		Screen_Digest.Open(this.gameObject, m_ro.Digest[0], () => {

			// スコアボード画面
			View_ScoreBoard_ResultHUD resultView = View_ScoreBoard_ResultHUD.Create();
			resultView.DispStart( m_ro, () => {

				// もとの画面に戻る
				gameObject.SetActive(true);
				// This object must be active again before StartCoroutine(DispResult()), because
				// Unity will not start a coroutine on an inactive GameObject.
				hud.gameObject.SetActive(true);
				
				// 結果の表示
				StartCoroutine(DispResult());
			});
		});
	}

	
	IEnumerator DispResult()
	{
		// BC
		int[] score1 = m_ro.GetScoreList(true);
		// GetScoreList(true) is passed as the last argument and GetScoreList(false) as the second;
		// the board is always drawn for 9 innings.
		int[] score2 = m_ro.GetScoreList(false);
		m_scoreBoardView.DisplayAlreadyScore( 9, score2, score1 );
		
		if (m_ro.isWin())
		{
			// The Next button is set up here but stays disabled until SetEnableButton(true) at the
			// end of the coroutine.
			m_bottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Next, DidTapNextGame);
			m_miniView.ChangeToOpenGameWin();
			yield return StartCoroutine( m_miniView.WaitNowViewAnimation() );
			
			yield return new WaitForSeconds(0.5f);
			
			// ガチャ（クリアオープン）
			yield return StartCoroutine(DispItemGacha(ItemGachaData.GachaCategory.ClearOpen));

			// プラチナ演出
			if (m_ro.StageClear == 1)
			{
				// 次のステージがあるので、ステージクリア演出はOK
				m_miniView.ChangeToStageClear();
				// The stage-clear animation and ClearStage gacha run only when StageClear is
				// exactly 1.
				yield return StartCoroutine(m_miniView.WaitNowViewAnimation());
				
				yield return new WaitForSeconds(0.5f);
				
				// After this, the win branch itself requests the next game with a reloaded mission
				// list, which is the same call DidTapNextGame makes.
				yield return StartCoroutine(DispItemGacha(ItemGachaData.GachaCategory.ClearStage));
			}
			
			// 今回も連続で倒したら次のゲームへ
			m_commonData.GoToNewGame(true, (bool bSuccess) => {
				// もし、もう一回押したとして、エラーが出たらErrorリスナが働く仕様としたい
			});
		}
		else
		{
			// ガチャは残る
			m_bottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.ReMach, DidTapStartOpenGame, DidTapBack);
			// On a loss, start is rebound as a rematch, so a tap repeats the same API call for the
			// same mission.
			m_miniView.ChangeToOpenGameLose();
			yield return StartCoroutine( m_miniView.WaitNowViewAnimation() );
		}
		
		// Reached by both branches; it restores the buttons, the Dock and the footer.
		SetEnableButton(true);
	}
	
	// ガチャ演出
	IEnumerator DispItemGacha( ItemGachaData.GachaCategory category )
	{
		// The lambda captures bEnd and the loop below checks it once per frame; the bExeGacha
		// value is not used.
		bool bEnd = false;
		MissionHelper.DispItemGacha(this.gameObject, NetCommand.REQ_API_MISSION_GAME, category, /* IsRepeat */false, (bool bExeGacha) => {
			// ガチャ終了
			bEnd = true;
		});
		
		// ガチャ終了待ち
		while (!bEnd)
		{
			yield return null;
		}
	}

	void SetEnableButton(bool bEnable)
	{
		m_bottomButtons.IsEnableButton = bEnable;
		m_screenInfoView.UpdateRaidButtonsEnable(bEnable);
		m_screenInfoView.UpdateOwnerVsButtonEnable(bEnable);
		m_screenInfoView.UpdateRaidButtonsEnable(bEnable);
		
		// 自己解放
		Dock.SharedInstance.IsVisible = bEnable;
		// The Dock and footer are hidden while the screen is busy and shown again when buttons are
		// enabled.
		m_footer.IsVisible = bEnable;
	}
	
	IEnumerator CallApiOpenGame(RocMission data)
	{
		// Cleared only by the response callback, which ends the polling loop below.
		bool connecing = true;

		// Mode関係なくロックを入れる
		MCUIManager.SharedInstance.LockInput = true;
		RocMission mission = m_commonData.NowMissionData;
		ReqApiMissionGame request = NetCommand.REQ_API_MISSION_GAME.ToRequest() as ReqApiMissionGame;
		// The mission id, paragraph and game number all come from the current NowMissionData.
		request.mission_id = mission.MissionId;
		request.num_paragraph = mission.NumParagraph;
		request.num_game = mission.NumGame;

		request.ConnectToServer((NetResponse obj) =>
		{
			// The input lock is released before the destroyed check, so it is cleared even when
			// the screen is gone.
			MCUIManager.SharedInstance.LockInput = false;

			// If the view was destroyed, the callback returns without touching m_isError or the
			// flag.
			if (m_scoreBoardView.IsDestroyed)
			{
				return;
			}

			m_isError = obj.IsError;
			connecing = false;
		});

		while (connecing)
		{
			yield return null;
		}
	}
	
	void DidTapBack()
	{
		// そのまま戻ったとき
		m_commonData.ChangeMode(MissionData.Mode.StageSelect);
	}
	
	void DidTapBackWithReload()
	{
		// エラーが出てるかもしれないので、ミッションマップ再取得して戻る
		NetCommand.REQ_API_GET_MISSION_LIST.ToRequest().ConnectToServer((NetResponse res) => { 
		
			// On an error the mode is left unchanged and the player stays on this screen.
			if (res.IsError)
			{
				return;
			}
			
			// そのまま戻ったとき
			m_commonData.ChangeMode(MissionData.Mode.StageSelect);
			
		});
	}
	
	// クリアしたからと解放扱いだけど、現在はステージセレクトに戻るモード
	void DidTapNextGame()
	{
		// The success flag is ignored here.
		m_commonData.GoToNewGame(true, (bool bSuccess) => {
			// もし、もう一回押したとして、エラーが出たらErrorリスナが働く仕様としたい
		});
	}

	// 4-5 OPENGAMEの敗北リプレイ
	public IEnumerator ExecuteOpenGameTutorial4_5()
	{
		// Mirrors DispScoreBoard with tutorial variants of the digest and result HUD, but waits on
		// a local flag and makes no API call.
		SetEnableButton(false);

		// 自チーム表示を消す
		View_Mission_HUD hud = FindObjectOfType(typeof(View_Mission_HUD)) as View_Mission_HUD;
		hud.gameObject.SetActive(false);
		m_miniView.Clear();
		this.gameObject.SetActive(false);
		
		bool bwaitScoreBoard = true;
		Screen_Digest.Open_Tutorial4(this.gameObject, () => {
			// スコアボード画面
			View_ScoreBoard_ResultHUD resultView = View_ScoreBoard_ResultHUD.Create();
			resultView.DispStart_Tutorial4( () => {
				bwaitScoreBoard = false;
			});
		});
		
		while (bwaitScoreBoard)
		{
			yield return null;
		}

		// 画面を戻す
		this.gameObject.SetActive(true);
		hud.gameObject.SetActive(true);
		
		// スコアボード表示させる
		DispScoreBoardTutorial(1);
		
		// 『リマッチ』敗北画面
		m_bottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.ReMach, null, null);
		m_miniView.ChangeToOpenGameLose();
		yield return StartCoroutine( m_miniView.WaitNowViewAnimation() );
		
		SetEnableButton(true);
	}
	
	// 6-4 BoniaBusでの勝利リプレイ
	public IEnumerator ExecuteOpenGameTutorial6_4()
	{
		SetEnableButton(false);

		// 自チーム表示を消す
		View_Mission_HUD hud = FindObjectOfType(typeof(View_Mission_HUD)) as View_Mission_HUD;
		hud.gameObject.SetActive(false);
		m_miniView.Clear();
		this.gameObject.SetActive(false);
		
		bool bwaitScoreBoard = true;
		Screen_Digest.Open_Tutorial6(this.gameObject, () => {
			// スコアボード画面
			View_ScoreBoard_ResultHUD resultView = View_ScoreBoard_ResultHUD.Create();
			resultView.DispStart_Tutorial6( () => {
				bwaitScoreBoard = false;
			});
		});
		
		while (bwaitScoreBoard)
		{
			yield return null;
		}
		
		// 画面を戻す
		this.gameObject.SetActive(true);
		hud.gameObject.SetActive(true);
		
		// スコアボード表示させる
		DispScoreBoardTutorial(2);
		
		// 『マイページへ』勝利画面
		m_bottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Mypage, null, null);
		m_miniView.ChangeToOpenGameWin();
		yield return StartCoroutine( m_miniView.WaitNowViewAnimation() );
		
		SetEnableButton(true);
	}
	
	void DispScoreBoardTutorial( int scoreBoardId )
	{
		// Takes the first scoreboard_control row with a matching scoreboard_id. The secretary
		// scores go in the last argument and the player's in the second, as in DispResult.
		var data = Array.Find( YTSApp.SharedInstance.ParamManager.GetParam<Tm_scoreboard_control>().items, i => (i.scoreboard_id == scoreBoardId) );
		int[] score1 = ParseScore( data.secretary_ining_score );
		int[] score2 = ParseScore( data.my_ining_score );
		m_scoreBoardView.DisplayAlreadyScore( 9, score2, score1 );
	}
	
	int[] ParseScore(string scoreString)
	{
		// Expects at least nine comma-separated integers. For example, "0,1,0,0,2,0,0,0,1" gives
		// nine ints and any values past the ninth are ignored; fewer values throw
		// IndexOutOfRangeException, and a non-numeric entry makes Convert.ToInt32 throw.
		string[] strs = scoreString.Split(','); 
		int[] ret = new int[9];
		for (int i = 0; i < 9; ++i)
		{
			ret[i] = Convert.ToInt32(strs[i]);
		}
		return ret;
	}
}
