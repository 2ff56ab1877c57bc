/*
 * Drives the present box screen. OnInit fetches the list for BootMode. OnDispStart builds the HUD
 * and the slide menu and then selects BootMode. Each mode change tears down the current list
 * screen and builds a new one. One PresentBoxData instance is handed to the menu and to every list
 * screen, and its DidChangeMode event is what triggers GoNextScreen. OnDestroy unhooks that event
 * and removes the last screen.
 */
using UnityEngine;
using System;
using PELDETRO;

/// <summary>
/// プレゼントボックス画面のゲーム進行管理クラス.
/// </summary>
public class PresentBoxSController : MCScreenController
{
	/// <summary>最初に表示するモード(他画面から戻るときに設定する)</summary>
	public PresentBoxData.Mode BootMode { get; set; }

	/// <summary>スライドメニュー部分のビュー</summary>
	public View_PresentBoxMenu ViewMenu { get; private set; }

	PresentBoxData m_commonData;
	GameObject m_nowScreenGo;

	/// <summary>
	/// 最初のモードの一覧を取得し、完了を通知する.
	/// </summary>
	public override void OnInit(Action<bool> didEnd)
	{
		m_commonData = new PresentBoxData();
		m_commonData.RequestToServer(BootMode, bSuccess => {
			// Also reports failure when the controller was destroyed while the request was
			// pending.
			didEnd(bSuccess && !IsDestroyed);
		});
	}

	public override void OnDispStart()
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		base.OnDispStart();

		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);

		FindOrCreate<View_PresentBox_HUD>("_PresentBox/View_PresentBox_HUD");
		ViewMenu = FindOrCreate<View_PresentBoxMenu>("_PresentBox/View_PresentBoxMenu");
		ViewMenu.Init(m_commonData);

		// Must be hooked before the ChangeMode call below, or the first list screen would never be
		// created.
		m_commonData.DidChangeMode += GoNextScreen;
		m_commonData.ChangeMode(BootMode);

		FirstDescriptHelper.CheckDisp(FirstDescriptType.PresentBox, gameObject);
	}

	protected override void OnDestroy()
	{
		if (m_commonData != null) {
			m_commonData.DidChangeMode -= GoNextScreen;
		}
		if (m_nowScreenGo != null) {
			Destroy(m_nowScreenGo);
		}
		base.OnDestroy();
	}

	/// <summary>シーンに置かれたビューを探し、無ければ作る</summary>
	static T FindOrCreate<T>(string path) where T : Component
	{
		// Reuses a view that is already in the scene. Otherwise the prefab at path is instantiated
		// under the object tagged ScreenAnchor.
		T view = FindObjectOfType(typeof(T)) as T;
		if (view != null) {
			return view;
		}
		GameObject go = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), Resources.Load(path) as GameObject);
		// Adds the component when the prefab does not carry it.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	void GoNextScreen(PresentBoxData.Mode newMode)
	{
		// The previous list screen is destroyed before the next one is built, so m_nowScreenGo
		// always refers to the newest screen.
		if (m_nowScreenGo != null) {
			Destroy(m_nowScreenGo);
			GC.Collect();
		}
		m_nowScreenGo = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), Resources.Load("_PresentBox/Screen_PresentBox") as GameObject);

		Screen_PresentBox_Base screen;
		// Every mode uses the same prefab and only the added screen component differs. Whole and
		// Item both fall to the default.
		switch (newMode) {
		case PresentBoxData.Mode.PlayerCard:
			screen = m_nowScreenGo.AddComponent<Screen_PresentBox_PlayerCard>();
			break;
		case PresentBoxData.Mode.SecretScout:
			screen = m_nowScreenGo.AddComponent<Screen_PresentBox_SecretSccout>();
			break;
		default:
			screen = m_nowScreenGo.AddComponent<Screen_PresentBox_AllReceipt>();
			break;
		}
		screen.Init(m_commonData);
	}
}
