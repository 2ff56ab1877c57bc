/*
 * Sound settings panel: Start sets both switches from the current mute flags and subscribes to
 * their changes, and OnDestroy unsubscribes. Each change stores the mute flag, with IsLeft
 * counting as unmuted, and writes local data to file.
 */
using UnityEngine;

// サウンドの個別オプション
public class Screen_ConfigSound : MCView
{
	public UISwitch SwitchBGM;
	public UISwitch SwitchSE;

	protected override void OnDestroy ()
	{
		SwitchBGM.DidChangeEvent -= DidChangeSwitchBGM;
		SwitchSE.DidChangeEvent -= DidChangeSwitchSE;

		base.OnDestroy ();
	}

	void Start ()
	{
		var wk_l_ss = YTSSoundControl.SharedInstance;
		var wk_bAnimate = true;

		SwitchBGM.Switch (!wk_l_ss.IsMuteBGM, wk_bAnimate);
		SwitchBGM.DidChangeEvent += DidChangeSwitchBGM;

		SwitchSE.Switch (!wk_l_ss.IsMuteSE, wk_bAnimate);
		SwitchSE.DidChangeEvent += DidChangeSwitchSE;
	}

	void DidChangeSwitchBGM(UISwitch s)
	{
		YTSSoundControl.SharedInstance.IsMuteBGM = !s.IsLeft;
		YTSApp.SharedInstance.LocalData.WriteToFile ();
	}

	void DidChangeSwitchSE(UISwitch s)
	{
		YTSSoundControl.SharedInstance.IsMuteSE = !s.IsLeft;
		YTSApp.SharedInstance.LocalData.WriteToFile ();
		// This plays after the new SE setting has been applied.
		YTSSoundControl.SharedInstance.PlaySE (YTSSoundClip.SE_SEOn);
	}

	void DidTapDialogClose()
	{
		// ダイアログを全部閉じる
		Destroy (this.gameObject);
	}
}
