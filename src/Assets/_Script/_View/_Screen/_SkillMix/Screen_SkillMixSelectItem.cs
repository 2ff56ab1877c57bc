/*
 * Lets the user spend an item on the target skill in place of a sub card during a skill-up. Start
 * waits for the shared data from Init. It then shows the base card with the target slot
 * highlighted and lists the items SkillMixHelper allows for that skill. Tapping an item opens a
 * count dialog, and a positive count stores the item and count and moves to item confirmation. The
 * change handlers clear the item choice and send the flow back to base or slot selection.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

public class Screen_SkillMixSelectItem : MCView
{
    public GameObject BaseCardAnchor;
    public UIList List;
    public GameObject ListItemCoachPrefab;

    private SkillMixData m_commonData;
    private OwnPlayerCard[] m_cardList;
    private View_ListItem_PageSkip m_pageSkip;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    //----------------
    // 初期化メソッド
    //----------------
    private IEnumerator Start()
    {
        // Init may run after Start begins, so building waits until the shared data is set.
        while (m_commonData == null)
        {
            yield return null;
        }

        var baseCard = m_commonData.BaseCard;
        var targetSkill = baseCard.SkillList.GetSkillById(m_commonData.TargetSkillId);

        // ベースカード
        View_ListItem_PlayerSkill baseItem = MCUIManager.CreateChild(BaseCardAnchor,
            View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill>();
        baseItem.Init(baseCard);
        // 対象スキルをハイライトする
        baseItem.HilightSkillByIndex(m_commonData.TargetSkillIndex);
        baseItem.SetEnableCardSeason();

        var itemList = SkillMixHelper.GetSelectableSkillUpSubItem(baseCard, targetSkill);
        foreach (Item item in itemList)
        {
            UIListItem itemListItem = List.CreateItem(ListItemCoachPrefab);
            itemListItem.GetComponent<View_ListItem_ItemInfo>().Init(item);
            // Tap handling is added at runtime. The added component receives the item and
            // DidTapUseCoarch, and passes the chosen item back to it.
            itemListItem.gameObject.AddComponent<ListItem_CardMixCoachUse>()
                .Init(item, DidTapUseCoarch);
        }
        List.Reposition(true);
    }

    public void Init(SkillMixData data)
    {
        InitInternalLabel();
        m_commonData = data;
    }

    //--------------------------
    // コールバック関係メソッド
    //--------------------------
    /// <summary>
    /// コーチのアイテムを使うを押した場合
    /// </summary>
    /// <param name="item">アイテム</param>
    /// <param name="num">個数</param>
    void GotoCoarchConfirm(Item item, int num)
    {
        m_commonData.TargetSubItem = item;
        m_commonData.TargetSubItemNum = num;
        m_commonData.ChangeScreen(SkillMixData.Screen.ConfirmItem);
    }

    /// <summary>
    /// 「使用する」ボタンを押したとき
    /// </summary>
    /// <param name="item">使うアイテム</param>
    void DidTapUseCoarch(Item item)
    {
        // The dialog is placed under the object tagged ScreenAnchor and loaded from Resources by
        // path, so it is created outside this screen's list.
        GameObject dialog = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"),
            Resources.Load("_SkillMix/Dialog_SkillMixItemCount") as GameObject);
        dialog.GetComponent<Dialog_SkillMixItemCount>().Init(item, (num) =>
        {
            // A count of zero or less is treated as a cancel and leaves the screen unchanged.
            if (num > 0)
            {
                GotoCoarchConfirm(item, num);
            }
        });
    }

    /// <summary>
    /// 選手の変更を押した場合
    /// </summary>
    private void DidTapChangeBase()
    {
        // Base selection reopens on the coach side. The item and count are cleared so no earlier
        // choice reaches the next screen.
        Screen_SkillMixSelectBase.IsSwitchPlayer = false;
        m_commonData.SelectSubLastPageIndex = 0;
        m_commonData.BaseCard = null;
        m_commonData.TargetSubItem = null;
        m_commonData.TargetSubItemNum = 0;
        m_commonData.ChangeScreen(SkillMixData.Screen.SelectBase);
    }

    /// <summary>
    /// スキルの変更を押した場合
    /// </summary>
    private void DidTapChangeSlot()
    {
        // Slot-up selection also reopens on the coach side. Skill-grant mode goes back to skill
        // selection, and the other modes go back to slot selection.
        Screen_SkillMixSelectSlotUp.IsSwitchPlayer = false;
        m_commonData.SelectSubLastPageIndex = 0;
        m_commonData.TargetSubItem = null;
        m_commonData.TargetSubItemNum = 0;
        if (m_commonData.NowMode == SkillMixData.Mode.SkillGrant)
        {
            m_commonData.ChangeScreen(SkillMixData.Screen.SelectSkill);
        }
        else
        {
            m_commonData.ChangeScreen(SkillMixData.Screen.SelectSlot);
        }
    }
}
