using System;
using System.Collections;
using PELDETRO;
using PELDETRO.BurstChallenge;
using PELDETRO.Burst;
using UnityEngine;

/// <summary>
/// バーストチャレンジ画面 コントローラ.
/// </summary>
public class BurstChallengeSController : MCScreenController
{
	/// <summary>
	/// 次に遷移するシーンのデリゲート.
	/// @retval true  成功
	/// @retval false 失敗
	/// </summary>
	public Action<Action<bool>> WillGoNextSceneDelegate;

	/// <summary>
	/// SScreenの共有データ.
	/// </summary>
	private BurstChallengeData commonData;

	/// <summary>
	/// 現在使用中の Screen.
	/// </summary>
	private GameObject nowScreen;

	/// <summary>
	/// HUD.
	/// </summary>
	private GameObject hud;

	/// <summary>
	/// ミッションから初期化する.
	/// </summary>
	public void InitFromMission(OwnPlayerCard target)
	{
		// Mission start uses the defaults now=1, max=5.
		CreateCommonData(YTSScene.Mission, target);
	}

	/// <summary>
	/// バースト編成画面から初期化する.
	/// </summary>
	public void InitFromBurstMain(OwnPlayerCard target, int nowCount, int maxCount)
	{
		CreateCommonData(YTSScene.BurstMain, target, nowCount, maxCount);
	}

	/// <summary>
	/// 共有データを作成する.
	/// </summary>
	/// <param name="bootScene">起点とするシーン.</param>
	/// <param name="target">編成に使う選手の情報.</param>
	/// <param name="now">現在の催眠回数.</param>
	/// <param name="max">催眠回数の上限値.</param>
	private void CreateCommonData(YTSScene bootScene, OwnPlayerCard target, int now = 1, int max = 5)
	{
		commonData = new BurstChallengeData(bootScene, target, now, max);
		// Dispose removes this handler, so the two must stay paired.
		commonData.GoNextScreenEvent += GoNextScreen;
	}

	/// <summary>
	/// ゲームオブジェクトの破棄を通知する.
	/// </summary>
	public override void Dispose()
	{
		// One of the InitFrom methods must have run before Dispose, since commonData is used here
		// unchecked.
		commonData.GoNextScreenEvent -= GoNextScreen;

		// Dock が存在する場合のみ
		// Dockは基本同フェーズ破棄しないが、FieldScreenから直接とんできた場合などは通常復帰できない.
		// そのためこのControllerのDisposeが呼ばれた際には必ず復帰させるのものとする.
		if (Dock.SharedInstance != null)
		{
			// Brings the Dock back even when BurstChallengeFinish never ran.
			Dock.SharedInstance.IsVisible = true;
		}

		base.Dispose();
	}

	/// <summary>
	/// シーンの初期化に使用する通信の実行.
	/// </summary>
	/// <param name="didEnd">完了時に実行するデリゲート.</param>
	/// @retval true  成功
	/// @retval false 失敗
	public override void OnInit(Action<bool> didEnd)
	{
		// 編成時に選手の画像再取得が必要な場合があるため、メモリキャッシュクリア
		YTSApp.SharedInstance.PartsAssets
			.ClearMemCache();

		// 利用するアセットをロードする
		YTSApp.SharedInstance.PartsAssets
			.LoadAtlas(PartsAssetBundleType.BurstChallenge, (bool bError) => { didEnd(!bError); });
	}

	/// <summary>
	/// 画面表示を開始する前処理.
	/// @note
	/// 本体では任意のフェーズから Start 系メソッドへと飛んでくるため、
	/// 当データ参照や BGM や 見下ろしの状態を、
	/// このタイミングで調整しています.
	/// </summary>
	public override void OnDispStart()
	{
		// BGM再生
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);

		// 見下ろしはこのタイミングで非表示にする.
		Dock.SharedInstance.IsVisible = false;

		// 最初のScreen表示
		GoNextScreen();
	}

	/// <summary>
	/// 次のScreenに遷移する.
	/// </summary>
	private void GoNextScreen()
	{
		StartCoroutine(GoNextScreenProc());
	}

	/// <summary>
	/// 次のScreenに遷移する.
	/// </summary>
	private IEnumerator GoNextScreenProc()
	{
		// 前画面の破棄
		ClearScreen();

		// メモリクリーニングして即作る
		yield return Resources.UnloadUnusedAssets();

		// 次の画面作成
		switch (commonData.NowSequence)
		{
			case Sequence.Top:
				InitScreenTop();
				break;
			case Sequence.Effect:
				InitScreenEffect();
				break;
			case Sequence.Result:
				InitScreenResult();
				break;
			case Sequence.Share:
				InitScreenShare();
				break;
			case Sequence.Finish:
				// シーン遷移
				BurstChallengeFinish();
				break;
		}
	}

	/// <summary>
	/// Screen Object の削除.
	/// </summary>
	private void ClearScreen()
	{
		// On Finish the current screen is kept until the scene transition destroys this whole
		// object.
		if (commonData.NowSequence == Sequence.Finish)
		{
			return;
		}

		if (nowScreen != null)
		{
			Destroy(nowScreen);
			nowScreen = null;
		}

		if (hud != null)
		{
			Destroy(hud);
			hud = null;
		}
	}

	/// <summary>
	/// 画面上部のScreen初期化
	/// </summary>
	private void InitScreenTop()
	{
		nowScreen = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Top/Screen_BurstChallenge_Top", typeof(GameObject));
		nowScreen.GetComponent<Screen_BurstChallenge_Top>()
			.Init(commonData);

		hud = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Top/View_BurstChallenge_HUD", typeof(GameObject));
		hud.GetComponent<View_BurstChallenge_HUD>()
			.Init();
	}

	/// <summary>
	/// 催脳演出用のScreen初期化
	/// </summary>
	private void InitScreenEffect()
	{
		nowScreen = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Effect/Screen_BurstChallenge_Effect", typeof(GameObject));
		nowScreen.GetComponent<Screen_BurstChallenge_Effect>()
			.Init(commonData);
	}

	/// <summary>
	/// 結果表示用のScreen初期化
	/// </summary>
	private void InitScreenResult()
	{
		nowScreen = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Result/Screen_BurstChallenge_Result", typeof(GameObject));
		nowScreen.GetComponent<Screen_BurstChallenge_Result>()
			.Init(commonData);
	}

	/// <summary>
	/// シェアやフレンド選手情報などのScreen初期化
	/// </summary>
	private void InitScreenShare()
	{
		nowScreen = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Share/Screen_BurstChallenge_Friend", typeof(GameObject));
		nowScreen.GetComponent<Screen_BurstChallenge_Friend>()
			.Init(commonData);
	}

	/// <summary>
	/// シーン遷移を実施
	/// </summary>
	private void BurstChallengeFinish()
	{
		// Without a delegate, Finish does nothing and this screen stays up.
		if (WillGoNextSceneDelegate != null)
		{
			WillGoNextSceneDelegate(bSuccess =>
				{
					// The screen is removed only after a successful transition; on failure it
					// stays up.
					if (bSuccess && !IsDestroyed)
					{
						// スクリーンオブジェクト破棄
						Destroy(gameObject);

						// 見下ろしの表示.
						Dock.SharedInstance.IsVisible = true;
					}
				});
		}
	}
}
