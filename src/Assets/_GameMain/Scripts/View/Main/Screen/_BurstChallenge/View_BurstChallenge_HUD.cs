using UnityEngine;
using PELDETRO.Net;
using PELDETRO;

/// <summary> バーストチャレンジのHUD </summary>
public class View_BurstChallenge_HUD : MCView
{
	/// <summary>
	/// 破棄および解放処理 
	/// </summary>
	protected override void OnDestroy()
	{
		// Static event; unsubscribe here or it keeps calling into this destroyed view.
		RocPlayerSync.DidChangeEvent -= UpdateDisp;

		base.OnDestroy();
	}

	/// <summary>
	/// 開始：外部から呼ばれてこれが初めての起動する処理
	/// </summary>
	public void Init()
	{
		InitInternalLabel();

		RocPlayerSync.DidChangeEvent += UpdateDisp;
		// Fill the label now rather than wait for the next change notification.
		UpdateDisp ();
	}

	/// <summary>
	/// 各種ラベル更新：RocPlayer更新時に通知される
	/// </summary>
	/// <param name="ro">使用しない旨</param>
	private void UpdateDisp(RocPlayerSync ro = null)
	{
		Labels ["PGM_YCNum"].text = YTSApp.SharedInstance.MyUser.Info.Static.Yc.ToString("#,0");
	}
}
