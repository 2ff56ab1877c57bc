/*
 * Holds the state shared by the card enhancement screens: the current mode and sub-screen, the
 * chosen base card, the material cards or item with its count, the mixed result, and the last page
 * indices of the two selection lists. ChangeMode, ChangeScreen and ChangeModeNormalSelectSub
 * update the mode and screen and then raise DidChangeMode, which listeners use to switch pages.
 * Changing mode wipes every selection, so each mode starts from an empty state.
 */
using System;
using PELDETRO;

/// <summary>
/// カード強化画面で使われる汎用データ.
/// </summary>
/// <remarks>
/// 各モードで共通化しています.
/// イベントは、提供されたDelegateで実装してね★
/// </remarks>
public class CardMixData
{
    /// <summary>動作モード.</summary>
    public enum Mode
    {
        MixNormal,
        MixLimit,
        MixSpecial,
    }

    /// <summary>任意画面.</summary>
    public enum Screen
    {
        SelectBase,
        SelectCard,
        SelectItem,
        ConfimCard,
        ConfirmItem,
        Result,
    }

    /// <summary>
    /// Raised after every mode or screen change with the new pair. Each raise is null-checked, so a
    /// change with no subscribers is simply stored.
    /// </summary>
    public event Action<Mode, Screen> DidChangeMode;

    public Mode NowMode { get; private set; }
    public Screen NowScreen { get; private set; }

    public PELDETRO.OwnPlayerCard BaseCard { get; set; }
    public PELDETRO.OwnPlayerCard[] PlayersCard { get; set; }
    public PELDETRO.Item TargetItem { get; set; }
    public int TargetItemCount { get; set; }
    public PELDETRO.OwnPlayerCard MixedBaseCard { get; set; }
    public int SelectMainLastPageIndex { get; set; }
    public int SelectSubLastPageIndex { get; set; }
    public Action<Action<bool>> JumpBackDelegate { get; private set; }

    /// <summary>
    /// Mode and screen are set before Clear and the event, so listeners see the new pair with all
    /// selections and the back delegate already emptied.
    /// </summary>
    public void ChangeMode(Mode mode, Screen screen = Screen.SelectBase)
    {
        NowMode = mode;
        NowScreen = screen;
        Clear();
        ClearBackDelegate();

        if (DidChangeMode != null)
        {
            DidChangeMode(NowMode, screen);
        }
    }

    public void ChangeScreen(Screen screen)
    {
        NowScreen = screen;
        if (DidChangeMode != null)
        {
            DidChangeMode(NowMode, screen);
        }
    }

    /// <summary>
    /// 通常強化の素材選択画面へ、ベースカード指定で直接遷移する.
    /// </summary>
    public void ChangeModeNormalSelectSub(PELDETRO.OwnPlayerCard baseCard, Action<Action<bool>> backDelegate)
    {
        NowMode = Mode.MixNormal;

        var normalSelect = CardMixHelper.IsSelectableNormalBaseCard(baseCard);
        var normalSelectBaseByItem = CardMixHelper.IsSelectableNormalBaseCardByItem(baseCard);
        // The item screen is chosen only when the card cannot take card materials but can take
        // items. If both checks are true, or both false, SelectCard is used.
        if (normalSelect == false && normalSelectBaseByItem == true)
        {
            NowScreen = Screen.SelectItem;
        }
        else
        {
            NowScreen = Screen.SelectCard;
        }

        // Clear must run before BaseCard is assigned, or it would null the card just set. The back
        // delegate is replaced here rather than cleared.
        Clear();

        BaseCard = baseCard;
        JumpBackDelegate = backDelegate;

        if (DidChangeMode != null)
        {
            DidChangeMode(NowMode, NowScreen);
        }
    }

    /// <summary>
    /// Resets the selections and page indices only; NowMode, NowScreen and JumpBackDelegate are
    /// left unchanged.
    /// </summary>
    public void Clear()
    {
        BaseCard = null;
        PlayersCard = null;
        TargetItem = null;
        TargetItemCount = 0;
        MixedBaseCard = null;
        SelectMainLastPageIndex = 0;
        SelectSubLastPageIndex = 0;
    }

    public void ClearBackDelegate()
    {
        JumpBackDelegate = null;
    }
}
