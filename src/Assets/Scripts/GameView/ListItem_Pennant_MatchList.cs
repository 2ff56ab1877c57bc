/*
 * Drives one row of a pennant match list. Each Init method stores the MatchInfo and the tap
 * callback, then finds the child view for that kind of match: the Normal view for normal and dummy
 * games, the Event view for packed and event games. It has that view draw the match and takes the
 * view's DidSelected and DidChangeLockState as callbacks. A lock flag is set from the match's
 * IsConfirm at init and can be changed later through ChangeLockState. It gates selection and taps,
 * and it drives the button's pressed colour. The Unmask, DispResult and DispNext calls act only on
 * a Normal child view and do nothing without one.
 */
using System;
using UnityEngine;
using PELDETRO;

public class ListItem_Pennant_MatchList : MCView
{
    private Action<bool> didSelectDelegate;
    private Action<bool> didChangeLockDelegate;
    private Action<ListItem_Pennant_MatchList> didTapAction;

    private bool bLock;
    private UIButton button;
    private Color originPressedColor;

    public MatchInfo ResultInfo { get; private set; }

    /// <summary>
    /// Caches the button and its pressed colour as first set up, so IsUnchangeButtonColor can put
    /// that colour back later. A UIButton must sit on the same GameObject.
    /// </summary>
    void Awake()
    {
        button = gameObject.GetComponent<UIButton>();
        originPressedColor = button.pressed;
    }

    protected override void OnDestroy()
    {
        // Drops the callbacks so the row no longer holds the caller's handler or the child view's
        // methods.
        didTapAction = null;
        didSelectDelegate = null;
        didChangeLockDelegate = null;
        base.OnDestroy();
    }

    public void InitNormalGame( MatchInfo info, Action<ListItem_Pennant_MatchList> didTap )
    {
        ResultInfo = info;
        didTapAction = didTap;

        // The row prefab must contain this child view, because its methods are taken straight away
        // as the select and lock callbacks.
        View_ListItem_PennantMatchList_Normal com = gameObject.GetComponentInChildren<View_ListItem_PennantMatchList_Normal>();
        com.InitDispNormal( ResultInfo );
        didSelectDelegate = com.DidSelected;
        didChangeLockDelegate = com.DidChangeLockState;

        // Unconfirmed matches start locked. IsConfirm false gives IsLock true, which also sets the
        // pressed colour to white.
        IsLock = !info.IsConfirm;
    }

    public void InitDummyGame( MatchInfo info, Action<ListItem_Pennant_MatchList> didTap )
    {
        ResultInfo = info;
        didTapAction = didTap;

        View_ListItem_PennantMatchList_Normal com = gameObject.GetComponentInChildren<View_ListItem_PennantMatchList_Normal>();
        com.InitDispDummy( ResultInfo );
        didSelectDelegate = com.DidSelected;
        didChangeLockDelegate = com.DidChangeLockState;

        IsLock = !info.IsConfirm;
    }

    public void InitPackedGame( MatchInfo info, Action<ListItem_Pennant_MatchList> didTap )
    {
        ResultInfo = info;
        didTapAction = didTap;

        View_ListItem_PennantMatchList_Event com = gameObject.GetComponentInChildren<View_ListItem_PennantMatchList_Event>();
        com.InitDisp( ResultInfo );
        didSelectDelegate = com.DidSelected;
        didChangeLockDelegate = com.DidChangeLockState;

        IsLock = !info.IsConfirm;
    }

    public void InitEventGame( MatchInfo info, Action<ListItem_Pennant_MatchList> didTap )
    {
        ResultInfo = info;
        didTapAction = didTap;

        View_ListItem_PennantMatchList_Event com = gameObject.GetComponentInChildren<View_ListItem_PennantMatchList_Event>();
        com.InitDisp( ResultInfo );
        didSelectDelegate = com.DidSelected;
        didChangeLockDelegate = com.DidChangeLockState;

        IsLock = !info.IsConfirm;
    }

    public MatchInfoType GetInfoType()
    {
        return ResultInfo.InfoType;
    }

    public void SetSelected( bool bSelected )
    {
        // A locked row ignores selection: neither the colour nor the child view changes.
        if ( IsLock ) {
            return;
        }

        // Selecting sets the pressed colour to white, and deselecting restores the cached colour.
        IsUnchangeButtonColor = bSelected;

        if ( didSelectDelegate != null ) {
            didSelectDelegate( bSelected );
        }
    }

    public void ChangeLockState( bool bLock )
    {
        // The lock and the colour are updated before the child view hears about the new state.
        IsLock = bLock;

        if ( didChangeLockDelegate != null ) {
            didChangeLockDelegate( bLock );
        }
    }

    public bool IsConfirm()
    {
        return ResultInfo.IsConfirm;
    }

    public void UnmaskDummyDisp()
    {
        View_ListItem_PennantMatchList_Normal com = gameObject.GetComponentInChildren<View_ListItem_PennantMatchList_Normal>();
        if ( com == null ) {
            return;
        }

        com.UnmaskDummyDisp();
    }

    public void DispResultImmediately()
    {
        View_ListItem_PennantMatchList_Normal com = gameObject.GetComponentInChildren<View_ListItem_PennantMatchList_Normal>();
        if ( com == null ) {
            return;
        }

        // The row is unlocked before the result is revealed, so it becomes tappable and selectable
        // again.
        ChangeLockState( false );
        com.DispResultImmediately();
        com.RemovePostSeasonPanel();
    }

    public void DispNextIcon()
    {
        View_ListItem_PennantMatchList_Normal com = gameObject.GetComponentInChildren<View_ListItem_PennantMatchList_Normal>();
        if ( com == null ) {
            return;
        }

        com.DispNextIcon();
    }

    private void DidTapped()
    {

        // Taps are ignored while the row is locked. When unlocked, the row passes itself to the
        // caller's callback.
        if ( IsLock ) {
            return;
        }

        if ( didTapAction != null ) {
            didTapAction( this );
        }
    }

    /// <summary>
    /// Setting the lock also sets the colour. Locking whitens the pressed colour, and unlocking
    /// restores the cached one, even if the row was selected.
    /// </summary>
    private bool IsLock
    {
        get{ return this.bLock; }
        set
        {
            this.bLock = value;
            IsUnchangeButtonColor = value;
        }
    }

    /// <summary>
    /// Write-only. True sets the pressed colour to opaque white (1,1,1,1), and false puts back the
    /// colour cached in Awake.
    /// </summary>
    private Boolean IsUnchangeButtonColor
    {
        set{
            button.pressed = value ? new Color( 1.0f, 1.0f, 1.0f, 1.0f ) : originPressedColor;
        }
    }

}
