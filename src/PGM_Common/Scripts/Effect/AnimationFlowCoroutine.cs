using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animation flow container.
/// </summary>
public class AnimationFlowCoroutine : MCView
{
	public CloseType Close;
	public enum CloseType
	{
		PlayOnce,
		PlayOnceAndTap,
	}

	/// <summary>
	/// タップ判定
	/// </summary>
	private bool m_bTap;

	/// <summary>
	/// Called when the component is destroyed
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 再生
	/// </summary>
	public IEnumerator Play()
	{
		// タップで終了するタイプ対応のフラグオフ
		m_bTap = false;

		// With no animation the coroutine ends at once, even for PlayOnceAndTap.
		if (animation != null)
		{
			yield return StartCoroutine(AnimationCroutine());
		}
	}

	/// <summary>
	/// AnimationItem制御
	/// </summary>
	IEnumerator AnimationCroutine()
	{
		// second animation
		animation.Play();

		while (animation.isPlaying)
		{
			yield return null;
		}

		// 特定のパターンは、ここでタップされるまで待つ
		if (Close == CloseType.PlayOnceAndTap)
		{
			// The flag is cleared only in Play, so a tap made while the animation was still
			// running ends this wait straight away.
			while ( ! m_bTap)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// タップ処理ハンドラ
	/// </summary>
	private void DidTap()
	{
		m_bTap = true;
	}
}
