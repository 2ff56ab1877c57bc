/*
 * Shows the player's YC balance in the step-up gacha HUD and keeps it current through
 * RocPlayerSync change events. It also opens the purchase dialog.
 */
using UnityEngine;
using PELDETRO.Net;

/// <summary>
/// ステップアップガチャ用.
/// </summary>
public class View_StepUpGacha_HUD : MCView
{
	/// <summary>
	/// 削除.
	/// </summary>
	protected override void OnDestroy()
	{
		// Removes the handler added in Start, so the static event stops calling a destroyed view.
		RocPlayerSync.DidChangeEvent -= this.DidChangePlayerSync;
		base.OnDestroy();
	}
	
	/// <summary>
	/// スタート.
	/// </summary>
	private void Start()
	{
		InitInternalLabel();
		RocPlayerSync.DidChangeEvent += this.DidChangePlayerSync;
		// Fills the label once right away instead of waiting for the next change event.
		this.DidChangePlayerSync(YTSApp.SharedInstance.MyUser.Info.Static);
	}
	
	/// <summary>
	/// 同期更新.
	/// </summary>
	private void DidChangePlayerSync(RocPlayerSync ro)
	{
		// Group separators, no decimals. For example, 1234567 shows as "1,234,567".
		Labels["PGM_YC"].text = ro.Yc.ToString("#,0");
	}

	/// <summary>
	/// YCを買うボタンんが押された時.
	/// </summary>
	private void DidTapBuyYC()
	{
		// Buttons stay disabled until either purchase callback runs; neither callback touches the
		// view if it has been destroyed by then.
		IsEnableButton = false;
		Dialog_Purchase.Open(delegate {
			if (IsDestroyed) { return; }
			IsEnableButton = true;
		}, delegate {
			if (IsDestroyed) { return; }
			IsEnableButton = true;
		});
	}
}
