/*
 * Controls the hometown screen. OnInit refreshes hometown data from the server, reloads the
 * HomeTown atlases and reports success through didEnd. OnDispStart frees card memory, then builds
 * the Screen_HomeTown prefab from the cached hometown info. The loading indicator stays locked
 * during OnInit and is released on each exit path of its callbacks.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;

public class HomeTownSController : MCScreenController {

	public override void Dispose()
	{
		base.Dispose();
	}

	/// <summary>
	/// ホームタウン導入
	/// </summary>
	public override void OnInit(System.Action<bool> didEnd)
	{
		View_NowLoading.SharedInstance.IsVisibleLock = true;

		// 最新状態に更新
		PELDETRO.Net.ReqApiGetHometownInfo _req = PELDETRO.Net.NetCommandExtension.ToRequest(PELDETRO.Net.NetCommand.REQ_API_GET_HOMETOWN_INFO) as PELDETRO.Net.ReqApiGetHometownInfo;
		_req.ConnectToServer((PELDETRO.Net.NetResponse res) => 
		{		
			// 画面が解放されていたら処理しない
			if( IsDestroyed ) { View_NowLoading.SharedInstance.IsVisibleLock = false; return; }
			
			// On a failed request the lock is released and didEnd gets false; if the screen was
			// already destroyed, didEnd is not called at all.
			if ( res.IsError ) { View_NowLoading.SharedInstance.IsVisibleLock = false; didEnd(false); return; }

			// キャッシュ削除して再ロードする
			YTSApp.SharedInstance.PartsAssets.ClearMemCache();
			YTSApp.SharedInstance.PartsAssets.LoadAtlas(PELDETRO.PartsAssetBundleType.HomeTown, (bool bError) => {
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				// didEnd receives true only when the atlas load reports no error.
				didEnd(!bError);
				return;
			});
			return;
		});
	}
	
	/// <summary>
	/// 表示開始
	/// </summary>
	public override void OnDispStart()
	{
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
		StartCoroutine( InitDispProc() );
	}	

	/// <summary>
	/// 表示準備process
	/// </summary>
	IEnumerator InitDispProc()
	{
		// カードの表示するのに必要なためここで消しとく
		YTSApp.SharedInstance.CardAssets.ClearMemCache(false);
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		// Waits one frame after the collection before reading the cache and building the screen.
		yield return null;

		// APIによって取得したのならそれを使う
		PELDETRO.Net.RocHtInfo ro = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocHtInfo] as PELDETRO.Net.RocHtInfo;
		
		// The as cast yields null if the cache holds another type, and that null is passed on to
		// Init.
		GameObject go = MCUIManager.CreateChild( gameObject, Resources.Load( "_HomeTown/Screen_HomeTown" ) as GameObject ); // ロード
		go.GetComponent<Screen_HomeTown>().Init(ro);
	}
}
