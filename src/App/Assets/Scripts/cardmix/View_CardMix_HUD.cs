/*
 * HUD showing the player's YP and the menu button. Init fills the labels, subscribes to menu
 * open/close and player sync changes, and shows the current YP at once; OnDestroy removes both
 * subscriptions.
 */
using PELDETRO;
using UnityEngine;

/// <summary>
/// カード強化画面ＨＵＤ.
/// </summary>
public class View_CardMix_HUD : MCView
{
    /// <summary>メニュービュー.</summary>
    public View_CardMixMenu Menu;

    protected override void OnDestroy()
    {
        PELDETRO.Net.RocPlayerSync.DidChangeEvent -= DidChangePlayerSync;
        Menu.SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
        base.OnDestroy();
    }

    public void Init(CardMixData data)
    {
        InitInternalLabel();
        InitInternalButton();

        Labels["PGM_MenuBtnText"].text = Localization.instance["COMMON_SUBMENU"];

        Menu.SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
        PELDETRO.Net.RocPlayerSync.DidChangeEvent += DidChangePlayerSync;

        DidChangePlayerSync(YTSApp.SharedInstance.MyUser.Info.Static);
    }

    private void DidChangePlayerSync(PELDETRO.Net.RocPlayerSync ro)
    {
        // "#,0" gives grouped thousands with no decimals; for example, 1234567 becomes "1,234,567"
        // under a culture that uses commas.
        Labels["PGM_YP"].text = ro.Yp.ToString("#,0");
    }

    private void DidChangeOpen(UISlideMenu sender, bool bOpened)
    {
        // The button reads as close while the menu is open and as the submenu label otherwise.
        var key = bOpened == true ? "COMMON_CLOSE" : "COMMON_SUBMENU";
        Labels["PGM_MenuBtnText"].text = Localization.instance[key];
    }

    private void DidTapMenu()
    {
        Menu.SlideMenu.StartOpenCloseMove();
    }
}
