/*
 * Shows the result of granting or raising a skill for the card in ResultCard: a message with card
 * and skill names, the skill's level and rank, up to three ability bonuses, a large card image,
 * and the skill list paged to the target slot with a New marker. A tap waits half a second, then
 * clears the shared data but keeps the result card as the base card and moves to slot selection,
 * so another mix can follow on the same card.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;

/// <summary>
/// スキル合成の結果表示画面
/// </summary>
public class Screen_SkillMixResultGrant : MCView
{
    public GameObject CardAnchor;
    SkillMixData m_commonData;
    View_PlayerSkillInfo m_skillView;
    bool m_bTap;
    
    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init (SkillMixData data)
    {
        m_commonData = data;

        InitInternalLabel ();
        InitInternalSprite ();

        InitDisp ();
    }

    void InitDisp ()
    {
        var resultCard = m_commonData.ResultCard;
        // The skill is located by the stored id on the refreshed card, so its level and values are
        // those after the mix.
        var skill = resultCard.SkillList.GetSkillById (m_commonData.TargetSkillId);

        // 結果テキスト
        Labels ["PGM_ResultText"].text = string.Format (Localization.instance ["SKILLMIX_RESULT_GRANT_0"], resultCard.FullName, skill.Name);
        // カードの情報を表示
        Labels ["PGM_SkillName"].text = skill.Name;
        Labels ["PGM_SkillLevel"].text = "Lv." + skill.Level;
        Sprites ["SkillRank"].spriteName = skill.Rank.ToSpriteName ();

        // 表示するカードパラメータ
        var abilityList = SkillMixHelper.GetSkillAbilityListToDisplay (skill);

        // 値の表示
        for (int i = 0; i < 3; i++) {
            // Three label pairs exist, and rows beyond the ability count are hidden. For example,
            // two abilities show rows 0 and 1 and hide row 2.
            if (i < abilityList.Length) {
                Labels ["PGM_AbilityLabel" + i].text = abilityList [i].GetAbilityLabel ();
                
                Labels ["PGM_Ability" + i].text = "+" + skill.GetSkillAbility (abilityList [i]);
            } else {
                Labels ["PGM_AbilityLabel" + i].enabled = false;
                Labels ["PGM_Ability" + i].enabled = false;
            }
        }

        m_skillView = gameObject.AddComponent<View_PlayerSkillInfo> ();
        // Integer division picks the page holding the target slot, so index 4 opens page 1.
        m_skillView.InitDisp (resultCard, m_commonData.TargetSkillIndex / 3);

        InitCard (resultCard);

        UpdateDispNewIcon();
    }

    void InitCard (PELDETRO.OwnPlayerCard card)
    {
        // If the screen is destroyed before the card arrives, the created object is destroyed
        // instead of attached.
        CardLarge.Create (card, obj => {
            if (IsDestroyed) {
                UnityEngine.Object.Destroy (obj.gameObject);
                return;
            }
            
            MCUIManager.AddChild (CardAnchor, obj.gameObject);
        });
    }

    void UpdateDispNewIcon ()
    {
        for (int i = 0; i < 3; i++) {
            bool isActive = m_commonData.TargetSkillIndex == m_skillView.NowDispPage * 3 + i;
            Sprites ["New" + i.ToString ()].enabled = isActive;
        }
    }

    IEnumerator ChangeScreen ()
    {
        yield return new WaitForSeconds (0.5f);

        // 次の選択開始時点に戻る
        var baseCard = m_commonData.ResultCard;
        
        // The result card is read before Clear and set as BaseCard after it, so slot selection
        // starts from the updated card.
        m_commonData.Clear ();
        m_commonData.BaseCard = baseCard;

        //次はスキルスロット選択
        m_commonData.ChangeScreen (SkillMixData.Screen.SelectSlot);
    }
    
    /// <summary>
    /// 画面がタップされた時
    /// </summary>
    void DidTap ()
    {
        if (m_bTap) {
            return;
        }

        // Set once and never reset here, so repeated taps start only one transition.
        m_bTap = true;

        StartCoroutine ("ChangeScreen");
    }

    /// <summary>
    /// スキルボタンをタップしたとき
    /// </summary>
    void DidTapSkillButton ()
    {
        // スキル表示を切り替える
        if (m_skillView != null) {
            m_skillView.SwitchDispPage ();
            UpdateDispNewIcon();
        }
    }
}
