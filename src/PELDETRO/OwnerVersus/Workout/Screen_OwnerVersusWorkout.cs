/*
 * Runs the owner-versus workout screen. Init stores the WorkoutData, passes the remaining count to
 * a HUD found in the scene (if one exists), and builds one list item and a banner. A workout tap
 * from the list item sends a training request, updates WorkoutData from the response and hides the
 * views while CardMixEffectFlow plays. It then plays the card's two flash effects with input
 * locked and refreshes the displays between them. Finally it shows one achievement dialog for each
 * bonus earned, one after another. SetActiveViews hides or shows the dock, the HUD and this screen
 * together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.Net;
using PELDETRO.OwnerVersus.Workout;

namespace PELDETRO.OwnerVersus.Workout {
public class Screen_OwnerVersusWorkout : MCView {
	public UIList List;
	public GameObject BannerAnchor;
	
	private View_OwnerVersusWorkout_HUD hud;
	private WorkoutData data; 
	private View_ListItem_OwnerVersusWorkout viewWorkout;
	
	protected override void OnDestroy()	{
		base.OnDestroy();
	}
	
	
	public void Init( WorkoutData data ){
		this.data = data;
		//残り挑戦回数のHUDにデータを渡す
		hud = GameObject.FindObjectOfType( typeof( View_OwnerVersusWorkout_HUD ) ) as View_OwnerVersusWorkout_HUD;
		// The HUD may be missing from the scene, so every use of it is guarded.
		if( hud != null ){
			hud.UpdateWorkoutCount( data.RemainingWorkoutNum );
		}
		
		InitDisp();
		InitBanner();
	}
	
	private void InitDisp(){
		UIListItem itemObj = List.CreateItem( Resources.Load("_OwnerVersus/_Workout/ListItem_Workout") as GameObject );
		viewWorkout = itemObj.gameObject.GetComponent<View_ListItem_OwnerVersusWorkout>();
		viewWorkout.DidTapWorkoutEvent += WorkoutProc;
		viewWorkout.DidTapAchievement += OpenAchievemtn;
		
		viewWorkout.Init( data );
	}
	
	private void InitBanner(){
		Screen_Banner.Open( BannerAnchor.transform, Screen_Banner.Category.Workout, 96 );
	}
	
	private void WorkoutProc( View_WorkoutPlayer viewTargetPlayer ){
		// An ultra card that has not been received only gets an error dialog with an empty close
		// handler; no request is sent.
		if( viewTargetPlayer.PlayerData.IsUltra && viewTargetPlayer.PlayerData.IsReceived == false ){
			CommonDialogFactory.CreateSystemErrorWithClose()
			.Init(
				Localization.instance[ "OWNERVS_WORKOUT_NOT_RECEIVED_ERROR"],
				()=>{}
			);
			
			return;
		}
		
		int targetIndex = viewTargetPlayer.PlayerData.Index;
		ReqApiExecOwnerTrainingCard req = NetCommand.REQ_API_EXEC_OWNER_TRAINING_CARD.ToRequest() as ReqApiExecOwnerTrainingCard;
		req.card_index = targetIndex;
		
		req.ConnectToServer( res=>{
			// Stops here if the screen was destroyed while the request was in flight.
			if( IsDestroyed ){ return; }
			
			if( res.IsError){
				// A time-over error sends the user to My Page; any other error returns with no
				// further action here.
				if( res.ResultCode == ServerResultCode.ERR_OWNER_TRAINING_TIME_OVER ){
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(b=>{});
				}
				
				return;
			}
			
			// If no result object has the matching key, Find returns a default pair whose Value is
			// null, and a value of the wrong type also becomes null through "as". Both cases reach
			// the invalid-result dialog below.
			RocExecOwnerTraining resultRO = ( res.ResultObjects.Find( i=>(i.Key == ServerClassCode.RocExecOwnerTraining) ).Value as RocExecOwnerTraining );
			if( resultRO == null ){
				YTSNetManager.DispInvalidROErrorDialog( ()=>{
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(b=>{});
				} );
				
				return;
			}
			
			// RO has to be updated first, because data.UpdateFrom rebuilds the target entry from
			// RO.
			data.RO.UpdateFrom( resultRO, viewTargetPlayer.PlayerData.Player.ID );
			WorkoutResultData workoutResult = new WorkoutResultData( viewTargetPlayer.PlayerData.Player, resultRO );
			data.UpdateFrom( targetIndex );
			
			DidExecWorkoutRequest( workoutResult, viewTargetPlayer );
		} );
	}
	
	/// <summary>
	/// ワークアウトをした場合の処理
	/// </summary>
	/// <param name="resultData">
	/// ワークアウトの結果
	/// </param>
	/// <param name="viewTargetPlayer">
	/// ワークアウトの対象になったプレイヤーの表示
	/// </param>
	private void DidExecWorkoutRequest( WorkoutResultData resultData, View_WorkoutPlayer viewTargetPlayer ){
		// The views are hidden during the mix effect. They are shown again before StartCoroutine,
		// because Unity cannot start a coroutine on an inactive GameObject.
		SetActiveViews(false);
		
		
		CardMixEffectFlow flow = new CardMixEffectFlow();
		flow.StartWithWorkout( resultData, () => {
			SetActiveViews(true);
			StartCoroutine( DidWorkout( viewTargetPlayer, resultData ) );
		} );
	}
	
	private IEnumerator DidWorkout( View_WorkoutPlayer target, WorkoutResultData resultData ){
		// Input stays locked through both flash effects and the display refresh between them.
		MCUIManager.SharedInstance.LockInput = true;
		
		target.PlayEffect_1();
		while( target.IsPlayEffect ){
			yield return null;
		}
		
		//更新したデータをセット
		viewWorkout.UpdateDisp();
		// Takes the refreshed entry from PlayerDataList at the list position given by the card's
		// Index.
		target.UpdateDisp( data.PlayerDataList[ target.PlayerData.Index ] );
		
		if (hud != null ) {
			//残り挑戦回数を更新
			hud.UpdateWorkoutCount( data.RemainingWorkoutNum );
		}
		
		//カードの名前が切り替わるタイミングをごまかすためにエフェクトを停止
		yield return null;
		
		target.PlayEffect_2();
		while( target.IsPlayEffect ){
			yield return null;
		}
		
		// The bonus dialogs run in their own coroutine, so input is unlocked as soon as they
		// start, not after they close.
		StartCoroutine( DispAchievementIfNecessary( resultData ) );
		
		MCUIManager.SharedInstance.LockInput = false;
	}
	
	private IEnumerator DispAchievementIfNecessary( WorkoutResultData resultData ){
		// Each earned bonus sets bDisp, and the dialog's close callback clears it. The loop waits
		// on it, so dialogs open one at a time in the order of the BonusType enum.
		bool bDisp = false;
		foreach( WorkoutResultData.BonusType type in Enum.GetValues( typeof(WorkoutResultData.BonusType ))){
			if( resultData.IsBonus( type ) == false ){
				continue;
			}
			
			bDisp = true;
			
			PELDETRO.OwnerVersus.Workout.WorkoutResultData.BonusType btype = type;
			string title = btype.ToBonusTitle();
			// The bonus text is a format string whose {0} is filled with the base player's full
			// name.
			string text = string.Format( btype.ToBonusText(), resultData.BasePlayer.FullName );
			
			View_Dialog_OwnerVsWorkout_Achievement.Open( title, text, ()=>{
				bDisp = false;
			} );
			
			while( bDisp ){
				yield return null;
			}
		}
	}
	
	private void OpenAchievemtn(){
		// The views are restored through the callback that BonusAchievementSController receives.
		BonusAchievementSController.Open( ()=>{ SetActiveViews(true); }, data.RO );
		SetActiveViews(false);
	}
	
	/// <summary>
	/// The dock, the HUD and this screen always switch together, so one call hides or shows the
	/// whole workout UI.
	/// </summary>
	private void SetActiveViews( bool bActive ){
		
		Dock.SharedInstance.IsVisible = bActive;
		
		if( hud != null ){
			hud.gameObject.SetActive( bActive );
		}
		
		this.gameObject.SetActive( bActive );
	}
}
}
