/*
 * Plays an intro showing the features of a step-up gacha step, or skips it. The static Open
 * decides whether the intro is needed, stores the feature flags in a static field, creates its own
 * UIRoot and instantiates the prefab. InitInternal then reads those flags to show one icon and
 * text sprite per enabled feature. When playback ends or is skipped, DispEnd destroys everything,
 * and OnDestroy calls the completion callback and resets the static state.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO.StepUpGacha;

/// <summary>
/// ステップアップ開始演出.
/// </summary>
public class View_StepUpGacha_EffectStart : MonoBehaviour {
	public UISprite[] Icons;
	public UISprite[] Infos;
	public GameObject NextStepGo;
	public GameObject FinalStepGo;
	/// <summary>
	/// 演出終了時に呼ばれるコールバック.
	/// </summary>
	private Action m_didLoad;

	/// <summary>
	/// Static fields carry state from the static Open to the instance's InitInternal, which reads
	/// m_bToutsTexts, and are cleared again in OnDestroy.
	/// </summary>
	private static GameObject m_rootObject = null;
	private static bool[] m_bToutsTexts = null;

	/// <summary>
	/// 破棄された時に呼ばれるコールバック.
	/// </summary>
	private void OnDestroy()
	{
		// The completion callback runs from destruction, so both the natural end and the skip
		// reach the caller by the same path.
		m_didLoad();
		m_rootObject = null;
		m_bToutsTexts = null;
		Resources.UnloadUnusedAssets();
	}
	
	//--------------------------------------
	// 静的メソッド.
	/// <summary>
	/// 演出付き画面を開く.
	/// 必要ないなら実行しない.
	/// </summary>
	public static void Open(StepUpGachaData data, Action didLoad)
	{
		// Steps 1 and below, and steps with no feature flag set, finish at once without creating
		// anything.
		if(data.Step < 2)
		{
			didLoad();
			return;
		}

		bool[] bItems =
		{
			data.IsBetterThanBefore,
			data.IsRareGuarantee,
			data.IsRetryGacha,
			data.IsHold,
			data.IsWithBonus,
			data.IsWithItemGacha
		};

		// Ends true if at least one of the six flags is set.
		bool bFlag = false;
		foreach(bool data1 in bItems)
		{
			bFlag |= data1;
		}

		if(!bFlag)
		{
			didLoad();
			return;
		}

		m_bToutsTexts = bItems;

		m_rootObject = new GameObject("StepUpEffect");

		UIRoot root = m_rootObject.AddComponent<UIRoot>();
		root.automatic = false;
		// Fixed layout height, independent of screen size.
		root.manualHeight = 960;
		
		var obj = MCUIManager.CreateChild(m_rootObject, MCSceneAssets.Load ("_StepUpGacha/View_StepUpGacha_EffectStart") as GameObject);
		var scr = obj.GetComponent<View_StepUpGacha_EffectStart>();
		scr.InitInternal(data, didLoad);
	}

	private void InitInternal(StepUpGachaData data, Action didLoad)
	{
		string[] textKeys =
		{
			"StepUp_Text_Value1",
			"StepUp_Text_Value4",
			"StepUp_Text_Value3",
			"StepUp_Text_Value2",
			"StepUp_Text_Value5",
			"StepUp_Text_Value6"
		};

		// Slots fill from 0 in flag order, with the text key at the flag's own index. For example,
		// if only IsRareGuarantee and IsHold are set, slot 0 gets "StepUp_Text_Value4" and slot 1
		// gets "StepUp_Text_Value2".
		int nIndex = 0;

		for(int i = 0; i < m_bToutsTexts.Length; i ++)
		{
			if(!m_bToutsTexts[i])
			{
				continue;
			}

			Icons[nIndex].gameObject.SetActive(true);
			Infos[nIndex].gameObject.SetActive(true);
			Infos[nIndex].spriteName = textKeys[i];
			Infos[nIndex].MakePixelPerfect();

			nIndex++;
		}

		// The final step marker shows when Step reaches TotalStepNum; otherwise the next step
		// marker shows.
		if(data.Step >= data.TotalStepNum)
		{
			FinalStepGo.SetActive(true);
		}
		else
		{
			NextStepGo.SetActive(true);
		}
		m_didLoad = didLoad;
		// Started by name so that DidTapSkip can stop it by name.
		StartCoroutine("DispStart");
	}

	private IEnumerator DispStart()
	{
		animation.Play();
		while(animation.isPlaying)
		{
			yield return null;
		}

		DispEnd();
	}

	private void DispEnd()
	{
		// Destroying the root also removes this object, which triggers OnDestroy and the callback.
		Destroy(m_rootObject);

		foreach(UISprite data in Infos)
		{
			Destroy(data);
		}

		foreach(UISprite data in Icons)
		{
			Destroy(data);
		}

		Destroy(FinalStepGo);
		Destroy(NextStepGo);
		Destroy(gameObject);
	}

	private void DidTapSkip()
	{
		// Halts playback early and goes through the same teardown as a natural end.
		StopCoroutine("DispStart");
		animation.Stop();
		DispEnd();
	}

	private void CutInStepUpSE()
	{
		YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_StepUp, false);
	}
}
