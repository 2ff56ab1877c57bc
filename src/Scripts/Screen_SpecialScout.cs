/*
 * Shows a swipeable row of special scout banners and, below it, a body list built for whichever
 * banner is centered: a header item, an execute button, recent winners, rates and a note. Start
 * waits until Init supplies the data, builds the banners centered on the requested ID, then fills
 * the body. Update rebuilds the body when the banner spring has stopped on a different banner.
 * Each rebuild locks input and the dock buttons until it finishes, and m_bUpdateBodyList blocks
 * overlapping rebuilds. Running a scout moves this screen 500 units up and opens the result
 * screen, whose return callback refreshes the data and restores this view.
 */
using PELDETRO;
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class Screen_SpecialScout : MCView
{
    /// <summary>
    /// Caps how many winner log entries UpdateUserLogListItem adds, even when the gacha reports
    /// more.
    /// </summary>
    const int DISP_USER_LOG_NUM = 10;

    public UIList BannerList;
    public UIList BodyList;
    public GameObject DetailCardAnchor;

    UIDraggablePanel m_bannerDragPanel;
    UICenterOnChildEx m_centerOnChild;
    SpringPanel m_springPanel;
    /// <summary>
    /// Banner the body list was last built for. Update compares it with the centered banner to
    /// detect a swipe, and IsCanExecGacha reads it.
    /// </summary>
    GameObject m_nowCenterObj;

    /// <summary>
    /// Set while a body rebuild is running, so repeat calls from Update or the result callback
    /// return at once until UpdateBodyListEx clears it.
    /// </summary>
    bool m_bUpdateBodyList;
    /// <summary>
    /// Button item of the current body. It is null while the body is cleared or being rebuilt, and
    /// Update skips change detection during that time.
    /// </summary>
    View_ListItem_ScoutButtonBase m_listItemButton;

    /// <summary>
    /// Stays null until Init is called, and Start polls it, so nothing is built before Init runs.
    /// </summary>
    SpecialScoutData m_commonData = null;
    /// <summary>
    /// ID of the banner to center on first display. If no entry has this ID, the first banner is
    /// used.
    /// </summary>
    int m_firstViewID = 0;

    //-----------------------
    protected override void OnDestroy()
    {
        m_listItemButton = null;
        base.OnDestroy();
    }
    void Awake()
    {
        InitInternalSprite();
        // The background stays hidden until InitDisp enables it.
        Sprites["MainBG"].enabled = false;
    }

    public void Init(SpecialScoutData commonData, int firstViewID)
    {
        m_commonData = commonData;
        m_firstViewID = firstViewID;
    }

    IEnumerator Start()
    {
        while (m_commonData == null)
        {
            yield return null;
        }

        // The drag panel is found among the banner list's parents, and the centering component
        // among its children.
        m_bannerDragPanel = NGUITools.FindInParents<UIDraggablePanel>(BannerList.gameObject);
        m_centerOnChild = BannerList.gameObject.GetComponentInChildren<UICenterOnChildEx>();

        //一瞬見えてしまうので、取り敢えず、見えないところに移動
        transform.Translate(0f, 500f, 0f);

        InitInternalSprite();
        // Waits for the banners to be built and recentered so that centeredObject is set before
        // the body is built from it.
        yield return StartCoroutine(CreateBannerList(true));
        UpdateBodyList(m_centerOnChild.centeredObject);

        StartCoroutine(InitDisp());
    }

    IEnumerator InitDisp()
    {
        Sprites["MainBG"].enabled = true;
        // LockInputがはずされるまで待つ
        while (MCUIManager.SharedInstance.LockInput)
        {
            yield return null;
        }
        // もとの場所に移動
        transform.Translate(0f, -500f, 0f);

        // 初回本日のカード表示
        PELDETRO.FirstDescriptHelper.CheckDisp(PELDETRO.FirstDescriptType.SpecialScout, gameObject);
    }

    IEnumerator CreateBannerList(bool bFirstView = false)
    {
        int centerIndex = 0;
        if (bFirstView)
        {
            // FindIndex returns -1 when no entry matches, and the next line turns that into index
            // 0.
            centerIndex = Array.FindIndex(m_commonData.List, i => i.ID == m_firstViewID);
            centerIndex = centerIndex < 0 ? 0 : centerIndex;
        }

        BannerList.ClearItems();

        GameObject prefab = Resources.Load("_Scout/ListItem_ScoutBanner", typeof(GameObject)) as GameObject;
        for (int i = 0; i < m_commonData.List.Length; i++)
        {
            View_ListItem_ScoutBanner listItem = BannerList.CreateItem(prefab).GetComponent<View_ListItem_ScoutBanner>();
            listItem.Init(m_commonData, i);
            if (i == centerIndex)
            {
                m_nowCenterObj = listItem.gameObject;
                // Only the centered banner loads its image with no delay. The others load after
                // the recenter, with staggered delays.
                listItem.LoadImg(0f);
            }
        }
        BannerList.Reposition();

        // The first move cancels the panel's current x position, and the second shifts it 540
        // units per banner. For example, centerIndex 2 shifts it by -1080.
        m_bannerDragPanel.MoveRelative(new Vector3(-1f * m_bannerDragPanel.transform.position.x, 0f, 0f));
        m_bannerDragPanel.MoveRelative(new Vector3(-540f * centerIndex, 0f, 0f));

        // Waits one tenth of a second after the reposition and moves before recentering on the
        // chosen banner.
        yield return new WaitForSeconds(0.1f);
        m_centerOnChild.Recenter(m_nowCenterObj, 8f);

        // Each other banner waits 0.8 seconds per index, so index 3 waits 2.4 seconds. Walking the
        // list backwards does not change these delays.
        for (int i = BannerList.Items.Count -1; i >= 0; i--)
        {
            UIListItem item = BannerList.Items[i];
            if (item.gameObject != m_nowCenterObj)
            {
                item.GetComponent<View_ListItem_ScoutBanner>().LoadImg(i * 0.8f);
            }
        }
    }

    void ClearBodyList()
    {
        BodyList.ClearItems();
        m_listItemButton = null;
    }
    void UpdateBodyList(GameObject centerObj)
    {
        // A rebuild is already running, so this call is ignored. Update calls again on a later
        // frame if the center still differs.
        if (m_bUpdateBodyList)
        {
            return;
        }

        m_nowCenterObj = centerObj;
        m_bUpdateBodyList = true;
        // Input and the dock buttons are released at the end of UpdateBodyListEx.
        MCUIManager.SharedInstance.LockInput = true;
        Dock.SharedInstance.IsEnableButton = false;

        // アニメーションがかかるため一瞬キャラが見えるようになるので見えないようにする
        BodyList.transform.parent.parent.Translate(0f, 500f, 0f);
        ClearBodyList();
        // Stopping by name cancels any earlier run that was started by name before a new one
        // begins.
        StopCoroutine("UpdateBodyListEx");
        StartCoroutine("UpdateBodyListEx");
    }

    IEnumerator UpdateBodyListEx()
    {
        yield return new WaitForSeconds(0.1f);

        // Null means nothing is centered, or the centered banner's ID is no longer in
        // m_commonData.List.
        PELDETRO.IGacha gacha = GetCenterObjGachaInfo();
        if (gacha == null)
        {
            // 一回本日のカード終了状態にする
            m_centerOnChild.centeredObject.transform.Translate(new Vector3(500, 0, 0));
            // Clearing the center makes the Recenter below choose a banner from the rebuilt list.
            m_centerOnChild.centeredObject = null;

            // リストを作り直してもう一度
            yield return StartCoroutine(CreateBannerList());
            yield return null;
            m_centerOnChild.Recenter();
            m_nowCenterObj = m_centerOnChild.centeredObject;
            gacha = GetCenterObjGachaInfo();
        }

        // The body items appear in this order: header and button, winner log, rates, then note.
        UpdateButtonListItem(gacha);
        UpdateUserLogListItem(gacha);
        UpdateBodyRate(gacha);
        UpdateBodyNote(gacha);
        BodyList.Reposition();
        
        //次のフレームに反映
        yield return null;
        // Setting the local position to zero undoes the 500-unit offset that UpdateBodyList
        // applied before the rebuild.
        BodyList.transform.parent.parent.localPosition = Vector3.zero;

        MCUIManager.SharedInstance.LockInput = false;
        Dock.SharedInstance.IsEnableButton = true;
        m_bUpdateBodyList = false;
    }

    private PELDETRO.IGacha GetCenterObjGachaInfo()
    {
        if (m_nowCenterObj == null)
        {
            return null;
        }

        // Looks up the entry by ID in the current list, not the banner's own Gacha object, so data
        // refreshed by UpdateList is used.
        int id = m_nowCenterObj.GetComponent<View_ListItem_ScoutBanner>().Gacha.ID;
        return Array.Find(m_commonData.List, i => i.ID == id);
    }

    void UpdateButtonListItem(PELDETRO.IGacha gacha)
    {
        UIListItem listItem = null;
        // Each case adds two items: a header (lineup or tickets prefab) and a button prefab whose
        // component type matches the gacha type. The header is set up after the switch.
        switch (gacha.Type)
        {
            case PELDETRO.GachaType.SP_ONE_ELEVEN:
                listItem = BodyList.CreateItem(Resources.Load("_Scout/ListItem_ScoutLineUp") as GameObject);
                View_ListItem_ScoutButtonSP button = BodyList.CreateItem(Resources.Load("_Scout/ListItem_SpecialScoutButtonSP") as GameObject).GetComponent<View_ListItem_ScoutButtonSP>();
                // The button runs a scout through WillOpenCloseResult, and asks IsCanExecGacha
                // whether the banner has settled in the center.
                button.Init(gacha as PELDETRO.SPGacha, WillOpenCloseResult, IsCanExecGacha);
                m_listItemButton = button;
                break;
            case PELDETRO.GachaType.TICKET_ONLY:
                listItem = BodyList.CreateItem(Resources.Load("_Scout/ListItem_ScoutTickets") as GameObject);
                View_ListItem_ScoutButton button2 = BodyList.CreateItem(Resources.Load("_Scout/ListItem_SpecialScoutButtonTicket") as GameObject).GetComponent<View_ListItem_ScoutButton>();
                button2.Init(gacha as PELDETRO.Gacha, WillOpenCloseResult, IsCanExecGacha);
                m_listItemButton = button2;
                break;

            case PELDETRO.GachaType.YC_TIMES_LIMITED:
                listItem = BodyList.CreateItem(Resources.Load("_Scout/ListItem_ScoutLineUp") as GameObject);
                View_ListItem_ScoutButton button3 = BodyList.CreateItem(Resources.Load("_Scout/ListItem_SpecialScoutButtonLimit") as GameObject).GetComponent<View_ListItem_ScoutButton>();
                button3.Init(gacha as PELDETRO.Gacha, WillOpenCloseResult, IsCanExecGacha);
                m_listItemButton = button3;
                break;

            case PELDETRO.GachaType.TIME_LIMITED:
                // For time-limited scouts the header depends on the time-limited kind: the tickets
                // prefab for Ticket, and the lineup prefab for any other kind.
                if ((gacha as PELDETRO.Gacha).TimeLimitedType == PELDETRO.GachaTimeLimitedType.Ticket)
                {
                    listItem = BodyList.CreateItem(Resources.Load("_Scout/ListItem_ScoutTickets") as GameObject);
                }
                else
                {
                    listItem = BodyList.CreateItem(Resources.Load("_Scout/ListItem_ScoutLineUp") as GameObject);
                }
                View_ListItem_ScoutButton button4 = BodyList.CreateItem(Resources.Load("_Scout/ListItem_SpecialScoutButtonWithTimeLimit") as GameObject).GetComponent<View_ListItem_ScoutButton>();
                button4.Init(gacha as PELDETRO.Gacha, WillOpenCloseResult, IsCanExecGacha);
                m_listItemButton = button4;
                break;

            default:
                // Gachas with no ticket type get the lineup header and the plain button. All
                // others get the tickets header and the ticket button.
                bool isCreateLineup = gacha.TicketType == PELDETRO.GachaTicketType.None;
                if (!isCreateLineup)
                {
                    listItem = BodyList.CreateItem(Resources.Load("_Scout/ListItem_ScoutTickets") as GameObject);
                }
                else
                {
                    listItem = BodyList.CreateItem(Resources.Load("_Scout/ListItem_ScoutLineUp") as GameObject);
                }
                string resName = isCreateLineup ? "ListItem_SpecialScoutButton" : "ListItem_SpecialScoutButtonWithTicket";
                View_ListItem_ScoutButton button5 = BodyList.CreateItem(Resources.Load("_Scout/" + resName) as GameObject).GetComponent<View_ListItem_ScoutButton>();
                button5.Init(gacha as PELDETRO.Gacha, WillOpenCloseResult, IsCanExecGacha);
                m_listItemButton = button5;
                break;
        }

        if (listItem != null)
        {
            // Both header prefabs are read as View_ListItem_ScoutTickets, and a lineup tap on the
            // header goes to DispLineUp.
            View_ListItem_ScoutTickets ticketDisp = listItem.GetComponent<View_ListItem_ScoutTickets>();
            ticketDisp.Init(gacha);
            ticketDisp.DidTapLineUpDelegate = DispLineUp;
        }
    }

    void UpdateUserLogListItem(PELDETRO.IGacha gacha)
    {
        // Ticket-only scouts show no winner log.
        if (gacha.Type == PELDETRO.GachaType.TICKET_ONLY)
        {
            return;
        }

        PELDETRO.Net.RocGachaPrizeWinner[] userLogArray = gacha.GetUserLog;
        if (userLogArray.Length <= 0)
        {
            return;
        }

        GameObject prefab = Resources.Load("_Scout/ListItem_ScoutCard", typeof(GameObject)) as GameObject;
        // Adds at most DISP_USER_LOG_NUM cards. With 25 entries 10 cards are made; with 4 entries
        // only 4 are made.
        for (int i = 0; i < DISP_USER_LOG_NUM; i++)
        {
            if (i >= userLogArray.Length)
            {
                break;
            }
            BodyList.CreateItem(prefab).GetComponent<View_ListItem_ScoutCard>().Init(userLogArray[i], null);
        }
    }

    void UpdateBodyRate(PELDETRO.IGacha gacha)
    {
        if (!gacha.IsDispGachaRate)
        {
            return;
        }

        // View_ListItem_RaritySpecial.Create chooses the prefab for each gacha, and the created
        // item is then set up with the same gacha.
        GameObject prefab = View_ListItem_RaritySpecial.Create(gacha);
        BodyList.CreateItem(prefab).GetComponent<View_ListItem_RaritySpecial>().Init(gacha);
    }

    void UpdateBodyNote(PELDETRO.IGacha gacha)
    {
        // Both limited types get the times-limit note key, and every other type gets the normal
        // one.
        string langKey = gacha.Type == PELDETRO.GachaType.YC_TIMES_LIMITED || gacha.Type == PELDETRO.GachaType.TIME_LIMITED ? "SPECIALSCOUT_NOTE_TIMES_LIMIT" : "SPECIALSCOUT_NOTE_NORMAL";

        GameObject prefab = Resources.Load("_Scout/ListItem_ScoutNotes", typeof(GameObject)) as GameObject;
        UIListItem listItem = BodyList.CreateItem(prefab);

        // Only the first label named PGM_Notes gets the localized text.
        foreach (UILabel label in listItem.gameObject.GetComponentsInChildren<UILabel>())
        {
            if (label.name == "PGM_Notes")
            {
                label.text = Localization.instance[langKey];
                break;
            }
        }
    }

    void WillOpenCloseResult(ExecSpecialGacha exeGacha)
    {
        // Input stays locked until ExecResult has cleared the body and released memory.
        MCUIManager.SharedInstance.LockInput = true;
        StartCoroutine(ExecResult(exeGacha));
    }

    IEnumerator ExecResult(ExecSpecialGacha exeGacha)
    {
        // Clearing the body sets m_listItemButton to null, so Update stops reacting to the banner
        // while the result screen is open.
        ClearBodyList();

        transform.Translate(0f, 500f, 0f);
        DetailCardAnchor.SetActive(false);
        // Drops cached card assets and unused resources, then waits one frame, before the result
        // screen is created.
        YTSApp.SharedInstance.CardAssets.ClearMemCache(false);
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        yield return null;
        MCUIManager.SharedInstance.LockInput = false;

        GameObject go = MCUIManager.CreateChild(transform.parent.gameObject, Resources.Load("_Scout/Screen_SpecialScout_Result") as GameObject);
        // The result screen passes a callback on return. This handler refreshes the common data,
        // then reports true on error or if this screen is gone, and false after rebuilding the
        // body and restoring the view.
        go.GetComponent<Screen_SpecialScout_Result>().Init(exeGacha, delegate(Action<bool> callback)
        {
            // If this screen is already destroyed, the result screen's callback is not called.
            if (IsDestroyed)
            {
                return;
            }

            m_commonData.UpdateList(this, delegate(bool bError)
            {
                if (IsDestroyed || bError)
                {
                    callback(true);
                    return;
                }

                UpdateBodyList(m_centerOnChild.centeredObject);
                callback(false);
                // Undoes the 500-unit move made in ExecResult and shows the detail card anchor
                // again.
                transform.Translate(0f, -500f, 0f);
                DetailCardAnchor.SetActive(true);
            });
        });
    }

    bool IsCanExecGacha()
    {
        // A scout can run only while a banner is selected and its item reports that it sits in the
        // center.
        return m_nowCenterObj != null && m_nowCenterObj.GetComponent<UIListItemInfinityLoop>().IsInCenter;
    }

    void DispLineUp(PELDETRO.IGacha gacha)
    {
        // The whole root hierarchy is hidden while the lineup screen is open. The close callback
        // shows it again and reloads the winner icons.
        transform.root.gameObject.SetActive(false);
        GachaLineupSController.Open(
            gacha.ID,
            delegate()
            {
                transform.root.gameObject.SetActive(true);
                ReloadSmallCardAll();
            },
            PELDETRO.GachaLineup.GachaLineupType.Normal,
            0
        );
    }

    void ReloadSmallCardAll()
    {
        // Passing true also finds winner cards under inactive objects.
        View_ListItem_ScoutCard[] userLogs = BodyList.GetComponentsInChildren<View_ListItem_ScoutCard>(true);
        foreach (View_ListItem_ScoutCard userLog in userLogs)
        {
            userLog.ReloadIcon();
        }
    }

    void Update()
    {
        // No body has been built yet, or a rebuild is in progress.
        if (m_listItemButton == null)
        {
            return;
        }

        if (m_bannerDragPanel == null)
        {
            return;
        }

        // The spring component is fetched lazily and cached once it is found.
        if (m_springPanel == null)
        {
            m_springPanel = m_bannerDragPanel.GetComponent<SpringPanel>();
        }

        // CenterObjがかわったらSpecialScout情報再作成
        if (m_springPanel != null && !m_springPanel.enabled && m_centerOnChild.centeredObject != m_nowCenterObj)
        {
            // A rebuild happens only after the spring has stopped, so dragging across several
            // banners triggers one rebuild, not one per banner.
            UpdateBodyList(m_centerOnChild.centeredObject);
        }
    }

    //=============================
    void DidTapCursorR()
    {
        DidTapCursor(1);
    }
    void DidTapCursorL()
    {
        DidTapCursor(-1);
    }

    void DidTapCursor(int addIndex)
    {
        UIListItem centerItem = m_centerOnChild.centeredObject.GetComponent<UIListItem>();
        int nowIndex = BannerList.Items.FindIndex(i => i == centerItem);

        // The index wraps around. With 5 banners, index 4 plus 1 gives (4+1+5)%5 = 0, and index 0
        // minus 1 gives 4.
        int index = (nowIndex + addIndex + BannerList.Items.Count) % BannerList.Items.Count;
        m_centerOnChild.centeredObject = BannerList.Items[index].gameObject;
        MCUIManager.SharedInstance.LockInput = true;
        // Input stays locked for 1.4 seconds, then the Invoke by name calls DidTapCursourEnd to
        // release it.
        Invoke("DidTapCursourEnd", 1.4f);

    }
    void DidTapCursourEnd()
    {
        MCUIManager.SharedInstance.LockInput = false;
    }
}
