/*
 * Ranking list view for the burst event. After Init it builds the page-skip control, takes the
 * ranking list from the net cache and draws one row per entry, with a separate prefab for the
 * player's own or friends' rows. Page changes, HUD reloads and the my-ranking button all go
 * through UpdateConnect, which keeps a new list only when it is valid and otherwise puts the
 * page-skip control back. m_pageInfo follows the page actually shown, so reloads and returns from
 * a profile reopen it.
 */
using PELDETRO;
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using PELDETRO.Burst;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;
using RankBonus = PELDETRO.RankBonus;

public class Screen_BurstMainRanking : MCView, IViewReloadable
{
    public UIList List;
    public GameObject AttentionPanelRoot;
    
    private GameObject m_listItemPrefab;
    private GameObject m_listItemOwnPrefab;
    
    private View_ListItem_PageSkip m_pageSkip;

    private BurstMainScreen m_screenData;
    private BurstMainRankingPageInfo m_pageInfo;
    
    private RocAbExpRankingInfoList m_ro;
    /// <summary>
    /// Zero-based page-skip index of the last page drawn, used to undo the control after a failed
    /// page request.
    /// </summary>
    private int m_prevPageIndex;

    protected override void OnDestroy()
    {
        if(m_pageSkip != null)
        {
            m_pageSkip.DidChangeEvent -= this.DidChangePage;
            UnityEngine.Object.Destroy(m_pageSkip.gameObject);
            m_pageSkip = null;
        }
        base.OnDestroy();
    }

    private void Awake()
    {
        AttentionPanelRoot.SetActive(false);
    }

    public void Init(BurstMainScreen screenData, BurstMainRankingPageInfo pageInfo)
    {
        this.m_screenData = screenData;
        this.m_pageInfo = pageInfo;
    }
    
