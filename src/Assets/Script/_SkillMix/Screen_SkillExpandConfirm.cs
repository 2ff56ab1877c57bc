/*
 * Shows the cost of adding a skill slot to the base card held in the shared SkillMixData and, once
 * the player confirms, asks the server to perform it. Init fills the labels from the base card,
 * the player's YP and the held count of the skill-expand item, then stores that item and its
 * needed count back into the shared data. DidTapUse sends one request at a time. Its response puts
 * the refreshed card into ResultCard before PlayEffect hides the screen, runs the mix effect and
 * switches to the result screen. Cancel drops the base card and returns to base selection.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// スキル拡張の確認画面
/// </summary>
public class Screen_SkillExpandConfirm : MCView
{
    public GameObject BaseCardAnchor;
    SkillMixData m_commonData;
    /// <summary>
    /// True while a release-skill request is pending. DidTapUse ignores taps until the response
    /// callback clears it.
    /// </summary>
    bool m_bConnecting;

    protected override void OnDestroy()
    {
        base.OnDestroy ();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init (SkillMixData data)
    {
        InitInternalLabel ();
        InitInternalButton ();
        InitInternalSprite ();

        m_commonData = data;

        var baseCard = m_commonData.BaseCard;

        var baseCardBar = MCUIManager.CreateChild (BaseCardAnchor, View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill> ();
        baseCardBar.Init (baseCard);
        baseCardBar.HilightSkillByIndex(m_commonData.TargetSkillIndex);
        baseCardBar.SetEnableCardSeason ();

        //スキル枠表示
        Labels ["PGM_SkillFrame"].text = baseCard.SkillList.NextExpandIndex + "/" + 6;

        //YP
        int needYp = SkillMixHelper.GetPriceSkillExpand (baseCard);
        // The needed price comes from SkillMixHelper just above. For example, 1,000 YP held
        // against a price of 1,500 turns the YP label red and keeps the use button disabled.
        bool isHaveYp = YTSApp.SharedInstance.MyUser.Info.Static.Yp >= needYp;
        // The "#,0" format adds group separators, so 12345 is shown as 12,345.
        Labels ["PGM_NeedYP"].text = needYp.ToString ("#,0");
        Labels ["PGM_NeedYP"].color = isHaveYp ? Color.white : Color.red;

        //アイテム
        var itemInfo = YTSParams.GetItemInfo (ItemUseType.SkillExpand);
        // Without item info for the skill-expand use type, Init stops here. The use button's
        // enabled state and the item icon and texts are left untouched, and TargetSubItem is not
        // filled in.
        if (itemInfo == null) {
            return;
        }

        int needItemCount = SkillMixHelper.GetSkillExpandUseItemNum (baseCard);
        int haveItemCount = YTSApp.SharedInstance.MyUser.ItemList.GetHaveCount (itemInfo.item_template_id);
        bool isHaveItem = needItemCount <= haveItemCount;
        Labels ["PGM_NeedCard"].text = needItemCount.ToString ();
        Labels ["PGM_NeedCard"].color = isHaveItem ? Color.white : Color.red;

        // The button is enabled only when both YP and item count suffice. For example, enough YP
        // but 1 item held of 2 needed leaves it disabled.
        UIButtonExtension.SetEnable (Buttons ["UseButton"], isHaveYp && isHaveItem);

        var item = new Item (itemInfo);
        Sprites ["ItemIcon"].spriteName = item.SpriteName;
        Labels ["PGM_nameText"].text = item.Name;
        Labels ["PGM_numText"].text = haveItemCount.ToString ();
        Labels ["PGM_descriptText"].text = item.Description;

        // The item and needed count are stored in the shared data, which PlayEffect hands to the
        // effect flow.
        m_commonData.TargetSubItem = item;
        m_commonData.TargetSubItemNum = needItemCount;
    }

    void PlayEffect ()
    {
        
        // Hides the dock, the skill-mix HUD and this screen while the effect plays. The completion
        // callback shows all three again before moving to the result screen.
        Dock.SharedInstance.IsVisible = false;
        var hud = (View_SkillMix_HUD)FindObjectOfType (typeof (View_SkillMix_HUD));
        hud.gameObject.SetActive (false);
        gameObject.SetActive (false);

        var flow = new CardMixEffectFlow ();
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
    /// 仕様ボタンを押されたとき
    /// </summary>
    void DidTapUse ()
    {
        // Blocks a second request while one is pending.
        if (m_bConnecting) {
            return;
        }

        m_bConnecting = true;

        var req = NetCommand.REQ_API_EXEC_RELEASE_SKILL.ToRequest () as ReqApiExecReleaseSkill;
        req.card_index = m_commonData.BaseCard.Index;

        req.ConnectToServer (res => {
            // The flag is cleared before any check, so an error or late response still allows
            // another try. If the screen was destroyed or the server returned an error, nothing
            // more happens.
            m_bConnecting = false;
            if (IsDestroyed || res.IsError) {
                return;
            }

            // Takes the release-skill result object out of the response. If it is missing or of
            // another type, an error dialog is shown instead of the effect.
            var ro = res.ResultObjects.Find (i => i.Key == ServerClassCode.RocReleaseSkill).Value as RocReleaseSkill;
            if (ro == null) {
                YTSNetManager.DispInvalidROErrorDialog (null);
                return;
            }

            // カードの再取得
            var targetCard = Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.TargetCardIndex);
            // The card is looked up again in the user's own card list by the index the server
            // reports. If none matches, Array.Find leaves ResultCard null.
            m_commonData.ResultCard = targetCard;
            
            PlayEffect ();
        });
    }

    /// <summary>
    /// キャンセルボタンを押されたとき
    /// </summary>
    void DidTapCancel ()
    {
        // Clearing the base card before switching makes base selection start with no card chosen.
        m_commonData.BaseCard = null;

        m_commonData.ChangeScreen (SkillMixData.Screen.SelectBase);
    }
}
