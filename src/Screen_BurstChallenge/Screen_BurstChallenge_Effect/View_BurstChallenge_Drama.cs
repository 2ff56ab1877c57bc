using System;
using System.Collections;
using PELDETRO;
using UnityEngine;

/// <summary>
/// 催脑演出中時間待ち用View.
/// </summary>
public class View_BurstChallenge_Drama : MCView
{
	/// <summary>
	/// カットインアニメーション.
	/// </summary>
	public Animation DramaAnimation;

	/// <summary>
	/// ボタンを押した時のイベントデリゲート
	/// </summary>
	private Action didTapNextDelegate;

	/// <summary>
	/// メッセージ.
	/// </summary>
	private UILabelChangeSpeedExtension secretaryLabel;

	/// <summary>
	/// メッセージの文章.
	/// </summary>
	private string message;

	/// <summary>
	/// 開始しているかどうか.
	/// </summary>
	private bool bStarted;

	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		didTapNextDelegate = null;
		base.OnDestroy();
	}

	/// <summary>
	/// 最初だけ呼ばれる.
	/// </summary>
	private void Start()
	{
		bStarted = true;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(Action didTapNext)
	{
		didTapNextDelegate = didTapNext;
		InitInternalLabel();
		// 秘書メッセージの設定
		StartCoroutine(InitLabel());
	}

	/// <summary>
	/// 秘書メッセージなどの初期化
	/// </summary>
	/// <returns>The label.</returns>
	private IEnumerator InitLabel()
	{
		// Init can be called right after instantiation, before Start; this defers reading the
		// label until Start has run.
		while (!bStarted)
		{
			yield return null;
		}

		secretaryLabel = Labels["Message"].GetComponent<UILabelChangeSpeedExtension>();

		// メッセージの保存
		message = Labels["Message"].text;
		// The authored text is saved and cleared so it can be typed out after the cut-in.
		Labels["Message"].text = string.Empty;

		// カットインアニメーションが終わるまでは文字を表示しない
		StartCoroutine(WaitAnimation());
	}

	/// <summary>
	/// アニメーション完了待ち
	/// </summary>
	private IEnumerator WaitAnimation()
	{
		// The message stays blank while the cut-in plays. If nothing plays, it starts on the first
		// check.
		while (DramaAnimation.isPlaying)
		{
			yield return null;
		}
		InitDisp();
	}

	/// <summary>
	/// メッセージを文字送り再生.
	/// </summary>
	private void InitDisp()
	{
		secretaryLabel.Play(message);
	}

	/// <summary>
	/// ボタンを押したイベント
	/// </summary>
	private void DidTapNext()
	{
		// Valid only between Init and destruction; the delegate is null outside that span.
		didTapNextDelegate();
	}
}
