/*
 * Confirms mixing a skill from a material card into the base card: SkillGrant mode grants it, and
 * the other mode raises the level of the same skill already on the base card. Init builds the base
 * card bar and a list holding the material card, the granted skill in grant mode, and OK/cancel
 * buttons. It then prices the action and enables OK only when the player's YP covers it. OK may
 * first show an overflow warning, then a check dialog whose callback sends the inherit or upgrade
 * request by mode. A successful response stores the refreshed card as ResultCard and plays the mix
 * effect, which ends on the result screen.
 */
using System;
using System.Linq;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// スキルの継承と上昇の確認画面
/// </summary>
public class Screen_SkillMixConfirm : MCView
{
    public GameObject BaseCardAnchor;
    public UIList List;
    public GameObject SkillListItemPrefab;
    public GameObject OkCancelButtonPrefab;

    SkillMixData m_commonData;
    PELDETRO.OwnPlayerCard[] m_cardList;
    View_ListItem_PageSkip m_pageSkip;

    /// <summary>
    /// Set in upgrade mode when the material skill's level exceeds the levels the base skill can
    /// still gain, so that DidTapOk warns before going on. It stays false in grant mode.
    /// </summary>
    bool m_bOverLimit;

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init (SkillMixData data)
    {
        InitInternalLabel ();

        m_commonData = data;

        var baseCard = m_commonData.BaseCard;
        var baseCardBar = MCUIManager.CreateChild (BaseCardAnchor, View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill>();
        baseCardBar.Init (baseCard);
        baseCardBar.HilightSkillByIndex(m_commonData.TargetSkillIndex);
        baseCardBar.SetEnableCardSeason ();

        // 上段が影響を受けるスキル(変化後の状態)
        var beforeSkillCardBar = List.CreateItem (View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill> ();
        // The material card bar highlights the skill by id, while the base bar above highlights
        // the target slot by index.
        beforeSkillCardBar.Init (m_commonData.TargetSubCard);
        beforeSkillCardBar.HighlightSkillById (m_commonData.TargetSkillId);
        beforeSkillCardBar.SetEnableCardSeason ();

        // 下段が変化前のスキル
        if (m_commonData.NowMode == SkillMixData.Mode.SkillGrant) {
            // In grant mode, the skill taken from the material card is shown as an extra row below
            // its card.
            PELDETRO.Skill srcSkill = m_commonData.TargetSubCard.SkillList.GetSkillById (m_commonData.TargetSkillId);

            var skillListItem = List.CreateItem (SkillListItemPrefab).GetComponent<ListItem_SkillSlot> ();
            skillListItem.Init (srcSkill, true, null);
        }

        // スキル側のボタンオブジェクト
        var okCancelButton = List.CreateItem (OkCancelButtonPrefab).GetComponent<ListItem_SkillMixOkCancelButton> ();
        // The buttons call back into this screen by method name, so DidTapOk and DidTapCancel must
        // keep these names.
        okCancelButton.OkButton.target = gameObject;
        okCancelButton.OkButton.functionName = "DidTapOk";
        okCancelButton.CancelButton.target = gameObject;
        okCancelButton.CancelButton.functionName = "DidTapCancel";

        {
            int needYp;

            var card = m_commonData.TargetSubCard;
            var skill = card.SkillList.GetSkillById (m_commonData.TargetSkillId);

            if (m_commonData.NowMode == SkillMixData.Mode.SkillGrant) {
                okCancelButton.OKButtonlabel.text = Localization.instance ["SKILLMIX_BUTTON_0"];

                // The grant price depends on the material skill's rank and level.
                needYp = SkillMixHelper.GetPriceSkillGrant (skill.Rank, skill.Level);
            } else {
                okCancelButton.OKButtonlabel.text = Localization.instance ["SKILLMIX_BUTTON_1"];

                var befAfterSkill = baseCard.SkillList.GetSkillById (m_commonData.TargetSkillId);
                // Upgrade counts only the levels the base card's copy of the skill can still rise.
                // For example, LevelMax 10, Level 7 and a material skill of level 5 give
                // limitCanUp 3 and needupCount 3, a price for 3 levels, and m_bOverLimit true.
                int limitCanUp = befAfterSkill.LevelMax - befAfterSkill.Level;
                int needupCount = Mathf.Min (skill.Level, limitCanUp);
                needYp = SkillMixHelper.GetPriceSkillUp (skill.Rank, needupCount);

                m_bOverLimit = skill.Level > limitCanUp;
            }

            bool isHaveYp = YTSApp.SharedInstance.MyUser.Info.Static.Yp >= needYp;
            // The amount is shown without group separators. Red marks a shortfall, and in that
            // same case OK stays disabled.
            Labels ["PGM_NeedYP"].text = needYp.ToString ();
            Labels ["PGM_NeedYP"].color = isHaveYp ? Color.white : Color.red;

            // ボタンの状態を調整
            UIButtonExtension.SetEnable (okCancelButton.OkButton, isHaveYp);
        }

        // Repositions once every row exists, so the list lays them all out together.
        List.Reposition (true);

        InitDispLocalizeText (m_commonData.NowMode);
    }

    void InitDispLocalizeText (SkillMixData.Mode mode)
    {
        if (mode == SkillMixData.Mode.SkillGrant) {
            Labels ["PGM_TitleText0"].text = Localization.instance ["SKILLMIX_CONFIRM_GRANT_0"];
            Labels ["PGM_TitleText1"].text = Localization.instance ["SKILLMIX_CONFIRM_GRANT_1"];
        } else {
            Labels ["PGM_TitleText0"].text = Localization.instance ["SKILLMIX_CONFIRM_UP_0"];
            Labels ["PGM_TitleText1"].text = Localization.instance ["SKILLMIX_CONFIRM_UP_1"];
        }
    }

    void PopupDialog ()
    {
        var dialog = MCUIManager.CreateChild (gameObject, Resources.Load ("_SkillMix/Dialog_SkillMixCheck") as GameObject).GetComponent<Dialog_SkillMixCheck> ();
        // The check dialog gets the shared data and DidTapDialogOk as its callback.
        dialog.Init (m_commonData, DidTapDialogOk);
    }

    /// <summary>
    /// スキル継承要求
    /// </summary>
    void CallReqApiInheritSkill ()
    {
        // Input stays locked until the server answers, which blocks further taps. The lock is
        // lifted on both error and success.
        MCUIManager.SharedInstance.LockInput = true;

        var req = NetCommand.REQ_API_INHERIT_SKILL.ToRequest () as ReqApiInheritSkill;
        req.card_index = m_commonData.BaseCard.Index;
        req.target_card_index = m_commonData.TargetSubCard.Index;
        req.skill_id = m_commonData.TargetSkillId;
        // The grant request also sends the target slot index, which the upgrade request does not.
        req.skill_index = m_commonData.TargetSkillIndex;

        req.ConnectToServer (obj => {
            MCUIManager.SharedInstance.LockInput = false;
            if (obj.IsError) {
                return;
            }

            // The updated base card is then found in the local card list by the first card index
            // in this result object.
            var ro = obj.ResultObjects.Find (i => i.Key == ServerClassCode.RocInheritSkill).Value as RocInheritSkill;

            // カードの再取得
            var baseCard = Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.Cards[0].CardIndex);

            m_commonData.ResultCard = baseCard;

            // 結果画面へ
            PlayMixEffect();
        });
    }

    /// <summary>
    /// スキル上昇
    /// </summary>
    void CallReqApiUpgradeSkill ()
    {
        MCUIManager.SharedInstance.LockInput = true;
        
        var req = NetCommand.REQ_API_UPGRADE_SKILL.ToRequest () as ReqApiUpgradeSkill;
        req.card_index = m_commonData.BaseCard.Index;
        req.target_card_index = m_commonData.TargetSubCard.Index;
        req.skill_id = m_commonData.TargetSkillId;

        req.ConnectToServer (obj => {
            MCUIManager.SharedInstance.LockInput = false;
            if (obj.IsError) {
                return;
            }

            // As with granting, the refreshed base card is looked up locally by the first card
            // index in the result.
            var ro = obj.ResultObjects.Find (i => i.Key == ServerClassCode.RocUpgradeSkill).Value as RocUpgradeSkill;

            // カードの再取得
            PELDETRO.OwnPlayerCard baseCard = Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.Cards[0].CardIndex);
            
            m_commonData.ResultCard = baseCard;
            
            // 結果画面へ
            PlayMixEffect();
        });
    }

