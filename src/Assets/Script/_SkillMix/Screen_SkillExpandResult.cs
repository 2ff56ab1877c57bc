/*
 * Shows the outcome of a skill-slot expansion for the card in ResultCard: a result message, slot
 * counts before and after, a large card image and the skill list with a marker on the target
 * skill. A tap waits half a second, clears the shared data and returns to base-card selection. The
 * skill button pages through the skill list and moves the marker.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;

/// <summary>
/// スキル拡張の完了画面
/// </summary>
public class Screen_SkillExpandResult : MCView
{
    public GameObject CardAnchor;
    SkillMixData m_commonData;
    View_PlayerSkillInfo m_skillView;
    /// <summary>
    /// Set on the first tap and never cleared here, so the screen changes only once.
    /// </summary>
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

        // 結果テキスト
        Labels ["PGM_ResultText"].text = string.Format (Localization.instance ["SKILLMIX_RESULT_EXPAND_0"], resultCard.FullName);

        //スキル枠表示
        Labels ["PGM_SkillFrame_Befor"].text = (resultCard.SkillList.FrameNum - 1).ToString ();
        // The before value is derived as one less than the current frame count, so FrameNum 5
        // shows 4 and then 5.
        Labels ["PGM_SkillFrame_After"].text = resultCard.SkillList.FrameNum.ToString ();

        m_skillView = gameObject.AddComponent<View_PlayerSkillInfo> ();
        m_skillView.InitDisp (resultCard, 1);
        InitCard (resultCard);

        UpdateDispNewIcon();
    }

    void InitCard (PELDETRO.OwnPlayerCard card)
    {
        CardLarge.Create (card, obj => {
            // The card is created asynchronously. If this screen was destroyed in the meantime,
            // the new object is destroyed rather than attached.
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
            // Three New sprites map to the three skills on the current page. For example,
            // TargetSkillIndex 4 on page 1 lights New1, since 1*3+1 is 4, and no sprite lights on
            // any other page.
            bool isActive = m_commonData.TargetSkillIndex == m_skillView.NowDispPage * 3 + i;
            Sprites ["New" + i.ToString ()].enabled = isActive;
        }
    }

    IEnumerator ChangeScreen ()
    {
        yield return new WaitForSeconds (0.5f);

        // 次の選択開始時点に戻る
        m_commonData.Clear ();

        m_commonData.ChangeScreen (SkillMixData.Screen.SelectBase);
    }

/// <summary>
/// 画面がタップされた時
/// </summary>
    void DidTap ()
    {
        if (m_bTap) {
            return;
        }

        m_bTap = true;

        // The coroutine is started by name, so the method must keep the name ChangeScreen.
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
            UpdateDispNewIcon ();
        }
    }
}
