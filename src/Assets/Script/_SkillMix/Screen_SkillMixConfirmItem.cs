/*
 * Confirms raising a base-card skill by consuming items chosen in the shared data, instead of a
 * material card. Init clamps the chosen item count to the levels the skill can still gain, writes
 * the clamped count back and shows a note when items were cut. It also prices the upgrade in YP
 * and enables OK only when the player can pay. OK sends a single coach upgrade request, and
 * success stores the refreshed card and plays the item mix effect, which ends on the result
 * screen. Cancel clears the item choice and returns to item selection. Both buttons share one tap
 * block.
 */
using System;
using System.Linq;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// アイテムによるスキルの継承の確認画面
/// </summary>
public class Screen_SkillMixConfirmItem : MCView
{
    public GameObject BaseCardAnchor;
    public UIList List;
    public GameObject CoachItemPrefab;
    public GameObject OkCancelButtonPrefab;

    SkillMixData m_commonData;
    /// <summary>
    /// Set by the first OK or cancel tap. Only a failed request clears it, so after success or
    /// cancel the buttons do nothing.
    /// </summary>
    bool m_tapBlock;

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

        var baseCardBar = MCUIManager.CreateChild (BaseCardAnchor, View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill> ();
        baseCardBar.Init (baseCard);
        baseCardBar.HilightSkillByIndex(m_commonData.TargetSkillIndex);
        baseCardBar.SetEnableCardSeason ();

        int addPoint;

        // スキルの必要YP
        PELDETRO.Skill befAfterSkill = baseCard.SkillList.GetSkillById (m_commonData.TargetSkillId);
        // For example, LevelMax 10, Level 8 and 5 chosen items give limitCanUp 2 and needupCount
        // 2. The note then reports 2, and TargetSubItemNum becomes 2, which is the count the
        // request later sends.
        int limitCanUp = befAfterSkill.LevelMax - befAfterSkill.Level;
        int needupCount = Mathf.Min (m_commonData.TargetSubItemNum, limitCanUp);
        addPoint = SkillMixHelper.GetPriceSkillUpByCoach (m_commonData.TargetSubItem, needupCount);
        
        // The note appears only when more items were chosen than the skill can absorb; otherwise
        // the label is hidden.
        if (m_commonData.TargetSubItemNum > needupCount) {
            Labels ["PGM_NotesText"].text = string.Format (Localization.instance ["SKILLMIX_WARNING_2"], needupCount);
        } else {
            Labels ["PGM_NotesText"].enabled = false;
        }
        // Overwriting the count means the item row and the request use the same clamped value that
        // priced the upgrade.
        m_commonData.TargetSubItemNum = needupCount;

        var itemObject = List.CreateItem (CoachItemPrefab).gameObject;
        itemObject.GetComponent<View_ListItem_ItemInfo> ().Init (m_commonData.TargetSubItem);
        // The row gets both the item info view from the prefab and an added component that shows
        // the item with its count.
        itemObject.AddComponent<ListItem_CardMixCoach> ().Init (m_commonData.TargetSubItem, m_commonData.TargetSubItemNum);

        var okCancelButton = List.CreateItem (OkCancelButtonPrefab).GetComponent<ListItem_SkillMixOkCancelButton> ();
        okCancelButton.OkButton.target = gameObject;
        okCancelButton.OkButton.functionName = "DidTapOk";
        okCancelButton.CancelButton.target = gameObject;
        okCancelButton.CancelButton.functionName = "DidTapCancel";

        okCancelButton.OKButtonlabel.text = Localization.instance ["SKILLMIX_BUTTON_1"];

        // ボタンの状態を調整
        bool isHaveYp = YTSApp.SharedInstance.MyUser.Info.Static.Yp >= addPoint;
        Labels ["PGM_NeedYP"].text = addPoint.ToString ();
        Labels ["PGM_NeedYP"].color = isHaveYp ? Color.white : Color.red;
        // OK is enabled only when YP covers the price computed above.
        UIButtonExtension.SetEnable (okCancelButton.OkButton, isHaveYp);

        List.Reposition (true);

        InitDispLocalizeText (m_commonData.NowMode);
    }

    void InitDispLocalizeText (SkillMixData.Mode mode)
    {
        // The mode argument is not read; the upgrade titles are always shown.
        Labels ["PGM_TitleText0"].text = Localization.instance ["SKILLMIX_CONFIRM_UP_0"];
        Labels ["PGM_TitleText1"].text = Localization.instance ["SKILLMIX_CONFIRM_UP_2"];
    }

    /// <summary>
    /// スキル上昇要求
    /// </summary>
    void CallReqApiUpgradeSkill ()
    {
        // Input is locked during the request and unlocked on any response. An error also clears
        // the tap block, so OK can be tried again.
        MCUIManager.SharedInstance.LockInput = true;
        
        var req = NetCommand.REQ_API_UPGRADE_SKILL_BY_COACH.ToRequest () as ReqApiUpgradeSkillByCoach;
        req.card_index = m_commonData.BaseCard.Index;
        req.target_item_index = m_commonData.TargetSubItem.Index;
        req.item_count = m_commonData.TargetSubItemNum;
        req.skill_id = m_commonData.TargetSkillId;
            
        req.ConnectToServer (obj => {
            MCUIManager.SharedInstance.LockInput = false;
            if (obj.IsError) {
                m_tapBlock = false;
                return;
            }

            // The refreshed base card is looked up in the local card list by the first card index
            // in the result.
            var ro = obj.ResultObjects.Find (i => i.Key == ServerClassCode.RocUpgradeSkillByCoach).Value as RocUpgradeSkillByCoach;

            // カードの再取得
            PELDETRO.OwnPlayerCard baseCard = Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.CardList [0].CardIndex);
            
            m_commonData.ResultCard = baseCard;
            
            // 結果画面へ
            PlayMixEffect ();
        });
    }

    /// <summary>
    /// 合成演出
    /// </summary>
    void PlayMixEffect ()
    {
        Dock.SharedInstance.IsVisible = false;
        var hud = (View_SkillMix_HUD)FindObjectOfType (typeof (View_SkillMix_HUD));
        hud.gameObject.SetActive (false);
        gameObject.SetActive (false);

        var flow = new CardMixEffectFlow ();
        // Hides the dock, HUD and this screen while the item effect plays, then shows them again
        // and moves to the result screen.
        flow.StartWithSkillMixByItem (m_commonData, () => {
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
        if (m_tapBlock) {
            return;
        }
        
        m_tapBlock = true;
        CallReqApiUpgradeSkill ();
    }

    /// <summary>
    /// キャンセルボタンを押されたとき
    /// </summary>
    void DidTapCancel ()
    {
        if (m_tapBlock) {
            return;
        }
        m_tapBlock = true;
        // 資料と比較するカード選択へ戻る(同じカードを再度選択してほしい可能性もあるので、削除しない)
        m_commonData.TargetSubItem = null;
        m_commonData.TargetSubItemNum = 0;

        m_commonData.ChangeScreen (SkillMixData.Screen.SelectItem);
    }
}
