/*
 * Drives a row of card anchors through the rare-up presentation. Init picks the anchor layout that
 * matches the card count and attaches one unit per card. The caller then steps through the
 * coroutines in order: load small cards, fly balls, show cards, rare-up, then flashes, and each
 * step fans out to every unit. The Immediate methods are the skip path and jump each unit straight
 * to its end state. m_BeganRareUpItem links PlayRareUp to DispRareUpImmediate, so a skip during
 * the rare-up finishes the unit already animating instead of picking another.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;

public class View_ScoutRareUp_Anchors : YTSView
{
    /// <summary>
    /// One layout per card count: entry n-1 is used for n cards, and its first n children become
    /// the anchors.
    /// </summary>
    public GameObject[] AnchorRootPanels;

	public float FirstBallSpeed = 0.8f;
	public float AfterBallSpeed = 1.0f;
	public float FirstAnimInterval = 1.0f;
	public float AfterAnimInterval = 0.2f;

	/// <summary>
	/// Set only when PlayRareUp finds an eligible unit; otherwise it keeps its earlier value.
	/// </summary>
	public PELDETRO.PlayerCard LastRareUpPlayerCard { get; private set; }
	private ScoutRareUpData m_data;
	private List<View_ScoutRareUp_AnchorUnit> m_anchorList = new List<View_ScoutRareUp_AnchorUnit>();
	private View_ScoutRareUp_AnchorUnit m_BeganRareUpItem;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(ScoutRareUpData data)
	{
		// A missing data object or too few layouts leaves the view without anchors, so every later
		// call loops over an empty list.
		if ((data == null) || (AnchorRootPanels.Length < data.RareUpCardList.Count)){
			return;
		}
		m_data = data;

		var cardList = m_data.RareUpCardList;
		var anchorRootObj = AnchorRootPanels[cardList.Count - 1];
		if (cardList.Count > anchorRootObj.transform.childCount)
		{
			return;
		}

		for (int i = 0; i < cardList.Count; ++i)
		{
			var item = anchorRootObj.transform.GetChild(i).gameObject.AddComponent<View_ScoutRareUp_AnchorUnit>();
			item.Init(cardList[i]);
			m_anchorList.Add(item);
		}
	}

	public IEnumerator LoadCardSmall()
	{
		foreach (var item in m_anchorList)
		{
			bool bLoading = true;
			// Loads run one at a time: the next unit starts only after this unit's callback clears
			// the flag.
			item.LoadCardSmall(() => { bLoading = false; });
			while (bLoading)
			{
				yield return null;
			}
		}
	}

	public IEnumerator PlayBallFly()
	{
		var speed = this.FirstBallSpeed;
		var interval = this.FirstAnimInterval;
		var cnt = m_anchorList.Count;
		for (int i = 0; i < m_anchorList.Count; ++i)
		{
			StartCoroutine(
				m_anchorList[i].PlayBallFly(speed, () => { --cnt; })
				);
			// Delay before the shake, scaled to ball speed: 0.333 / 0.8 is about 0.42 s for the
			// first ball, and 0.333 s at speed 1.0.
			float wait = 0.333f * (1.0f / speed);
			StartCoroutine(PlayVibrationAnim(wait));
			yield return new WaitForSeconds(interval);
			// Only the first ball uses the First values; every later ball uses the After values.
			speed = this.AfterBallSpeed;
			interval = this.AfterAnimInterval;
		}
		// Each unit's callback decrements cnt, so this waits until every ball has finished.
		while (cnt != 0)
		{
			yield return null;
		}
	}
    
    IEnumerator PlayVibrationAnim(float waitSeconds)
    {
        yield return new WaitForSeconds(waitSeconds);
        if (this.animation != null)
        {
            this.animation.Play();
        }
    }

    public void BallFlyImmediate()
    {
        foreach (var item in m_anchorList)
        {
            item.BallFlyImmediate();
        }
    }

	public IEnumerator PlayDispCardSmall()
	{
		yield return null;
		foreach (var item in m_anchorList)
		{
			StartCoroutine(item.PlayDispCardSmall());
		}
	}

	public void DispCardSmallImmediate()
	{
		// This also stops coroutines started by this view, including the ball flights and display
		// animations it launched.
		StopAllCoroutines();
		foreach (var item in m_anchorList)
		{
			item.DispCardSmallImmediate();
		}
	}

	public IEnumerator PlayRareUp()
	{
		// The random shuffle makes the upgraded unit a random eligible one, and only the first
		// eligible unit is played.
		var list = m_anchorList.OrderBy(arg => UnityEngine.Random.value).ToArray();
		foreach (var item in list)
		{
			if (item.IsEnableRareUp)
			{
                // Recorded before the yield so that DispRareUpImmediate can finish this same unit
                // if the rare-up is skipped mid-animation.
                m_BeganRareUpItem = item;
				yield return StartCoroutine(item.PlayRareUp());
				break;
			}
		}
		if (m_BeganRareUpItem != null)
		{
			LastRareUpPlayerCard = m_BeganRareUpItem.Card;
		}
        m_BeganRareUpItem = null;
    }

	public void DispRareUpImmediate()
	{
        if (m_BeganRareUpItem != null)
        {
            m_BeganRareUpItem.DispRareUpImmediate();
            m_BeganRareUpItem = null;
            return;
        }

        // No rare-up is in progress, so pick a random eligible unit and show its end state
        // directly.
        var list = m_anchorList.OrderBy(arg => UnityEngine.Random.value).ToArray();
        foreach (var item in list)
        {
            if (item.IsEnableRareUp)
            {
                item.DispRareUpImmediate();
                break;
            }
        }
        m_BeganRareUpItem = null;
	}

	public IEnumerator PlayCardFlash()
	{
		foreach (var item in m_anchorList)
		{
			StartCoroutine(item.PlayCardFlash());
			// Units are staggered by 0.1 s, then a 0.5 s tail follows: three units take 0.8 s in
			// total.
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.5f);
	}

	public IEnumerator PlayCardFlashLoop()
	{
		// Loops start after a 1 s delay and are staggered by 0.1 s; this call does not wait for
		// them to finish.
		yield return new WaitForSeconds(1.0f);
		foreach (var item in m_anchorList)
		{
			item.PlayCardFlashLoop();
			yield return new WaitForSeconds(0.1f);
		}
	}
}
