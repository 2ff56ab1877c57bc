/*
 * List row showing an owned player's skills, with a per-slot highlight and red name marking. The
 * six slots are shown three at a time across the two pages of View_PlayerSkillInfo: slot n sits on
 * page n / 3 in widget n % 3. The prefab is loaded from Resources once and kept in a static field
 * until ClearCaches.
 */
using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// プレイヤーのスキル情報を表示するリストアイテムのView.
/// </summary>
[RequireComponent(typeof(View_PlayerInfo))]
[RequireComponent(typeof(View_PlayerSkillInfo))]
public class View_ListItem_PlayerSkill : View_ListItem_Player_Base
{
	static GameObject InnerPrefab;

	public static GameObject Prefab {
		get {
			if (InnerPrefab == null) {
				InnerPrefab = Resources.Load ("_Common/_Card/ListItem_PlayerSkill") as GameObject;
			}
			return InnerPrefab;
		}
	}
	
	public static void ClearCaches ()
	{
		InnerPrefab = null;
	}

	View_PlayerSkillInfo m_skillInfo;
	/// <summary>
	/// -1 means no slot is highlighted.
	/// </summary>
	int m_highlightIndex = -1;
	/// <summary>
	/// Red-name flags for all six slots. UpdateDisp does not clear them.
	/// </summary>
	bool[] m_skillNameColorChangedFlagList = new bool[6];

	/// <summary>
	/// ViewとModelを関連付けるメソッド.
	/// </summary>
	public override void Init (OwnPlayerCard player)
	{
		base.Init (player);
		InitInternalSprite ();
		m_player = player;
		m_skillInfo = gameObject.GetComponent<View_PlayerSkillInfo> ();
		for (int i = 0; i < 3; i++) {
			Sprites ["Highlight" + i].enabled = false;
		}
		UpdateDisp ();
	}

	/// <summary>
	/// 表示の更新メソッド.
	/// </summary>
	public override void UpdateDisp ()
	{
		base.UpdateDisp ();
		if (m_player == null || IsDestroyed) {
			return;
		}
		if (m_skillInfo != null) {
			// Each call redraws from page 0, then reapplies the highlight and name colours for
			// that page.
			m_skillInfo.InitDisp (m_player, 0);
			UpdateDispHighlight ();
			UpdateDispSkillNameColor ();
		}
	}
	
	public void HighlightSkillById (int skillId)
	{
		if (!m_player.SkillList.IsHaveSkill (skillId)) {
			return;
		}
		Skill skill = m_player.SkillList.GetSkillById (skillId);
		HilightSkillByIndex (skill.Index);
	}
	
	public void HilightSkillByIndex (int index)
	{
		if (index >= 6) {
			return;
		}
		m_highlightIndex = index;
		// Jumps to the highlighted slot's page. For example, index 4 shows page 1 and lights
		// Highlight1.
		m_skillInfo.UpdateDisp (m_highlightIndex / 3);
		UpdateDispHighlight ();
	}

	void UpdateDispHighlight ()
	{
		if (m_highlightIndex == -1) {
			return;
		}
		int baseIndex = m_highlightIndex % 3;
		for (int i = 0; i < 3; i++) {
			Sprites ["Highlight" + i].enabled = false;
		}
		// The highlight appears only when the displayed page holds the highlighted slot, so on the
		// other page all three highlights stay hidden.
		if (m_skillInfo.NowDispPage == m_highlightIndex / 3) {
			Sprites ["Highlight" + baseIndex].enabled = true;
		}
	}

	void DidTapSkill ()
	{
		if (m_skillInfo != null) {
			m_skillInfo.SwitchDispPage ();
			UpdateDispHighlight ();
			UpdateDispSkillNameColor ();
		}
	}

	public void ChangeSkillNameColor (int index)
	{
		if (index < 0 || index >= 6) {
			return;
		}
		m_skillNameColorChangedFlagList [index] = true;
		UpdateDispSkillNameColor ();
	}
	
	void UpdateDispSkillNameColor ()
	{
		// On page 1 the three labels read flags 3 to 5.
		int offset = m_skillInfo.NowDispPage * 3;
		for (int i = 0; i < 3; i++) {
			if (Labels.ContainsKey ("PGM_SkillName" + i)) {
				Labels ["PGM_SkillName" + i].color = m_skillNameColorChangedFlagList [offset + i] ? Color.red : Color.white;
			}
		}
	}
}
