/*
 * Offers a choice between registering and playing on: Create instantiates the dialog, Init sets
 * its message from a fixed localization key, play calls the end callback with true, and register
 * opens the main registration scene.
 */
using UnityEngine;
using System;
using PELDETRO;

public class Dialog_ProvisionalPlay : MCView
{
    Action<bool> m_didEnd;

    public static Dialog_ProvisionalPlay Create()
    {
        var obj = GameObject.Instantiate(
            Resources.Load("_Title/_FirstPlay/Dialog_ProvisionalPlay")) as GameObject;
        return obj.GetComponent<Dialog_ProvisionalPlay>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(Action<bool> didEnd)
    {
        m_didEnd = didEnd;
        InitInternalLabel();
        var key = "Dialog_MainLoginAttention_Msg_Android";
        Labels["PGM_Message"].text = Localization.instance[key];
    }

    void DidTapRegist()
    {
        var next = MCScreenController.Create<MainLoginRegistSController>();
        // Whatever the outcome of registration, its end event returns to the title scene.
        next.DidEndEvent += (bSuccess) =>
        {
            //新規登録
            YTSScreenNavigator.SharedInstance.GoToSceneTitle();
        };

        YTSScreenNavigator.SharedInstance.GoToSceneMainRegist(next, (bSuccess) =>
        {
        });
    }

    void DidTapPlay()
    {
        // The dialog is not destroyed here.
        m_didEnd(true);
    }
}
