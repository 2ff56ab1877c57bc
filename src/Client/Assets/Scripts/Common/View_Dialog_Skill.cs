/*
 * Two skill-mix dialogs built on MCView. The first is a confirmation that fills its labels from a
 * SkillMixData and picks localized texts by mode. The second is a quantity picker that prices a
 * coach item's use against the user's Yp and item stock. Each Init fills the label (and button)
 * dictionaries before any display code reads them. Both dialogs close by destroying their own
 * GameObject and report back only through the callback given to Init.
 */
using System;
using UnityEngine;
using PELDETRO;

public class Dialog_SkillMixCheck : MCView {
    private Action m_didClose;

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    public void Init(SkillMixData data, Action didClose) {
        InitInternalLabel();

        m_didClose = didClose;

        InitDisp(data);
    }

    private void InitDisp(SkillMixData data) {
        var skill = new Skill(data.TargetSkillId);
        Labels["PGM_PlayerNameFrom"].text = data.TargetSubCard.FullName;
        Labels["PGM_PlayerNameTo"].text = data.BaseCard.FullName;
        Labels["PGM_SkillName"].text = skill.Name;

        InitDispLocalizeText(data.NowMode);
    }

    /// <summary>
    /// SkillGrant uses button key 0 and the GRANT prefix, and every other mode uses button key 1
    /// and the UP prefix. Suffixes 0 to 3 then fill the title, two body lines and the notes, so
    /// each prefix needs all four keys.
    /// </summary>
    private void InitDispLocalizeText(SkillMixData.Mode mode) {
        string prefix = string.Empty;
        if (mode == SkillMixData.Mode.SkillGrant) {
            Labels["PGM_OKButtonLabel"].text = Localization.instance["SKILLMIX_BUTTON_0"];
            prefix = "SKILLMIX_DIALOG_GRANT_";
        }
        else {
            Labels["PGM_OKButtonLabel"].text = Localization.instance["SKILLMIX_BUTTON_1"];
            prefix = "SKILLMIX_DIALOG_UP_";
        }

        Labels["PGM_WindowTitle"].text = Localization.instance[prefix + "0"];
        Labels["PGM_Text1"].text = Localization.instance[prefix + "1"];
        Labels["PGM_Text2"].text = Localization.instance[prefix + "2"];
        Labels["PGM_NotesText"].text = Localization.instance[prefix + "3"];
    }


    /// <summary>
    /// The callback runs only on OK; cancel destroys the dialog without notifying the caller.
    /// </summary>
    private void DidTapOk() {
        GameObject.Destroy(gameObject);
        if (m_didClose != null) {
            m_didClose();
        }
    }

    private void DidTapCancel() {
        GameObject.Destroy(gameObject);
    }
}

public class Dialog_SkillMixItemCount : MCView {

    int m_price;
    int m_count;
    Item m_item;
    Action<int> m_didEnd;

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    public void Init(Item item, Action<int> didEnd) {
        InitInternalLabel();
        InitInternalButton();
        m_item = item;
        m_didEnd = didEnd;

        // This is the price for one use; every total shown is this value times the selected count.
        m_price = SkillMixHelper.GetPriceSkillUpByCoach(item, 1);

        var itemInfo = GetComponent<View_ListItem_ItemInfo>();
        itemInfo.Init(item);

        int maxNum = GetMaxNum();
        if (maxNum <= 1) {
            Buttons["ChangeNumButton"].collider.enabled = false;
        }

        // Init starts at the largest allowed count. Example: 7 items owned, 500 Yp and price 100
        // give a max of 5, a list of 1 to 5 and an initial count of 5.
        int[] countList = GetCountList();
        OnSelectionChange(countList[countList.Length - 1]);
    }

    private void OnSelectionChange(int cnt) {
        m_count = cnt;

        // A Yp shortfall only turns the total red; the use button needs both enough Yp and enough
        // items.
        bool bEnableYP = YTSApp.SharedInstance.MyUser.Info.Static.Yp >= m_price * m_count;
        bool bEnableItem = m_item.Count >= m_count;

        Labels["PGM_useYP"].text = (m_price * m_count).ToString();
        Labels["PGM_useYP"].color = (bEnableYP ? Color.white : Color.red);
        Labels["PGM_UseNum"].text = m_count.ToString();

        UIButtonExtension.SetEnable(Buttons["UseButton"], bEnableYP && bEnableItem);
    }

    private int GetMaxNum() {
        var haveNum = YTSApp.SharedInstance.MyUser.ItemList.GetHaveCount(m_item.ID);
        var ypNum = YTSApp.SharedInstance.MyUser.Info.Static.Yp / m_price;
        return haveNum < ypNum ? haveNum : ypNum;
    }

    /// <summary>
    /// The fixed steps are filtered to those at or below the max, which is floored at 1 so the list
    /// is never empty; with a max of 0 the list is just {1}.
    /// </summary>
    private int[] GetCountList() {
        int[] list = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20, 50, 100 };
        int max = Math.Max(1, GetMaxNum());
        var countList = Array.FindAll<int>(list, (i) => { return i <= max; });
        return countList;
    }

    private void DidTapChangeNum() {
        int[] countList = GetCountList();
        string[] numList = Array.ConvertAll<int, string>(countList, i => i.ToString());

        int defaultNum = Convert.ToInt32(Labels["PGM_UseNum"].text);
        int defaultIndex = Array.FindIndex(countList, i => i == defaultNum);
        // The picker opens on the last, largest entry.
        defaultIndex = countList.Length - 1;

        View_DialogStringSelector.Open(numList, Localization.instance["CARDMIX_COUNTDIALOG_TITLE"], (index) => {
            // A negative index means the picker closed without a choice, so the current count
            // stays.
            if (index < 0) {
                return;
            }
            var pastNum = countList[index];
            OnSelectionChange(pastNum);
        }, defaultIndex);
    }

    private void DidTapOk() {
        if (m_didEnd != null) {
            m_didEnd(m_count);
        }
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Passing 0 tells the caller nothing is used; OK passes the chosen count instead.
    /// </summary>
    private void DidTapBack() {
        if (m_didEnd != null) {
            m_didEnd(0);
        }
        GameObject.Destroy(this.gameObject);
    }
}
