/*
 * Slide-out menu for switching enhancement mode. Init links it to the shared CardMixData, and the
 * Start coroutine waits for that link before setting up labels, buttons and the slide events.
 * While the menu moves, input and buttons are locked and the Dock is hidden on opening; they are
 * restored after the move. Tapping a mode button calls ChangeMode and then closes the menu after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スライドメニュー
/// </summary>
[RequireComponent(typeof(UISlideMenu))]
public class View_CardMixMenu : MCView
{
    public UISlideMenu SlideMenu { get; private set; }

    private CardMixData m_commonData;

    private void Awake()
    {
        SlideMenu = GetComponent<UISlideMenu>();
    }

    /// <summary>
    /// Unsubscribes only when Init has run, since m_commonData stays null otherwise.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_commonData != null)
        {
            m_commonData.DidChangeMode -= DidChangeMode;
        }
        base.OnDestroy();
    }

    public void Init(CardMixData data)
    {
        m_commonData = data;

        m_commonData.DidChangeMode += DidChangeMode;
    }

    /// <summary>
    /// Waits because the controller calls Init later, from its own display coroutine.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        while (m_commonData == null) { yield return null; }

        // touch
        InitInternalLabel();
        InitInternalButton();

        // slide
        SlideMenu.Init();
        SlideMenu.WillOpenCloseMoveEvent += (sender, IsWillOpen) =>
        {
            if (IsWillOpen) { Dock.SharedInstance.IsVisible = false; }
            SetButtonEnable(false);
        };
        SlideMenu.DidOpenCloseMoveEvent += (sender, bOpened) =>
        {
            if (bOpened == false) { Dock.SharedInstance.IsVisible = true; }
            SetButtonEnable(true);
        };
    }

    private void DidChangeMode(CardMixData.Mode mode, CardMixData.Screen screen)
    {
    }

    /// <summary>
    /// LockInput is always the inverse of bEnable. On re-enable, the button named after the current
    /// mode, such as "MixLimit", is disabled so the active mode cannot be picked again.
    /// </summary>
    private void SetButtonEnable(bool bEnable)
    {
        MCUIManager.SharedInstance.LockInput = !bEnable;
        IsEnableButton = bEnable;

        if (bEnable == true && m_commonData != null)
        {
            if (Buttons.ContainsKey(m_commonData.NowMode.ToString()))
            {
                Buttons[m_commonData.NowMode.ToString()].SetEnable(false);
            }
        }
    }

     public void DidTapOpenClose()
    {
        SlideMenu.StartOpenCloseMove();
    }


    private void DidTapMixNormal() { DidTapModeChangeButton(CardMixData.Mode.MixNormal); }
    private void DidTapMixLimit() { DidTapModeChangeButton(CardMixData.Mode.MixLimit); }
    private void DidTapMixSpecial() { DidTapModeChangeButton(CardMixData.Mode.MixSpecial); }
    /// <summary>
    /// ChangeMode raises DidChangeMode synchronously, so the page is swapped before the menu starts
    /// closing. Input unlocks in the callback run after the 0.5 delay.
    /// </summary>
    private void DidTapModeChangeButton(CardMixData.Mode newMode)
    {        
        MCUIManager.SharedInstance.LockInput = true;
        m_commonData.ChangeMode(newMode);
        SlideMenu.StartCloseDelay(0.5f, () =>
        {
            MCUIManager.SharedInstance.LockInput = false;
        }); 
    }
}
