/*
 * Builds one row of the user's player card list and manages the one shared option row that opens
 * beneath it. A factory creates a simple, detail or skill variant from a CardFilter. Init stores
 * the player and fills in the labels, and Start waits for that player before it loads the small
 * card asynchronously. Tapping the option button inserts the static option row right after this
 * item and opens it. While the row is open, this item's RepositionList stays subscribed to
 * DoingOpenEvent. A second tap, or another item opening the row, closes it. The row's own button
 * stays disabled while its option is open, and the stored flags are applied again on every
 * OnEnable.
 */
using PELDETRO;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ユーザー選手リストのListItem.
/// </summary>
[RequireComponent(typeof(View_PlayerInfo))]
public class View_ListItem_Player_Base : MCView
{
    public GameObject CardAnchor;
    /// <summary>
    /// Called with this row's player on a click that did not start a drag.
    /// </summary>
    public Action<OwnPlayerCard> DidTap;
    
    /// <summary>
    /// このリストで管理するオーナー選手カード情報.
    /// </summary>
    protected OwnPlayerCard m_player;
    /// <summary>
    /// 表示している小カード
    /// </summary>
    protected CardSmall m_card;
    /// <summary>
    /// タップチェックマークの表示切替フラグ.
    /// </summary>
    protected bool m_bEnableDispCheck;
    /// <summary>
    /// ボタンオプションの表示切替フラグ.
    /// </summary>
    protected bool m_bEnableDispOption;
    /// <summary>
    /// オプション表示状態.
    /// </summary>
    protected bool m_bOpenOption;
    /// <summary>
    /// オプション表示待ち状態.
    /// </summary>
    protected bool m_bWaitOpenOption;
    /// <summary>
    /// リストアイテム本体を押下可にするかどうか.
    /// </summary>
    protected bool m_bEnableBodyButton = true;
    
    /// <summary>
    /// オプションのリストアイテム.
    /// </summary>
    protected static UIListItem OptionListItem;
    
    /// <summary>
    /// Simple and Detail use the same prefab with a different detail flag, and Skill uses its own
    /// prefab; any other mode returns null.
    /// </summary>
    public static View_ListItem_Player_Base CreateByCardFilter(CardFilter filter)
    {
        View_ListItem_Player_Base item = null; 
        var isDetail = (filter.PlayerInfoViewSelector == CardFilter.PlayerInfoViewMode.Detail);
        switch (filter.PlayerInfoViewSelector)
        {
            case CardFilter.PlayerInfoViewMode.Simple:
            case CardFilter.PlayerInfoViewMode.Detail:
                var instantiated = (Instantiate(View_ListItem_Player.Prefab) as GameObject);
                var listItem = instantiated.GetComponent<View_ListItem_Player>();
                listItem.SetDetailDisp(isDetail);
                item = listItem;
                break;
            case CardFilter.PlayerInfoViewMode.Skill:
                item = (Instantiate(View_ListItem_PlayerSkill.Prefab) as GameObject).GetComponent<View_ListItem_PlayerSkill>();
                break;
            default:
                break;
        }
        return item;
    }

    /// <summary>
    /// Creates the row and appends its UIListItem to the given list.
    /// </summary>
    public static View_ListItem_Player_Base CreateListItemByCardFilter(UIList list, CardFilter filter)
    {
        var item = CreateByCardFilter(filter);
        list.AddItem(item.GetComponent<UIListItem>());
        return item;
    }
    
    /// <summary>
    /// 破棄処理
    /// </summary>
    public static void Dispose()
    {
        // Releases the shared option row and clears the static field, so the next open creates a
        // new one.
        if (OptionListItem != null)
        {
            Destroy(OptionListItem);
            OptionListItem = null;
        }
    }
    
    /// <summary>
    /// このリストで管理するオーナー選手カード情報.
    /// </summary>
    public OwnPlayerCard Player
    {
        get
        {
            return m_player;
        }
    }

    /// <summary>
    /// チェック状態のON/OFF.
    /// </summary>
    public bool IsChecked
    {
        // The check state lives in the CheckMark sprite; setting it has no effect while check
        // display is turned off.
        get
        {
            return Sprites["CheckMark"].enabled;
        }
        set
        {
            if (!m_bEnableDispCheck)
                return;
            
            Sprites["CheckMark"].enabled = value;
        }
    }
    
