/*
 * Slide-out submenu for switching between the Top, Record and Ranking modes of a shared
 * OwnerVersusScreen. Init subscribes to the slide menu's begin and end events. While the menu
 * moves, all three mode buttons are disabled. When the move ends, they are re-enabled except the
 * one for the current mode. The Dock is hidden when opening begins and shown again once the menu
 * is closed. A mode tap asks the screen data to change mode and, on success, closes the menu while
 * input is locked.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.OwnerVersus;

/**
 * @brief   サブメニューのビュー[C#]
 *          An object of this class represents the view of Menu.
 */
public class View_OwnerVersusTop_Menu : MCView
{
    public UISlideMenu SlideMenu;

    private OwnerVersusScreen m_screenData;

    /**
     * @brief   廃棄処理を行います。
     */
    protected override void OnDestroy()
    {
        SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
        m_screenData = null;
        base.OnDestroy();
    }
	
    /**
     * @brief   初期化を行います。
     * @param   data:オーナーバース汎用クラス
     */
    public void Init(OwnerVersusScreen data)
    {
        m_screenData = data;
        
        InitInternalLabel();
        InitInternalButton();

        var anchor = GameObject.FindWithTag("ScreenAnchor");
        SlideMenu.Init(anchor);
        SlideMenu.WillOpenCloseMoveEvent += WillOpenCloseMove;
        SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;

        // Applies the closed state once at start: the Dock is shown, the buttons are enabled and
        // the label reads the submenu text. The null sender is ignored by DidChangeOpen.
        DidChangeOpen(null, false);
    }
    
    /**
     * @brief   メニューの開閉が始まった時に、呼ばれます。
     * @param   IsWillOpen:開くかどうか
     */
    private void WillOpenCloseMove(UISlideMenu sender, bool IsWillOpen)
    {
        if (IsWillOpen)
        {
            Dock.SharedInstance.IsVisible = false;
        }

        SetEnableButton(false);
    }

    /**
     * @brief   メニューの開閉が終わった時に、呼ばれます。
     * @param   bOpened:開いているかどうか
     */
    private void DidChangeOpen(UISlideMenu sender, bool bOpened)
    {
        if (!bOpened)
        {
            Dock.SharedInstance.IsVisible = true;
        }

        SetEnableButton(true);
        var key = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
        Labels["PGM_OpenClose"].text = Localization.instance[key];
    }
	
    private void SetEnableButton(bool bEnable)
    {
        Buttons["TopButton"].SetEnable(bEnable);
        Buttons["RecordButton"].SetEnable(bEnable);
        Buttons["RankingButton"].SetEnable(bEnable);
        // The button for the current mode stays disabled so it cannot be chosen again. The key is
        // the mode name plus "Button", so Mode.Record maps to "RecordButton". Modes without a
        // button, such as Detail, fail ContainsKey and leave all three buttons enabled.
        var key = m_screenData.NowMode.ToString() + "Button";
        if (Buttons.ContainsKey(key))
        {
            Buttons[key].SetEnable(false);
        }
    }

    /**
     * @brief   メニューリクエストを行います。
     */
    public void DidTapOpenClose()
    {
        SlideMenu.StartOpenCloseMove(null);
    }
    
    /**
     * @brief   画面変更リクエストを行います。
     */
    private void DidTapTop()
    {
        DidTapButton(OwnerVersusScreen.Mode.Top);
    }
	
    private void DidTapRecord()
    {
        DidTapButton(OwnerVersusScreen.Mode.Record);
    }
	
    private void DidTapRanking()
    {
        DidTapButton(OwnerVersusScreen.Mode.Ranking);
    }
	
    private void DidTapButton(OwnerVersusScreen.Mode newMode)
    {
        // OwnerVersusScreen sets NowMode before invoking this callback. SetEnableButton(true)
        // therefore disables the button of the newly chosen mode. Input stays locked until the
        // menu finishes its 0.5 second delayed close.
        m_screenData.ChangeMode(newMode, (bSuccess) =>
        {
            if (!bSuccess)
            {
                return;
            }

            SetEnableButton(true);
            MCUIManager.SharedInstance.LockInput = true;
            SlideMenu.StartCloseDelay(0.5f, () =>
            {
                MCUIManager.SharedInstance.LockInput = false;
            });
        });
    }
}
