/*
 * Screen controller for the gacha top screen. Init succeeds at once without a server request.
 * Display start clears the parts asset memory cache, plays the main BGM and, one frame later,
 * builds Screen_GachaTop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using PELDETRO;

[AddComponentMenu("YTS/GachaTopSController")]
public class GachaTopSController : MCScreenController
{
	public override void Dispose()
	{
		base.Dispose();
	}

	public override void OnInit(Action<bool> didEnd)
	{
		didEnd(true);
	}

	public override void OnDispStart()
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main);
		
		StartCoroutine(this.InitDispProc());
	}
	
	IEnumerator InitDispProc()
	{
		yield return null;
		
		//メイン生成
		var main = MCUIManager.CreateChild(gameObject, Resources.Load("_BoxGacha/Screen_GachaTop") as GameObject);
		// The prefab must already hold Screen_GachaTop, since it is fetched here, not added.
		main.GetComponent<Screen_GachaTop>().Init();
	}
}
