/*
 * Runs the card sale scene. Once the screen is displayed, it waits for Start, then sets up the HUD
 * and menu with the shared CardSellData. From then on, that data's change event decides which
 * sub-screen is shown. Each mode or screen change destroys the current sub-screen and creates the
 * SelectCard or Confirm prefab under the ScreenAnchor object, passing it the same data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Screen_CardSell_SController : MCScreenController
{
	public View_CardSell_HUD ViewHUD { get; private set; }
	public View_CardSellMenu ViewMenu { get; private set; }
	
	private GameObject m_nowScreenGo = null;
	private readonly CardSellData m_commonData = new CardSellData ();
	private bool m_bStarted = false;

	private void Start()
	{
		// 初期化開始
		m_bStarted = true;
	}

	/// <summary>
	/// Turns off the dynamic card detail display that InitDispProc enabled.
	/// </summary>
	public override void Dispose ()
	{
		// プレイヤーカード詳細の動的OFF
		View_CardDetail.LastDispState.IsEnable = false;

		base.Dispose ();
	}

	public override void OnInit (System.Action<bool> didEnd)
	{
		// Yieldがあるのでここでは何もしない。
		didEnd (true);
	}

	public override void OnDispStart ()
	{
		// 破棄しないメモリデータをクリア
		YTSApp.SharedInstance.PartsAssets.ClearMemCache ();

		// サウンド
		YTSSoundControl.SharedInstance.PlayBGM (YTSSoundClip.BGM_Main, true);

		// Startまで待って初期化処理呼ぶ
		StartCoroutine (InitDispProc ());
	}

	private IEnumerator InitDispProc()
	{
		// 初期化完了できるまで待つ
		while (!m_bStarted) {
			yield return null;
		}

		// プレイヤーカード詳細の動的ONを許可する
		View_CardDetail.LastDispState.IsEnable = true;

		// HUD初期化
		ViewHUD = FindObjectOfType (typeof(View_CardSell_HUD)) as View_CardSell_HUD;
		ViewHUD.Init (m_commonData);

		// メニューボタン初期化
		ViewMenu = FindObjectOfType (typeof(View_CardSellMenu)) as View_CardSellMenu;
		ViewMenu.Init (m_commonData);

		// 1フレーム開けて個別スクリーン作成
		yield return null;

		// 変更の登録（順番依存あり。）
		m_commonData.DidChangeMode += GoNextScreen;
		m_commonData.ChangeMode (CardSellData.Mode.Have, CardSellData.Screen.SelectCard); // ここで初期化進行
	}

	void GoNextScreen(CardSellData.Mode newMode, CardSellData.Screen newScreen)
	{
		// 念のためドックが開いていたら閉じる
		if (Dock.SharedInstance.IsNowOpen)
		{
			Dock.SharedInstance.DidTapOpenClose();
		}
		
		switch (newScreen)
		{
		    case CardSellData.Screen.SelectCard:
				CreateScreen("Screen_CardSellSelectCard");
				m_nowScreenGo.GetComponent<Screen_CardSellSelectCard>().Init(m_commonData);
				break;
			case CardSellData.Screen.Confirm:
				CreateScreen("Screen_CardSellConfirm");
				m_nowScreenGo.GetComponent<Screen_CardSellConfirm>().Init(m_commonData);
				break;
		}
	}

	private void CreateScreen(string prefabName)
	{
		if (m_nowScreenGo != null)
		{
			Destroy(m_nowScreenGo);
			// The old screen is destroyed and a garbage collection is forced before the new prefab
			// is loaded.
			System.GC.Collect();
			
			m_nowScreenGo = null;
		}
		
		// インスタンス差し替え
		m_nowScreenGo = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"),
		                                         Resources.Load("_CardSell/" + prefabName) as GameObject
		                                         );
	}
}
