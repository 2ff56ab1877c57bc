/*
 * Shows a single option panel as a list row under one player list item and expands it with an
 * animation. Open attaches the panel to an owner item and listens to that owner's player change
 * events. It grows the panel's height from zero over AnimTime while a coroutine keeps realigning
 * the draggable panel and raising DoingOpenEvent, so subscribed items can reposition the list.
 * Button states and the note text depend on whether the card is in the warehouse and on the user's
 * card counts. A visible note changes the row's cell height and its collider. Taps are forwarded
 * to static delegates along with the current owner.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;

/// <summary>
/// オーナー選手カードの処理オプションView.
/// </summary>
public class View_ListItem_PlayerOption : MCView
{
    /// <summary>
    /// Raised on every frame of the opening wait and after each note update; list items subscribe
    /// their RepositionList to it while their option is open.
    /// </summary>
    public static event Action DoingOpenEvent;
    /// <summary>
    /// These static delegates are assigned by other code and are called with the current owner item
    /// when a button is tapped; when a delegate is null the tap does nothing.
    /// </summary>
    public static Action<View_ListItem_Player_Base> DidTapProtectDelegate;
    public static Action<View_ListItem_Player_Base> DidTapLeaderDelegate;
    public static Action<View_ListItem_Player_Base> DidTapWarehouseDelegate;
    /// <summary>
    /// 展開完了に必要な時間（秒）
    /// </summary>
    public float AnimTime = 1.0f;
    /// <summary>
    /// 注記欄.
    /// </summary>
    public GameObject NotePanel;
    /// <summary>
    /// リストアイテムの生成元.
    /// </summary>
    private View_ListItem_Player_Base m_owner;
    /// <summary>
    /// リストアイテム.
    /// </summary>
    private UIListItem m_self;
    /// <summary>
    /// 生成元のリスト.
    /// </summary>
    private UIList m_list;
    /// <summary>
    /// 親のドラッグパネル.
    /// </summary>
    private UIDraggablePanel m_drag;
    /// <summary>
    /// コライダー.
    /// </summary>
    private BoxCollider m_boxCollider;
    /// <summary>
    /// オプションリストアイテムの開始高さ.
    /// </summary>
    private float m_originCellHeight;
    /// <summary>
    /// 展開が始まった時間
    /// </summary>
    private float m_fTimeBeganOpen;
    /// <summary>
    /// 展開状態.
    /// </summary>
    public bool IsOpen { get; private set; }
    
    /// <summary>
    /// 初期化.
    /// </summary>
    private void Awake()
    {
        // Starts collapsed with zero y and z scale, and records the cell height before
        // SetEnableNotePanel can shrink it.
        IsOpen = false;
        m_self = gameObject.GetComponent<UIListItem>();
        m_boxCollider = gameObject.GetComponent<BoxCollider>();
        transform.localScale = new Vector3(1.0f, 0.0f, 0.0f);
        m_originCellHeight = m_self.CellHeight;
    }
    
    /// <summary>
    /// 表示.
    /// </summary>
    private void OnEnable()
    {
        // Any activation that does not come through Open is undone at once, so the panel only
        // appears while IsOpen is true.
        if (IsOpen == false)
        {
            gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// 破棄処理
    /// </summary>
    protected override void OnDestroy()
    {
        // Detaches both handlers from the owner's player so that later player changes do not call
        // into this destroyed view.
        if (m_owner != null)
        {
            m_owner.Player.DidChangeEvent -= UpdateButtons;
            m_owner.Player.DidChangeEvent -= UpdateNote;
        }
        
        base.OnDestroy();
    }
    
    /// <summary>
    /// 展開.
    /// </summary>
    public void Open(View_ListItem_Player_Base owner, Action didOpen)
    {
        // When the panel moves to another item, the previous owner clears its open state
        // (CloseOption ignores a call that names itself) and its player's handlers are removed, so
        // only one player drives updates.
        if (m_owner != null)
        {
            m_owner.CloseOption(owner);
            m_owner.Player.DidChangeEvent -= UpdateButtons;
            m_owner.Player.DidChangeEvent -= UpdateNote;
        }
        
        m_owner = owner;
        m_owner.Player.DidChangeEvent += UpdateButtons;
        m_owner.Player.DidChangeEvent += UpdateNote;
        IsOpen = true;
        // IsOpen must already be true here; otherwise OnEnable would deactivate the object again.
        gameObject.SetActive(true);
        InitDisp();
        // Input stays locked until Wait finishes and unlocks it.
        MCUIManager.SharedInstance.LockInput = true;
        transform.localScale = new Vector3(1.0f, 0.0f, 0.0f);
        TweenScale.Begin(gameObject, AnimTime, new Vector3(1.0f, 1.0f, 1.0f));
        m_fTimeBeganOpen = Time.time;
        // Stopping by name cancels a wait that is still running from an earlier Open, so only one
        // wait drives the animation.
        StopCoroutine("Wait");
        StartCoroutine("Wait", didOpen);
    }

    /// <summary>
    /// 展開完了待ち.
    /// </summary>
    /// <returns>IEnumerator</returns>
    private IEnumerator Wait(Action didEnd)
    {
        // Runs for AnimTime plus 0.1 seconds after the open began; with AnimTime 1.0 that is about
        // 1.1 seconds of frames.
        while (Time.time - m_fTimeBeganOpen < AnimTime + 0.1f)
        {
            UpdateDoingOpen();
            if (DoingOpenEvent != null)
                DoingOpenEvent();
            yield return null;
        }
        MCUIManager.SharedInstance.LockInput = false;
        if (didEnd != null)
            didEnd();
    }
    
    /// <summary>
    /// 表示初期化.
    /// </summary>
    void InitDisp()
    {
        InitInternalLabel();
        InitInternalButton();
        InitInternalSprite();
        UpdateButtons(m_owner.Player);
        InitNote(m_owner.Player);
    }

    /// <summary>
    /// ボタン表示の更新.
    /// </summary>
    private void UpdateButtons(OwnPlayerCard player)
    {
        if (IsDestroyed || enabled == false)
            return;
        
        // Player change events can carry a different card, so updates apply only when the index
        // matches the owner's player.
        if (m_owner.Player.Index != player.Index)
            return;
        
        // A card in the warehouse cannot be leader; the store button then takes the card out. It
        // is enabled only while NowNumCard < MaxNumCard, so 99 of 100 enables it and 100 of 100
        // disables it.
        if (player.IsInWareHouse == true)
        {
            Buttons["LeaderButton"].gameObject.SetActive(false);
            var stat = YTSApp.SharedInstance.MyUser.Info.Static;
            var isEnableWarehouse = (stat.NowNumCard < stat.MaxNumCard);
            Buttons["StoreButton"].SetEnable(isEnableWarehouse);
            Labels["PGM_StoreText"].text = Localization.instance["PLAYERLIST_WAREHOUSE_OUT"];
        }
        else
        {
            Buttons["LeaderButton"].gameObject.SetActive(true);
            Buttons["LeaderButton"].SetEnable(m_owner.Player.IsLeader == false);
            var stat = YTSApp.SharedInstance.MyUser.Info.Static;
            // A card can be stored only when it is not a regular in any set, is not the leader,
            // and the stored count is below its maximum.
            var isEnableWarehouse = (m_owner.Player.IsRegularInAnySetSource == false
                                     && m_owner.Player.IsLeader == false
                                     && stat.NowNumPutCard < stat.MaxNumPutCard);
            Buttons["StoreButton"].SetEnable(isEnableWarehouse);
            Labels["PGM_StoreText"].text = Localization.instance["PLAYERLIST_WAREHOUSE_IN"];
        }
        // The label names the action a tap would take, so a protected card shows the OFF text.
        Labels["PGM_Protect"].text = Localization.instance[m_owner.Player.IsProtected ? "PLAYER_PROTECT_OFF" : "PLAYER_PROTECT_ON"];
    }
    
    /// <summary>
    /// Chooses the first matching reason, using the same checks as UpdateButtons; with no reason
    /// the text stays empty and the note panel is hidden.
    /// </summary>
    private void InitNote(OwnPlayerCard player)
    {
        if (IsDestroyed || enabled == false)
            return;
        
        if (m_owner.Player.Index != player.Index)
            return;
        
        var text = string.Empty;
        var stat = YTSApp.SharedInstance.MyUser.Info.Static;
        if (player.IsInWareHouse)
        {
            if (stat.NowNumCard >= stat.MaxNumCard)
                text = Localization.instance["PLAYERLIST_WAREHOUSE_OUT_FULL"];
        }
        else
        {
            if (m_owner.Player.IsLeader)
                text = Localization.instance["PLAYERLIST_WAREHOUSE_IN_LEADER"];
            else if (m_owner.Player.IsRegularInAnySetSource)
                text = Localization.instance["PLAYERLIST_WAREHOUSE_IN_REGULAR"];
            else if (stat.NowNumPutCard >= stat.MaxNumPutCard)
                text = Localization.instance["PLAYERLIST_WAREHOUSE_IN_FULL"];
        }
        
        if (string.IsNullOrEmpty(text) == false)
        {
            SetEnableNotePanel(true);
            Labels["PGM_Note"].text = text;
        }
        else
        {
            SetEnableNotePanel(false);
        }
    }

    /// <summary>
    /// A hidden note subtracts NoteBg's y scale from the original height; for example 200 - 40
    /// gives 160. The collider gets that height and is centered at -height/2, so it extends
    /// downward from the row's top.
    /// </summary>
    private void SetEnableNotePanel(bool bEnable)
    {
        if (bEnable)
        {
            m_self.CellHeight = m_originCellHeight;
        }
        else
        {
            var noteHeight = Sprites["NoteBg"].gameObject.transform.localScale.y;
            m_self.CellHeight = m_originCellHeight - noteHeight;
        }
        
        m_boxCollider.size = new Vector3(m_boxCollider.size.x, m_self.CellHeight, m_boxCollider.size.z);
        m_boxCollider.center = new Vector3(m_boxCollider.center.x, -(m_boxCollider.size.y / 2.0f), m_boxCollider.center.z);
        
        NotePanel.SetActive(bEnable);
    }

    /// <summary>
    /// The note can change the row height, so the list is realigned and subscribers are notified,
    /// just as on each opening frame.
    /// </summary>
    private void UpdateNote(OwnPlayerCard player)
    {
        if (IsDestroyed || enabled == false)
            return;
        
        if (m_owner.Player.Index != player.Index)
            return;
        
        InitNote(player);
        UpdateDoingOpen();
        if (DoingOpenEvent != null)
            DoingOpenEvent();
    }
    
    /// <summary>
    /// 格納.
    /// </summary>
    public void Close()
    {
        // Only hides the panel and clears the flag; callers take the row out of the list.
        if (!IsOpen)
        {
            return;
        }
        
        IsOpen = false;
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// オプション展開色々.
    /// </summary>
    private void UpdateDoingOpen()
    {
        // The parent list and drag panel are looked up once and cached; if either is missing,
        // realignment is skipped for this call.
        if (m_list == null)
        {
            m_list = NGUITools.FindInParents<UIList>(gameObject);
            if (m_list == null)
                return;
        }
        if (m_drag == null)
        {
            m_drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            if (m_drag == null)
                return;
        }
        
        // ウィンドウ枠に強制配置されているので、解除して位置合わせをしておく
        foreach (var w in GetComponentsInChildren<UIWidget>())
        {
            // Marking every child widget as changed makes the panel's bounds use the current
            // animated scale before clamping.
            w.MarkAsChanged();
        }
        m_drag.RestrictWithinBounds(false);
        
        if (m_drag.shouldMoveVertically)
        {
            // When this row is the last in the list, the panel moves up 10 units on each call and
            // is clamped again, so the growing row scrolls into view.
            if (m_list.Items.FindIndex(i => i == m_self) == m_list.Items.Count - 1)
            {
                m_drag.MoveRelative(new Vector3(0.0f, 10.0f, 0.0f));
                m_drag.RestrictWithinBounds(false);
            }
        }
    }
    
    /// <summary>
    /// Each tap handler passes the current owner to its static delegate.
    /// </summary>
    private void DidTapProtect()
    {
        if (DidTapProtectDelegate != null)
            DidTapProtectDelegate(m_owner);
    }
    
    private void DidTapSetLeader()
    {
        if (DidTapLeaderDelegate != null)
            DidTapLeaderDelegate(m_owner);
    }
    
    private void DidTapWarehouse()
    {
        if (DidTapWarehouseDelegate != null)
            DidTapWarehouseDelegate(m_owner);
    }
}
