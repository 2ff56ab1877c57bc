/*
 * Plays the burst challenge drama as a chain of views that are created one at a time as children
 * of this screen. The opening drama depends on Mode. When it finishes, the shared data's IsSuccess
 * picks a success drama or a fail drama. Success leads to the ability view and then the Result
 * sequence, and failure leads straight to Finish. Every step destroys the previous view first.
 * Sequence changes go through the shared data, which raises its event so a listener can rebuild
 * the screen.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.BurstChallenge;

/// <summary>
/// 催脑演出中用スクリーン.
/// </summary>
public class Screen_BurstChallenge_Effect : MCView
{
	/// <summary>
	/// BG.
	/// </summary>
	public GameObject BG;

	//-----------------------------------------------------
	// 変数宣言用
	//-----------------------------------------------------
	private BurstChallengeData commonData;

	/// <summary>
	/// 表示中の演出View.
	/// </summary>
	private GameObject nowViewEffect;

	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(BurstChallengeData data)
	{
		commonData = data;

		// Free mode uses the start drama, and every other mode uses the training drama. Both
		// continue into the same result step.
		if (commonData.Mode == ExecMode.Free)
		{
			InitDispEffectFree();
		}
		else
		{
			InitDispEffectPaid();
		}
	}

	//-----------------------------------------------------
	// 演出表示
	//-----------------------------------------------------

	/// <summary>
	/// 無料催脳演出表示
	/// </summary>
	private void InitDispEffectFree()
	{
		nowViewEffect = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Effect/View_BurstChallenge_Drama_Start", typeof(GameObject));
		nowViewEffect.GetComponent<View_BurstChallenge_Drama>()
			.Init(InitDispEffectFreeResult);
	}

	/// <summary>
	/// 課金催脳演出表示
	/// </summary>
	private void InitDispEffectPaid()
	{
		nowViewEffect = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Effect/View_BurstChallenge_Drama_Traning", typeof(GameObject));
		nowViewEffect.GetComponent<View_BurstChallenge_Drama>()
			.Init(InitDispEffectFreeResult);
	}

	/// <summary>
	/// 催脑演出結果表示中
	/// </summary>
	private void InitDispEffectFreeResult()
	{
		// Only one drama view exists at a time, so the finished one is removed before the next is
		// created.
		DestroyCurrentView();

		// チャレンジ成否
		if (commonData.IsSuccess)
		{
			// 成功の場合はアビリティの付与演出へ遷移する
			nowViewEffect = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Effect/View_BurstChallenge_Drama_Success", typeof(GameObject));
			nowViewEffect.GetComponent<View_BurstChallenge_Drama>()
				.Init(InitDispEffectAwakening);
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelUp, false);
		}
		else
		{
			// 失敗の場合は失敗演出を行い、終了へ遷移する
			nowViewEffect = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Effect/View_BurstChallenge_Drama_Fail", typeof(GameObject));
			nowViewEffect.GetComponent<View_BurstChallenge_Drama>()
				.Init(delegate()
				{
					GoNextSequence(Sequence.Finish);
				});
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelDown, false);
		}
	}

	/// <summary>
	/// 催脑演出アビリティ付与表示中
	/// </summary>
	private void InitDispEffectAwakening()
	{
		DestroyCurrentView();
		// The background is hidden for the ability view.
		BG.SetActive(false);

		// アビリティの個数で表示切り替え
		if (commonData.AwakenPlayerInfo.SkillList.IsHaveSkillOneOrMore)
		{
			// Effect2 is used when the awakened player has at least one skill, and Effect1
			// otherwise. This step is reached only on success, when AwakenPlayerInfo has been set.
			nowViewEffect = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Effect/View_BurstChallenge_Effect2", typeof(GameObject));
		}
		else
		{
			nowViewEffect = MCUIManager.CreateChildFromResources(gameObject, "_BurstChallenge/_Effect/View_BurstChallenge_Effect1", typeof(GameObject));
		}

		nowViewEffect.GetComponent<View_BurstChallenge_Awakening>()
			.Init(commonData.TargetPlayerInfo, delegate()
			{
				GoNextSequence(Sequence.Result);
			});
	}

	/// <summary>
	/// 次のシーケンスへ
	/// </summary>
	private void GoNextSequence(Sequence nextSeq)
	{
		// No completion callback is needed, because Result and Finish move forward at once inside
		// the shared data.
		commonData.GoNextSequence(nextSeq, null);
	}

	/// <summary>
	/// 表示中の演出Viewを削除
	/// </summary>
	private void DestroyCurrentView()
	{
		if (nowViewEffect != null)
		{
			Destroy(nowViewEffect);
			nowViewEffect = null;
		}
	}
}
