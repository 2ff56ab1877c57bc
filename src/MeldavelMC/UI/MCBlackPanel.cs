/*
 * Each fade runs in its own coroutine. m_fadeId works as a generation counter: starting a new fade
 * or hiding the panel increments it, and any older coroutine exits at its next frame without
 * calling its callback. ScreenText reports the current alpha.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面を覆う黒パネル. フレームごとに不透明度を変えてフェードする.
/// PlayFadeIn : 透明 → 黒(画面が隠れる) / PlayFadeOut : 黒 → 透明(終わったら非表示).
/// </summary>
public class MCBlackPanel : MonoBehaviour, IScreenText
{
	/// <summary>
	/// フェードにかける秒数.
	/// </summary>
	public float FadeAnimTime = 0.3f;

	float m_alpha;
	int m_fadeId;

	public static MCBlackPanel Create()
	{
		var go = new GameObject("MCBlackPanel");
		return go.AddComponent<MCBlackPanel>();
	}

	public bool IsVisible
	{
		get { return gameObject.activeSelf; }
		set
		{
			if (!value)
			{
				StopFade();
			}
			gameObject.SetActive(value);
		}
	}

	public void PlayFadeIn(Action didEnd)
	{
		PlayFade(1f, didEnd);
	}

	public void PlayFadeOut(Action didEnd)
	{
		PlayFade(0f, () =>
		{
			IsVisible = false;
			if (didEnd != null) didEnd();
		});
	}

	void PlayFade(float target, Action didEnd)
	{
		StopFade();
		gameObject.SetActive(true);
		StartCoroutine(Fade(m_fadeId, target, didEnd));
	}

	/// <summary>
	/// 進行中のフェードを止める(コールバックも呼ばない).
	/// </summary>
	void StopFade()
	{
		++m_fadeId;
	}

	IEnumerator Fade(int fadeId, float target, Action didEnd)
	{
		float start = m_alpha;
		float time = 0f;
		while (time < FadeAnimTime)
		{
			// Example: FadeAnimTime is 0.3, start is 0 and target is 1. After 0.15 s of frames the
			// alpha is 0.5. Once time reaches 0.3 the loop ends and the alpha is set exactly to
			// the target.
			m_alpha = Mathf.Lerp(start, target, time / FadeAnimTime);
			yield return null;
			// The id is checked right after the yield, so a stopped fade never writes alpha again
			// and never calls didEnd.
			if (fadeId != m_fadeId) yield break;
			time += Time.deltaTime;
		}
		m_alpha = target;
		if (didEnd != null) didEnd();
	}

	public string ScreenText
	{
		get { return string.Format("black {0:0.00}", m_alpha); }
	}
}
