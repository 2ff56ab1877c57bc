/*
 * Shows the start-dash campaign countdown. Init reads the remaining seconds from the user's static
 * info and calls UpdateTimer about every second. UpdateTimer writes mm:ss, switches the blink
 * colours to red below three minutes, and destroys the object once the count drops below zero.
 * Returning from the background reloads the remaining seconds. A tap calls DidTapDelegate if one
 * is set.
 */
using PELDETRO;
using System;
using UnityEngine;

/// <summary>
/// マイページのスタートダッシュキャンペーン
/// </summary>
public class View_Mypage_StartDash : MCView
{
	const float RefreshTimeFrame = 0.001f;
	const float RefreshTimeInterval = 1f;
	const string TIMER_FORMAT = "mm:ss";
	const float ALIGHTED_ALPHA = 0.2f;

	#region タップ時
	/// <summary>
	/// タップ時処理実装
	/// </summary>
	public Action DidTapDelegate;
	#endregion

	/// <summary>
	/// 破棄時処理
	/// </summary>
	protected override void OnDestroy()
	{
		DidTapDelegate = null;
		base.OnDestroy();
	}
	
	/// <summary>
	/// アプリーケーションがポーズ状態になった際に実行
	/// </summary>
	/// <param name="bPause">        [in] ポーズにしたかどうか(非同期メソッドに渡すのはポーズした時のフラグなのでここで変更する).
	void OnApplicationPause( bool bPause )
	{
		// サーバからの情報を再取得
		if( bPause ) {
		// バックグラウンドになった時
			
		} else {
		// バックグラウンドから復帰した時
			InitRemainingTime();	// 残り時間の初期化
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		InitInternalLabel();
		InitTimer();
	}

	#region ① タイマー初期化
	/// <summary>
	/// タイマー初期化
	/// </summary>
	void InitTimer()
	{
		InitRemainingTime();
		// The first tick runs almost at once, then once per second.
		InvokeRepeating( "UpdateTimer", RefreshTimeFrame, RefreshTimeInterval );
	}
	
	long remainingTime;		// 残り時間
	void InitRemainingTime()
	{
		// Reads the value currently held in the user's static info. The countdown then runs
		// locally until the next reload.
		remainingTime = ( long ) YTSApp.SharedInstance.MyUser.Info.Static.StartDashRemainingTime;
	}
	
	/// <summary>
	/// タイマー更新
	/// </summary>
	void UpdateTimer()
	{
		// The seconds are added to DateTime tick 0 and shown as minutes and seconds. For example,
		// 125 seconds displays as "02:05".
		System.DateTime startDashDate = new System.DateTime( 0 ).AddSeconds( remainingTime );
		Labels[ "PGM_Timer" ].text = startDashDate.ToString( TIMER_FORMAT );
		
		// Below three minutes, the tween fades between full red and red at alpha 0.2.
		if( startDashDate.Minute < 3 ) {
			TweenColor tweenColor = Labels[ "PGM_Timer" ].GetComponent<TweenColor>();
			if( tweenColor != null ) {
				tweenColor.from = Color.red;
				tweenColor.to = Color.red;
				tweenColor.to.a = ALIGHTED_ALPHA;
			}
		}

		// The count drops after display. At 0, "00:00" is shown, the count becomes -1, and the
		// timer is cancelled and the object destroyed in that same tick.
		if( ( -- remainingTime ) < 0 ) {
			CancelInvoke( "UpdateTimer" );
			Destroy( gameObject );
		}
	}
	#endregion

	#region 操作

	/// <summary>
	/// どこをタップしても遷移
	/// </summary>
	void DidTapStartDash()
	{
		if( DidTapDelegate != null )
			DidTapDelegate();
	}
	#endregion
}
