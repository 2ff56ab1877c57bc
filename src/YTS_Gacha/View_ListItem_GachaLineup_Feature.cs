/*
 * Fills one lineup list cell for a featured player card. Init builds the label and sprite lookups,
 * writes the name, rarity icon, team logo and six ability rows, then requests a small card image.
 * Which abilities appear in the rows depends on whether the card is a pitcher. The card image
 * arrives later through a callback and is attached under CardAnchor only if the cell still exists.
 * The special-effect icon and button follow the card's IsEnableSpecialEffect flag, and
 * DidTapCondition opens the effect detail for the stored card.
 */
using UnityEngine;
using System;
using PELDETRO;

/// <summary>
/// ガチャライントップの選手表示セル
/// </summary>
public class View_ListItem_GachaLineup_Feature : MCView
{
    /// <summary>選手画像アンカーGameObject</summary>
    public GameObject CardAnchor;
    /// <summary>特殊能力あり表示</summary>
    public GameObject SpecialEffectIcon;
    /// <summary>特殊能力あり詳細ボタン</summary>
    public GameObject SpecialEffectBtn;

    /// <summary>CardSmall</summary>
    private CardSmall m_card;
    /// <summary>表示用のOwnPlayerCard</summary>
    private OwnPlayerCard m_playerCard;

    /// <summary>事前破棄</summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="player">ガチャ特集で表示をする選手情報</param>
    public void Init(OwnPlayerCard player)
    {
        // InitDisp reads Labels and Sprites by name, so these lookups must be built before it
        // runs.
        InitInternalLabel();
        InitInternalSprite();
        
        // InitDisp and InitCard both read m_playerCard, so it must be set before either runs; a
        // null player fails at the first property read.
        m_playerCard = player;
        InitDisp();
        InitCard();
    }

    /// <summary>
    /// テキスト、アイコン表示情報を更新する
    /// </summary>
    private void InitDisp()
    {
        // Rows 1 to 3 show batting skill, batting power and running for every card. Rows 4 to 6
        // show ball, control and mental for pitchers, and throw, defence and mental for fielders.
        bool isPicher = m_playerCard.IsTypePitcher;

        Labels["PGM_Name"].text = m_playerCard.FullName;
        Sprites["RarityIcon"].spriteName = m_playerCard.Rarity.ToIconSpriteName();
        Sprites["TeamMark"].spriteName = m_playerCard.OfficialTeam.ToSpriteNameOfLogoS();
        if(isPicher)
        {
            Labels["PGM_Chr_Prm_1"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderBatSkill, isPicher);
            Labels["PGM_Chr_Prm_2"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderBatPower, isPicher);
            Labels["PGM_Chr_Prm_3"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderRun, isPicher);
            Labels["PGM_Chr_Prm_4"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.PitcherBall_Max, isPicher);
            Labels["PGM_Chr_Prm_5"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.PitcherControl, isPicher);
            Labels["PGM_Chr_Prm_6"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.PitcherMental, isPicher);
            Labels["PGM_Prm_1"].text = m_playerCard.GetAbility(PlayerAbility.FielderBatSkill).ToString();
            Labels["PGM_Prm_2"].text = m_playerCard.GetAbility(PlayerAbility.FielderBatPower).ToString();
            Labels["PGM_Prm_3"].text = m_playerCard.GetAbility(PlayerAbility.FielderRun).ToString();
            Labels["PGM_Prm_4"].text = m_playerCard.GetAbility(PlayerAbility.PitcherBall_Max).ToString();
            Labels["PGM_Prm_5"].text = m_playerCard.GetAbility(PlayerAbility.PitcherControl).ToString();
            Labels["PGM_Prm_6"].text = m_playerCard.GetAbility(PlayerAbility.PitcherMental).ToString();
        }
        else
        {
            Labels["PGM_Chr_Prm_1"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderBatSkill, isPicher);
            Labels["PGM_Chr_Prm_2"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderBatPower, isPicher);
            Labels["PGM_Chr_Prm_3"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderRun, isPicher);
            Labels["PGM_Chr_Prm_4"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderThrow, isPicher);
            Labels["PGM_Chr_Prm_5"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderDefence, isPicher);
            Labels["PGM_Chr_Prm_6"].text = OwnPlayerCard.GetAbilityStr(PlayerAbility.FielderMental, isPicher);
            Labels["PGM_Prm_1"].text = m_playerCard.GetAbility(PlayerAbility.FielderBatSkill).ToString();
            Labels["PGM_Prm_2"].text = m_playerCard.GetAbility(PlayerAbility.FielderBatPower).ToString();
            Labels["PGM_Prm_3"].text = m_playerCard.GetAbility(PlayerAbility.FielderRun).ToString();
            Labels["PGM_Prm_4"].text = m_playerCard.GetAbility(PlayerAbility.FielderThrow).ToString();
            Labels["PGM_Prm_5"].text = m_playerCard.GetAbility(PlayerAbility.FielderDefence).ToString();
            Labels["PGM_Prm_6"].text = m_playerCard.GetAbility(PlayerAbility.FielderMental).ToString();
        }
    }

    /// <summary>カードブック表示</summary>
    private void InitCard()
    {
        // Without a CardAnchor the image request is skipped, but the special-effect visibility
        // below still runs.
        if (CardAnchor != null)
        {
            // Destroying the card from an earlier Init keeps a repeated Init from leaving two
            // images under the anchor.
            if (m_card != null)
            {
                UnityEngine.Object.Destroy(m_card.gameObject);
                m_card = null;
            }
            CardSmall.CreateForDetailButton(m_playerCard, delegate (CardSmall card) {
                // The card is delivered later through this callback. If the cell was destroyed in
                // the meantime, the new card object is destroyed instead of being attached.
                if (IsDestroyed)
                {
                    UnityEngine.Object.Destroy(card.gameObject);
                    return;
                }

                // The card starts active only if the anchor is active in the hierarchy when the
                // callback runs.
                card.gameObject.SetActive(CardAnchor.activeInHierarchy);
                MCUIManager.AddChild(CardAnchor, card.gameObject);
                m_card = card;
            });
        }
        // Unlike CardAnchor, these two objects are used without a null check, so the prefab must
        // assign both.
        SpecialEffectIcon.SetActive(m_playerCard.IsEnableSpecialEffect);
        SpecialEffectBtn.SetActive(m_playerCard.IsEnableSpecialEffect);
    }

    /// <summary>
    /// 能力詳細ボタン押下時の処理
    /// </summary>
    private void DidTapCondition()
    {
        View_DialogSpecialEffectDetail.OpenWebView(m_playerCard.SpecialEffect, null);
    }

}