    /// <summary>
    /// 有効化処理
    /// </summary>
    private void OnEnable()
    {
        // Applies the stored flags and refreshes the display each time the row becomes active.
        SetEnableBodyButton(m_bEnableBodyButton);
        SetEnableDispCheck(m_bEnableDispCheck);
        SetEnableOption(m_bEnableDispOption);
        UpdateDisp();
    }
    
    /// <summary>
    /// カードのリセット
    /// </summary>
    protected override void OnDestroy()
    {
        m_card = null;
        base.OnDestroy();
        // The event is static, so this handler must be removed to stop calls into a destroyed row.
        View_ListItem_PlayerOption.DoingOpenEvent -= RepositionList;
    }

    /// <summary>
    /// 選手情報の設定を待ってカードを初期化.
    /// </summary>
    private IEnumerator Start()
    {
        #region Wait Init player
        // Waits until Init has supplied a player, then loads the card.
        while (m_player == null)
        {
            yield return null;
        }
        #endregion
        InitCard();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public virtual void Init(OwnPlayerCard player)
    {
        // The player must be set first because InitDisp reads it. Check display and option display
        // both start turned off.
        m_player = player;
        InitInternalLabel();
        InitInternalButton();
        InitInternalSprite();
        SetEnableDispCheck(false);
        SetEnableOption(false);
        InitDisp();
    }
    
    /// <summary>
    /// 表示初期化
    /// </summary>
    private void InitDisp()
    {
        if (m_player == null || IsDestroyed)
            return;
        
        #region スキル数の表示
        // Shows the skill frame count out of 6 and the burst count out of 10.
        Labels["PGM_SkillNum_a"].text = m_player.SkillList.FrameNum.ToString();
        Labels["PGM_SkillNum_b"].text = 6.ToString();
        #endregion

        #region 特異モーションの表示
        Labels["PGM_BurstNum_a"].text = m_player.BurstAbility.BurstCount.ToString();
        Labels["PGM_BurstNum_b"].text = 10.ToString();
        #endregion

        Buttons["ConditionButton"].SetEnable(m_player.IsEnableSpecialEffect);
        // RequireComponent ensures View_PlayerInfo is present.
        gameObject.GetComponent<View_PlayerInfo>().InitDisp(m_player);
    }
    
    /// <summary>
    /// 表示を更新
    /// </summary>
    public virtual void UpdateDisp()
    {
        if (m_player == null || IsDestroyed)
            return;
        
        gameObject.GetComponent<View_PlayerInfo>().UpdateDisp(m_player);
    }
    
    /// <summary>
    /// 選手カードを初期化.
    /// </summary>
    protected void InitCard()
    {
        // Any existing card is destroyed before a new one is requested. If the row was destroyed
        // before the card arrives, the new card is discarded; otherwise its active state follows
        // the anchor.
        if (CardAnchor != null)
        {
            if (m_card != null)
            {
                Destroy(m_card.gameObject);
                m_card = null;
            }
            CardSmall.CreateForDetailButton(m_player, (card) => 
            {
                if (IsDestroyed)
                {
                    Destroy(card.gameObject);
                    return;
                }
                m_card = card;
                card.gameObject.SetActive(CardAnchor.activeInHierarchy);
                MCUIManager.AddChild(CardAnchor, card.gameObject);
            });
        }
    }
    
    /// <summary>
    /// カード押下可否のON/OFF.
    /// </summary>
    /// <param name="bEnable">ON/OFFフラグ</param>
    public void SetEnableBodyButton(bool bEnable)
    {
        m_bEnableBodyButton = bEnable;
        var button = gameObject.GetComponent<UIButton>();
        if (button != null)
        {
            // For example, an allowed body button is still disabled while the option is open.
            button.SetEnable(bEnable && !m_bOpenOption);
        }
    }

    /// <summary>
    /// タップ時チェックマーク表示のON/OFF.
    /// </summary>
    /// <param name="bEnable">ON/OFFフラグ</param>
    public void SetEnableDispCheck(bool bEnable)
    {
        m_bEnableDispCheck = bEnable;
        // If the sprite table is not built yet, only the flag is stored; OnEnable applies it
        // later.
        if(Sprites != null)
        {
            Sprites["CheckMark"].enabled = false;
            Sprites["CheckBox"].enabled = bEnable;
        }
    }
    
    /// <summary>
    /// ボタンオプション表示のON/OFF.
    /// </summary>
    /// <param name="bEnable">ON/OFFフラグ</param>
    public void SetEnableOption(bool bEnable)
    {
        // The flag is stored even when the tables are not ready yet.
        m_bEnableDispOption = bEnable;
        if(Sprites == null)
            return;
        
        Buttons["OpenButton"].SetEnable(bEnable);
    }
    
    /// <summary>
    /// シーズンバナー表示のON/OFF.
    /// </summary>
    public void SetEnableCardSeason()
    {
        // Restarting by name keeps just one waiter, which shows the season banner once the card
        // exists.
        StopCoroutine("SetEnableCardSeasonProc");
        StartCoroutine("SetEnableCardSeasonProc");
    }

    /// <summary>
    /// カードシーズンバナー表示のON/OFFコルーチン
    /// </summary>
    private IEnumerator SetEnableCardSeasonProc()
    {
        while (m_card == null)
        {
            yield return null;
        }
        m_card.DispSeason();
    }
    
    /// <summary>
    /// カード押下可否のON/OFF.
    /// </summary>
    /// <param name="bEnable">ON/OFFフラグ</param>
    public IEnumerator SetEnableCardButton(bool bEnable)
    {
        // Does nothing until started as a coroutine; it waits for the card and then switches its
        // button.
        while (m_card == null)
        {
            yield return null;
        }
        var btn =  m_card.GetComponent<UIButtonMessageOnDragPanel>();
        if (btn != null)
        {
            btn.enabled = bEnable;
        }
    }
    
    
    /// <summary>
    /// OnClickイベント
    /// </summary>
    private void OnClick()
    {
        // Clicks that end a drag are ignored. Otherwise the check mark is toggled with a sound and
        // DidTap is called, with input locked around both.
        if (!UICamera.currentTouch.dragStarted)
        {
            MCUIManager.SharedInstance.LockInput = true;
            if (m_bEnableDispCheck)
            {
                UISprite c = Sprites["CheckMark"];
                c.enabled = !c.enabled;
                YTSSoundControl.SharedInstance.PlaySE((c.enabled) ? YTSSoundClip.Check_On : YTSSoundClip.Check_Off, false);
            }
            
            if (DidTap != null)
            {
                DidTap(m_player);
            }
            MCUIManager.SharedInstance.LockInput = false;
        }
    }

    /// <summary>
    /// 状態に応じた表示操作.
    /// </summary>
    void DidTapOption()
    {
        // Ignored while options are turned off or an opening has not finished.
        if (!m_bEnableDispOption
            || m_bWaitOpenOption)
            return;
        
        MCUIManager.SharedInstance.LockInput = true;
        var list = NGUITools.FindInParents<UIList>(gameObject);
        if (m_bOpenOption)
        {
            CloseMyOption(list);
        }
        else
        {
            m_bWaitOpenOption = true;
            OpenMyOption(list);
        }
        MCUIManager.SharedInstance.LockInput = false;
    }
    
    /// <summary>
    /// オプションのリストアイテムを展開しに行く
    /// </summary>
    /// <param name="list">自身が所属するリスト</param>
    private void OpenMyOption(UIList list)
    {
        // The body button is disabled during opening; SetEnableBodyButton restores it on every
        // exit path.
        gameObject.GetComponent<UIButton>().SetEnable(false);
        CreateOptionListItem(list);
        var listItem = GetComponent<UIListItem>();
        // The shared row is removed first so the index is the slot right after this item. With [A,
        // Opt, B] and a tap on B: removal gives [A, B], and B at index 1 gives index 2.
        list.Items.Remove(OptionListItem);
        var index = list.Items.FindIndex(i => i == listItem) + 1;
        // If the next row is a dummy menu row, the option is not shown and the waiting state is
        // cleared.
        if (index < list.Items.Count && list.Items[index].name.IndexOf("Dummy_ListItemMenu") >= 0)
        {
            m_bWaitOpenOption = false;
            SetEnableBodyButton(m_bEnableBodyButton);
            return;
        }
        
        View_ListItem_PlayerOption.DoingOpenEvent += RepositionList;
        
        // Open clears the previous owner's flag through CloseOption. Its callback repositions once
        // more and ends the waiting state unless this row was destroyed.
        OptionListItem.GetComponent<View_ListItem_PlayerOption>().Open(this, () => 
        {
            if (IsDestroyed)
                return;
            RepositionList(list);
            m_bWaitOpenOption = false;
        });
        // The row is inserted after Open has activated it, and then the list is laid out.
        list.InsertItem(index, OptionListItem);
        RepositionList(list);
        m_bOpenOption = true;
    }
    
    /// <summary>
    /// Created only once from the resource, under the list, and reused by every row afterwards.
    /// </summary>
    private static void CreateOptionListItem(UIList list)
    {
        if (OptionListItem != null)
            return;
        
        var obj = MCUIManager.CreateChild(list.gameObject, (Resources.Load("_Common/_Card/ListItem_PlayerStorage") as GameObject));
        OptionListItem = obj.GetComponent<UIListItem>(); 
    }
    
    /// <summary>
    /// オプションの展開状態を解除する
    /// </summary>
    /// <param name="newOpener">新たに開く予定のオブジェクト</param>
    public void CloseOption(View_ListItem_Player_Base newOpener)
    {
        // Called by the option view when it moves to another row; it clears flags and the
        // subscription but does not remove the row from the list.
        if (newOpener == this)
        {
            return;
        }
        if (!m_bOpenOption)
        {
            return;
        }
        
        View_ListItem_PlayerOption.DoingOpenEvent -= RepositionList;
        m_bOpenOption = false;
        SetEnableBodyButton(m_bEnableBodyButton);
    }
    
    /// <summary>
    /// オプションのリストアイテムを格納しに行く
    /// </summary>
    /// <param name="list">自身が所属するリスト</param>
    private void CloseMyOption(UIList list)
    {
        // The row leaves the list before it is hidden, so the layout closes the gap.
        list.Items.Remove(OptionListItem);
        OptionListItem.GetComponent<View_ListItem_PlayerOption>().Close();
        RepositionList(list);
        
        View_ListItem_PlayerOption.DoingOpenEvent -= RepositionList;
        m_bOpenOption = false;
        SetEnableBodyButton(m_bEnableBodyButton);
    }

    /// <summary>
    /// 特異モーション条件　ボタン押下
    /// </summary>
    void DidTapCondition()
    {
        // Uses the same condition that enables ConditionButton in InitDisp.
        if (m_player.IsEnableSpecialEffect)
        {
            View_DialogSpecialEffectDetail.OpenWebView(m_player.SpecialEffect, null);
        }
    }

    /// <summary>
    /// リストを再配置.
    /// </summary>
    void RepositionList()
    {
        // This overload is the DoingOpenEvent handler and looks up the parent list on every call.
        if (gameObject == null)
            return;
        var list = NGUITools.FindInParents<UIList>(gameObject);
        RepositionList(list);
    }

    private void RepositionList(UIList list)
    {
        // The list is laid out again, and the drag panel is then clamped to its new bounds.
        list.Reposition(false);
        var drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        drag.RestrictWithinBounds(false);
    }

    /// <summary>
    /// カードを合成/カードを強化ボタンを押しても合成/強化ができない場合の、
    /// 理由を表示
    /// </summary>
    /// <param name="reasonList">理由</param>
    public void DispCardMixImpossibleReason(CardMixHelper.LimitUpReasonType[] reasonList)
    {
        // Both overloads create the same panel and differ only in the reason type passed to Init.
        var panel = MCUIManager.CreateChildFromResources(gameObject, "_CardMix/View_CardMixImpossiblePanel", typeof(GameObject));
        panel.GetComponent<View_CardMixImpossiblePanel>().Init(reasonList);
    }
    
    /// <summary>
    /// カードを合成/カードを強化ボタンを押しても合成/強化ができない場合の、
    /// 理由を表示
    /// </summary>
    /// <param name="reasonList">理由</param>
    public void DispCardMixImpossibleReason(CardMixHelper.SpecialReasonType[] reasonList)
    {
        var panel = MCUIManager.CreateChildFromResources(gameObject, "_CardMix/View_CardMixImpossiblePanel", typeof(GameObject));
        panel.GetComponent<View_CardMixImpossiblePanel>().Init(reasonList);
    }
}
