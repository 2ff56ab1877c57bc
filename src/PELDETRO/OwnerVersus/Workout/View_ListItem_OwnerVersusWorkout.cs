/*
 * Shows the workout panel: labels for fan totals and the remaining count, a state panel chosen
 * from WorkoutData.Situation, and one View_WorkoutPlayer for each PlayerDataList entry under the
 * matching anchor. A workout tap on a player opens a confirmation dialog. OK destroys the dialog
 * and passes the player view on through DidTapWorkoutEvent, while Cancel only destroys it.
 * UpdateDisp refreshes the labels and the state panel but leaves the player views alone.
 */
using UnityEngine;
using System;
using PELDETRO.Net;

namespace PELDETRO.OwnerVersus.Workout {
	public class View_ListItem_OwnerVersusWorkout : MCView {
		public GameObject[] PlayerAnchorArray;
		public GameObject GoRemainingWorkoutCount;
		public GameObject[] StateSprites;
		
		private WorkoutData data;
		
		public event Action<PELDETRO.OwnerVersus.Workout.View_WorkoutPlayer> DidTapWorkoutEvent;
		public event System.Action DidTapAchievement;
	    
	    protected override void OnDestroy() {
	        // Clearing the events on destroy drops the references to subscribers such as the
	        // owning screen.
	        DidTapWorkoutEvent = null;
			DidTapAchievement = null;
	        base.OnDestroy();
	    }
	    
	    public void Init( WorkoutData data ){
			this.data = data;
			InitInternalLabel();
			InitValues();
			InitStatePanel();
			InitPlayers();
	    }
	    
	    /// <summary>
	    /// ファン数と残り挑戦回数を表示
	    /// </summary>
	    private void InitValues(){
			Labels[ "PGM_GetFun" ].text = data.TotalFanNumStr;
			Labels[ "PGM_NeedFun" ].text = data.NextRequiredFanNumStr;
			Labels[ "PGM_NextFun" ].text = data.FurthermoreNextRequiredFanNumStr;
			Labels[ "PGM_TryNum" ].text = data.RemainingWorkoutNumStr;
		}
	    
	    /// <summary>
	    /// 状態を初期化
	    /// </summary>
	    private void InitStatePanel(){
			// Every panel is hidden first, so at most one state panel is visible afterwards.
			DisableStatePanelAll();
			
			GameObject targetPanel = null;
			bool bEventDelay = OwnerVersusScreen.IsEventDelay;
			switch( data.Situation ){
			// No panel is chosen here, which leaves the remaining-count display visible.
			case WorkoutData.EventSituation.WorkoutPossible:
				break;
				
			case WorkoutData.EventSituation.Complete:
				// StateSprites is read at 0 for complete, 1 for entered, 2 for not entered, 3 for
				// not entered while the event is delayed, and 4 for entered while delayed, so it
				// needs at least five elements.
				targetPanel = StateSprites[0];
				break;
				
			case WorkoutData.EventSituation.Entry:
				targetPanel = bEventDelay ? StateSprites[4] : StateSprites[1];
				break;
				
			case WorkoutData.EventSituation.NotEntry:
				targetPanel = bEventDelay ? StateSprites[3] : StateSprites[2];
				break;
			default:
				break;
			}
			
			bool bState = targetPanel != null;
			if( bState ){
				targetPanel.SetActive( true );
			}
			
			// The remaining count is shown only when no state panel is active.
			GoRemainingWorkoutCount.SetActive( !bState );
		}
		
		private void DisableStatePanelAll(){
			foreach( GameObject obj in StateSprites ){
				obj.SetActive( false );
			}
		}	    
	    
	    /// <summary>
	    /// プレイヤーのデータを初期化する
	    /// </summary>
	    private void InitPlayers(){
			GameObject go = Resources.Load( "_OwnerVersus/_Workout/View_WorkoutPlayer" ) as GameObject;
			
			// PlayerAnchorArray needs at least as many elements as PlayerDataList, one anchor for
			// each player.
			for( int i = 0 ; i < data.PlayerDataList.Count ; i++ ){
				GameObject obj = MCUIManager.CreateChild( PlayerAnchorArray[i], go );
				View_WorkoutPlayer view = obj.GetComponent<View_WorkoutPlayer>();
				view.DidTapWorkoutEvent += new Action<View_WorkoutPlayer>( DidTapWorkout );
				view.Init( data.PlayerDataList[ i ] );
			}
		}
		
		/// <summary>
		/// ワークアウトのボタンを押した場合の処理
		/// </summary>
		private void DidTapWorkout( View_WorkoutPlayer viewPlayer ){
			Dialog_Workout_Check dlg = Dialog_Workout_Check.Create();
			dlg.DidTapOkEvent += ()=>{
				GameObject.Destroy( dlg.gameObject );
				
				if( DidTapWorkoutEvent != null ){
					DidTapWorkoutEvent( viewPlayer );
				}
			};
			dlg.DidTapCancelEvent += ()=>{
				GameObject.Destroy( dlg.gameObject );
			};
			
			// IsExecWorkout tells the dialog whether the event state still allows a workout.
			dlg.Init( viewPlayer.PlayerData, data.IsExecWorkout );
		}
		
		//=========================================================
		// 更新
		//=========================================================
		public void UpdateDisp(){
			// The player views are not rebuilt here; the screen updates the target player through
			// View_WorkoutPlayer.UpdateDisp.
			InitValues();
			InitStatePanel();
		}
		
		/// <summary>
		/// Forwards to DidTapAchievement, which the screen subscribes to OpenAchievemtn.
		/// </summary>
		private void DidTapBonus(){
			if( DidTapAchievement != null ){
				DidTapAchievement();
			}
		}
	}
}
