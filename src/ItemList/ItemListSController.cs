/*
 * Screen controller for the item list. OnInit fetches the list from the server only on a daily
 * reset and otherwise reports success at once. OnDispStart creates the shared ItemListData, which
 * Start waits for before it wires the menu and the mode handler. Each mode change replaces the
 * child screen with a fresh prefab and attaches the component for that mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// アイテムリスト画面のゲーム進行管理クラス.
/// </summary>
public class ItemListSController : MCScreenController {

	/// <summary>
	/// スライドメニュー部分のビューを取得する.
	/// </summary>
	public View_ItemListMenu ViewMenu { get; private set; }

	/// <summary>
	/// リソースを破棄する.
	/// </summary>
	public override void Dispose() {
		base.Dispose();
	}

	/// <summary>
	/// 初期化を行い、完了を通知する.
	/// </summary>
	/// <param name="didEnd">Did end.</param>
	public override void OnInit(Action<bool> didEnd) {
		var req = NetCommand.REQ_API_GET_ITEM_LIST.ToRequest() as ReqApiGetItemList;
		if (req.IsDailyReset) {
			req.ConnectToServer(res => {
				if (IsDestroyed) {
					return;
				}
				didEnd(!res.IsError);
			});

		} else {
			didEnd(true);
		}
	}

	/// <summary>
	/// 画面が開き始めた時点で最初に呼ばれる.
	/// </summary>
	public override void OnDispStart() {
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		m_commonData = new ItemListData();
	}

	System.Collections.IEnumerator Start() {
		// Start is a coroutine that polls each frame until OnDispStart has created the shared
		// data.
		while (m_commonData == null) {
			yield return null;
		}

		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);

		ViewMenu = FindObjectOfType(typeof(View_ItemListMenu)) as View_ItemListMenu;
		ViewMenu.Init(m_commonData);

		m_commonData.DidChangeMode += GoNextScreen;

		// Setting the first mode after subscribing builds the first screen through GoNextScreen,
		// because ChangeMode raises the event even when the mode does not change.
		m_commonData.ChangeMode(ItemListData.Mode.Item);

		FirstDescriptHelper.CheckDisp(FirstDescriptType.ItemList, gameObject);
	}

	void GoNextScreen(ItemListData.Mode newMode) {
		CreateScreen("Screen_Itemlist");

		switch (newMode) {
		case ItemListData.Mode.Item:
			m_nowScreenGo.AddComponent<Screen_ItemList_Item>();
			break;
		case ItemListData.Mode.Coach:
			// Coach and Supervisor share one component, which reads the mode back from the shared
			// data.
			m_nowScreenGo.AddComponent<Screen_ItemList_Supervisor>().Init(m_commonData);
			break;
		case ItemListData.Mode.Supervisor:
			m_nowScreenGo.AddComponent<Screen_ItemList_Supervisor>().Init(m_commonData);
			break;
		}
	}

	void CreateScreen(string prefabName)
	{
		if (m_nowScreenGo != null) {
			// The previous screen is destroyed first, so only one child screen exists under
			// ScreenAnchor at a time.
			Destroy(m_nowScreenGo);
			GC.Collect();
			m_nowScreenGo = null;
		}

		m_nowScreenGo = MCUIManager.CreateChild( GameObject.FindWithTag("ScreenAnchor"),
		                                        Resources.Load("_ItemList/" + prefabName) as GameObject );
	}

	ItemListData m_commonData = null;
	GameObject m_nowScreenGo;
}

public class ItemListData {
	public enum Mode
	{
		Item,
		Supervisor,
		Coach,
	}

	public event Action<Mode> DidChangeMode;

	public Mode NowMode {
		get { return m_nowMode; }
	}

	public void ChangeMode(Mode mode) {
		m_nowMode = mode;

		if (DidChangeMode != null) {
			DidChangeMode(mode);
		}
	}

	private Mode m_nowMode = Mode.Item;
}
