/*
 * Plays the rare-up chance and break effect clips by name, and each coroutine ends once the
 * Animation component stops playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;

public class View_ScoutRareUp_RareUp : YTSView
{
	public IEnumerator PlayRareUpChance()
	{
		yield return StartCoroutine(WaitForAnimation("View_StepUpGacha_Effect_RareUp"));
	}

	public IEnumerator PlayBreak()
	{
		yield return StartCoroutine(WaitForAnimation("View_StepUpGacha_Effect_RareUpBreak"));
	}

	private IEnumerator WaitForAnimation(string animName)
	{
        // A missing component or clip ends the wait at once, so callers continue without the
        // effect.
        if ((this.animation == null) || (this.animation[animName] == null))
        {
            yield break;
        }
		this.animation.Play(animName);
		while (this.animation.isPlaying)
		{
			yield return null;
		}
	}
}
