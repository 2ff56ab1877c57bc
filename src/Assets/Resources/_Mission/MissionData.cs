/*
 * Shared state and event hub for the mission screen. MissionSController subscribes to both events,
 * and the mode components call ChangeMode or GoToNewGame to hand control back to it.
 */
using System;

using PELDETRO;
using PELDETRO.Net;

public class MissionData
{
	public enum Mode
	{
		StageSelect,
		PastGame,
		ActiveGame,
		OpenGame
	}
	
	//========================================
	// global member
	//========================================
	
	public static bool IsCardAutoSell = false;
	
	//========================================
	// public
	//========================================
	
	public Mode NowMode { get; private set; }
	public RocMission NowMissionData { get; set; }
	public RocFowardInning NowInningData { get; set; }

	// Passedリプレイが惑うなかでも、開始を押すとプレーボールに行くのか
	// 本来は、表示系は、GoActiveで切り替えたいが、プレーボールの表示が、共通化されている
	public bool IsFromStageSelect { get; private set; }
	
	// 演出に直接呼ばれるメソッドとイベント
	public event Action<Mode> DidChangeMode;	// 演出はこのあと再取得を見越し、画面遷移はボタン又は継続条件クリアで起動
	public event Action<bool,Action<bool>> WillGoToNewGameEvent;
	
	//========================================
	// change line
	//========================================
	
	public void ChangeMode(Mode mode, bool bFromStageSelect = false)
	{
		// IsFromStageSelect is overwritten on every call, so leaving the argument out resets it to
		// false.
		NowMode = mode;
		IsFromStageSelect = bFromStageSelect;
		
		if (DidChangeMode != null)
		{
			DidChangeMode(NowMode);
		}
	}
	
	public void GoToNewGame(bool bReloadMissionList, Action<bool> didLoad)
	{
		// With no subscriber, nothing happens and didLoad is never invoked.
		if (WillGoToNewGameEvent != null)
		{
			// 次回のゲームへ移る確認　ここで次へのMissionをさがす
			WillGoToNewGameEvent(bReloadMissionList, didLoad);
		}
	}
}
