/*
 * Runs the secret scout result effect. Once Init supplies the result and the end callback, it
 * shows the start prefab and waits for a tap. It then plays the drop clip and swaps in a fail or
 * success prefab with a matching sound. The current prefab is kept in m_effect, and each new one
 * has its button pointed at this object so taps reach the DidTap handlers here; tapping the result
 * invokes the end callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using UnityEngine;
using System.Linq;

public class Screen_SecretScout_Effect : MCView
{
	private RocExecSpecialScout m_ro;
	private Action m_didEnd;
	private GameObject m_effect;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(RocExecSpecialScout ro, Action didEnd)
	{
		m_ro = ro;
		m_didEnd = didEnd;
	}

	private IEnumerator Start()
	{
		// 初期化が終わるまで足踏み
		while (m_didEnd == null)
		{
			yield return null;
		}

		var res = Resources.Load("_SecretScout/_Effect/View_SecretScoutEffect_Start") as GameObject;
		m_effect = MCUIManager.CreateChild(gameObject, res);

		// Routes taps on the prefab to this object's handlers.
		m_effect.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		var anim = m_effect.animation;
		anim.playAutomatically = false;
		anim.Play("SecretScoutEvent01", PlayMode.StopAll);
	}

	private void DidTapStartBody()
	{
		// ラベルのアニメーションが終わるまでスルー
		var label = GetComponentInChildren<UILabelChangeSpeedExtension>();
		if (!label.IsBeganPlay)
		{
			return;
		}
		m_effect.GetComponentInChildren<UIButtonMessage>().enabled = false; // タップを受け取らない
		StartCoroutine(PlayStartEnd());
	}

	private IEnumerator PlayStartEnd()
	{
		// down
		string clip = "SecretScoutEvent03";
		var anim = m_effect.animation;
		anim.Play(clip, PlayMode.StopAll);
		// Waits only for this clip, not for all animation on the object.
		while (anim.IsPlaying(clip))
		{
			yield return null;
		}

		// 失敗
		if (m_ro.IsAllFail)
		{
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelDown, false);
			PlayResEffect("Fail");
		}
		else
		{
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelUp, false);
			PlayResEffect("Success");
			// More than one result type means a multi scout, so an extra panel shows the success
			// count.
			if (m_ro.ResultType.Length > 1)
			{
				PlayMultiResEffect();
			}
		}
	}

	private void PlayResEffect(string prefabName)
	{
		if (m_effect != null)
		{
			// The old prefab is destroyed before its replacement, so only one effect is on screen
			// at a time.
			Destroy(m_effect);
		}
		var res = Resources.Load("_SecretScout/_Effect/View_SecretScoutEffect_" + prefabName) as GameObject;
		m_effect = MCUIManager.CreateChild(gameObject, res);
		m_effect.GetComponentInChildren<UIButtonMessage>().target = gameObject;
	}

	private void PlayMultiResEffect()
	{
		// Finds the anchor by name among all children of the success prefab.
		var anchor = m_effect.GetComponentsInChildren<Transform>().Where(i => i.name == "Anchor_MultiScout").First();
		if (anchor == null)
		{
			return;
		}

		var res = Resources.Load("_SecretScout/_Effect/View_SecretScoutMulti_Success") as GameObject;
		var obj = MCUIManager.CreateChild(anchor.gameObject, res);
		obj.GetComponent<View_SecretScoutMulti_Success>().Init(m_ro.SuccessNum);
	}

	private void DidTapResult()
	{
		m_didEnd();
	}
}
