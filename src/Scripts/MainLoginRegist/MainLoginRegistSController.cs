using System;
using UnityEngine;
using PELDETRO;

//=========================
/// <summary>
/// Main login regist s controller.
/// </summary>
public class MainLoginRegistSController : MCScreenController
{
	/// <summary>
	/// 画面遷移コールバック
	/// </summary>
	public Action<bool> DidEndEvent;

	/// <summary>
	/// Eulaキャッシュ
	/// </summary>
	string m_agreementStr;

	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public override void Dispose ()
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();

		base.Dispose();
	}

	/// <summary>
	/// Eulaデータ準備.
	/// </summary>
	/// <param name="didEnd">完了コールバック</param>
	public override void OnInit (Action<bool> didEnd)
	{
		EulaData.DownloadEulaFile((bSuccess)=>{
			// If the screen was destroyed during the download, didEnd is never called.
			if(IsDestroyed) {
				return;
			}

			if(!bSuccess) {
				didEnd(false);
				return;
			}

			// Cached here because Screen_MainLoginRegist waits in Start until it receives non-null
			// agreement text.
			m_agreementStr = EulaData.AgreementText;
			didEnd(true);
		});
	}

	/// <summary>
	/// 画面初期化.
	/// </summary>
	public override void OnDispStart ()
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();

        Dock hud = Dock.SharedInstance;
        hud.OpenCloseImmediate(false);
        // The dock is closed immediately and hidden while this screen is shown.
        hud.IsVisible = false;

		GameObject prefab = Resources.Load("_OptionConfig/_MainLogin/Screen_MainLoginRegist") as GameObject;

        GameObject go = MCUIManager.CreateChild(gameObject, prefab);

		Screen_MainLoginRegist view = go.GetComponent<Screen_MainLoginRegist>();
		view.Init(m_agreementStr, DidEndEvent);
	}
}
