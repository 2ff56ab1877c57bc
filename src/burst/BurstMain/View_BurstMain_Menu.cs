/*
 * Slide-out menu that switches the burst main mode. Buttons are disabled while the menu moves and,
 * once it stops, re-enabled except the one for the current mode; the dock is hidden when opening
 * starts and shown again after closing. A tap asks the shared screen data to change mode and, on
 * success, closes the menu after a short delay with input locked.
 */
using PELDETRO;
using UnityEngine;

using PELDETRO.Burst;

public class View_BurstMain_Menu : MCView
{
    public UISlideMenu SlideMenu;
    
    private BurstMainScreen m_screenData;

    protected override void OnDestroy()
    {
        SlideMenu.DidOpenCloseMoveEvent -= this.DidChangeOpen;
        this.m_screenData = null;
        base.OnDestroy();
    }

    public void Init(BurstMainScreen data)
    {
        if(data == null) return;
        m_screenData = data;

        this.InitInternalLabel();
        this.InitInternalButton();

        this.SlideMenu.Init(GameObject.FindWithTag("ScreenAnchor"));
        this.SlideMenu.WillOpenCloseMoveEvent += this.WillOpenCloseMove;
        this.SlideMenu.DidOpenCloseMoveEvent += this.DidChangeOpen;

        // Applies the closed state at start: dock visible, buttons set for the current mode, label
        // showing the submenu text.
        this.DidChangeOpen(null, false);
    }

    //for Slide Event--------------------
    
    private void WillOpenCloseMove(UISlideMenu sender, bool IsWillOpen)
    {
        if(IsWillOpen)
            Dock.SharedInstance.IsVisible = false;
    
        this.SetEnableButton(false);
    }
    
    private void DidChangeOpen(UISlideMenu sender, bool bOpened)
    {
        if(!bOpened)
            Dock.SharedInstance.IsVisible = true;
    
        SetEnableButton(true);
    
        string localizeKey = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
        Labels["PGM_OpenClose"].text = Localization.instance[localizeKey];
    }
    
    private void SetEnableButton(bool bEnable)
    {
        UIButtonExtension.SetEnable(Buttons["TopButton"], bEnable);
        UIButtonExtension.SetEnable(Buttons["RecordButton"], bEnable);
        UIButtonExtension.SetEnable(Buttons["RankingButton"], bEnable);

        // Button names follow mode names: Ranking disables RankingButton, while a mode with no
        // matching button, such as None, leaves all three enabled.
        string nowMode = this.m_screenData.NowMode.ToString() + "Button";
        if(Buttons.ContainsKey(nowMode))
            UIButtonExtension.SetEnable(Buttons[nowMode], false);
    }
    
    public void DidTapOpenClose()
    {
        SlideMenu.StartOpenCloseMove(null);
    }

    private void DidTapTop()
    {
        DidTapButton(BurstMainScreen.Mode.Top);
    }

    private void DidTapRecord()
    {
        DidTapButton(BurstMainScreen.Mode.Record);
    }

    private void DidTapRanking()
    {
        DidTapButton(BurstMainScreen.Mode.Ranking);
    }
    
    private void DidTapButton(BurstMainScreen.Mode newMode)
    {
        this.m_screenData.ChangeMode(newMode, bSuccess => 
        {
            // A failed load leaves the menu as it is; on success NowMode is already the new mode,
            // so the refresh below disables that mode's button.
            if(!bSuccess)  return;
            
            //スライドメニュー
            this.SetEnableButton(true);
            MCUIManager.SharedInstance.LockInput = true;
            SlideMenu.StartCloseDelay(0.5f, () => MCUIManager.SharedInstance.LockInput = false);
        });
    }
}
