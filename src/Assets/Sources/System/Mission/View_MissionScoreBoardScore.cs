/*
 * Pops a score label in with a scale tween and a position tween, and resets everything once both
 * finish so that Play can run again.
 */
using UnityEngine;
using System.Collections;

public class View_MissionScoreBoardScore : MCView
{
	// Constants.

	// Members.
	public TweenScale ScaleTweener;
	public TweenPosition PositionTweener;
	public UILabel ScoreLabel;
	
	private int m_finishedCnt;
	
	void Awake()
	{
		ScaleTweener.enabled = false;
		PositionTweener.enabled = false;
		ScoreLabel.enabled = false;
	}
	
	// OnDestroy
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	
	// 実行.
	public IEnumerator Play(string scoreText, Vector3 moveTo)
	{
		// セットアップ.
		PositionTweener.to = moveTo;
		// Play waits until m_finishedCnt reaches 2, one increment from each of DidTweenScale and
		// DidTweenPosition; resetting it here lets the same view play repeatedly.
		m_finishedCnt = 0;
		
		ScaleTweener.enabled = true;
		ScaleTweener.Play(true);
		PositionTweener.enabled = true;
		PositionTweener.Play(true);
		
		ScoreLabel.enabled = true;
		ScoreLabel.text = scoreText;
		
		// 終了を待つ.
		while(m_finishedCnt < 2)
		{
			yield return null;
		}
		
		// リセット.
		ScaleTweener.enabled = false;
		ScaleTweener.Reset();
		PositionTweener.enabled = false;
		PositionTweener.Reset();
		ScoreLabel.enabled = false;
	}
	// TweenScaleの終了.
	void DidTweenScale()
	{
		m_finishedCnt++;
	}
	// TweenPositionの終了.
	void DidTweenPosition()
	{
		m_finishedCnt++;
	}
}
