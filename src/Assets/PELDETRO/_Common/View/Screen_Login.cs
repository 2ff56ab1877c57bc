/*
 * Login form in which the player enters a mail address and a password, and OK starts a login
 * through a LoginControll component added to this object. The result is reported once through
 * DidEndEvent, false on cancel and true on a successful login, and the form destroys itself in
 * both cases. After a login error the form stays open and its buttons are enabled again.
 */
using System;
using PELDETRO;
using UnityEngine;

public class Screen_Login : MainLoginRegistView
{
    /// <summary>
    /// 入力終わったイベントのコールバック
    /// </summary>
    public System.Action<bool> DidEndEvent;

    protected override void OnDestroy()
    {
        DidEndEvent = null;
        base.OnDestroy();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        this.InitInternalInput();
        this.InitInternalButton();

        this.Inputs["PGM_MailAdress"].Text = INPUT_MAIL_ADDRESS_FIRST;
        this.Inputs["PGM_Password"].Text = INPUT_PASSWARD_FIRST;

        // パスワード欄は PasswordValidator でバリデータをかける
        NGUITools.FindInParents<UISysFontInput>(this.Inputs["PGM_Password"].gameObject).validator = PasswordValidator;

        // 確定時に受け取る文字列だけ別で保存
        this.InitInternalLastInput();
    }

    private void OnSubmitInputMail()
    {
        CheckSubmitInputMail("PGM_MailAdress");
    }

    private void OnSubmitInputPassward()
    {
        CheckSubmitInputPassward("PGM_Password");
    }

    /// <summary>
    /// キャンセル時処理
    /// </summary>
    void DidTapCancel()
    {
        if (DidEndEvent != null)
        {
            DidEndEvent(false);
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// OK時処理
    /// </summary>
    void DidTapDecide()
    {
        if (!CheckValidMailAddress("PGM_MailAdress") || !CheckValidPassward("PGM_Password"))
        {
            return;
        }

        IsEnableButton = false;

        // 入力値チェック
        string mailAdrs = this.Inputs["PGM_MailAdress"].Text.Trim();
        // The password comes from LastInputs, the copy saved on submit after
        // InitInternalLastInput, while the mail address comes from the live input; both are
        // trimmed.
        string passward = this.LastInputs["PGM_Password"].Trim();

        // ログイン呼出
        LoginControll login = this.gameObject.AddComponent<LoginControll>();
        login.StartMainLogin(mailAdrs, passward, delegate(bool bError)
        {
            // The form may be destroyed while the login is running, and the result is then
            // ignored.
            if (IsDestroyed)
            {
                return;
            }

            if (bError)
            {
                // エラーが発生していたらボタンを戻す
                IsEnableButton = true;
                return;
            }

            // 失敗時は閉じない
            Destroy(this.gameObject);

            if (DidEndEvent != null)
            {
                DidEndEvent(true);
            }
        });
    }

    /// <summary>
    /// 利用規約表示
    /// </summary>
    void DidTapAgreement()
    {
        string msg = EulaData.AgreementText;
        // The first line of the agreement text becomes the dialog title, and the whole text
        // becomes its body.
        Dialog_Agreement.Open(msg.Split('\n')[0], msg, delegate()
        {
        });
    }
}
