using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// スコアボード画面のHUD部分のクラス
/// </summary>
public class View_ScoreBoard_HUD : MCView
{
	/// <summary>
	/// メニュー
	/// </summary>
	public View_ScoreBoardMenu Menu;

	/// <summary>
	/// マイページボタン
	/// </summary>
	public UIButton MyPageButton;


	/// <summary>
	/// デリゲート「終了したとき」
	/// </summary>
	public System.Action DidTapCloseDelegate;


	/// <summary>
	/// 画面が初期化済みか
	/// </summary>
	public bool IsInit
	{
		get; private set;
	}


	#region MonoBehaviour
	/// <summary>
	/// 起動時処理
	/// </summary>
	void Awake()
	{
		// The exit button is disabled before it is hidden, because SetEnableExitButton does
		// nothing once the button is inactive.
		this.IsInit = false;

		this.InitInternalLabel();
		this.InitInternalButton();

		this.SetEnableSlideMenuButton(false);
		this.SetEnableExitButton(false);
		this.SetEnableMyPageButton(false);
		this.SetActiveExitButton(false);
	}


	/// <summary>
	/// 解放時処理
	/// </summary>
	protected override void OnDestroy()
	{
		//デリゲート解除
		this.Menu.SlideMenu.DidOpenCloseMoveEvent -= this.DidChangeOpenState;

		this.DidTapCloseDelegate = null;

		base.OnDestroy();
	}
	#endregion

	#region Custom Method
	/// <summary>
	/// 開閉状態変化時処理
	/// </summary>
	/// <param name="sender">送信元</param>
	/// <param name="bOpened">開いたか</param>
	private void DidChangeOpenState( UISlideMenu sender, bool bOpened )
	{
		// The button title reads "close" while the menu is open and "submenu" while it is shut.
		UILabel label = this.Labels["PGM_SlideMenuBtnTitle"];
		if ( bOpened ) {
			label.text = Localization.instance["COMMON_CLOSE"];
		} else {
			label.text = Localization.instance["COMMON_SUBMENU"];
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		//テロップ設定
		this.Labels["PGM_HelpMessage"].text = Localization.instance["SCOREBOARD_TICKER"];

		//メニューボタンのテキスト設定
		this.Labels["PGM_SlideMenuBtnTitle"].text = Localization.instance["COMMON_SUBMENU"];

		//デリゲート登録
		this.Menu.SlideMenu.DidOpenCloseMoveEvent += this.DidChangeOpenState;

		// Each Init adds the open/close handler again, while OnDestroy removes it once, so Init is
		// called once per HUD.
		this.IsInit = true;
	}


	/// <summary>
	/// メニューボタンの有効/無効設定
	/// </summary>
	/// <param name="isEnabled">有効/無効</param>
	public void SetEnableSlideMenuButton(bool isEnabled)
	{
		UIButton button = this.Buttons["MenuButton"].GetComponent<UIButton>();
		button.SetEnable(isEnabled);
	}


	/// <summary>
	/// 終了ボタンの有効/無効設定
	/// </summary>
	/// <param name="isEnabled">有効/無効</param>
	public void SetEnableExitButton(bool isEnabled)
	{
		// Does nothing while the button is hidden, so after SetActiveExitButton(true) its enabled
		// state must be set again.
		if (!this.Buttons["CloseButton"].gameObject.activeSelf) return;
		UIButton button = this.Buttons["CloseButton"].GetComponent<UIButton>();
		button.SetEnable(isEnabled);
	}

	/// <summary>
	/// 戻るボタンの表示/非表示
	/// </summary>
	public void SetActiveExitButton(bool isActive)
	{
		//CloseButtonは終了ボタン感覚で使う。
		this.Buttons["CloseButton"].gameObject.SetActive(isActive);
	}

	/// <summary>
	/// マイページボタンの有効/無効設定
	/// </summary>
	/// <param name="isEnable">有効/無効</param>
	public void SetEnableMyPageButton(bool isEnable)
	{
		this.MyPageButton.SetEnable(isEnable);
	}

	/// <summary>
	/// メニュー
	/// </summary>
	private void DidTapMenu()
	{
		Menu.SlideMenu.StartOpenCloseMove(null);
	}

	/// <summary>
	/// 終了ボタン
	/// </summary>
	private void DidTapClose()
	{
		// Tapping does nothing when no delegate is set. OnDestroy clears the delegate.
		if (this.DidTapCloseDelegate != null) {
			DidTapCloseDelegate();
		}
	}
	#endregion
}
