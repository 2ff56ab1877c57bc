/*
 * Shows one page of the owner-versus ranking as a scrolling list of rows, with a day switch and a
 * page-skip control at the end of the list. Start waits for Init, then reads the cached ranking
 * list and draws it. Changing the day or page, tapping My Ranking, or a reload all clone the
 * current page settings, change the copy and send a request. Only a response that passes the
 * checks replaces the stored settings and the ranking list and redraws the view. A failed response
 * restores the page-skip control to the page that was last drawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.OwnerVersus;
using PELDETRO.Net;
using RankBonus = PELDETRO.RankBonus;

public class Screen_OwnerVSRanking : MCView, IViewReloadable
{
    public UIList List;
    public UISwitch DaySwitch;
    public GameObject AttentionPanelRoot;
    /// <summary>
    /// Rows per page. It is used to turn the server's page count into the item total the page-skip
    /// control needs.
    /// </summary>
    public const int ITEM_NUM_IN_PAGE = 10;
    private GameObject m_listItemPrefab = null;
    private View_ListItem_PageSkip m_pageSkip = null;
    private RocOwnerVsRankingInfoList m_ro = null;
    private OwnerVersusScreen m_screenData = null;
    private OwnerVSRankingPageInfo m_pageInfo = null;
    /// <summary>
    /// Page-skip index as it was when the list was last drawn, used to undo the control's change
    /// when a request fails.
    /// </summary>
    private int m_prevPageIndex = 0;

    void Awake()
    {
        AttentionPanelRoot.SetActive(false);
    }

    /// <summary>
    /// Removes both event handlers and destroys the page-skip object, which lives on its own and is
    /// not freed with the list.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_pageSkip != null) {
            m_pageSkip.DidChangeEvent -= DidChangePage;
            GameObject.Destroy(m_pageSkip.gameObject);
            m_pageSkip = null;
        }
        DaySwitch.DidChangeEvent -= DidChangeDay;
        base.OnDestroy();
    }

    // - - -
    public void Init(OwnerVersusScreen screenData, OwnerVSRankingPageInfo pageInfo) {
        m_screenData = screenData;
        m_pageInfo = pageInfo;
    }

    // - - -
    IEnumerator Start()
    {
        // Init is called by the controller after the component is added, so drawing waits until
        // the screen data has arrived.
        while (m_screenData == null) {
            yield return null;
        }
        InitInternalLabel();
        InitInternalButton();

        // rebuildだと、TouchActionがapplyされないようなので、それだkつくったのちに、
        // スイッチの設定を地道にやる
        DaySwitch.Switch(m_pageInfo.IsToday, true);
        // The handler is added after the first Switch call, so any change event from that call
        // does not send a request.
        DaySwitch.DidChangeEvent += DidChangeDay;

        // 何回も使いまわさないし、使いおわったらdestroyするのでここでつくっておk
        m_pageSkip = View_ListItem_Raid_PageSkip.Create();
        m_pageSkip.DidChangeEvent += DidChangePage;
        // The first page comes from the network cache that the controller's OnInit request loaded,
        // not from a response handled here.
        m_ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocOwnerVsRankingInfoList] as RocOwnerVsRankingInfoList;
        UpdateDisp();
    }

    private void UpdateDisp()
    {
        Labels["PGM_Sort"].text = m_pageInfo.Filter.ToName();
        Buttons["SortButton"].GetComponent<UIButton>().enabled = false;
        DaySwitch.gameObject.SetActive(m_pageInfo.Filter == OwnerVSRankingPageInfo.FilterType.Normal);

        if (m_pageSkip != null) {
            // Example: TotalNumPage 5 and NumPage 3 give the control 50 items and the 0-based
            // index 2.
            m_pageSkip.Init(ITEM_NUM_IN_PAGE * m_ro.TotalNumPage, m_ro.NumPage - 1);
            // The control is taken out of the list's items before the rebuild and is added again
            // after the rows in UpdateDisp2.
            List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        }

        // Shifts the list aside while it is rebuilt; both exits of UpdateDisp2 shift it back by
        // the same amount.
        List.transform.Translate(3000, 0, 0);
        StartCoroutine("UpdateDisp2");
        return;
    }

    private IEnumerator UpdateDisp2() 
    {
        List.ClearItems(true);
        List.Reposition(true);
        // With no rows, the "no user" panel is shown and the page-skip control is not added again.
        if (m_ro.OwnerRankingInfoList.Length <= 0) {
            SetAttentionPanelToNoUser();
            List.transform.Translate(-3000, 0, 0);
            yield break;
        }

        AttentionPanelRoot.SetActive(false);

        for (int i = 0; i < m_ro.OwnerRankingInfoList.Length; ++i) {
            var item = List.CreateItem(ListItemPrefab).GetComponent<View_ListItem_OwnerVSRanking>();
            item.Init(m_ro.OwnerRankingInfoList[i]);
            item.DidTapBodyEvent += DidTapListItem;
        }

        // スキップ系をつくる
        m_pageSkip.AddListItem(List);
        // Records the page that is now on screen so UpdateConnect can restore it after a failure.
        m_prevPageIndex = m_pageSkip.PageIndex;

        // Waits two frames before the list is moved back and repositioned.
        yield return null;
        yield return null;

        // ポジションが戻ってからのリポジションじゃないと、
        // 数字の描画が崩れてしまう
        List.transform.Translate(-3000, 0, 0);
        List.Reposition(true);
    }

    private void SetAttentionPanelToNoUser()
    {
        AttentionPanelRoot.SetActive(true);
        AttentionPanelRoot.GetComponentInChildren<UILabel>().text = Localization.instance["OWNERVS_RANKING_ATTENTION_NO_USER"];
    }

    private void DidChangePage(View_ListItem_PageSkip sender)
    {
        // 何ページ目か
        var info = m_pageInfo.Clone();
        // The control's index starts at 0 and the request's page at 1, so index 2 asks for page 3.
        info.Index = 1 + sender.PageIndex;
        UpdateConnect(info);
    }

    private void DidChangeDay(UISwitch sender)
    {
        var info = m_pageInfo.Clone();
        info.Index = 1;
        // The left side of the switch stands for today; the page goes back to 1 because the other
        // day's list has different pages.
        info.IsToday = sender.IsLeft;
        UpdateConnect(info);
    }

    private void UpdateConnect(OwnerVSRankingPageInfo pageInfo, System.Action didEnd = null)
    {
        var req = pageInfo.ToNetRequest();
        req.ConnectToServer(res => {
            // The response can arrive after the view is gone, so nothing is touched then.
            if (IsDestroyed) {
                return;
            }

            // Fails when the request errors, when the ranking list is missing from the results, or
            // when CheckUpdateRO rejects it. The stored settings and list then stay as they were.
            if (res.IsError ||
                !res.ResultObjects.Any(i => i.Key == ServerClassCode.RocOwnerVsRankingInfoList) ||
                !CheckUpdateRO(pageInfo, res.ResultObjects.Find(i => i.Key == ServerClassCode.RocOwnerVsRankingInfoList).Value as RocOwnerVsRankingInfoList))
            {
                if (didEnd != null) { didEnd(); }
                m_pageSkip.SetPageIndex(m_prevPageIndex);
                return;
            }

            m_pageInfo = pageInfo;
            // Takes the page number from the server's reply, so after a jump to the player's own
            // page the settings hold that real page. The skip flag is cleared so later clones ask
            // for normal pages.
            m_pageInfo.Index = m_ro.NumPage;
            m_pageInfo.IsSkipToOwnPage = false;
            UpdateDisp();

            if (didEnd != null) { didEnd(); }
        });
    }

    // 自分がいるかどうかチェックする
    private bool CheckUpdateRO(OwnerVSRankingPageInfo pageInfo, RocOwnerVsRankingInfoList ro)
    {
        if (ro == null) { return false; }
        // For a jump to the player's own page, the reply must contain the player's id. If it does
        // not, an error dialog is shown and the current list is kept.
        if (pageInfo.IsSkipToOwnPage) {
            int id = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
            if (!ro.OwnerRankingInfoList.Any(i => i.PlayerId == id)) {
                CommonDialogFactory.CreateSystemWithClose().Init(
                    Localization.instance["OWNERVS_RANKING_ERROR_2"], 
                    () => { 
                        // nop
                    }
                );
                return false;
            }
        }

        m_ro = ro;
        return true;
    }

    public void Reload()
    {
        // Asks again for the page now shown, with the current filter and day.
        var info = m_pageInfo.Clone();
        info.Index = m_ro.NumPage;
        UpdateConnect(info);
    }

    private void DidTapListItem(RocOwnerVsRankingInfo ro)
    {
        // Opens the tapped player's profile. Returning to the ranking builds a new owner-versus
        // controller with the current page settings, so the same page is shown again.
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
            ro.PlayerId, 
            PELDETRO.UserType.PC, 
            UserPageData.Mode.Profile, 
            dg_gotoRanking => {
            OwnerVersusMainSController ctrl = MCScreenController.Create<OwnerVersusMainSController>();
            ctrl.SetBootModeRanking(m_pageInfo);
            YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus(ctrl, dg_gotoRanking);
        }, bSuccess => {
        });
    }

    private void DidTapBonus()
    {
        // The root is hidden while the bonus list is open. The close callback shows it again and
        // redraws from the stored list without sending a request.
        BonusListSController.Open(
            () => { 
                transform.root.gameObject.SetActive(true); 
                UpdateDisp();
            }, 
            RankBonus.Mode.OwnerVS,false);
        transform.root.gameObject.SetActive(false);
    }

    private void DidTapMyRanking()
    {
        var info = m_pageInfo.Clone();
        info.Index = 1;
        // Asks for page 1 with the own-page flag. The server's reply sets the page, and
        // CheckUpdateRO confirms the player is on it.
        info.IsSkipToOwnPage = true;
        UpdateConnect(info);
    }

    private void DidTapFilter()
    {
        if (!OwnerVersusScreen.IsEventTerm) { return; }
    }

    private GameObject ListItemPrefab {
        get {
            // The row prefab is loaded once and reused for every row and redraw.
            if (m_listItemPrefab == null) {
                m_listItemPrefab = Resources.Load("_OwnerVersus/_Ranking/ListItem_OwnerVSRanking") as GameObject;
            }
            return m_listItemPrefab;
        }
    }
}
