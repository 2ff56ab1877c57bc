/*
 * Single-skill counterpart of View_PlayerSkillInfo, using unsuffixed widget names. InitDisp fills
 * the name, level, rank and up to three ability rows from one Skill. InitDispEmpty shows the
 * localized "none" name and hides the rest. Each widget is optional and guarded by ContainsKey.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// スキル情報の表示ビュークラス.
/// </summary>
public class View_SkillInfo : MCView
{
	public View_SkillInfo ()
	{
	}

	public void InitDisp (Skill skill)
	{
		InitInternalLabel ();
		InitInternalSprite ();
		InitDispBasis (skill);
	}
	
	void InitDispBasis (Skill skill)
	{
		if (Labels.ContainsKey ("PGM_SkillName")) {		// スキル名
			Labels ["PGM_SkillName"].text = skill.Name;
		}
		if (Labels.ContainsKey ("PGM_SkillLv")) {		// スキルレベル
			Labels ["PGM_SkillLv"].text = skill.Level.ToString ();
			// Level text is red when the skill is at max level.
			Labels ["PGM_SkillLv"].color = skill.IsLevelMax ? Color.red : Color.white;
		}
		if (Sprites.ContainsKey ("SkillRank")) {		// スキルランク
			Sprites ["SkillRank"].spriteName = skill.Rank.ToSpriteName ();
		}
		
		SkillAbility[] list = SkillMixHelper.GetSkillAbilityListToDisplay (skill);
		// Rows within the ability list only get their text set, while rows past its end are
		// disabled.
		for (int i = 0; i < 3; i++) {
			if (Labels.ContainsKey ("PGM_SkillText" + i)) {
				if (i < list.Length) {
					Labels ["PGM_SkillText" + i].text = list [i].GetAbilityLabel ();
				} else {
					Labels ["PGM_SkillText" + i].enabled = false;
				}
			}
			if (Labels.ContainsKey ("PGM_SkillEffect" + i)) {
				if (i < list.Length) {
					// Effect text is "+" followed by the amount, e.g. "+5".
					Labels ["PGM_SkillEffect" + i].text = "+" + skill.GetSkillAbility (list [i]);
				} else {
					Labels ["PGM_SkillEffect" + i].enabled = false;
				}
			}
		}
	}
	
	public void InitDispEmpty ()
	{
		InitInternalLabel ();
		InitInternalSprite ();
		InitDispBasisEmpty ();
	}

	void InitDispBasisEmpty ()
	{
		// The empty state hides the mark, level, rank and all ability rows, leaving only the name
		// label visible.
		if (Sprites.ContainsKey ("SkillMark")) {
			Sprites ["SkillMark"].enabled = false;
		}
		if (Labels.ContainsKey ("PGM_SkillName")) {
			Labels ["PGM_SkillName"].text = Localization.instance ["PLAYER_SKILL_NONE"];
		}
		if (Labels.ContainsKey ("PGM_SkillLv")) {
			Labels ["PGM_SkillLv"].enabled = false;
		}
		if (Sprites.ContainsKey ("SkillRank")) {
			Sprites ["SkillRank"].enabled = false;
		}
		if (Labels.ContainsKey ("LabelLevel")) {
			Labels ["LabelLevel"].enabled = false;
		}
		
		for (int i = 0; i < 3; i++) {
			if (Labels.ContainsKey ("PGM_SkillText" + i)) {
				Labels ["PGM_SkillText" + i].enabled = false;
			}
			if (Labels.ContainsKey ("PGM_SkillEffect" + i)) {
				Labels ["PGM_SkillEffect" + i].enabled = false;
			}
		}
	}
}
