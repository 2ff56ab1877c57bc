/*
 * List-row views for skills: a plain holder of OK/Cancel button and label references, and a skill
 * slot row with three states. Init fills the name, rank sprite, level and up to three abilities,
 * then shows the data panel. InitForEmpty hides both panels and keeps only an index. InitForLocked
 * shows the locked panel and drops the tap callback. A tap reports the stored skill and slot index
 * to the callback.
 */
using UnityEngine;
using PELDETRO;
using System;

public class ListItem_SkillMixOkCancelButton : MonoBehaviour {
    public UIButtonMessage OkButton;
    public UILabel OKButtonlabel;

    public UIButtonMessage CancelButton;
    public UILabel CancelButtonlabel;
}

public class ListItem_SkillSlot : MCView {
    public UIPanel DataPanel;
    public UIPanel LockedPanel;

    private Skill m_skill;
    private int m_index;
    private Action<Skill, int> m_didTap;


    protected override void OnDestroy() {
        base.OnDestroy();
    }

    /// <summary>
    /// Here m_index comes from the skill itself, while the empty state takes it from the caller.
    /// </summary>
    public void Init(Skill skill, bool isDispAbility, Action<Skill, int> didTap = null) {
        InitInternalLabel();
        InitInternalSprite();
        InitInternalButton();
        m_skill = skill;
        m_index = skill.Index;
        m_didTap = didTap;

        InitDisp(skill, isDispAbility);
    }

    private void InitDisp(Skill skill, bool isDispAbility) {
        Labels["PGM_Name"].text = skill.Name;

        Sprites["Rank"].spriteName = skill.Rank.ToSpriteName();

        if (isDispAbility) {
            Labels["PGM_Level"].text = "Lv." + skill.GetSkillLevelWithColor();
        }
        else {
            Labels["PGM_Level"].text = "-";
        }

        var abilities = SkillMixHelper.GetSkillAbilityListToDisplay(skill);
        // The prefab has three fixed ability rows, and rows past the ability count are hidden.
        // With isDispAbility false the values show "-" but the ability names still show.
        for (int i = 0; i < 3; ++i) {
            if (i < abilities.Length) {
                Labels["PGM_AbilityLabel" + i].text = abilities[i].GetAbilityLabel();
                if (isDispAbility) {
                    Labels["PGM_Ability" + i].text = "+" + skill.GetSkillAbility(abilities[i]);
                }
                else {
                    Labels["PGM_Ability" + i].text = "-";
                }
            }
            else {
                Labels["PGM_AbilityLabel" + i].enabled = false;
                Labels["PGM_Ability" + i].enabled = false;
            }
        }

        DataPanel.enabled = true;
        LockedPanel.enabled = false;
    }

    /// <summary>
    /// m_skill is left as it was, so a tap on a freshly created empty slot reports a null skill
    /// with the given index.
    /// </summary>
    public void InitForEmpty(int index, Action<Skill, int> didTap = null) {
        m_index = index;
        m_didTap = didTap;

        DataPanel.enabled = false;
        LockedPanel.enabled = false;
    }

    public void InitForLocked() {
        m_didTap = null;

        LockedPanel.enabled = true;
        DataPanel.enabled = false;
    }

    /// <summary>
    /// This calls InitInternalButton itself, so it works before or without Init.
    /// </summary>
    public void SetBodyButtonEnable(bool bEnable) {
        InitInternalButton();
        UIButtonExtension.SetEnable(Buttons["BodyButton"], bEnable);
    }

    private void DidTap() {
        if (m_didTap != null) {
            m_didTap(m_skill, m_index);
        }
    }
}
