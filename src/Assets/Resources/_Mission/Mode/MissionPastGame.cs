/*
 * Runs the past-game replay mode. A start tap checks card capacity and action points for nine
 * cards, then calls the forward-passed-game API. The returned cards are revealed one per inning
 * while the scoreboard plays the mission's stored scores. When the card view finishes, an optional
 * level-up flow runs and the normal screen returns with a restart button that repeats the same
 * checks. m_pastView is owned here and destroyed before a rerun or in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using System.IO;

using PELDETRO;
using PELDETRO.Net;

public class MissionPastGame : MonoBehaviour
{
	/// <summary>
	/// The nine cards one run yields; used by both the card-capacity check and the AP check.
	/// </summary>
	const int CARD_GET_NUM = 9;
	
    //========================================
    // member
    //========================================
	
	MissionScoreBoard	m_scoreBoardView;
	View_MissionScreenInfo m_screenInfoView;
	MissionMiniView m_miniView;
	MissionBottomButton m_bottomButtons;
	View_MissionPastGame m_pastView;
	View_BottomFooter m_footer;
	
	MissionData m_commonData;
	RocMission m_missionData;
	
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
		m_footer = FindObjectOfType(typeof(View_BottomFooter)) as View_BottomFooter;
	}
	
	void OnDestroy()
	{
		if (m_pastView != null)
		{
			Destroy(m_pastView.gameObject);
		}
	}
	
    //========================================
    // initialize call from parent
    //========================================
	
	public void Init(MissionData data)
	{
		m_commonData = data;
		GoPastGame();
	}
	
    //========================================
    // screen logic
    //========================================

	public void GoPastGame()
	{
		// data
		m_missionData = m_commonData.NowMissionData;
		
		// preview
		m_miniView.ChangeToPreview(m_missionData, m_commonData.IsFromStageSelect);
		
		// BC
		m_scoreBoardView.Clear();
		
		// BC(しゅーるもーどだったら　PastModeだったら　関係なく見えるボード)
		m_scoreBoardView.DisplayTeamLogo(m_missionData.ParamInfo.vs_h, m_missionData.ParamInfo.vs_v);
		
		// screen
		m_screenInfoView.UpdateDispApExp(false,true);
		m_screenInfoView.SetEnableAutoSellImpossibleSprite(true);
		
		m_bottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Start, DidTapStartFromPastGame, DidTapBack);
	}
	
	void DidTapStartFromPastGame()
	{
		m_bottomButtons.IsEnableButton = false;
		
		// カード最大値チェック
		RocPlayerSync myInfo = YTSApp.SharedInstance.MyUser.Info.Static;
		// For example, with 95 cards and a maximum of 100, 95 + 9 = 104 exceeds the limit and the
		// dialog opens. The button comes back on close only if it still exists.
		if (myInfo.NowNumCard + CARD_GET_NUM > myInfo.MaxNumCard)
		{
			View_DialogCardMax.Create(() => 
			{
				if (!m_bottomButtons.IsDestroyed)
				{
					m_bottomButtons.IsEnableButton = true;
				}
			});
			return;
		}
		// AP使用アビリティ考慮した正式チェック
		if (myInfo.ActionPointWithRecovery < myInfo.UseAp * CARD_GET_NUM)
		{
			// Requires ActionPointWithRecovery of at least UseAp × 9; for example, UseAp 3 needs
			// 27.
			Screen_MissionPowerEmpty.Create();
			m_bottomButtons.IsEnableButton = true;
			return;
		}
		
		if (m_pastView != null)
		{
			// Removes the previous run's card view so only one exists at a time.
			Destroy(m_pastView.gameObject);
		}
		
		StartCoroutine(ExecutePastMission());
	}

	
	IEnumerator ExecutePastMission()
	{
		// Loading演出
		m_screenInfoView.UpdateRepeating = false;
		// API実行
		yield return StartCoroutine( CallApiForwardPassedGame() );
		
		// On an error the button and header repeating are restored, so the player can tap start
		// again.
		if (m_isError)
		{
			m_bottomButtons.IsEnableButton = true;
			m_screenInfoView.UpdateRepeating = true;
			yield break;
		}
		
		//--------------------------------------------------
		// ここからスコア動画横画面演出
		//--------------------------------------------------

		// 自己解放
		Dock.SharedInstance.IsVisible = false;
		m_footer.IsVisible = false;
		m_screenInfoView.UpdateRaidButtonsEnable(false);
		m_screenInfoView.UpdateOwnerVsButtonEnable(false);
		
		// Screen表示半分消し
		m_bottomButtons.IsEnableButton = true;
		// The button is enabled but hidden during the replay.
		m_bottomButtons.HideButton();
		m_screenInfoView.UpdateDispApExp( true, true );
		
		// ここで、リプレイ演出に入る
		RocForwardPassedGame ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocForwardPassedGame] as RocForwardPassedGame;
		m_miniView.ChangeToDefault();
		m_pastView = MCUIManager.CreateChild(this.gameObject, Resources.Load("_Mission/View_MissionPastGame") as GameObject).GetComponent<View_MissionPastGame>();
		
		// カード作成
		OwnPlayerCard[] cardList = new OwnPlayerCard[ro.Cards.Length];
		for (int i = 0; i < ro.Cards.Length; ++i)
		{
			cardList[i] = new OwnPlayerCard(ro.Cards[i]);
		}
		// The card view's callback starts DidExecutePastMission when the card display ends.
		m_pastView.Init(cardList, () => { 
			
			StartCoroutine(DidExecutePastMission());
			
		});
		
		// バトル演出
		yield return StartCoroutine(m_scoreBoardView.DisplayAllScore(m_missionData.HPoints, m_missionData.VPoints, (inning) => {
			
			m_pastView.AppearNext();

			// The header count catches up as innings pass: inning 0 shows NowNumCard − 8, and
			// inning 8 shows NowNumCard itself.
			int numCard = YTSApp.SharedInstance.MyUser.Info.Static.NowNumCard-(8-inning);
			m_screenInfoView.UpdateDispCardNum( numCard, YTSApp.SharedInstance.MyUser.Info.Static.MaxNumCard );
			// 1球ごとにヘッダーのカード数を更新
		}));
	}
	
	IEnumerator DidExecutePastMission()
	{
		RocForwardPassedGame ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocForwardPassedGame] as RocForwardPassedGame;
		
		// レベルアップ演出(カード表示を先に行う)
		if (ro.LvupLevel > 0)
		{
			// The level-up component is added at runtime, and the flow waits for its coroutine
			// before restoring the screen.
			MissionLevelUpFlow lvupFlow = this.gameObject.AddComponent<MissionLevelUpFlow>();
			lvupFlow.Init( ro.LvupLevel, MissionLevelUpFlow.FromType.PastMission );
			yield return StartCoroutine(lvupFlow.eventCoroutine());
		}
		
		//--------------------------------------------------
		// 通常画面に戻す
		//--------------------------------------------------
		
		m_screenInfoView.UpdateDispAll(false, true);
		// Restart is bound to DidTapRepeat, which redraws the board before running the same checks
		// again.
		m_bottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Restart, DidTapRepeat, DidTapBack);
		
		// 自己解放
		Dock.SharedInstance.IsVisible = true;
		m_footer.IsVisible = true;
		
		m_screenInfoView.UpdateRaidButtonsEnable(true);
		m_screenInfoView.UpdateOwnerVsButtonEnable(true);
		
		// Screen表示半分消し終わり
		m_screenInfoView.UpdateRepeating = true;
		
	}
	
	void DidTapRepeat()
	{
		m_scoreBoardView.Clear();
		m_scoreBoardView.DisplayTeamLogo(m_missionData.ParamInfo.vs_h, m_missionData.ParamInfo.vs_v);
		
		DidTapStartFromPastGame();
	}
	
	void DidTapBack()
	{
		// そのまま戻ったとき
		m_commonData.ChangeMode(MissionData.Mode.StageSelect);
	}
	
    //========================================
    // ajax
    //========================================

	
	IEnumerator CallApiForwardPassedGame()
	{
		bool connecting = true;
		
		ReqApiForwardPassedGame request = NetCommand.REQ_API_FORWARD_PASSED_GAME.ToRequest() as ReqApiForwardPassedGame;
		request.num_paragraph = m_missionData.ParamInfo.paragraph;
		request.num_game = m_missionData.ParamInfo.game;
		
		request.ConnectToServer((NetResponse obj) =>
		{
			// If the view was destroyed, the callback returns without clearing the flag.
			if (m_scoreBoardView.IsDestroyed)
			{
				return;
			}
			
			m_isError = obj.IsError;
			connecting = false;
		});
		
		while (connecting)
		{
			yield return null;
		}
	}
}
