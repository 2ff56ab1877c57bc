/*
 * Drives the SNS screen. On init it requests SNS info and reports true only when the response
 * carries it; an error reports false, and a missing result reports false through the
 * invalid-response dialog. On start it loops the main background music and creates the SNS top
 * screen from resources.
 */
using UnityEngine;
using System;
using PELDETRO.Net;

/// <summary>
/// SNS画面のコントローラ.
/// </summary>
public class SNSSController : MCScreenController
{
	/// <summary>
	/// 廃棄処理.
	/// </summary>
	public override void Dispose () {
		base.Dispose ();
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="didEnd">エンドイベント.</param>
	public override void OnInit (Action<bool> didEnd) {
		NetCommand req = NetCommand.REQ_API_SNS_GET_INFO;
		req.ToRequest().ConnectToServer(delegate(NetResponse res){
			if (res.IsError) {
				didEnd (false);
				return;
			}

			RocSnsInfo ro = res.ResultObjects.Find(i=> i.Key == ServerClassCode.RocSnsInfo).Value as RocSnsInfo;
			if(ro == null) {
				YTSNetManager.DispInvalidROErrorDialog(()=> didEnd(false));
				return;
			}
			didEnd (true);
		});
	}

	/// <summary>
	/// 画面開始処理.
	/// </summary>
	public override void OnDispStart () {
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, bLoop:true);
		MCUIManager.CreateChild(gameObject, Resources.Load("_SNS/Screen_SNS_Top", typeof(GameObject)) as GameObject);
	}
}