    /// <summary>
    /// 合成演出
    /// </summary>
    void PlayMixEffect ()
    {
        // Hides the dock, HUD and this screen during the effect. The completion callback shows
        // them again and then switches to the result screen.
        Dock.SharedInstance.IsVisible = false;
        var hud = (View_SkillMix_HUD)FindObjectOfType (typeof (View_SkillMix_HUD));
        hud.gameObject.SetActive(false);
        gameObject.SetActive (false);

        var flow = new CardMixEffectFlow ();
        flow.StartWithSkillMix (m_commonData, () => {
            // Dockの表示
            Dock.SharedInstance.IsVisible = true;
            // 自分の再表示
            gameObject.SetActive (true);
            hud.gameObject.SetActive (true);
            m_commonData.ChangeScreen (SkillMixData.Screen.Result);
        });
    }

    /// <summary>
    /// OKボタンを押された時
    /// </summary>
    void DidTapOk ()
    {
        // 最大値を超えてしまう場合は警告を出す
        if (m_bOverLimit) {
            // On Yes, the warning is destroyed and the usual check dialog follows. No only closes
            // the warning and leaves this screen as it was.
            var dialog = CommonDialogFactory.CreateSystemWithYesNo ();
            dialog.Init (Localization.instance ["SKILLMIX_DIALOG_UP_WARNING_OVER"]);
            dialog.DidTapYesEvent += () => {
                Destroy (dialog.gameObject);
                PopupDialog ();
            };
            dialog.DidTapNoEvent += () => {
                Destroy (dialog.gameObject);
            };

            return;
        }
        // そのまま継承
        PopupDialog();
    }

    /// <summary>
    /// キャンセルボタンを押されたとき
    /// </summary>
    void DidTapCancel ()
    {
        // 資料と比較するカード選択へ戻る(同じカードを再度選択してほしい可能性もあるので、削除しない)
        m_commonData.TargetSubCard = null;

        // Only the material card is cleared, so the base card, target skill and mode carry over to
        // material selection.
        m_commonData.ChangeScreen (SkillMixData.Screen.SelectSub);
    }

    /// <summary>
    /// はいボタンを押されたとき(最終確認)
    /// </summary>
    void DidTapDialogOk ()
    {
        // Grant mode sends the inherit request, and any other mode sends the upgrade request.
        if (m_commonData.NowMode == SkillMixData.Mode.SkillGrant) {
            CallReqApiInheritSkill ();
        } else {
            CallReqApiUpgradeSkill ();
        }
    }
}
