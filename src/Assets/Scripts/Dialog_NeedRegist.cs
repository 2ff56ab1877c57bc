/*
 * Shows a yes/no prompt and on yes leads to the main registration scene by way of a system
 * message. An optional static hook, IsGoToValidate, can decide first: it receives a callback
 * taking a bool, and only true on a dialog that is not yet destroyed goes on. With no hook set,
 * yes goes on at once. No runs DidTapCancelEvent and destroys the dialog.
 */
using PELDETRO;
using UnityEngine;
using System;

public class Dialog_NeedRegist : MCView
{
    /// <summary>
    /// Static, so one value is shared by every instance; any instance's OnDestroy clears it.
    /// </summary>
    public static Action<Action<bool>> IsGoToValidate;

    public Action DidTapCancelEvent;

    public static Dialog_NeedRegist Open()
    {
        var obj = Instantiate(Resources.Load("_Common/_Purchase/Dialog_NeedRegist")) as GameObject;
        Dialog_NeedRegist dialog = obj.GetComponent<Dialog_NeedRegist>();
        dialog.Init();
        return dialog;
    }

    protected override void OnDestroy()
    {
        IsGoToValidate = null;
        base.OnDestroy();
    }

    private void Init()
    {
        View_DialogYesNo dialog = gameObject.AddComponent<View_DialogYesNo>();
        dialog.Init(string.Empty);
        dialog.DidTapYesEvent += () =>
        {
            if (IsGoToValidate != null)
            {
                IsGoToValidate((bValidate) =>
                {
                    // The hook may answer after the dialog is gone, which the IsDestroyed check
                    // guards against.
                    if (!IsDestroyed && bValidate)
                    {
                        GoToRegistScene();
                    }
                });
            }
            else
            {
                //後方互換性のためのコード
                GoToRegistScene();
            }
        };
        dialog.DidTapNoEvent += DidTapCancel;
    }

    private void GoToRegistScene()
    {
        // Moves this dialog 500 units along x while the system message is shown; the yes path does
        // not destroy it.
        this.transform.Translate(500, 0, 0);
        var dialog = CommonDialogFactory.CreateSystemWithClose();
        dialog.Init(Localization.instance["PURCHASE_TO_MAIN_REGIST"], () =>
        {
            MainLoginRegistSController c = MCScreenController.Create<MainLoginRegistSController>();
            // Any end of the registration controller, success or not, returns to the title scene.
            c.DidEndEvent += (bool bSuccess) =>
            {
                YTSScreenNavigator.SharedInstance.GoToSceneTitle(null);
            };
            YTSScreenNavigator.SharedInstance.GoToSceneMainRegist(
                c
                , (bool a) => { }
            );
        });
    }

    private void DidTapCancel()     // 「いいえ」を選択した.
    {
        if (DidTapCancelEvent != null)
        {
            DidTapCancelEvent();
        }
        Destroy(gameObject);
    }
}
