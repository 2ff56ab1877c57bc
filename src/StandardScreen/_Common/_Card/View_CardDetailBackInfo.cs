/*
 * Fills the labels and sprites of one card-back page for a player card. Each ability page first
 * calls an Init method, which resets the internal label and sprite lookups, writes the ability
 * names, and remembers the ability list and whether the card is a pitcher. UpdateDispAbility then
 * writes values and ranks from that stored list. The skill page shows three frames per page, and
 * the profile page is filled in a single call.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// カード裏面の各ページ(野手能力/投手能力/スキル/プロフィール)のビュー
/// 同じスクリプトを各ページのプレハブに付け、ページに応じた Init を呼ぶ
/// </summary>
public class View_CardDetailBackInfo : MCView
{
    /// <summary>1ページに並ぶスキル枠の数</summary>
    const int SKILL_NUM_PER_PAGE = 3;

    /// <summary>
    /// Six fielder abilities. Index i feeds the labels PGM_AbilityName i and PGM_AbilityValue i and
    /// the sprite AbilityRank i, so the prefab needs that many slots.
    /// </summary>
    static readonly PlayerAbility[] FIELDER_ABILITIES =
    {
        PlayerAbility.FielderBatSkill, PlayerAbility.FielderBatPower, PlayerAbility.FielderRun,
        PlayerAbility.FielderThrow, PlayerAbility.FielderDefence, PlayerAbility.Mental,
    };

    static readonly PlayerAbility[] PITCHER_ABILITIES =
    {
        PlayerAbility.PitcherStamina, PlayerAbility.PitcherPower, PlayerAbility.PitcherControl, PlayerAbility.Mental,
    };

    /// <summary>
    /// Stays empty until an ability Init runs, so UpdateDispAbility writes nothing on the other
    /// pages.
    /// </summary>
    PlayerAbility[] m_abilities = new PlayerAbility[0];
    bool m_isPitcher;

    //----------------------------------------------------------------
    //-- 能力ページ
    //----------------------------------------------------------------
    public void InitDispAbilityF(OwnPlayerCard player)
    {
        InitAbility(FIELDER_ABILITIES, false);
    }

    public void InitDispAbilityP(OwnPlayerCard player)
    {
        InitAbility(PITCHER_ABILITIES, true);
        Labels["PGM_BallSpeed"].text = player.GetBallSpeed() + "km/h";
        // The count is the enum distance from PitcherBall_1 to PitcherBall_10 plus one, filling
        // the labels from PGM_BallName0 upward; an empty ball type shows a blank name.
        for (int i = 0; i <= (int)PlayerAbility.PitcherBall_10 - (int)PlayerAbility.PitcherBall_1; i++)
        {
            BreakingBall ball = player.GetBreakingBallType(i);
            Labels["PGM_BallName" + i].text = ball == BreakingBall.Nothing ? string.Empty : ball.GetBallName();
        }
    }

    void InitAbility(PlayerAbility[] abilities, bool isPitcher)
    {
        InitInternalLabel();
        InitInternalSprite();
        m_abilities = abilities;
        m_isPitcher = isPitcher;
        for (int i = 0; i < abilities.Length; i++)
        {
            Labels["PGM_AbilityName" + i].text = OwnPlayerCard.GetAbilityStr(abilities[i], isPitcher);
        }
    }

    /// <summary>能力値とランク(スキル込み)を表示する</summary>
    public void UpdateDispAbility(OwnPlayerCard player)
    {
        for (int i = 0; i < m_abilities.Length; i++)
        {
            int value = player.GetAbility(m_abilities[i]);
            Labels["PGM_AbilityValue" + i].text = value.ToString();
            // The rank comes from the displayed value alone, through GetAbilityRank.
            Sprites["AbilityRank" + i].spriteName = OwnPlayerCard.GetAbilityRank(value).ToSpriteName();
        }
        if (m_abilities.Length > 0)
        {
            Labels["PGM_TotalPower"].text = player.TotalPower.ToString();
            // Pitchers show the long name of Proper cast to ProperPitcher, and fielders show their
            // main position.
            Labels["PGM_Position"].text = m_isPitcher ? ((ProperPitcher)player.Proper).GetLongName() : player.MainPosition.ToDispStr();
        }
    }

    //----------------------------------------------------------------
    //-- スキルページ
    //----------------------------------------------------------------
    public void InitDispSkill(OwnPlayerCard player)
    {
        InitInternalLabel();
        InitInternalSprite();
        // Shows the number of owned skills over the number of frames, for example 2/5.
        Labels["PGM_SkillFrameNum"].text = player.SkillList.HaveSkillNum + "/" + player.SkillList.FrameNum;
    }

    /// <summary>スキル枠 page*3 から3つを表示する</summary>
    public void UpdateDispSkill(OwnPlayerCard player, int page)
    {
        PlayerSkill skills = player.SkillList;
        for (int i = 0; i < SKILL_NUM_PER_PAGE; i++)
        {
            // Example: page 1 shows skill indices 3, 4 and 5.
            int index = page * SKILL_NUM_PER_PAGE + i;
            Skill skill = skills.GetSkillByIndex(index);
            Sprites["SkillLock" + i].enabled = skills.IsLocked(index);
            // An empty slot reads CARD_SKILL_LOCKED if its index is locked, and CARD_SKILL_EMPTY
            // otherwise.
            Labels["PGM_SkillName" + i].text = skill != null ? skill.Name : Localization.instance[skills.IsLocked(index) ? "CARD_SKILL_LOCKED" : "CARD_SKILL_EMPTY"];
            Labels["PGM_SkillLevel" + i].text = skill != null ? skill.GetSkillLevelWithColor() : string.Empty;
            Labels["PGM_SkillText" + i].text = skill != null ? skill.Description : string.Empty;
        }
    }

    //----------------------------------------------------------------
    //-- プロフィールページ
    //----------------------------------------------------------------
    public void InitDispProfile(OwnPlayerCard player)
    {
        // Only the label lookup is reset here, because this page writes no sprites.
        InitInternalLabel();
        Labels["PGM_Birth"].text = player.GetDateOfBitrhStr();
        Labels["PGM_HomeTown"].text = player.GetHometownName();
        Labels["PGM_Hand"].text = player.GetThrowHandAndBattingSideStr();
        Labels["PGM_Season"].text = player.GetSeasonName();
        // The team name comes from the localization key TEAM_NAME_ followed by OfficialTeam as a
        // string.
        Labels["PGM_Team"].text = Localization.instance["TEAM_NAME_" + player.OfficialTeam];
    }
}
