/*
 * Shows a ball whose sprite colour follows the card's rarity. It plays one of its animation clips,
 * chosen at random, at the given speed and reports completion through a callback. StopAndSetTheEnd
 * is the skip path and moves every clip to its end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;

public class View_ScoutRareUp_BallFly : YTSView
{
	/// <summary>
	/// Member names double as the sprite names used for the ball.
	/// </summary>
	enum BallColorType
	{
		Ball_White,
		Ball_Red,
		Ball_Orange,
		Ball_Purple,
		Ball_Gold,
		Ball_Blue,
	}

	public void Init(PELDETRO.PlayerCard card)
	{
        InitInternalSprite();
		var colorType = GetColorType(card);
        Sprites["Ball"].spriteName = colorType.ToString();
	}

	public void StopAndSetTheEnd()
	{
		foreach (AnimationState item in this.animation)
		{
			// Moves each clip to its end time, which leaves the ball at its final pose.
			item.time = item.length;
		}
	}

	public void Play(float speed, Action didEnd)
	{
		StartCoroutine(WaitAnimation(speed, didEnd));
	}

	private BallColorType GetColorType(PELDETRO.PlayerCard card)
	{
		switch (card.Rarity)
		{
			case CardRarity.Normal:
			case CardRarity.Regular:
			case CardRarity.Great:
			case CardRarity.Star:
				return BallColorType.Ball_White;
			
			case CardRarity.SuperStar:
				return BallColorType.Ball_Red;
			
			case CardRarity.UltraStar:
			case CardRarity.UltraStarEvent:
			case CardRarity.UltraStarSign:
			case CardRarity.UltraStarGrowth:
				return BallColorType.Ball_Purple;
			
			case CardRarity.UltraStarAnim:
				return BallColorType.Ball_Orange;
			
			case CardRarity.Legend:
				return BallColorType.Ball_Gold;
			
			case CardRarity.SLegend:
				return BallColorType.Ball_Blue;
			
			default:
				return BallColorType.Ball_White;
		}
	}

	IEnumerator WaitAnimation(float speed, Action didEnd)
	{
		if (this.animation == null)
		{
			// Without an Animation component the callback still fires, so callers that count
			// completions are not left waiting.
			didEnd();
			yield break;
		}
		var list = new List<AnimationState>();
		foreach (AnimationState item in this.animation)
		{
			list.Add(item);
		}
		// A random clip is picked from all clips on the component, and its speed scales playback.
		int index = UnityEngine.Random.Range(0, list.Count);
		var target = list[index];
		target.speed = speed;
		this.animation.Play(target.name);
		while (this.animation.isPlaying)
		{
			yield return null;
		}
		didEnd();
	}
}
