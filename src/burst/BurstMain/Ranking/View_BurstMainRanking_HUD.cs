/*
 * HUD for the ranking page whose reload button calls the supplied callback, then is disabled for
 * three seconds before being re-enabled, unless the HUD has been destroyed by then.
 */
using UnityEngine;
using System;

using PELDETRO.Burst;

public class View_BurstMainRanking_HUD : MCView
{
    private Action m_didTapReload;
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
    public void Init(Action didTapReload)
    {
        this.InitInternalButton();
        m_didTapReload = didTapReload;
    }

    private void DidTapReload()
    {
        if(m_didTapReload != null)
            m_didTapReload();
        Buttons["ReloadButton"].SetEnable(false);
        Invoke("UnlockReloadButton", 3F);
    }

    private void UnlockReloadButton()
    {
        if(IsDestroyed)  return;
        Buttons["ReloadButton"].SetEnable(true);
    }
}
