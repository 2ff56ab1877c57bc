/*
 * Plays the raid-start animation, normal or special, and waits for a tap before destroying itself.
 * Init picks the clip and the widget colors. Start waits until Init has succeeded, and
 * eventCoroutine finishes after the first tap that DidTap accepts.
 */
using UnityEngine;
using System.Collections;

public class Screen_MissionRaidEffect : MCView, IMissionEvent
{
	// Constants.

	// Members.
	public UIWidget[] ChangedColorWidgets;
	public Color NormalColor;
	public Color SpecialColor;
	private bool m_bDidTap;
	private bool m_initialized;
	private string m_playName;

	/**
	 * 外部から呼び出されるメソッド.
	 */

	/** Start.
	 */
	IEnumerator Start()
	{
		while(!m_initialized)
		{
			yield return null;
		}

		// Play.
		animation.Play(m_playName);
	}

	/** Init.
	 */
	public void Init(int raidTemplateId, int rivalTeamId)
	{
		PELDETRO.Net.Tm_raid_team_control_list param = PELDETRO.Net.YTSParams.GetRaidTeamInfo(raidTemplateId, rivalTeamId);
		if(param == null)
		{
			// If no team data is found, m_initialized stays false, so Start keeps waiting and
			// DidTap ignores taps.
			return;
		}

		// Any nonzero team_type selects the special clip and SpecialColor.
		bool bSpecial = param.team_type != 0;

		// アニメーション.
		if(bSpecial)
		{
			m_playName = "RaidStartSP";
		}
		else
		{
			m_playName = "RaidStart";
		}

		// 色.
		foreach(UIWidget w in ChangedColorWidgets)
		{
			w.color = (bSpecial) ? SpecialColor : NormalColor;
		}
		
		m_initialized = true;
	}

	/** イベント本体.
	 */
	public IEnumerator eventCoroutine()
	{
		// タップを待つ.
		while(!m_bDidTap)
		{
			yield return null;
		}
		// 破棄.
		if(animation.isPlaying)
		{
			animation.Stop();
		}
		Destroy(gameObject);
	}

	/**
	 * プライベートメソッド.
	 */

	// タップで次へ
	private void DidTap()
	{
		if(!m_initialized)
		{
			return;
		}
		m_bDidTap = true;
	}
}
