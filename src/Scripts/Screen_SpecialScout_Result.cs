/*
 * Shows the outcome of a special scout run. After an effect plays, a single draw shows one card
 * with its detail view and buttons, and a multi draw lists every card between two button sets.
 * Init stores the run and the return callback, then builds the display from the gain-item list in
 * the run's last result. Retry either shows a dialog explaining why the run cannot repeat, or runs
 * it again and rebuilds after freeing memory. Return passes a callback to the owner, and this
 * screen is destroyed only when the owner reports no error.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;

public class Screen_SpecialScout_Result : MCView
{
    public UIList List;
    GameObject m_listItemButtonPrefab;
    GameObject m_listItemMessagePrefab;

    ExecSpecialGacha m_execGacha;
    /// <summary>
    /// Supplied by the owner. It is called on return with a callback that receives true when
    /// refreshing failed.
    /// </summary>
    Action<Action<bool>> m_didEnd;

    /// <summary>
    /// Card detail view reused across retries. It is parked under this object while the list is
    /// cleared.
    /// </summary>
    View_CardDetail m_cardDetailView;

    void Awake()
    {
        // Enabled while this screen exists, and disabled again in OnDestroy.
        View_CardDetail.LastDispState.IsEnable = true;
    }

    //------------------
    protected override void OnDestroy()
    {
        View_CardDetail.LastDispState.IsEnable = false;
        // This screen owns the run object and disposes of it on destroy.
        if (m_execGacha != null)
        {
            m_execGacha.Dispose();
            m_execGacha = null;
        }

        m_listItemButtonPrefab = null;
        m_listItemMessagePrefab = null;

        base.OnDestroy();
    }

    void Update()
    {
        // Keeps the list's parent at x 0 every frame, leaving y and z unchanged.
        Vector3 p = List.transform.parent.localPosition;
        p.x = 0f;
        List.transform.parent.localPosition = p;
    }

    public void Init(ExecSpecialGacha exeGacha, Action<Action<bool>> didEnd )
    {
        m_execGacha = exeGacha;
        m_didEnd = didEnd;
        UpdateDisp();
    }

    void ClearDisp()
    {
        if (m_cardDetailView != null)
        {
            // Moves the detail view back under this screen before the list items are cleared, so
            // InitListItemCard can reuse the same view.
            MCUIManager.AddChild(gameObject, m_cardDetailView.gameObject);
        }

        List.ClearItems();
    }

    void UpdateDisp()
    {
        ClearDisp();

        // Takes the value of the first entry in the last result whose key is the gain-item list
        // code.
        PELDETRO.Net.RocGachaGainItemList ro = m_execGacha.LastResult.Find(i => i.Key == PELDETRO.Net.ServerClassCode.RocGachaGainItemList).Value as PELDETRO.Net.RocGachaGainItemList;

        // エフェクト
        if (m_execGacha.Gacha.ExeCount <= 1)
        {
            // An ExeCount of 0 or 1 plays the single effect and the one-card layout. Larger counts
            // play the eleven effect and the multi-card layout, and each layout is built when its
            // effect calls back.
            GameObject effect = MCUIManager.CreateChild(null, Resources.Load("_BoxGacha/View_BoxGachaEffect") as GameObject);
            effect.AddComponent<View_BoxGachaEffect>().Init(View_BoxGachaEffect.Type.Single, () => StartCoroutine(InitDispOne(ro)));
        }
        else
        {
            GameObject effect = MCUIManager.CreateChild(null, Resources.Load("_BoxGacha/View_BoxGachaEffect") as GameObject);
            effect.AddComponent<View_BoxGachaEffect>().Init(View_BoxGachaEffect.Type.Eleven, () => InitDispEleven(ro));
        }
    }

    IEnumerator InitDispOne(PELDETRO.Net.RocGachaGainItemList ro)
    {
        // Input stays locked until 0.5 seconds after the items are built.
        MCUIManager.SharedInstance.LockInput = true;

        // Order in the list: present message if any, then the card, then bonus message if any.
        InitListItemPresent(ro);
        InitListItemCard(ro);
        InitListItemBonus(ro);
        List.Reposition();

        yield return new WaitForSeconds(0.5f);
        MCUIManager.SharedInstance.LockInput = false;

        DidInitDispCommon();
    }

    void InitListItemCard(PELDETRO.Net.RocGachaGainItemList ro)
    {
        // This layout shows only the first card in the list.
        PELDETRO.OwnPlayerCard ownCard = ro.TotalCardList[0];

        // 詳細表示
        if (m_cardDetailView == null)
        {
            // The view is created once, and later retries reset it with the new card.
            m_cardDetailView = View_CardDetail.Create(ownCard);
        }
        else
        {
            m_cardDetailView.Reset(ownCard);
        }

        GameObject card = List.CreateItem(Resources.Load("_Scout/ListItem_ScoutGetCard") as GameObject).gameObject;
        GameObject cardSet = card.transform.Find("CardSet").gameObject;
        // The detail view is placed under the new item's CardSet child.
        MCUIManager.AddChild(cardSet, m_cardDetailView.gameObject);

        // The card item also carries the Back and Retry buttons.
        MCSimpleView view = InitButton(card);
        view.InitLabel();
        view.Labels["PGM_BackNo"].text = ownCard.PlayerNumber;
        view.Labels["PGM_PlayerName"].text = ownCard.FullName;
        view.Labels["PGM_GetRarity"].text = string.Format("({0})", Card_Ext.GetFullName(ownCard.Rarity));
    }

    void InitListItemPresent(PELDETRO.Net.RocGachaGainItemList ro)
    {
        if (!ro.IsCardToPresent)
        {
            return;
        }
        InitListItemMessage(Localization.instance["SPECIALSCOUT_RESULT_PRESENT"]);
    }

    void InitListItemBonus(PELDETRO.Net.RocGachaGainItemList ro)
    {
        if (!ro.IsHaveBonus)
        {
            return;
        }
        InitListItemMessage(Localization.instance["SPECIALSCOUT_RESULT_BUNUS"]);
    }

    void InitListItemMessage(string message)
    {
        // The prefab is loaded on first use and cached by the ListItemMessagePrefab property.
        GameObject go = List.CreateItem(ListItemMessagePrefab).gameObject;
        MCSimpleView view = go.GetComponent<MCSimpleView>();
        view.InitLabel();
        view.Labels["PGM_message"].text = message;
    }

    void InitDispEleven(PELDETRO.Net.RocGachaGainItemList ro)
    {
        InitListItemPresent(ro);
        InitListItemBonus(ro);
        // Button sets are placed both above and below the card list.
        InitListItemButton();

        InitListItemElevenCard(ro);

        InitListItemButton();
        List.Reposition();

        DidInitDispCommon();
    }

    void InitListItemElevenCard(PELDETRO.Net.RocGachaGainItemList ro)
    {
        foreach (PELDETRO.OwnPlayerCard ownCard in ro.TotalCardList)
        {
            List.CreateItem(View_ListItem_ScoutCardEleven.Prefab).GetComponent<View_ListItem_ScoutCardEleven>().Init(ownCard);
        }
    }
    void InitListItemButton()
    {
        GameObject btnSet = List.CreateItem(ListItemButtonPrefab).gameObject;

        InitButton(btnSet);
    }

    MCSimpleView InitButton(GameObject listItem)
    {
        MCSimpleView view = listItem.GetComponent<MCSimpleView>();
        view.InitButton();

        // Both buttons send their messages to this screen's GameObject.
        view.Buttons["Back"].GetComponent<UIButtonMessageOnDragPanel>().target = gameObject;
        view.Buttons["Retry"].GetComponent<UIButtonMessageOnDragPanel>().target = gameObject;

        return view;
    }

    void DidInitDispCommon()
    {
        Dialog_SecretaryWishAchievement.DispIfNecessary(() => { });
    }

    void DidTapRetry()
    {
        // When the run cannot repeat, a dialog is chosen by gacha type, time-limited kind and the
        // run's exec type, and no run is started.
        if (!m_execGacha.IsCanRun)
        {
            PELDETRO.Gacha gacha = m_execGacha.Gacha;

            switch (gacha.Type)
            {
                case PELDETRO.GachaType.SP_ONE_ELEVEN:
                    Dialog_LackOfSP.Create();
                    break;

                case PELDETRO.GachaType.TIME_LIMITED:
                    if (gacha.IsTimesLimited)
                    {
                        CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SPECIALSCOUT_TIMES_LIMIT_ERROR"], null);
                    }
                    else if (gacha.TimeLimitedType == PELDETRO.GachaTimeLimitedType.Point)
                    {
                        Dialog_LackOfSP.Create();
                    }
                    else
                    {
                        DispDialogLackOfTicket(gacha);
                    }
                    break;

                default:
                    // For point runs, the times-limited YC type shows the limit error when limited
                    // and the YC shortage otherwise. Other types show an error naming their
                    // PointType, unless that type is YC.
                    if (m_execGacha.Type == ExecSpecialGacha.ExecType.Point)
                    {
                        if (gacha.Type == PELDETRO.GachaType.YC_TIMES_LIMITED)
                        {
                            if (gacha.IsTimesLimited)
                            {
                                CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SPECIALSCOUT_TIMES_LIMIT_ERROR"], null);
                            }
                            else
                            {
                                Dialog_LackOfYC.Create().Init(Localization.instance["SPECIALSCOUT_ERROR_2"], null);
                            }
                        }
                        else
                        {
                            if (gacha.PointType != PELDETRO.GachaPointType.YC)
                            {
                                CommonDialogFactory.CreateSystemWithClose().Init(string.Format(Localization.instance["SPECIALSCOUT_ERROR_4"], gacha.PointType.ToString()), null);
                            }
                            else
                            {
                                Dialog_LackOfYC.Create().Init(Localization.instance["SPECIALSCOUT_ERROR_2"], null);
                            }
                        }
                    }
                    else
                    {
                        DispDialogLackOfTicket(gacha);
                    }
                    break;
            }
            return;
        }

        // The screen shifts 600 units left while the request runs. Failure shifts it back at once,
        // and success shifts it back at the end of PlayEffect.
        transform.Translate(-600f, 0f, 0f);
        m_execGacha.RunNext(delegate(bool bSuccess)
        {
            if (IsDestroyed)
            {
                return;
            }

            if (bSuccess)
            {
                MCUIManager.SharedInstance.LockInput = true;
                StartCoroutine(PlayEffect());
            }
            else
            {
                transform.Translate(600f, 0f, 0f);
            }
        });
    }

    IEnumerator PlayEffect()
    {
        // Frees memory the same way ExecResult does before the new result is shown.
        ClearDisp();
        YTSApp.SharedInstance.CardAssets.ClearMemCache(false);
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        yield return null;

        UpdateDisp();
        yield return null;

        transform.Translate(600f, 0f, 0f);
        MCUIManager.SharedInstance.LockInput = false;
    }

    static void DispDialogLackOfTicket(PELDETRO.Gacha gacha)
    {
        // Ticket-only and time-limited scouts get a closable system message. All others get a
        // yes/no dialog, where yes opens the purchase dialog.
        if (gacha.Type == PELDETRO.GachaType.TICKET_ONLY || gacha.Type == PELDETRO.GachaType.TIME_LIMITED)
        {
            View_DialogClose dialog = CommonDialogFactory.CreateSystemWithClose();
            dialog.Init(Localization.instance["SECRETSCOUT_ERROR_3"], delegate()
            {
                UnityEngine.Object.Destroy(dialog.gameObject);
            });
            return;
        }

        GameObject go = UnityEngine.Object.Instantiate(Resources.Load("_Common/_Purchase/Dialog_LackOfTicket")) as GameObject;
        View_DialogYesNo dialog2 = go.GetComponent<View_DialogYesNo>();
        dialog2.Init(string.Empty);
        dialog2.DidTapYesEvent += delegate()
        {
            UnityEngine.Object.Destroy(dialog2.gameObject);
            Dialog_Purchase.Open(() => { }, null);
        };
        dialog2.DidTapNoEvent += delegate()
        {
            UnityEngine.Object.Destroy(dialog2.gameObject);
        };
    }

    void DidTapReturn()
    {
        // This screen is destroyed only when the owner reports no error. On error it stays open.
        m_didEnd(delegate(bool bError)
        {
            if (!bError)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        });
    }

    /// <summary>
    /// Loaded on first use and cached in m_listItemButtonPrefab.
    /// </summary>
    GameObject ListItemButtonPrefab
    {
        get
        {
            if (m_listItemButtonPrefab == null)
            {
                m_listItemButtonPrefab = Resources.Load("_Scout/ListItem_ScoutButtonSet") as GameObject;
            }
            return m_listItemButtonPrefab;
        }
    }

    GameObject ListItemMessagePrefab
    {
        get
        {
            if (m_listItemMessagePrefab == null)
            {
                m_listItemMessagePrefab = Resources.Load("_Scout/ListItem_ScoutMessage") as GameObject;
            }
            return m_listItemMessagePrefab;
        }
    }
}
