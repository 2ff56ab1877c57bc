/*
 * Friend list screen controller. OnInit chains three server steps in order: daily reset cache
 * update, player async fetch, then friend list fetch. The friend list fetch is skipped when
 * IsUpdateFriend is 0. The loading indicator stays locked until one of these steps ends the chain.
 * OnDispStart waits for Start, hands the shared FriendListData to the HUD and menu views, then
 * subscribes GoNextScreen and sets the first mode. Each later mode change replaces the content
 * screen under the ScreenAnchor object.
 */
using System;
using System.Collections;
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Raid;

/// <summary>
/// フレンドリスト用Controller.
/// </summary>
public class FriendListSController:MCScreenController
{
	/// <summary>データ.</summary>
	public FriendListData.Mode FirstModeScreen;

	/// <summary>制御データ.</summary>
	private readonly FriendListData m_commonData=new FriendListData();

	#region プロパティ.

	/// <summary>
	/// Null until InitDispProc finds the views in the scene.
	/// </summary>
	public View_FriendList_HUD ViewHUD{ get; private set; }
	public View_FriendListMenu ViewMenu{ get; private set; }

	#endregion プロパティ.

	/// <summary>現在開いてる中身画面データ.</summary>
	private GameObject m_nowScreenGo;

	/// <summary>Start経ったか.</summary>
	private bool m_bStarted;

	// Use this for initialization
	private void Start()
	{
		// Lets InitDispProc wait until Unity has run Start.
		m_bStarted=true;
	}

	public override void Dispose()
	{
		View_ListItem_ItemInfo.Dispose();
		base.Dispose();
	}

	public override void OnInit(Action<bool> didEnd)
	{
		View_NowLoading.SharedInstance.IsVisibleLock=true;

		this.CheckAndRequestDailyReset(didEnd);
	}

	/// <summary>デイリーリセットリクエストが必要ならリクエスト.</summary>
	/// <param name="didEnd">終了時コールバック.</param>
	private void CheckAndRequestDailyReset(Action<bool> didEnd)
	{
		RaidHelper.RequestUpdateCacheDailyReset((bool bSuccess)=>
		{
			// After destruction the indicator is unlocked, and didEnd is never called.
			if(this.IsDestroyed)
			{
				View_NowLoading.SharedInstance.IsVisibleLock=false;
				return;
			}

			if(bSuccess == false)
			{
				View_NowLoading.SharedInstance.IsVisibleLock=false;
				didEnd(false);
				return;
			}

			this.RequestPlayerAsync(didEnd);
		});
	}

	/// <summary>プレイヤー情報取得.</summary>
	/// <param name="didEnd">終了時コールバック.</param>
	private void RequestPlayerAsync(Action<bool> didEnd)
	{
		NetCommand.REQ_API_GET_PLAYER_ASYNC.ToRequest().ConnectToServer((res) =>
		{
			if(this.IsDestroyed)
			{
				View_NowLoading.SharedInstance.IsVisibleLock=false;
				return;
			}

			if(res.IsError)
			{
				View_NowLoading.SharedInstance.IsVisibleLock=false;
				didEnd(false);
				return;
			}

			this.RequestFriendList(didEnd);
		});
	}

	/// <summary>フレンドリストリクエスト.</summary>
	/// <param name="didEnd">終了時コールバック.</param>
	private void RequestFriendList(Action<bool> didEnd)
	{
		MyUserInfo info=YTSApp.SharedInstance.MyUser;

		// A value of 0 means the friend data has not changed, so the cached list is reused without
		// a request.
		if(info.Info.Dynamic.IsUpdateFriend == 0)
		{
			// 変更なしのため使いまわし...
			View_NowLoading.SharedInstance.IsVisibleLock=false;
			didEnd(true);
		}
		else
		{
			ReqApiGetFriendList req=NetCommand.REQ_API_GET_FRIEND_LIST.ToRequest() as ReqApiGetFriendList;
			req.target_player_id=info.Info.Static.PlayerId;
			req.ConnectToServer((obj)=>
			{
				// The indicator is unlocked before the destroyed check, so it is released on every
				// path.
				View_NowLoading.SharedInstance.IsVisibleLock=false;

				if(this.IsDestroyed == true)
				{
					return;
				}

				didEnd(!obj.IsError);
			});
		}
	}

	public override void OnDispStart()
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main,true);

		this.StartCoroutine(this.InitDispProc());
	}

	/// <summary>初期表示.</summary>
	private IEnumerator InitDispProc()
	{
		// ロード完了.
		while(m_bStarted == false)
		{
			yield return null;
		}

		// FindObjectOfType returns any active instance in the scene, so exactly one HUD view is
		// expected.
		ViewHUD=UnityEngine.Object.FindObjectOfType(typeof(View_FriendList_HUD)) as View_FriendList_HUD;
		ViewHUD.Init(m_commonData);

		ViewMenu=UnityEngine.Object.FindObjectOfType(typeof(View_FriendListMenu)) as View_FriendListMenu;
		ViewMenu.Init(m_commonData);

		// 全部生成されるのを待つ
		yield return null;

		// モード変更イベント設定
		m_commonData.DidChangeMode+=this.GoNextScreen;
		// The handler is attached before the first ChangeMode, so setting FirstModeScreen
		// immediately builds the first screen.
		m_commonData.ChangeMode(FirstModeScreen);

		yield return null;

		// リセマラチェック、表示.
		FirstDescriptHelper.CheckDisp(FirstDescriptType.FriendList,this.gameObject);
	}

	/// <summary>次の画面へ移動.</summary>
	/// <param name="newMode">次の画面.</param>
	private void GoNextScreen(FriendListData.Mode newMode)
	{
		// 次の画面を生成.
		switch(newMode)
		{
			case FriendListData.Mode.FriendList:
			{
				this.CreateScreen("Screen_FriendList");
				m_nowScreenGo.GetComponent<Screen_FriendList>().Init(m_commonData);
				break;
			}
			// Both request modes share one screen, which gets the shared data that holds the
			// current mode.
			case FriendListData.Mode.SendRequest:
			case FriendListData.Mode.ReceiveRequest:
			{
				this.CreateScreen("Screen_FriendListRequest");
				m_nowScreenGo.GetComponent<Screen_FriendListRequest>().Init(m_commonData);
				break;
			}
			case FriendListData.Mode.Search:
			{
				this.CreateScreen("Screen_FriendListSearchUser");
				// The search screen gets no shared data.
				m_nowScreenGo.GetComponent<Screen_FriendListSearchUser>().Init();
				break;
			}
		}

		// ドックが開いていたら強制的に閉じる.
		if(Dock.SharedInstance.IsNowOpen == true)
		{
			// DidTapOpenClose toggles the dock, so it is called only while the dock is open.
			Dock.SharedInstance.DidTapOpenClose();
		}
	}

	/// <summary>画面を生成.</summary>
	/// <param name="prefabName">プレハブ名.</param>
	private void CreateScreen(string prefabName)
	{
		// 現在の中身を削除して空にしておく.
		if(m_nowScreenGo != null)
		{
			// Destroy is deferred to the end of the frame, so the old screen still exists while
			// the new one is created.
			UnityEngine.Object.Destroy(m_nowScreenGo);
			GC.Collect();
			m_nowScreenGo=null;
		}

		// Screens are loaded from "_FriendList/" plus the prefab name and parented under the
		// object tagged ScreenAnchor.
		m_nowScreenGo = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"),Resources.Load("_FriendList/" + prefabName) as GameObject);
	}
}
