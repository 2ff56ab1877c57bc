/*
 * Lets the user pick the skill to grant into the chosen slot of the base card. Start waits for the
 * shared data, then builds a skill filter keyed to whether the base card is a pitcher. It shows
 * the base card with the target slot highlighted, fetches the grantable skills and shows the saved
 * page through a page-skip control. Filter changes redraw from page 0. Tapping a skill records its
 * ID and the current page and moves to sub selection. The change handlers reset the saved page
 * before going back.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using System.Collections.Generic;

public class Screen_SkillMixSelectSkill : MCView
{
    public GameObject BaseCardAnchor;
    public UIList List;
    public GameObject ListItemPrefab;
    public GameObject SkillFilterAnchor;
    public GameObject WarnGO;

    private SkillMixData m_commonData;
    private Skill[] m_skillList;

    private View_ListItem_PageSkip m_pageSkip;
    private View_SkillFilter m_skillFilterView;
    private Skill[] m_sortedSkillList;

    protected override void OnDestroy()
    {
        if (m_skillFilterView != null)
            m_skillFilterView.DidChangeEvent -= DidChangeFilter;
        if (m_pageSkip != null)
        {
            m_pageSkip.DidChangeEvent -= DidChangePage;
            Destroy(m_pageSkip.gameObject);
        }
        base.OnDestroy();
    }

    //----------------
    // 初期化メソッド
    //----------------
    private IEnumerator Start()
    {
        // Init may run after Start begins, so building waits until the shared data is present.
        while (m_commonData == null)
        {
            yield return null;
        }

        // スキルフィルタービュー
        m_skillFilterView = MCUIManager.CreateChild(SkillFilterAnchor, View_SkillFilter.Prefab).GetComponent<View_SkillFilter>();
        m_skillFilterView.Init(m_commonData.BaseCard.IsTypePitcher, List);
        m_skillFilterView.DidChangeEvent += DidChangeFilter;

        // 対象プレイヤーのスキルを表示する
        View_ListItem_PlayerSkill baseItem = MCUIManager.CreateChild(BaseCardAnchor, View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill>();
        baseItem.Init(m_commonData.BaseCard);
        // 対象スキルをハイライトする
        baseItem.HilightSkillByIndex(m_commonData.TargetSkillIndex);
        baseItem.SetEnableCardSeason();
        // The candidate skills depend only on the base card; the filter narrows and orders them in
        // UpdateDisp.
        m_skillList = SkillMixHelper.GetSkillGrantSkillList(m_commonData.BaseCard);

        m_pageSkip = View_ListItem_PageSkip.Create();
        m_pageSkip.Init(0, 0);
        m_pageSkip.DidChangeEvent += DidChangePage;

        // Reopens the page saved when a skill was last tapped.
        UpdateDisp(m_commonData.SelectSkillLastPageIndex);

    }

    //----------------
    // 初期化メソッド
    //----------------

    public void Init(SkillMixData data)
    {
        InitInternalLabel();
        m_commonData = data;
    }

    //----------------
    // イベントリスナー
    //----------------

    private void DidChangePage(View_ListItem_PageSkip sender)
    {
        UpdatePage();
    }

    /// <summary>
    /// フィルターの設定が変更された時のイベントリスナ
    /// </summary>
    private void DidChangeFilter() { UpdateDisp(); }

    //------------------
    // 内部処理メソッド
    //------------------
    private void UpdateDisp(int page = 0)
    {
        // The filter runs on the full grantable list every time, so an empty result covers both no
        // grantable skills and all skills filtered out. Either way the filter warning is shown.
        m_sortedSkillList = m_skillFilterView.Filter.Apply(m_skillList);
        if (m_sortedSkillList.Length == 0)
        {
            UpdateDispEmpty(Localization.instance["SKILL_FILTER_WARNING"]);
            return;
        }

        WarnGO.SetActive(false);

        if (m_pageSkip != null)
        {
            m_pageSkip.Init(m_sortedSkillList.Length, page);
            UpdatePage();
        }
    }

    private void UpdateDispEmpty(string warnText)
    {
        if (m_pageSkip != null)
        {
            m_pageSkip.Init(0, 0);
            // The page-skip item is taken out before the clear, so the clear does not remove it.
            List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        }
        List.ClearItems(true);
        WarnGO.SetActive(true);
        Labels["PGM_WarnText"].text = warnText;
    }

    private void UpdatePage()
    {
        // ページスキップは最後に付けたい
        List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        List.ClearItems(true);

        int topIndex = m_pageSkip.GetNowPageTopIndex();
        // Shows the slice of the sorted list given by the page-skip control. For example, top
        // index 10 with 10 items on the page shows skills 10 to 19.
        for (int i = 0; i < m_pageSkip.GetNowPageItemLength(); i++)
        {
            Skill currSkill = m_sortedSkillList[topIndex + i];
            ListItem_SkillSlot skillSlotView = List.CreateItem(ListItemPrefab).GetComponent<ListItem_SkillSlot>();
            skillSlotView.Init(currSkill, true, DidTapSlot);
        }
        m_pageSkip.AddListItem(List);
        List.Reposition(true);
    }

    //-------------------
    // コールバックメソッド
    //-------------------

    private void DidTapSlot(Skill skill, int index)
    {
        m_commonData.SelectSkillLastPageIndex = m_pageSkip.PageIndex;
        // Only the skill ID is set here; the target slot index was already chosen on the slot
        // screen.
        m_commonData.TargetSkillId = skill.ID;
        m_commonData.ChangeScreen(SkillMixData.Screen.SelectSub);
    }

    private void DidTapChangeBase()
    {
        // Resetting the saved page makes the next visit to this screen open at page 0.
        m_commonData.SelectSkillLastPageIndex = 0;
        m_commonData.BaseCard = null;
        m_commonData.ChangeScreen(SkillMixData.Screen.SelectBase);
    }

    private void DidTapChangeSlot()
    {
        m_commonData.SelectSkillLastPageIndex = 0;
        m_commonData.ChangeScreen(SkillMixData.Screen.SelectSlot);
    }
}
