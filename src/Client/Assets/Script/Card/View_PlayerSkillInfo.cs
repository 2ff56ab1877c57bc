/*
 * Draws one page of a player's six skill slots into three sets of widgets. Page 0 covers slots 0–2
 * and page 1 covers slots 3–5, and each slot's widgets are named with index % 3. UpdateDisp
 * redraws a page and SwitchDispPage flips between the two. Every widget lookup is guarded by
 * ContainsKey, so a prefab may omit any of them. Until InitDisp supplies a player, UpdateDisp
 * returns without drawing.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// プレイヤーのスキル情報を表示する共通パーツのView.
/// </summary>
public class View_PlayerSkillInfo : MCView
{
	OwnPlayerCard m_player;
	int m_dispPage;

	public int NowDispPage {
		get {
			return m_dispPage;
		}
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void InitDisp (OwnPlayerCard player, int page = 0)
	{
		m_player = player;
		m_dispPage = page;
		InitInternalLabel ();
		InitInternalSprite ();
		UpdateDisp (m_dispPage);
	}

	public void UpdateDisp (int page)
	{
		if (m_player == null) {
			return;
		}
		// The page is stored before drawing so that NowDispPage matches the screen. The slot
		// indices drawn are page * 3 + 0, 1 and 2.
		m_dispPage = page;
		for (int i = 0; i < 3; i++) {
			UpdateDispInternal (page * 3 + i);
		}
		UpdateDispSkillChangeButtonSprites (page);
	}

	public void SwitchDispPage ()
	{
		// XOR with 1 flips page 0 to 1 and page 1 to 0.
		m_dispPage ^= 1;
		UpdateDisp (m_dispPage);
	}
	
	void UpdateDispInternal (int index)
	{
		// The lock sprite is updated whether or not the slot is empty.
		UpdateDispLockedSprites (index);
		if (m_player.SkillList.IsEmpty (index)) {
			DispEmpty (index);
		} else {
			DispSkillInfo (index);
		}
	}

	void DispSkillInfo (int index)
	{
		Skill skill = m_player.SkillList.GetSkillByIndex (index);
		int realIndex = index % 3;
		string indexStr = realIndex.ToString ();
		
		if (Sprites.ContainsKey ("SkillMark" + indexStr)) {
			Sprites ["SkillMark" + indexStr].enabled = true;
		}
		if (Labels.ContainsKey ("PGM_SkillName" + indexStr)) {
			Labels ["PGM_SkillName" + indexStr].text = skill.Name;
		}
		if (Labels.ContainsKey ("Label_Skill" + indexStr)) {
			Labels ["Label_Skill" + indexStr].enabled = true;
		}
		if (Labels.ContainsKey ("PGM_SkillLv" + indexStr)) {
			Labels ["PGM_SkillLv" + indexStr].enabled = true;
			Labels ["PGM_SkillLv" + indexStr].text = skill.Level.ToString ();
			// The level text turns red at max level.
			Labels ["PGM_SkillLv" + indexStr].color = skill.IsLevelMax ? Color.red : Color.white;
		}
		if (Sprites.ContainsKey ("SkillRank" + indexStr)) {
			Sprites ["SkillRank" + indexStr].enabled = true;
			Sprites ["SkillRank" + indexStr].spriteName = skill.Rank.ToSpriteName ();
		}
		if (Labels.ContainsKey ("LabelLevel" + indexStr)) {
			Labels ["LabelLevel" + indexStr].enabled = true;
		}

		// スキル能力値
		for (int i = 0; i < 3; i++) {
			// Up to three abilities are shown per slot, and any beyond three are not displayed.
			// Widget names append the slot digit and then the row digit, so "PGM_SkillText12" is
			// slot 1, row 2. Rows past the end of the list are hidden.
			SkillAbility[] list = SkillMixHelper.GetSkillAbilityListToDisplay (skill);
			string indexStrSub = indexStr + i.ToString ();
			if (i < list.Length) {
				if (Labels.ContainsKey ("PGM_SkillText" + indexStrSub)) {
					Labels ["PGM_SkillText" + indexStrSub].enabled = true;
					Labels ["PGM_SkillText" + indexStrSub].text = list [i].GetAbilityLabel ();
				}
				if (Labels.ContainsKey ("PGM_SkillEffect" + indexStrSub)) {
					Labels ["PGM_SkillEffect" + indexStrSub].enabled = true;
					Labels ["PGM_SkillEffect" + indexStrSub].text = "+" + skill.GetSkillAbility (list [i]).ToString ();
				}
			} else {
				if (Labels.ContainsKey ("PGM_SkillText" + indexStrSub)) {
					Labels ["PGM_SkillText" + indexStrSub].enabled = false;
				}
				if (Labels.ContainsKey ("PGM_SkillEffect" + indexStrSub)) {
					Labels ["PGM_SkillEffect" + indexStrSub].enabled = false;
				}
			}
		}
	}
	
	void DispEmpty (int index)
	{
		int realIndex = index % 3;
		string indexStr = realIndex.ToString ();
		
		if (Sprites.ContainsKey ("SkillMark" + indexStr)) {
			Sprites ["SkillMark" + indexStr].enabled = false;
		}
		if (Labels.ContainsKey ("PGM_SkillName" + indexStr)) {
			// An empty slot shows the localized "none" name and hides its mark, level, rank and
			// ability rows.
			Labels ["PGM_SkillName" + indexStr].text = Localization.instance ["PLAYER_SKILL_NONE"];
		}
		if (Labels.ContainsKey ("Label_Skill" + indexStr)) {
			Labels ["Label_Skill" + indexStr].enabled = false;
		}
		if (Labels.ContainsKey ("PGM_SkillLv" + indexStr)) {
			Labels ["PGM_SkillLv" + indexStr].enabled = false;
		}
		if (Sprites.ContainsKey ("SkillRank" + indexStr)) {
			Sprites ["SkillRank" + indexStr].enabled = false;
		}
		if (Labels.ContainsKey ("LabelLevel" + indexStr)) {
			Labels ["LabelLevel" + indexStr].enabled = false;
		}
		
		for (int i = 0; i < 3; i++) {
			if (Labels.ContainsKey ("PGM_SkillText" + indexStr + i.ToString ())) {
				Labels ["PGM_SkillText" + indexStr + i.ToString ()].enabled = false;
			}
			if (Labels.ContainsKey ("PGM_SkillEffect" + indexStr + i.ToString ())) {
				Labels ["PGM_SkillEffect" + indexStr + i.ToString ()].enabled = false;
			}
		}
	}

	void UpdateDispLockedSprites (int index)
	{
		int realIndex = index % 3;
		if (Sprites.ContainsKey ("Skill_Locked" + realIndex)) {
			Sprites ["Skill_Locked" + realIndex].enabled = m_player.SkillList.IsLocked (index);
		}
	}

	void UpdateDispSkillChangeButtonSprites (int page)
	{
		if (Sprites.ContainsKey ("Skill_ChangeBtn")) {
			// The button sprite is named by page number plus one: "Skill_ChangeBtn1" for page 0
			// and "Skill_ChangeBtn2" for page 1.
			Sprites ["Skill_ChangeBtn"].spriteName = "Skill_ChangeBtn" + (page + 1);
		}
	}
}
