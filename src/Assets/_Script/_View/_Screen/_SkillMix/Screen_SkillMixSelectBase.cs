/*
 * Lists the cards that can serve as the base of a skill mix, with filtering, sorting and paging.
 * Init only stores the shared SkillMixData. Start waits for it, then picks the candidate cards by
 * mode and, in skill-up mode, by the player/coach switch. It then builds the filter view and the
 * page-skip control and shows the page saved earlier. Changes to the filter or the switch redraw
 * from page 0. Tapping a card records it and the current page, then opens either the confirm
 * screen or slot selection. The static flags IsSwitchPlayer and IsLimitMix carry state between
 * screens.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

public class Screen_SkillMixSelectBase : MCView
{
    public UIList List;
    public GameObject CardFilterAnchor;
    public GameObject WarnGO;

    public UISwitch SubSwitch;

    /// <summary>
    /// Static, so the player/coach choice survives when this screen is destroyed and created again.
    /// The slot, item and result screens also read or write it.
    /// </summary>
    public static bool IsSwitchPlayer = true;

    private View_CardFilter m_cardFilterView;

    private SkillMixData m_commonData;
    private OwnPlayerCard[] m_selectableCardList;
    private OwnPlayerCard[] m_sortedCardList;

    private View_ListItem_PageSkip m_pageSkip;

    private Skill[] m_canUpSkillList;

    // スキルアップ可能な制限を超えた すべてのスキルアップに適用
    public static bool IsLimitMix = false;

    /// <summary>
    /// Unhooks the handlers added in Start. The page-skip object is destroyed here explicitly
    /// because it is created apart from the list's own items.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_cardFilterView != null)
            m_cardFilterView.DidChangeEvent -= DidChangeFilter;
        if (m_pageSkip != null)
        {
            m_pageSkip.DidChangeEvent -= DidChangePage;
            Destroy(m_pageSkip.gameObject);
        }

        if (SubSwitch != null)
        {
            SubSwitch.DidChangeEvent -= DidChangeSwitch;
        }
        base.OnDestroy();
    }

    private IEnumerator Start()
    {
        // Init may be called after Start begins, so setup waits one frame at a time until the
        // shared data is present.
        while (m_commonData == null)
        {
            yield return null;
        }

        // タイトル文言を変更する
        Labels["PGM_TitleText"].text = Localization.instance["SKILLMIX_TITLE_" + ((int)m_commonData.NowMode).ToString()];

        m_cardFilterView = MCUIManager.CreateChild(CardFilterAnchor, View_CardFilter.Prefab).GetComponent<View_CardFilter>();
        m_cardFilterView.DidChangeEvent += DidChangeFilter;
        // Each mode has its own candidate list and filter type, and all modes sort by skill.
        if (m_commonData.NowMode == SkillMixData.Mode.SkillGrant)
        {
            m_selectableCardList = SkillMixHelper.GetSkillGrantBaseCardList();
            m_cardFilterView.Init(CardFilterType.SkillGrant, List).SortCompare
                = CardFilter.SortCompareType.Skill;
        }
        else if (m_commonData.NowMode == SkillMixData.Mode.SkillUp)
        {
            if (IsSwitchPlayer)
            {
                m_selectableCardList = SkillMixHelper.GetSkillUpBaseCardListByPlayer();
            }
            else
            {
                m_selectableCardList = SkillMixHelper.GetSkillUpBaseCardListByCoach();
            }
            m_cardFilterView.Init(CardFilterType.SkillUp, List).SortCompare
                = CardFilter.SortCompareType.Skill;

            // Set by the result screen when no further skill-up was possible. Here it replaces the
            // title once and is cleared, and it is read only in skill-up mode.
            if (IsLimitMix)
            {
                Labels["PGM_TitleText"].text = Localization.instance["SKILLMIX_WARNING_1"];
                IsLimitMix = false;
            }
        }
        else
        {
            m_selectableCardList = SkillMixHelper.GetSkillExpandBaseCardList();
            m_cardFilterView.Init(CardFilterType.SkillExpand, List).SortCompare
                = CardFilter.SortCompareType.Skill;
        }

        // 選手とコーチのスキル付与の場合
        if (SubSwitch != null)
        {
            // The first argument is the negation of IsSwitchPlayer, which matches DidChangeSwitch,
            // where the left side means coach.
            SubSwitch.Switch(!IsSwitchPlayer, true);
            SubSwitch.DidChangeEvent += DidChangeSwitch;
        }

        // Created empty here. UpdateDisp later sets its item count and page.
        m_pageSkip = View_ListItem_PageSkip.Create();
        m_pageSkip.Init(0, 0);
        m_pageSkip.DidChangeEvent += DidChangePage;

        // Reopens the page saved when a card was last tapped. Filter and switch changes use the
        // default page 0.
        UpdateDisp(m_commonData.SelectMainLastPageIndex);
    }

    //----------------
    // 初期化メソッド
    //----------------

    public void Init(SkillMixData data)
    {
        InitInternalLabel();
        InitInternalButton();
        m_commonData = data;
    }

    //----------------
    // イベントリスナー
    //----------------

    private void DidChangePage(View_ListItem_PageSkip sender)
    {
        UpdateDispPage();
    }

    /// <summary>
    /// フィルターの設定が変更された時のイベントリスナ
    /// </summary>
    private void DidChangeFilter() { UpdateDisp(); }

    /// <summary>
    /// スイッチがプレイヤーからコーチへの変更に切り替わったときのイベント
    /// </summary>
    private void DidChangeSwitch(UISwitch sender)
    {
        // Only skill-up mode has different candidate lists for player and coach. In the other
        // modes the flag changes but the list stays the same.
        IsSwitchPlayer = !sender.IsLeft;
        if (m_commonData.NowMode == SkillMixData.Mode.SkillUp)
        {
            if (IsSwitchPlayer)
            {
                m_selectableCardList = SkillMixHelper.GetSkillUpBaseCardListByPlayer();
            }
            else
            {
                m_selectableCardList = SkillMixHelper.GetSkillUpBaseCardListByCoach();
            }
        }
        UpdateDisp();
    }
    //------------------
    // 内部処理メソッド
    //------------------
    private void UpdateDisp(int page = 0)
    {
        // もともと候補選手が選択できない時
        if (m_selectableCardList.Length == 0)
        {
            // The coach side always uses warning suffix 3; the player side uses the mode's numeric
            // value.
            string label = "SKILLMIX_WARNING_NONE_" + (IsSwitchPlayer ? ((int)m_commonData.NowMode).ToString() : "3");
            string warn = Localization.instance[label];
            UpdateDispEmpty(warn);
            return;
        }

        // A card list can come back empty in two ways: no candidates at all, or every candidate
        // removed by the filter. Each case gets its own warning.
        m_sortedCardList = m_cardFilterView.Apply(m_selectableCardList);
        if (m_sortedCardList.Length == 0)
        {
            UpdateDispEmpty(Localization.instance["FILTER_SORT_WARNING"]);
            return;
        }

        WarnGO.SetActive(false);

        if (m_pageSkip != null)
        {
            m_pageSkip.Init(m_sortedCardList.Length, page);
            UpdateDispPage();
        }
    }

    private void UpdateDispEmpty(string warnText)
    {
        if (m_pageSkip != null)
        {
            m_pageSkip.Init(0, 0);
            // The page-skip item is taken out of the list before the clear, so the clear does not
            // remove it.
            List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        }
        List.ClearItems(true);
        WarnGO.SetActive(true);
        Labels["PGM_WarnText"].text = warnText;
    }

    private void UpdateDispPage()
    {
        // Removes the page-skip item before the clear and appends it again after the cards, so it
        // always sits last.
        List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        List.ClearItems(true);
        List.Reposition(true);

        int topIndex = m_pageSkip.GetNowPageTopIndex();
        // The page-skip control gives the slice of the sorted list to show. If the top index is 20
        // and the page holds 5 items, cards 20 to 24 are shown.
        for (int i = 0; i < m_pageSkip.GetNowPageItemLength(); i++)
        {
            var card = m_sortedCardList[topIndex + i];
            var vListItem = View_ListItem_Player_Base.CreateListItemByCardFilter(List, m_cardFilterView.Filter);
            vListItem.Init(card);
            vListItem.DidTap = DidTapPlayer;
            vListItem.SetEnableCardSeason();

            View_ListItem_PlayerSkill itemSkill = vListItem as View_ListItem_PlayerSkill;
            // スキル強化の時以外スルー
            if (m_commonData.NowMode != SkillMixData.Mode.SkillUp || itemSkill == null)
            {
                continue;
            }

            // プレイヤーのスキル枠ひとつひとつに
            foreach (var skill in card.SkillList.List)
            {
                if (skill == null) continue;
                // && binds tighter than ||, so the check is (player side and player rule) or
                // (coach side and coach rule). Names are recolored by the slot index of each
                // matching skill.
                if (IsSwitchPlayer && SkillMixHelper.IsSkillUpBaseSkillSlotEnableByPlayer(card, skill)
                    || !IsSwitchPlayer && SkillMixHelper.IsSkillUpBaseSkillSlotEnableByCoach(card, skill))
                {
                    itemSkill.ChangeSkillNameColor(skill.Index);
                }
            }
        }
        m_pageSkip.AddListItem(List);
        List.Reposition(true);
    }

    private void DidTapPlayer(OwnPlayerCard owner)
    {
        // Saving the page lets Start reopen the same page when the user comes back to this screen.
        m_commonData.SelectMainLastPageIndex = m_pageSkip.PageIndex;
        m_commonData.BaseCard = owner;
        if (m_commonData.NowMode == SkillMixData.Mode.SkillExpand)
        {
            // Skill expand goes straight to confirmation, aimed at the card's next expandable
            // slot. The other modes first pick a slot, and the player/coach choice is passed on to
            // the slot-up screen.
            m_commonData.TargetSkillIndex = owner.SkillList.NextExpandIndex;
            m_commonData.ChangeScreen(SkillMixData.Screen.Confirm);
        }
        else
        {
            Screen_SkillMixSelectSlotUp.IsSwitchPlayer = IsSwitchPlayer;
            m_commonData.ChangeScreen(SkillMixData.Screen.SelectSlot);
        }
    }
}
