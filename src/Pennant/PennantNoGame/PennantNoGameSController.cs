/*
 * Shows the screen for a player who has not entered the pennant: init finishes at once, display
 * hides the footer dock and loads the screen prefab as a child, and disposal shows the dock again.
 */
using UnityEngine;
using System;

/// <summary>
/// ペナント未参加画面を表示する
/// </summary>
public class PennantNoGameSController : MCScreenController
{

    #region 公開メソッド

    public PennantNoGameSController()
    {
    }

    #endregion

    #region MCScreenController

    public override void Dispose()
    {
        // フッターを表示に戻す。
        if (Dock.SharedInstance != null)
        {
            Dock.SharedInstance.IsVisible = true;
        }

        base.Dispose();
    }

    public override void OnInit(Action<bool> didEnd)
    {
        didEnd(true);
    }
    public override void OnDispStart()
    {
        // フッターは、非表示にしておく。
        Dock.SharedInstance.IsVisible = false;

        var go = MCUIManager.CreateChild(this.gameObject, Resources.Load("_Pennant/Screen_Pennant_NoGame") as GameObject);
    }

    #endregion
}
