/*
 * Screen controller for the box gacha. OnInit requests box gacha info from the server and reports
 * the result through didEnd. OnDispStart then plays the main BGM and, one frame later, builds
 * Screen_BoxGacha from its prefab and initializes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

[AddComponentMenu("YTS/BoxGachaSController")]
public class BoxGachaSController : MCScreenController
{
	public override void Dispose()
	{
		base.Dispose();
	}

	public override void OnInit(Action<bool> didEnd)
	{
		ReqApiGetBoxGachaInfo request = NetCommand.REQ_API_GET_BOX_GACHA_INFO.ToRequest() as ReqApiGetBoxGachaInfo;
		request.ConnectToServer((res)=>
		{
			// Reports failure if the controller was destroyed while the request was pending or if
			// the server returned an error.
			if(IsDestroyed || res.IsError) {
				didEnd.Invoke(false);
				return;
			}
			didEnd(true);
		});
	}

	public override void OnDispStart()
	{
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main);
		
		StartCoroutine(this.InitDispProc());
	}
	
	IEnumerator InitDispProc()
	{
		yield return null;
		
		//メイン生成
		var main = MCUIManager.CreateChild(gameObject, Resources.Load("_BoxGacha/Screen_BoxGacha") as GameObject);
		main.AddComponent<Screen_BoxGacha>().Init();
	}
}
