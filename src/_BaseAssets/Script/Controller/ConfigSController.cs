/*
 * Prepares and shows the settings screen. OnInit loads the StartEdit parts atlas, then makes sure
 * a card-protect flag is in the network cache, asking the server only when the cache lacks it.
 * OnDispStart plays the main BGM, builds the screen from a resource and keeps the dock open.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class ConfigSController : MCScreenController
{
	public override void Dispose()
	{
		base.Dispose();
	}

	public override void OnInit(Action<bool> didEnd)
	{
        YTSApp.SharedInstance.PartsAssets.LoadAtlas(PartsAssetBundleType.StartEdit, (bError) =>
        {
            if(bError)
            {
				didEnd(false);
				return;
            }

			RocCardProtectFlg roc = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocCardProtectFlg] as RocCardProtectFlg;
			if(roc != null)
			{
				didEnd (true);
				return;
			}

			ReqApiGetCardProtectFlg request = NetCommand.REQ_API_GET_CARD_PROTECT_FLG.ToRequest() as ReqApiGetCardProtectFlg;
			request.ConnectToServer((res) =>
			    {
					// A reply that arrives after this controller is destroyed counts as failure,
					// as does a server error.
					bool pass = !IsDestroyed && !res.IsError;
					didEnd(pass); 
				});
        }); 
	}

	public override void OnDispStart()
	{
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
		var rootGo = MCUIManager.CreateChild(gameObject, Resources.Load("_OptionConfig/Screen_Config", typeof(GameObject)) as GameObject);
		Dock.SharedInstance.EnableAlwaysOpen(true);
	}
}
