/*
 * Shows the player's YP balance and opens the sale menu. The balance is set once in Init and then
 * follows every RocPlayerSync change.
 */
using UnityEngine;

public class View_CardSell_HUD : MCView
{
	public View_CardSellMenu Menu;

	protected override void OnDestroy ()
	{
		// 通知登録解除
		PELDETRO.Net.RocPlayerSync.DidChangeEvent -= DidChangePlayerSync;
		Menu.SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
		
		base.OnDestroy ();
	}
	
	public void Init(CardSellData data)
	{
		// ラベル・ボタン作成
		InitInternalLabel ();
		InitInternalButton ();
		
		// YPを強制更新
		DidChangePlayerSync (YTSApp.SharedInstance.MyUser.Info.Static);
		PELDETRO.Net.RocPlayerSync.DidChangeEvent += DidChangePlayerSync;

		// メニューOC通知登録
		Menu.SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
	}
	
	private void DidChangeOpen(UISlideMenu sender, bool bOpened)
	{
	}
	
	private void DidChangePlayerSync(PELDETRO.Net.RocPlayerSync ro)
	{
		// Adds thousands separators, so 1234567 shows as 1,234,567.
		Labels ["PGM_YPNum"].text = string.Format ("{0}", ro.Yp.ToString("#,0"));
	}

	private void DidTapMenu()
	{
		Menu.SlideMenu.StartOpenCloseMove (null);
	}
}
