/*
 * Runs the active mission screen: StartDisp sets up the score board, mini view and bottom buttons
 * from the mission data passed in, and each start or continue tap runs ExecuteMission. That
 * coroutine plays a randomly chosen inning effect while the forward-inning request is in flight
 * and waits for both to finish. It then animates the new score, and DidExecuteMission shows the
 * event result, any level-up and the game-set or day-clear steps before rewiring the buttons.
 * m_bLockButton and SetEnableButton block taps during this, and m_nextEventType carries each
 * response's next event into the following inning's effect. ForwardInningTutorial replays the same
 * presentation from a response handed in, without a request.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using System.Collections.Generic;

using TM_MSEC = PELDETRO.Net.Tm_mission_effect_control_list;

public class MissionActiveGame : MonoBehaviour
{
	/// <summary>
	/// Values are cast from the integer EventType of each inning response, so the numbers must
	/// match, not the declaration order; ItemUse is 5 and ItemGet is 6.
	/// </summary>
	enum MissionEventType
	{
		None = 0,

		/// <summary>カード入手</summary>
		CardGet = 1,

		/// <summary>名刺入手</summary>
		NameCardGet = 2,

		/// <summary>レイド入手</summary>
		Raid = 3,

		/// <summary>秘伝スカウト</summary>
		SecretScout = 4,

		/// <summary>アイテム入手</summary>
		ItemGet = 6,

		/// <summary>アイテム使用</summary>
		ItemUse = 5,

		/// <summary>他チームリードアイテム使用</summary>
		ItemUseOwnerVs = 8,

		/// <summary>特になし</summary>
		Negative = 7,

		/// <summary>爆烈解放</summary>
		Burst = 9,
	};

	/// <summary>
	/// Created on first use by ConnectingView, shown only while an inning request or tutorial
	/// effect runs, and destroyed in OnDestroy.
	/// </summary>
	GameObject m_connectingView;
	/// <summary>
	/// Set once the owner-versus button mask has been added under the connecting view, so the mask
	/// is added at most once.
	/// </summary>
	bool m_bSetOwnerBtnMask;

	/// <summary>
	/// Created on first need by DispWhiteFade and reused after that.
	/// </summary>
	GameObject m_whiteFadeView;

	// 画面遷移用変数
	MissionScoreBoard m_scoreBoardView;
	View_MissionScreenInfo m_screenInfoView;
	MissionMiniView m_miniView;
	MissionBottomButton m_bottomButtons;
	View_BottomFooter m_footer;

	// 共通データ
	MissionData m_commonData; // SceneMission から継承したデータ
	PELDETRO.Net.RocMission m_missionData; // 基礎データ
	/// <summary>
	/// Sent as inning_count with each forward-inning request and then replaced by the response's
	/// InningCount; StartDisp uses this value minus one as the number of innings already scored.
	/// </summary>
	int m_currentInning; // 何回目のイベントか
	/// <summary>
	/// Event type whose effect weights StartInningEffect uses for the next inning: taken from the
	/// mission at start, then from NextEventType after each inning.
	/// </summary>
	int m_nextEventType;

	/// <summary>
	/// Written by the request callback in CallApiFowardInning and read by ExecuteMission as soon as
	/// that coroutine ends.
	/// </summary>
	bool m_isError = false; // API 通信結果

	/// <summary>
	/// Keeps DidExecuteMission in its wait loop until DayClearFlow clears it.
	/// </summary>
	bool m_bWaitDayClear;
	/// <summary>
	/// True while ExecuteMission runs; DidTapStartFromMain ignores taps while it is set.
	/// </summary>
	bool m_bLockButton;

	//---------------------------------------------------------------------------
	void Awake()
	{
		m_scoreBoardView = GetComponentInChildren<MissionScoreBoard>();
		m_miniView = GetComponentInChildren<MissionMiniView>();
		m_screenInfoView = GetComponentInChildren<View_MissionScreenInfo>();
		m_bottomButtons = GetComponentInChildren<MissionBottomButton>();

		// The footer is searched for across the whole scene, not only under this object.
		m_footer = FindObjectOfType(typeof(View_BottomFooter)) as View_BottomFooter;
	}

	//---------------------------------------------------------------------------
	void OnDestroy()
	{
		if ( YTSNetManager.SharedInstance != null )
		{
			// Drops the cached forward-inning response when this screen is destroyed.
			YTSNetManager.SharedInstance.NetCaches.Clear( ServerClassCode.RocFowardInning );
		}

		MCUIManager.SafeDestroy(ref m_connectingView);
		MCUIManager.SafeDestroy(ref m_whiteFadeView);
	}

	//---------------------------------------------------------------------------
	public void StartDisp( MissionData data )
	{
		m_commonData = data;
		m_missionData = m_commonData.NowMissionData;
		m_currentInning = m_missionData.InningCount;
		m_nextEventType = m_missionData.EventType;

		// 初期セットアップ
		m_miniView.ChangeToPreview( m_missionData, m_commonData.IsFromStageSelect );
		m_scoreBoardView.Clear();
		m_scoreBoardView.DisplayTeamLogo( m_missionData.ParamInfo.vs_h, m_missionData.ParamInfo.vs_v );
		m_scoreBoardView.DisplayAlreadyScore( m_currentInning - 1, m_missionData.HPoints, m_missionData.VPoints );
		m_screenInfoView.UpdateDispAll(false, false);
		m_screenInfoView.SetEnableAutoSellImpossibleSprite(false);

		// The left button starts the first inning and the right button returns to stage selection.
		m_bottomButtons.SetUpButtonState( MissionBottomButton.SpriteType.Start, DidTapStartFromMain, DidTapSelectStage );
	}

	//---------------------------------------------------------------------------
	void DidTapStartFromMain()
	{
		if ( m_bLockButton ) { return; }

		// The button is disabled before the checks, and each refusal path below turns it back on.
		m_bottomButtons.IsEnableButton = false;

		var mp = YTSApp.SharedInstance.MyUser.Info.Static;
		
		// Example: holding 100 cards with a maximum of 100 gives 101 > 100, so the full-inventory
		// dialog opens and no inning runs.
		if( mp.NowNumCard + 1 > mp.MaxNumCard ) // カードが最大所持数超える場合アラート表示
		{
			// The button is re-enabled only when the dialog closes, and only if the bottom button
			// view still exists.
			View_DialogCardMax.Create(()=>{
				if( !m_bottomButtons.IsDestroyed )
				{
					m_bottomButtons.IsEnableButton = true;
				}
			});
		}
		else if( mp.UseAp > mp.ActionPointWithRecovery )
		{
			// Not enough action points: the empty-power screen opens and the button is re-enabled
			// at once.
			Screen_MissionPowerEmpty.Create();
			
			m_bottomButtons.IsEnableButton = true;
		}
		else
		{
			m_miniView.ChangeToDefault();
			
			StartCoroutine( ExecuteMission() );	
		}
	}

	//---------------------------------------------------------------------------
	public IEnumerator ExecuteMission()
	{
		SetEnableButton( false );
		m_bLockButton = true;

		// Periodic refresh of the info view is paused for the whole sequence and resumed on both
		// the error exit and the normal exit.
		m_screenInfoView.UpdateRepeating = false;
		
		bool effecting = true;
		// The effect runs alongside the request. Its completion only clears the local flag, which
		// is awaited after the response arrives.
		m_miniView.StartInningEffect(m_nextEventType,
		() =>
		{
			effecting = false;
		});

		ConnectingView.SetActive(true);

		yield return StartCoroutine( CallApiFowardInning() );

		// On failure every disabled control is restored and the sequence stops without waiting for
		// the effect or touching the inning data.
		if ( m_isError )
		{
			SetEnableButton( true );
			m_screenInfoView.UpdateRepeating = true;
			m_bLockButton = false;
			ConnectingView.SetActive(false);
			yield break;
		}

		// The response is read from the network cache and becomes the shared inning data that
		// DidExecuteMission reads.
		var ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocFowardInning] as RocFowardInning;
		m_commonData.NowInningData = ro;
		m_currentInning = ro.InningCount;

		// Both the request and the effect must be finished before the connecting panel hides.
		while (effecting) { yield return null; }

		ConnectingView.SetActive(false);
		
		// スコアを動的に表示 
		yield return StartCoroutine( m_scoreBoardView.DisplayNextScore( ro.HPoint, ro.VPoint ) );

		if( IsNeedDispWhiteFade(ro) )
		{
			yield return StartCoroutine(DispWhiteFade());
		}

		yield return StartCoroutine( DidExecuteMission() );

		MissionEventType eventType = (MissionEventType)ro.EventType;
		// The secretary dialog is skipped for secret scout and burst events, which may hand over
		// to another scene inside DidExecuteMission.
		switch( eventType )
		{
		case MissionEventType.SecretScout:
		case MissionEventType.Burst:
			break;
		default:
			Dialog_SecretaryWishAchievement.DispIfNecessary(()=>{});
			break;
		}

		m_screenInfoView.UpdateRepeating = true;
		m_bLockButton = false;
	}

	//---------------------------------------------------------------------------
	IEnumerator DidExecuteMission()
	{
		var ro = m_commonData.NowInningData;

		// ミッション中のレベルアップ処理
		bool bLevelUp = ro.LvupLevel > 0;
		// A positive LvupLevel runs the level-up flow to its end first; the info view refresh then
		// receives !bLevelUp as its first argument.
		if( bLevelUp )
		{
			var lvupFlow = gameObject.AddComponent<MissionLevelUpFlow>();
			lvupFlow.Init( ro.LvupLevel, MissionLevelUpFlow.FromType.ActiveMission );
			yield return StartCoroutine(lvupFlow.eventCoroutine());
		}

		// ap ap_update_limit exp を動的に変更
		m_screenInfoView.UpdateDispAll(!bLevelUp, false);

		MissionEventType eventType = (MissionEventType)ro.EventType;
		switch( eventType )
		{
		case MissionEventType.None:
			// 何もなし
			break;

		case MissionEventType.CardGet:
			// Only the first entry of the event card list and of the friend list is shown.
			m_miniView.ChangeToCardGet(new PlayerCard(ro.EventGetCard[0].CardId), ro.AutoSellYp);
			break;
		case MissionEventType.NameCardGet:
			m_miniView.ChangeToFriend(ro.EventFriends[0]);
			break;
		case MissionEventType.Raid:
			{
				// レイド入手時のエフェクト
				var effect = MCUIManager.CreateChild( gameObject, Resources.Load("_Mission/Screen_MissionRaidEffect") as GameObject ).GetComponent<Screen_MissionRaidEffect>();
				// The raid effect plays to its end before the raid info button opens and the raid
				// mini view appears.
				effect.Init(ro.EventRaidTemplateId, ro.EventRaidRaivalTemplateId);
				yield return StartCoroutine( effect.eventCoroutine() );

				// レイド情報ボタン有効化
				m_screenInfoView.OpenRaidInfoButton();
				m_miniView.ChangeToRaid(ro.EventRaidId, ro.EventRaidTemplateId, ro.EventRaidRaivalTemplateId);
				break;
			}
		
		// Builds the secret scout controller and moves to its scene; the callback given to that
		// scene returns to the mission scene.
		case MissionEventType.SecretScout:
			{
				var sc = MCScreenController.Create<SecretScoutSController>();
				sc.InitFromMission(ro.EventSecretScoutId);
				YTSScreenNavigator.SharedInstance.GoToSceneSecretScout(sc, (callback)=>{
					YTSScreenNavigator.SharedInstance.GoToSceneMission(true, callback);
				});
				break;
			}
		case MissionEventType.ItemGet:
			m_miniView.ChangeToItemGet(ro.EventGetItemId);
			break;
		case MissionEventType.ItemUse:
		case MissionEventType.ItemUseOwnerVs:
			m_miniView.ChangeToItemGet(ro.EventUseItemId);
			break;
		case MissionEventType.Negative:
			m_miniView.ChangeToOther();
			break;
		case MissionEventType.Burst:
			{
				// AbExpEventType 1 shows the required-item view here; any other value opens the
				// burst challenge with the first card of AbExpRocCard.
				if( ro.AbExpEventType == 1 ) // 爆烈ミッション必要アイテム入手
				{
					// ポップアップへ遷移
					m_miniView.ChangeToBurstItemGet();
				}
				else // 爆烈対決遭遇
				{
					var sc = MCScreenController.Create<BurstChallengeSController>();
					sc.InitFromMission( new OwnPlayerCard(ro.AbExpRocCard[0]) );
					YTSScreenNavigator.SharedInstance.GoToSceneBurstChallenge(sc, (callback)=>{
						YTSScreenNavigator.SharedInstance.GoToSceneMission(true, callback);
					});
				}
				break;
			}
		}

		// Waits for whichever view the event left in place, or returns at once when that view has
		// no animation.
		yield return StartCoroutine(m_miniView.WaitNowViewAnimation());

		// Finished game: the game-set view plays, then the mission-list cache is cleared so that
		// RequestMissionList fetches a fresh list.
		if ( m_commonData.NowMissionData.IsStateFinished )
		{
			// GameSetポップアップに変更
			yield return StartCoroutine( m_miniView.ChangeToGameSet(m_commonData.NowMissionData, ro));

			yield return StartCoroutine(m_miniView.WaitNowViewAnimation());

			// 試合が終了したので、リストキャッシュを削除する
			YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocMissionList);

			// When NumGame is 6, a single Next button appears first and the loop waits until
			// DayClearFlow, started by that button, clears m_bWaitDayClear.
			if( m_missionData.NumGame == 6 )
			{
				// 大会終了。DayClear表示
				m_bWaitDayClear = true;
				m_bottomButtons.SetUpButtonState( MissionBottomButton.SpriteType.Next, DidTapFromDayClear);
				m_bottomButtons.IsEnableButton = true;
				while( m_bWaitDayClear ) { yield return null;}
			}

			// スクリーン : 次の試合ボタンを押すと次回ミッションに進む
			m_bottomButtons.SetUpButtonState( MissionBottomButton.SpriteType.Next, DidTapNextMission, DidTapSelectStageWithReload);
		}
		else
		{
			// スクリーン : 続ける
			m_bottomButtons.SetUpButtonState( MissionBottomButton.SpriteType.Continue, DidTapStartFromMain, DidTapSelectStage );
		}

		// Stored for the next tap's StartInningEffect; the buttons come back on only after all of
		// the steps above.
		m_nextEventType = ro.NextEventType;
		SetEnableButton(true);
	}

	//---------------------------------------------------------------------------
	void DidTapFromDayClear()
	{
		// Disabled so further taps do nothing while the day-clear flow runs.
		m_bottomButtons.IsEnableButton = false;
		StartCoroutine(DayClearFlow());
	}

	//---------------------------------------------------------------------------
	IEnumerator DayClearFlow()
	{
		// Shows the day-clear view, then the clear-day item gacha; DispItemGacha calls
		// DidTapNextMission before m_bWaitDayClear is cleared.
		m_miniView.ChangeToDayClear();
		yield return StartCoroutine(m_miniView.WaitNowViewAnimation());

		yield return StartCoroutine( DispItemGacha(ItemGachaData.GachaCategory.ClearDay) );
		m_bWaitDayClear = false;
	}

	//---------------------------------------------------------------------------
	IEnumerator CallApiFowardInning()
	{
		bool connecting = true;
		// The request carries the paragraph and game from the mission parameters, plus the current
		// inning count.
		ReqApiForwardInning request = NetCommand.REQ_API_FORWARD_INNING.ToRequest()as ReqApiForwardInning;	
		request.num_paragraph = m_missionData.ParamInfo.paragraph;	
		request.num_game = m_missionData.ParamInfo.game;	
		request.inning_count = m_currentInning;
		
		var netReq = request.ConnectToServer( ( obj ) => {
			// If the score board is already destroyed, the callback returns without recording the
			// result or clearing connecting.
			if( m_scoreBoardView.IsDestroyed ) { return; }
			m_isError = obj.IsError;
			connecting = false;
		} );
		
		// The shared loading indicator is turned off for this request.
		netReq.IsDispNowLoading = false;
		
		// Polls once per frame until the callback runs.
		while(connecting)
		{
			yield return null;
		}

	}

	//---------------------------------------------------------------------------
	IEnumerator DispItemGacha(ItemGachaData.GachaCategory category)
	{
		bool bEnd = false;
		// Looks for a clear-day gacha result in the cached forward-inning responses; the callback
		// fires when its dialog closes, or at once when nothing matches.
		MissionHelper.DispItemGacha(
			gameObject, NetCommand.REQ_API_FORWARD_INNING, category, false,
			(bool bExeGacha)=>{
				bEnd = true;
			} );

		while(!bEnd) { yield return null; }

		// Moves on to the next game in both cases.
		DidTapNextMission();
	}

	//-------------------------------------------------------------------
	void DidTapSelectStage()
	{
		m_commonData.ChangeMode(MissionData.Mode.StageSelect, false);
	}
	//-------------------------------------------------------------------
	void DidTapSelectStageWithReload()
	{
		// Reloads the mission list before returning to stage selection; if the request fails, the
		// mode is left unchanged.
		NetCommand.REQ_API_GET_MISSION_LIST.ToRequest().ConnectToServer(res=>
		{
			if( res.IsError ) { return; }
			m_commonData.ChangeMode(MissionData.Mode.StageSelect, false);
		});
	}

	//---------------------------------------------------------------------------
	void DidTapNextMission()
	{
		// Starts a new game; the success flag passed to the callback is not used.
		m_commonData.GoToNewGame(true, (bool bSuccess)=>{});
	}

	//---------------------------------------------------------------------------
	public IEnumerator ForwardInningTutorial(PELDETRO.Net.RocFowardInning ro)
	{
		// The caller supplies the response and no request is made, so user level, exp and YP are
		// updated locally from it below.
		SetEnableButton(false);

		bool effecting = true;
		ConnectingView.SetActive(true);
		m_miniView.StartInningEffect(ro.EventType,
		() =>
		{
			effecting = false;
		});
		
		// The connecting panel stays up for at least one second, and longer if the effect is still
		// playing.
		yield return new WaitForSeconds(1.0f);
		while (effecting) { yield return null; }
		ConnectingView.SetActive(false);

		// Copies the response into the current mission data before the score is shown.
		m_commonData.NowMissionData.UpdateFrom(ro);

		// スコアを動的に表示 
		yield return StartCoroutine( m_scoreBoardView.DisplayNextScore( ro.HPoint, ro.VPoint ) );

		// レベルアップ
		bool bLevelUp = ro.LvupLevel > 0;
		if( bLevelUp )
		{
			YTSApp.SharedInstance.MyUser.Info.Static.UpdateFromLevelValue(ro.LvupLevel);

			var lvupFlow = gameObject.AddComponent<MissionLevelUpFlow>();
			lvupFlow.InitForTutorial( ro.LvupLevel );
			yield return StartCoroutine(lvupFlow.eventCoroutineForTutorial());
		}
		
		// ap ap_update_limit exp を動的に変更
		m_screenInfoView.UpdateDispApExpForTutorial(ro.NowAp, ro.NowExp, !bLevelUp);
		YTSApp.SharedInstance.MyUser.Info.Static.UpdateFromExpValue(ro.NowExp);

		if( IsNeedDispWhiteFade(ro) )
		{
			yield return StartCoroutine(DispWhiteFade());
		}

		// スコアボードを飛ばし終わった時点で勝利時
		if ( ro.EventType == 0 )
		{
			// EventType 0 shows the game-set view and adds BonusYp; EventType 1 shows the first
			// event card and the new card count.
			yield return StartCoroutine( m_miniView.ChangeToGameSet(m_commonData.NowMissionData, ro));
			YTSApp.SharedInstance.MyUser.Info.Static.UpdateFromGainYPValue(ro.BonusYp);
		}
		else if ( ro.EventType == 1 )
		{
			// カードゲットへ遷移
			var card = new PlayerCard(ro.EventGetCard[0].CardId);
			m_miniView.ChangeToCardGet(card);
			
			var mp = YTSApp.SharedInstance.MyUser.Info.Static;
			m_screenInfoView.UpdateDispCardNum(ro.NowNumCard, mp.MaxNumCard);
		}

		yield return StartCoroutine(m_miniView.WaitNowViewAnimation());

		SetEnableButton(true);
	}

	//-------------------------------------------------------------------
	void SetEnableButton( bool bEnable )
	{
		// Switches the bottom buttons, the info view's raid, owner-versus and auto-sell buttons,
		// the dock and the footer together.
		m_bottomButtons.IsEnableButton = bEnable;
		m_screenInfoView.UpdateRaidButtonsEnable(bEnable);
		m_screenInfoView.UpdateOwnerVsButtonEnable(bEnable);
		m_screenInfoView.UpdateAutoSellButtonEnable(bEnable);

		Dock.SharedInstance.IsVisible = bEnable;
		m_footer.IsVisible = bEnable;
	}

	//-------------------------------------------------------------------
	GameObject ConnectingView
	{
		get
		{
			if( m_connectingView == null )
			{
				m_connectingView = MCUIManager.CreateChildFromResources(gameObject, "_Mission/View_MissionConnectPanel", typeof(GameObject));
			}
		
			// The mask is added at most once, and only outside the tutorial and outside both
			// start-dash spans; if those checks fail, they run again on the next access.
			if( m_bSetOwnerBtnMask == false )
			{
				var app = YTSApp.SharedInstance;
				if( !app.IsTutorial && !app.MyUser.Info.Static.IsBeforeStartDashSpan && !app.MyUser.Info.Static.IsNowStartDashSpan )
				{
					MCUIManager.CreateChildFromResources(m_connectingView, "_Mission/OwnerVersusButtonMask", typeof(GameObject));
					m_bSetOwnerBtnMask = true;
				}
			}

			return m_connectingView;
		}
	}

	//-------------------------------------------------------------------
	IEnumerator DispWhiteFade()
	{
		// After the first creation the view is reused; the coroutine waits while its animation is
		// playing, then hides it again.
		if( m_whiteFadeView == null )
		{
			m_whiteFadeView = MCUIManager.CreateChildFromResources(gameObject, "_Mission/View_MissionWhiteFade", typeof(GameObject));
		}
		
		m_whiteFadeView.SetActive(true);
		while(m_whiteFadeView.animation.isPlaying){yield return null;}
		m_whiteFadeView.SetActive(false);
	}

	//-------------------------------------------------------------------
	bool IsNeedDispWhiteFade(RocFowardInning ro)
	{
		// No fade after a level-up. Example: CardGet with LvupLevel 0 gives true, while CardGet
		// with LvupLevel 2 gives false, and ItemGet always gives false.
		if( ro.LvupLevel > 0){ return false; }

		var eventType = (MissionEventType)ro.EventType;
		return eventType == MissionEventType.CardGet ||
			eventType == MissionEventType.NameCardGet ||
			eventType == MissionEventType.Raid ||
			eventType == MissionEventType.SecretScout ||
			eventType == MissionEventType.Negative;
	}
}
