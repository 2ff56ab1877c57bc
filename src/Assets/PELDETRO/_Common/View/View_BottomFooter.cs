/*
 * Footer button that sends the player to the my page through the Dock, ignoring taps during the
 * tutorial and for one second after each accepted tap.
 */
using UnityEngine;

public class View_BottomFooter : MCView
{
    void Start()
    {
        this.InitInternalButton();
    }

    //--------------------------------------------
    // ボタンタップ
    void OnClick()
    {
        if (YTSApp.SharedInstance.IsTutorial || m_bDidTap)
        {
            return;
        }

        m_bDidTap = true;
        // Invoke looks the method up by its name, so the string must match DisableClickEnd.
        Invoke("DisableClickEnd", 1f);

        Dock.SharedInstance.DidTapMyPage();
    }

    void DisableClickEnd()
    {
        m_bDidTap = false;
    }

    void DidTapButton()
    {
        OnClick();
    }

    bool m_bDidTap = false;
    bool m_bVisible = true;

    public bool IsVisible
    {
        get
        {
            return m_bVisible;
        }

        set
        {
            // The GameObject's active state changes only when the value actually changes.
            if (m_bVisible != value)
            {
                this.gameObject.SetActive(value);
            }
            m_bVisible = value;
        }
    }
}
