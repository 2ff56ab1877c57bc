/*
 * Header HUD used by the Top, Record and Ranking modes. It shows a localized help message for the
 * current mode, a reload button and an optional workout count. Init must run first because it
 * fills the Labels and Buttons maps used by every other member. A reload tap forwards to the
 * callback given to Init, then locks the button for five seconds.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.OwnerVersus;

public class View_OwnerVersusTop_HUD : MCView
{
    public GameObject GoReminingWorkoutCount;

    private Action m_didTapReload;
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
    public void Init(OwnerVersusScreen.Mode newMode, Action didTapReload)
    {
        m_didTapReload = didTapReload;
        
        InitInternalLabel();
        InitInternalButton();

        UpdateHelpMessage(newMode);
    }
	
    public void UpdateHelpMessage(OwnerVersusScreen.Mode mode)
	{
        // The key is built from the enum name, so Mode.Ranking reads
        // "OWNERVS_HELP_MESSAGE_Ranking". ReStart replays the help animation for the new text.
        var key = "OWNERVS_HELP_MESSAGE_" + mode.ToString();
        Labels["PGM_HelpMessage"].text = Localization.instance[key];
        Labels["PGM_HelpMessage"].cachedGameObject.GetComponent<YTSHelpMessageAnim>().ReStart();
	}
	
    public void SetEnableReloadButton(bool enable)
    {
        Buttons["ReloadButton"].SetEnable(enable);
    }
	
    private void DidTapReload()
    {
        if (m_didTapReload != null)
        {
            m_didTapReload();
        }

        Buttons["ReloadButton"].SetEnable(false);
        // Unity Invoke calls the unlock method by name after 5 seconds. UnlockReloadButton checks
        // IsDestroyed because the view may have been removed during that delay.
        Invoke("UnlockReloadButton", 5);
    }

    private void UnlockReloadButton()
    {
        if (IsDestroyed == true)
        {
            return;
        }

        Buttons["ReloadButton"].SetEnable(true);
    }
	
    public void DispWorkoutCount(int count)
    {
		// Once shown, the count container stays visible until the main controller's SetHUD hides
		// it on the next mode change.
		GoReminingWorkoutCount.SetActive(true);
        Labels["PGM_WorkoutNum"].text = count.ToString();
    }
}
