/*
 * Holds the shared state of the card sale flow (mode, screen, chosen cards and last list page). It
 * raises DidChangeMode whenever the mode or screen is set, so listeners can swap screens.
 */
using System;
using PELDETRO;

public class CardSellData
{
	public enum Mode : int
	{
		Have = 0,
		Storage = 1,
	}
	
	public enum Screen : int
	{
		SelectCard = 0,
		Confirm = 1,
	}
	
	#region Event
	public event Action<Mode, Screen> DidChangeMode;
	#endregion
	
	#region プロパティ
	public Mode NowMode { get; private set; }							// 現在のゲームモード
	public Screen NowScreen { get; private set; }						// 現在のスクリーン
	public PELDETRO.OwnPlayerCard[] TargetCardList { get; set; }				// 売却対象カードリスト
	public int SelectCardLastPageIndex { get; set; }					// SelectCardからConfirmに行くときの直前ページ
	#endregion
	
	public void ChangeMode(Mode mode, Screen screen = Screen.SelectCard)
	{
		NowMode = mode;
		NowScreen = screen;
		// Changing mode drops the chosen cards. ChangeScreen keeps them, so going back from
		// Confirm restores the selection.
		TargetCardList = null;

		if (DidChangeMode != null)
		{
			DidChangeMode (NowMode, screen);
		}
	}

	public void ChangeScreen(Screen screen)
	{
		NowScreen = screen;
		if (DidChangeMode != null)
		{
			DidChangeMode(NowMode, screen);
		}
	}
}