    private IEnumerator Start()
    {
        // Init may come after Start; nothing is built until both screen data and page info are
        // set.
        while(m_screenData == null || m_pageInfo == null)
            yield return null;
        
        InitInternalLabel();
        InitInternalButton();
        
        m_pageSkip = View_ListItem_PageSkip.Create();
        m_pageSkip.DidChangeEvent += DidChangePage;

        m_ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocAbExpRankingInfoList] as RocAbExpRankingInfoList;
        this.UpdateDisp();
    }

    private void UpdateDisp()
    {
        if(m_ro == null)  return;

        if(m_pageSkip != null)
        {
            // The second argument is the current page as a zero-based index, since NumPage counts
            // from 1.
            m_pageSkip.Init(10 * m_ro.TotalNumPage, m_ro.NumPage - 1);
            // The page-skip row is taken out of the items before clearing and added back after the
            // new rows, so the same control is reused on each redraw.
            this.List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
        }
        this.List.ClearItems(true);
        this.List.Reposition(true);
        
        // With no entries the attention panel reports that there are no users, and the page-skip
        // row is not added back.
        if(m_ro.AbExpRankingInfoList.Length <= 0)
        {
            this.SetAttentionPanelToNoUser();
            return;
        }
        AttentionPanelRoot.SetActive(false);

        foreach(RocAbExpRankingInfo item in m_ro.AbExpRankingInfoList)
        {
            GameObject prefab = YTSApp.SharedInstance.MyUser.IsOwnOrFriend(item.PlayerId) ? ListItemOwnPrefab : ListItemPrefab;
            
            var obj = this.List.CreateItem(prefab).GetComponent<View_ListItem_BurstMainRanking>();
            obj.Init(item);
            obj.DidTapBodyEvent += DidTapListItem;
        }

        if(m_pageSkip != null)
        {
            m_pageSkip.AddListItem(List);
            // Recorded only after a full redraw, so a failed request later restores the page that
            // was really shown.
            m_prevPageIndex = m_pageSkip.PageIndex;
        }
        this.List.Reposition(true);
    }
    
    private void SetAttentionPanelToNoUser()
    {
        AttentionPanelRoot.SetActive(true);
        Labels["PGM_AttentionText"].text = Localization.instance["BURST_MAIN_RANKING_ATTENTION_NO_USER"];
    }

    //--------------------

    private void DidChangePage(View_ListItem_PageSkip sender)
    {
        BurstMainRankingPageInfo newPageInfo = m_pageInfo.Clone();
        // Converts the zero-based control index to a one-based page number: index 2 requests page
        // 3.
        newPageInfo.Index = 1 + sender.PageIndex;
        this.UpdateConnect(newPageInfo);
    }

    private void UpdateConnect(BurstMainRankingPageInfo pageInfo, Action didEnd = null)
    {
        if(pageInfo == null || m_ro == null)  return;
        
        ReqApiGetAbExpRankingInfo req = pageInfo.ToNetRequest();
        req.ConnectToServer(res =>
        {
            if(IsDestroyed)  return;
            
            // An error, a reply without a ranking list, or a list CheckUpdateRO rejects all keep
            // the old list and move the page-skip control back to m_prevPageIndex.
            if(res.IsError || !res.ResultObjects.Any(i => i.Key == ServerClassCode.RocAbExpRankingInfoList) ||
                !CheckUpdateRO(pageInfo as BurstMainRankingPageInfo, res.ResultObjects.Find(i => i.Key == ServerClassCode.RocAbExpRankingInfoList).Value as RocAbExpRankingInfoList))
            {
                if(didEnd != null)
                    didEnd();
                m_pageSkip.SetPageIndex(this.m_prevPageIndex);
                return;
            }
            
            m_pageInfo = pageInfo;
            // The page number is taken from the reply, which CheckUpdateRO has just stored in
            // m_ro: asking for page 1 with the skip flag and getting NumPage 7 stores page 7 with
            // the flag cleared.
            m_pageInfo.Index = m_ro.NumPage;
            m_pageInfo.IsSkipToOwnPage = false;
            this.UpdateDisp();
            
            if(didEnd != null)
                didEnd();
        });
    }
    
    private bool CheckUpdateRO(BurstMainRankingPageInfo pageInfo, RocAbExpRankingInfoList ro)
    {
        if(ro == null)  return false;
        
        if(pageInfo.IsSkipToOwnPage)
        {
            int myPlayerId = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
            
            // When jumping to the player's own page, a reply that does not contain the player is
            // refused with an error dialog and the old list stays.
            if(!ro.AbExpRankingInfoList.Any(i => i.PlayerId == myPlayerId))
            {
                CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["BURST_MAIN_RANKING_ERROR_2"],
                    () => { /* 閉じる */ });
                return false;
            }
        }
        
        m_ro = ro;
        return true;
    }
    
    public void Reload()
    {
        BurstMainRankingPageInfo newPageInfo = m_pageInfo.Clone();
        // Requests the page currently shown again; the skip flag is copied from m_pageInfo as it
        // is.
        newPageInfo.Index = m_ro.NumPage;
        UpdateConnect(newPageInfo);
    }
    
    private void DidTapMyRanking()
    {
        BurstMainRankingPageInfo newPageInfo = m_pageInfo.Clone();
        newPageInfo.Index = 1;
        newPageInfo.IsSkipToOwnPage = true;
        UpdateConnect(newPageInfo);
    }

    private void DidTapListItem(RocAbExpRankingInfo ro)
    {
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(ro.PlayerId, UserType.PC, UserPageData.Mode.Profile, callback =>
        {
            var sc = MCScreenController.Create<BurstMainSController>();
            // Returning from the profile rebuilds the burst main screen straight onto the ranking
            // page last shown.
            sc.SetBootModeRanking(m_pageInfo);
            YTSScreenNavigator.SharedInstance.GoToSceneBurstMain(sc, callback);
        }, bSuccess =>
        {
        });
    }

    private void DidTapBonus()
    {
        MyRankSController.Open(
            () =>
            {
                this.transform.root.gameObject.SetActive(true);
                this.UpdateDisp();
            },
            RankBonus.Mode.Burst,
            () => CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["MY_RANK_ERROR"], () =>
                    YTSScreenNavigator.SharedInstance.GoToSceneMypage(bSuccess => { }))
        );
        // The whole UI root is hidden while the rank screen is open; the close callback shows it
        // again and redraws.
        this.transform.root.gameObject.SetActive(false);
    }

    private GameObject ListItemPrefab
    {
        get
        {
            // Each prefab is loaded on first use and then kept.
            if(m_listItemPrefab == null)
                m_listItemPrefab = Resources.Load("_BurstMain/_Ranking/ListItem_BurstMainRanking") as GameObject;
            return m_listItemPrefab;
        }
    }
    
    private GameObject ListItemOwnPrefab
    {
        get
        {
            if(m_listItemOwnPrefab == null)
                m_listItemOwnPrefab = Resources.Load("_BurstMain/_Ranking/ListItem_BurstMainRankingOwn") as GameObject;
            return m_listItemOwnPrefab;
        }
    }
}
