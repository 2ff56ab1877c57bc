using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// スコアボード画面「メニュー」
/// </summary>
public class View_ScoreBoardMenu : MCView
{
	/// <summary>
	/// デリゲート「モード変化」
	/// </summary>
	public System.Action<ScoreBoardMode> ChangeModeDelegate;

	/// <summary>
	/// メニュースライダ
	/// </summary>
	public UISlideMenu SlideMenu
	{
		get; private set;
	}

	/// <summary>
	/// 画面が起動済みか
	/// </summary>
	public bool IsStarted
	{
		get; private set;
	}


	/// <summary>
	/// 画面が初期化済みか
	/// </summary>
	public bool IsInit
	{
		get; private set;
	}

	/// <summary>
	/// 現在表示しているモード
	/// </summary>
	private ScoreBoardMode nowMode;

	/// <summary>
	/// スコアボードの種類
	/// </summary>
	private ScoreBoardType sbType;



	#region MonoBehaviour
	/// <summary>
	/// 起動時処理
	/// </summary>
	void Awake()
	{
		// With both flags cleared, InitMenu waits until Start has fetched SlideMenu.
		this.IsStarted = false;
		this.IsInit = false;
	}


	/// <summary>
	/// 汎用操作系の初期化
	/// </summary>
	void Start()
	{
		this.InitInternalLabel();
		this.InitInternalButton();

		this.SlideMenu = this.GetComponent<UISlideMenu>();
		this.IsStarted = true;
	}

	/// <summary>
	/// 解放時処理
	/// </summary>
	protected override void OnDestroy()
	{
		//デリゲート解除
		this.ChangeModeDelegate = null;

		base.OnDestroy();
	}
	#endregion

	#region Custom Method
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		StartCoroutine(this.InitMenu(ScoreBoardMode.Result));
	}

	/// <summary>
	/// メニューの初期化
	/// </summary>
	/// <param name="_mode">現在のモード</param>
	/// <returns></returns>
	private IEnumerator InitMenu(ScoreBoardMode _mode)
	{
		//起動待ち
		while (!this.IsStarted) {
			// Init may run before Start. SlideMenu stays null until then, so the wait is one frame
			// at a time.
			yield return null;
		}

		//現在のモードを保存
		this.nowMode = _mode;

		SlideMenu.Init(null);

		// Input is locked while the menu slides either way. The dock is hidden before opening and
		// shown again only after closing.
		SlideMenu.WillOpenCloseMoveEvent += (sender, isWillOpen) =>
		{
			if (isWillOpen) {
				this.VisibleDock(false);
			}
			this.SetButtonEnable(false);
		};
		SlideMenu.DidOpenCloseMoveEvent += (sender, bOpened) =>
		{
			if (!bOpened) {
				this.VisibleDock(true);
			}
			this.SetButtonEnable(true);
		};

		this.IsInit = true;
	}

	/// <summary>
	/// ドックの表示設定
	/// </summary>
	/// <param name="isVisible">表示/非表示</param>
	private void VisibleDock(bool isVisible)
	{
		//ミッション終了時は残す
		if (this.sbType == ScoreBoardType.Mission) {
			// The mission scoreboard leaves the dock as it is.
			return;
		}
		Dock.SharedInstance.IsVisible = isVisible;
	}

	/// <summary>
	/// ボタンの有効bool設定
	/// </summary>
	/// <param name="bEnable">有効か</param>
	private void SetButtonEnable(bool bEnable)
	{
		// The lock is global, so it blocks input for the whole UI, not just this menu.
		MCUIManager.SharedInstance.LockInput = !bEnable;

		this.IsEnableButton = bEnable;

		// Once buttons are re-enabled, the current mode's button is disabled again. Its key is the
		// enum name, so Buttons needs one entry per ScoreBoardMode.
		if (!bEnable) return;

		//現在のボタンは選択不可にする
		UIButton nowModeBtn = Buttons[nowMode.ToString()].gameObject.GetComponent<UIButton>();
		nowModeBtn.SetEnable(false);
	}

	/// <summary>
	/// モードをリセットする
	/// </summary>
	public void ResetMode()
	{
		// Only the button disabled on the next enable changes. The view shown is not switched
		// here.
		this.nowMode = ScoreBoardMode.Result;
	}

	/// <summary>
	/// メニュー
	/// </summary>
	private void DidTapMenu()
	{
		SlideMenu.StartOpenCloseMove(null);
	}

	/// <summary>
	/// 試合結果ボタン
	/// </summary>
	public void DidTapMenuResult()
	{
		// nowMode is set first, so the new mode's button is the one disabled after the close.
		nowMode = ScoreBoardMode.Result;
		ChangeMode(nowMode);
	}

	/// <summary>
	/// スコアボタン
	/// </summary>
	public void DidTapMenuScore()
	{
		nowMode = ScoreBoardMode.PlayByPlay;
		ChangeMode(nowMode);
	}

	/// <summary>
	/// 野手成績ボタン
	/// </summary>
	public void DidTapMenuFielderScore()
	{
		nowMode = ScoreBoardMode.FielderScore;
		ChangeMode(nowMode);
	}

	/// <summary>
	/// 投手成績ボタン
	/// </summary>
	public void DidTapMenuPitcherScore()
	{
		nowMode = ScoreBoardMode.PitcherScore;
		ChangeMode(nowMode);
	}

	/// <summary>
	/// モードを変更します
	/// </summary>
	/// <param name="_mode">変更先のモード</param>
	private void ChangeMode(ScoreBoardMode _mode)
	{
		//デリゲート呼び出し
		ChangeModeDelegate(_mode);
		// The delegate runs before the close starts. It must be assigned, because invoking a null
		// delegate throws.
		CloseMenu();
	}

	/// <summary>
	/// メニューを閉じる
	/// </summary>
	private void CloseMenu()
	{
		// Input stays locked until the 0.5-second close delay runs its callback.
		MCUIManager.SharedInstance.LockInput = true;
		this.SlideMenu.StartCloseDelay(0.5f, () =>
		{
			MCUIManager.SharedInstance.LockInput = false;
		});
	}

	/// <summary>
	/// スコアボードの種類を設定する
	/// </summary>
	/// <param name="sbType"></param>
	public void SetScoreBoardType(ScoreBoardType sbType)
	{
		// Until this is called, sbType keeps the enum's default value.
		this.sbType = sbType;
	}
	#endregion
}
