/*
 * Shows a start-dash timer that is checked once a second. The panel is visible only outside the
 * tutorial while the player is before or inside the start-dash span. `Init` stores the end
 * callback and starts the repeating update. Each tick re-reads the player sync data, updates
 * visibility and the mm:ss text, and reports the end through the callback.
 */
using UnityEngine;
using System;

/// <summary>
/// View_MissionStartDashTimer
/// </summary>
public class View_MissionStartDashTimer : MCView
{
	// 配置オブジェクトへの参照
	private UIPanel m_panel;

	// 終了デリゲート
	private System.Action m_didEnd;

	//--------------------------------------------------------
	/// <summary>
	/// デストラクタ
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	//--------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(System.Action didEnd)
	{
		this.InitInternalLabel();
		m_didEnd = didEnd;
		m_panel = this.GetComponent<UIPanel>();
		// The first tick runs almost at once, then every second. Nothing in this class cancels the
		// repeat.
		InvokeRepeating("UpdateTimer", 0.001f, 1.0f);
	}

	//--------------------------------------------------------
	/// <summary>
	/// タイマー更新
	/// </summary>
	//--------------------------------------------------------
	private void UpdateTimer()
	{
		YTSApp app = YTSApp.SharedInstance;
		PELDETRO.Net.RocPlayerSync info = app.MyUser.Info.Static;

		// 表示切替
		bool bShow = app.IsTutorial == false &&
			( info.IsBeforeStartDashSpan == true || info.IsNowStartDashSpan == true );
		// The whole panel object is toggled each tick from the current sync state.
		m_panel.gameObject.SetActive(bShow);

		// 時間表示
		if (info.IsBeforeStartDashSpan == true) {
			// /Constでの定数が設定される
			this.Labels["PGM_Timer"].text = 
				new DateTime().AddSeconds(info.StartDashTimeLimit).ToString("mm:ss");
		}
		// The value is shown as elapsed time from `DateTime`'s zero, so 330 seconds becomes
		// "05:30".
		if (info.IsNowStartDashSpan == true) {
			// 残り時間を表示
			DateTime timer_dt = 
				new DateTime().AddSeconds(info.StartDashRemainingTime);
			this.Labels["PGM_Timer"].text = timer_dt.ToString("mm:ss");
			// Below three minutes, the label tween is set to fade from red to red at alpha 0.2.
			// Nothing sets the colors back.
			if (timer_dt.Minute < 3) {
				// 残り時間が3分を切ったら赤字にする
				TweenColor tween = this.Labels["PGM_Timer"].GetComponent<TweenColor>();
				if (tween != null) {
					tween.from = Color.red;
					tween.to = Color.red;
					tween.to.a = 0.2f;
				}
			}
		}
		
		// 全ての時期データが0になれば終了処理
		if (YTSApp.SharedInstance.IsTutorial == false && bShow == false) {
			// This runs on every tick that finds the span over outside the tutorial, so the
			// callback can fire more than once unless the view goes away.
			m_didEnd();
		}
	}
}
