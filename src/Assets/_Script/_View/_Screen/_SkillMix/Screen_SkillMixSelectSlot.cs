/*
 * Shows the base card and its six skill slots, and lets the user pick the slot to work on. Init
 * builds the list at once, with one layout for skill grant and another for the other modes. In
 * grant mode, locked slots are disabled, empty slots go straight on, and occupied slots first ask
 * whether to overwrite. In skill-up mode, only occupied slots that SkillMixHelper accepts are
 * tappable. The chosen slot index, plus the skill ID when upgrading, goes into the shared data
 * before moving to skill or sub selection.
 */
using UnityEngine;
using PELDETRO;

public class Screen_SkillMixSelectSlot : MCView
{
    public GameObject BaseCardAnchor;
    public UIList List;
    public GameObject ListItemPrefab;

    private SkillMixData m_commonData;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    //----------------
    // 初期化メソッド
    //----------------

    public void Init(SkillMixData data)
    {
        // Unlike the other selection screens, this one has no Start wait; the list is built inside
        // Init from the data passed in.
        InitInternalLabel();
        InitInternalButton();
        m_commonData = data;
        if (m_commonData.NowMode == SkillMixData.Mode.SkillGrant)
        {
            InitListSkillGrant();
        }
        else
        {
            InitListSkillUp();
        }
    }

    private void InitListSkillGrant()
    {
        Labels["PGM_TitleText"].text = Localization.instance["SKILLMIX_SELSLOT_GRANT_0"];
        Labels["PGM_NotesText"].text = Localization.instance["SKILLMIX_SELSLOT_GRANT_1"];
        OwnPlayerCard currCard = m_commonData.BaseCard;
        var skillList = currCard.SkillList;

        // ベースカード
        View_ListItem_PlayerSkill baseItem = MCUIManager.CreateChild(BaseCardAnchor, View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill>();
        baseItem.Init(currCard);
        baseItem.SetEnableCardSeason();

        // スキルスロットリストの作成
        for (int i = 0; i < 6; i++)
        {
            var itemSkillSlot = List.CreateItem(ListItemPrefab).GetComponent<ListItem_SkillSlot>();
            if (skillList.IsLocked(i))
            {
                itemSkillSlot.InitForLocked();
                itemSkillSlot.SetBodyButtonEnable(false);
            }
            // 空き枠か、専属枠
            else if (skillList.IsEmpty(i))
            {
                // The empty-slot callback reaches DidTapSlot with a null skill, which grant mode
                // handles without a dialog.
                itemSkillSlot.InitForEmpty(i, DidTapSlot);
            }
            else
            {
                var currSkill = skillList.GetSkillByIndex(i);
                itemSkillSlot.Init(currSkill, true, DidTapSlot);
            }
        }
        List.Reposition(true);
    }

    private void InitListSkillUp()
    {
        Labels["PGM_TitleText"].text = Localization.instance["SKILLMIX_SELSLOT_UP_0"];
        Labels["PGM_NotesText"].enabled = false;
        OwnPlayerCard currCard = m_commonData.BaseCard;
        var skillList = currCard.SkillList;

        // ベースカード
        View_ListItem_PlayerSkill baseItem = MCUIManager.CreateChild(BaseCardAnchor, View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill>();
        baseItem.Init(currCard);
        baseItem.SetEnableCardSeason();

        // スキルスロットリストの作成
        for (int i = 0; i < 6; i++)
        {
            var itemSkillSlot = List.CreateItem(ListItemPrefab).GetComponent<ListItem_SkillSlot>();
            if (skillList.IsLocked(i))
            {
                itemSkillSlot.InitForLocked();
                itemSkillSlot.SetBodyButtonEnable(false);
            }
            // 空き枠か、専属枠
            else if (skillList.IsEmpty(i))
            {
                itemSkillSlot.InitForEmpty(i, DidTapSlot);
                // In skill-up mode there is nothing to upgrade in an empty slot, so its button is
                // disabled.
                itemSkillSlot.SetBodyButtonEnable(false);
            }
            else
            {
                var currSkill = skillList.GetSkillByIndex(i);
                itemSkillSlot.Init(currSkill, true, DidTapSlot);
                // Occupied slots are tappable only if the player rule accepts the skill, which is
                // the same rule the base screen uses for coloring on the player side.
                itemSkillSlot.SetBodyButtonEnable(
                    SkillMixHelper.IsSkillUpBaseSkillSlotEnableByPlayer(currCard, currSkill));
            }
        }
        List.Reposition(true);
    }

    //--------------------
    // コールバックメソッド
    //--------------------

    private void DidTapSlot(Skill skill, int index)
    {
        if (m_commonData.NowMode == SkillMixData.Mode.SkillGrant)
        {
            // Picking an occupied slot in grant mode means replacing its skill, so a yes/no dialog
            // naming that skill comes first. Picking No only closes the dialog.
            if (skill != null)
            {
                View_DialogYesNo dialog = CommonDialogFactory.CreateSystemWithYesNo();
                string text = string.Format(Localization.instance["SKILLMIX_WARNING_0"], skill.Name);
                dialog.Init(text);
                dialog.DidTapYesEvent += () =>
                {
                    // The slot index is stored only after Yes, so backing out leaves the earlier
                    // target unchanged.
                    m_commonData.TargetSkillIndex = index;

                    m_commonData.ChangeScreen(SkillMixData.Screen.SelectSkill);

                    dialog.Dispose();
                };
                dialog.DidTapNoEvent += () =>
                {
                    dialog.Dispose();
                };
                return;
            }
            else
            {
                m_commonData.TargetSkillIndex = index;
                m_commonData.ChangeScreen(SkillMixData.Screen.SelectSkill);
            }
        }
        // スキルアップの場合
        else
        {
            // skill is dereferenced without a null check here. InitListSkillUp disables the
            // buttons of empty and locked slots, so skill-up taps come from occupied slots.
            m_commonData.TargetSkillId = skill.ID;
            m_commonData.TargetSkillIndex = index;
            m_commonData.ChangeScreen(SkillMixData.Screen.SelectSub);
        }
    }

    private void DidTapChangeBase()
    {
        // Clearing the base card before leaving means the base screen starts with no card chosen.
        m_commonData.BaseCard = null;
        m_commonData.ChangeScreen(SkillMixData.Screen.SelectBase);
    }

}
