/*
 * Shows the result of a skill-up mix and then moves the flow on. Init stores the shared
 * SkillMixData, and InitDisp compares its BaseCard (the card before the mix) with its ResultCard
 * (the card after). It shows the large result card, the target skill's old and new level, up to
 * three of the skill's ability bonuses and up to six player-ability rows that went up. A tap
 * starts ChangeScreen once. After a short pause it checks the upgraded skill and either returns to
 * base-card selection or keeps the same card and goes on to sub-card or item selection.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

public class Screen_SkillMixResultUp : MCView
{
    /// <summary>
    /// Parent object for the large card that InitCard creates asynchronously.
    /// </summary>
    public GameObject CardAnchor;

    private SkillMixData m_commonData;

    /// <summary>
    /// Set on the first tap and never reset here, so later taps cannot start ChangeScreen a second
    /// time.
    /// </summary>
    private bool m_bTap = false;

    /// <summary>
    /// The two lists fix which abilities can become rows and in what order. Each holds six entries,
    /// which matches the six ability rows that InitDisp fills. Pitcher result cards use this list
    /// and other cards use the fielder list.
    /// </summary>
    static PlayerAbility[] DispPitcherAbilityList = new PlayerAbility[]
    {
        PlayerAbility.FielderBatSkill,
        PlayerAbility.PitcherBall_Max,
        PlayerAbility.FielderBatPower,
        PlayerAbility.PitcherControl,
        PlayerAbility.FielderRun,
        PlayerAbility.PitcherMental
    };

    static PlayerAbility[] DispFielderAbilityList = new PlayerAbility[]
    {
        PlayerAbility.FielderBatSkill,
        PlayerAbility.FielderBatPower,
        PlayerAbility.FielderRun,
        PlayerAbility.FielderThrow,
        PlayerAbility.FielderDefence,
        PlayerAbility.FielderMental
    };


    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    //----------------
    // 初期化メソッド
    //----------------

    public void Init(SkillMixData data)
    {
        m_commonData = data;
        InitInternalLabel();
        InitInternalSprite();
        // InitDisp runs last because it writes into Labels and Sprites entries.
        InitDisp();
    }


    //------------------
    // 内部処理メソッド
    //------------------

    private void InitDisp()
    {
        var player = m_commonData.BaseCard;
        var after = m_commonData.ResultCard;
        // Both lookups use the target skill ID, not a slot index, so the same skill is found on
        // the card before the mix and on the card after it.
        var baseSkill = player.SkillList.GetSkillById(m_commonData.TargetSkillId);
        var resultSkill = after.SkillList.GetSkillById(m_commonData.TargetSkillId);
        // 詳細を表示
        InitCard(after);

        this.Labels["PGM_ResultText"].text = string.Format(Localization.instance["SKILLMIX_RESULT_UP_0"], after.FullName, resultSkill.Name);
        this.Labels["PGM_SkillName"].text = resultSkill.Name;
        this.Labels["PGM_SkillLevel_A"].text = "Lv." + baseSkill.Level.ToString();
        // Only the new level is passed through GetSkillLevelWithColor; the old level is shown as
        // plain text.
        this.Labels["PGM_SkillLevel_B"].text = "Lv." + resultSkill.GetSkillLevelWithColor();
        this.Sprites["SkillRank"].spriteName = resultSkill.Rank.ToSpriteName();
        SkillAbility[] dispSkillAbilities = SkillMixHelper.GetSkillAbilityListToDisplay(resultSkill);
        // There are always three bonus rows. If the skill has two displayable abilities, rows 0
        // and 1 are filled and both labels of row 2 are hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i < dispSkillAbilities.Length)
            {
                this.Labels["PGM_SkillAbilityLabel" + i].text = dispSkillAbilities[i].GetAbilityLabel();
                this.Labels["PGM_SkillAbility" + i].text = "+" + resultSkill.GetSkillAbility(dispSkillAbilities[i]);
            }
            else
            {
                Labels["PGM_SkillAbilityLabel" + i].enabled = false;
                Labels["PGM_SkillAbility" + i].enabled = false;
            }
        }


        // Counts the ability rows filled so far and names the next free row. For example, if three
        // pitcher abilities rose, rows 0 to 2 show them, the combination takes row 3 if it rose,
        // and the remaining rows are cleared.
        int currDispAbilityIdx = 0;
        PlayerAbility[] dispAbilityList = after.IsTypePitcher ?
            DispPitcherAbilityList : DispFielderAbilityList;
        foreach (PlayerAbility ability in dispAbilityList)
        {
            // 上がった能力のみを表示
            if (after.GetAbility(ability) > player.GetAbility(ability))
            {
                InitDispAbilityUnit(currDispAbilityIdx++, ability, player, after);
            }
        }

        // Combination gets a row only if one is left. When all six listed abilities rose, the
        // combination increase is not shown.
        if (currDispAbilityIdx < 6 && after.Combination > player.Combination)
        {
            InitDispCombination(currDispAbilityIdx++, player, after);
        }

        // 上がった能力がないのなら、表示をクリアする
        for (; currDispAbilityIdx < 6; ++currDispAbilityIdx)
        {
            InitDispAbilityClear(currDispAbilityIdx);
        }
    }

    private void InitCard(OwnPlayerCard card)
    {
        // The card arrives in a callback, so the screen may already be gone by then.
        CardLarge.Create(card, (obj) =>
        {
            // If the screen was destroyed before the card was ready, the new card is destroyed
            // instead of being attached under a dead anchor.
            if (IsDestroyed)
            {
                Destroy(obj.gameObject);
                return;
            }
            MCUIManager.AddChild(CardAnchor, obj.gameObject);
        });
    }
    private void InitDispAbilityUnit(int idx, PlayerAbility ability, OwnPlayerCard before, OwnPlayerCard after)
    {
        var baseAbi = after.GetAbility(ability);
        var preAbi = before.GetAbility(ability);
        this.Labels["PGM_AbilityLabel" + idx].text = OwnPlayerCard.GetAbilityStr(ability, after.IsTypePitcher);
        // Suffix _A holds the value from the card before the mix, and suffix _B holds the value
        // from the card after it.
        this.Labels["PGM_AbilityNum" + idx + "_A"].text = preAbi.ToString();
        this.Labels["PGM_AbilityNum" + idx + "_B"].text = baseAbi.ToString();
        this.Sprites["AbilityRank" + idx + "_A"].spriteName = before.GetAbilityRank(ability).ToSpriteName();
        this.Sprites["AbilityRank" + idx + "_B"].spriteName = after.GetAbilityRank(ability).ToSpriteName();
    }
    private void InitDispCombination(int idx, OwnPlayerCard before, OwnPlayerCard after)
    {
        this.Labels["PGM_AbilityLabel" + idx].text = SkillAbility.Combination.GetAbilityLabel();
        this.Labels["PGM_AbilityNum" + idx + "_A"].text = before.Combination.ToString();
        this.Labels["PGM_AbilityNum" + idx + "_B"].text = after.Combination.ToString();
        // Combination has no rank, so both rank sprites in this row are hidden.
        this.Sprites["AbilityRank" + idx + "_A"].enabled = false;
        this.Sprites["AbilityRank" + idx + "_B"].enabled = false;
    }
    private void InitDispAbilityClear(int idx)
    {
        this.Labels["PGM_AbilityLabel" + idx].enabled = false;
        this.Labels["PGM_AbilityNum" + idx + "_A"].enabled = false;
        this.Labels["PGM_AbilityNum" + idx + "_B"].enabled = false;
        this.Sprites["AbilityRank" + idx + "_A"].enabled = false;
        this.Sprites["AbilityRank" + idx + "_B"].enabled = false;
    }

    /// <summary>
    /// Decides where the flow goes after the result. Each branch resets the shared data with Clear
    /// and then restores only the fields the next screen needs.
    /// </summary>
    private IEnumerator ChangeScreen()
    {
        // 少し間を作る
        yield return new WaitForSeconds(0.5f);

        OwnPlayerCard baseCard = m_commonData.ResultCard;
        // The skill is looked up again on the upgraded card, so the checks below use its new
        // level.
        Skill upSkill = baseCard.SkillList.GetSkillById(m_commonData.TargetSkillId);
        // 達成レベルに到達した場合は、プレイヤー選択画面に戻す
        if (upSkill.IsLevelMax)
        {
            // The flag makes the base-selection screen show a limit warning as its title once.
            Screen_SkillMixSelectBase.IsLimitMix = true;
            m_commonData.Clear();
            m_commonData.ChangeScreen(SkillMixData.Screen.SelectBase);
            yield break;
        }

        // 続けてスキルアップができる場合は、サブ選択まで飛ばす
        if (SkillMixHelper.GetSkillUpSubCardList(baseCard, upSkill.ID).Length > 0)
        {
            // Clear wipes the shared data, so the target slot index and skill ID are saved first
            // and written back afterwards.
            int index = m_commonData.TargetSkillIndex;
            int id = m_commonData.TargetSkillId;
            m_commonData.Clear();
            // The result card becomes the new base card, so the next mix builds on the upgraded
            // card.
            m_commonData.BaseCard = baseCard;
            m_commonData.TargetSkillIndex = index;
            m_commonData.TargetSkillId = id;
            m_commonData.ChangeScreen(SkillMixData.Screen.SelectSub);
        }
        // アイテムは選べる場合
        else if (SkillMixHelper.GetSelectableSkillUpSubItem(baseCard, upSkill).Length > 0)
        {
            int index = m_commonData.TargetSkillIndex;
            int id = m_commonData.TargetSkillId;
            m_commonData.Clear();
            m_commonData.BaseCard = baseCard;
            m_commonData.TargetSkillId = id;
            m_commonData.TargetSkillIndex = index;
            m_commonData.ChangeScreen(SkillMixData.Screen.SelectItem);
        }
        // それ以外は、プレイヤー選択画面を飛ばす
        else
        {
            // If neither more sub cards nor usable items exist, the flow goes back to base
            // selection with the same limit warning used for a maxed skill.
            Screen_SkillMixSelectBase.IsLimitMix = true;
            m_commonData.Clear();
            m_commonData.ChangeScreen(SkillMixData.Screen.SelectBase);
        }
    }

    //--------------------
    // イベントリスナー
    //--------------------

    private void DidTap()
    {
        if (m_bTap) return;
        m_bTap = true;

        // Starts ChangeScreen by name, so renaming that method would break this call.
        StartCoroutine("ChangeScreen");
    }
}
