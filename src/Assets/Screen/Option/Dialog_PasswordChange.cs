/*
 * Lets a user set a new password after retyping the account mail address, which must match the
 * stored account ID, and entering the new password twice. Checks run before the yes/no
 * confirmation. While that confirmation is open, this dialog is shifted 500 units along x, and it
 * is shifted back on No. The request pairs the stored change account ID and current password with
 * the new password. On success, closing the result dialog destroys this dialog and fires
 * DidEndDelegate once.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.Net;

public class Dialog_PasswordChange : MainLoginRegistView
{
	public System.Action DidEndDelegate;

	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}

	void Start ()
	{
		InitInput();
	}

	void InitInput()
	{
		// 入力の初期化
		InitInternalInput ();
		Inputs ["PGM_MailAdress"].Text = INPUT_MAIL_ADDRESS_FIRST;
		string wk_input = "PGM_Password_New1";
		Inputs [wk_input].Text = INPUT_PASSWARD_FIRST;
		var wk_fi = NGUITools.FindInParents<UISysFontInput> (Inputs [wk_input].gameObject);
		wk_fi.validator = PasswordValidator;
		wk_fi.startValidator = (text)=>CheckStartValidator ("PGM_Password_New1", text);
		wk_input = "PGM_Password_New2";
		Inputs [wk_input].Text = INPUT_PASSWARD_FIRST;
		wk_fi = NGUITools.FindInParents<UISysFontInput> (Inputs [wk_input].gameObject);
		wk_fi.validator = PasswordValidator;
		wk_fi.startValidator = (text)=>CheckStartValidator ("PGM_Password_New2", text);
		InitInternalLastInput ();
	}

	void OnSubmitInputMail()
	{
		CheckSubmitInputMail ("PGM_MailAdress");
	}

	void OnSubmitInputPassward_New1()
	{
		CheckSubmitInputPassward ("PGM_Password_New1");
	}

	void OnSubmitInputPassward_New2()
	{
		CheckSubmitInputPassward ("PGM_Password_New2");
	}

	void DidTapCancel()
	{
		Destroy (this.gameObject);
	}

	void DidTapDecide()
	{
		// 入力チェック
		// アドレスのチェック
		if (!CheckValidMailAddress ("PGM_MailAdress")) {
			return;
		}

		// チェック
		if (Inputs ["PGM_MailAdress"].Text != YTSApp.SharedInstance.LocalData.Login.AccountID) {
			CommonDialogFactory.CreateSystemWithClose ().Init (
				Localization.instance["LOGIN_INPUT_ERR_MAIL_3"], null);
			return;
		}

		if (!CheckValidPasswardTwin ("PGM_Password_New1", "PGM_Password_New2")) {
			return;
		}

		// 枠移動
		transform.Translate (500, 0, 0);
		View_DialogYesNo dialog = CommonDialogFactory.CreateSystemWithYesNo ();
		dialog.Init (Localization.instance ["LOGIN_CHANGE_PASS_CONFIRM"]);
		dialog.DidTapYesEvent += () => {
			ConnectToServer((bSuccess)=>{
				if (bSuccess) {
					// The confirm dialog is closed only on success; on a failed request it stays
					// up and the 500-unit shift is not undone.
					dialog.Dispose();
				}
			});
		};
		dialog.DidTapNoEvent += () => {
			dialog.Dispose();
			transform.Translate (-500, 0, 0);
		};
	}

	void ConnectToServer(System.Action<bool> didEnd)
	{
		PELDETRO.LoginData login = YTSApp.SharedInstance.LocalData.Login;

		// パスワード変更API
		PELDETRO.Net.ReqApiScmChangePassword api_req =
			PELDETRO.Net.NetCommand.REQ_API_SCM_CHANGE_PASSWORD.ToRequest () as PELDETRO.Net.ReqApiScmChangePassword;
		// The account and current password come from saved login data, not from the typed address.
		api_req.acc_id = login.ChangeAccountID;
		api_req.now_acc_pw = login.ChangePassword;
		api_req.new_acc_pw = LastInputs ["PGM_Password_New1"].Trim();
		
		System.Action<PELDETRO.Net.NetResponse> did_end = (res)=>{
			// If this dialog was destroyed meanwhile, didEnd is never called.
			if (IsDestroyed) { return; }
			if (res.IsError)		// パスワード変更
			{
				didEnd(false);
				return;
			}
			didEnd(true);
			CommonDialogFactory.CreateSystemWithClose().Init(
				Localization.instance["LOGIN_CHANGE_PASS_RESULT"],
				()=>{
					Destroy (this.gameObject);
					// 終了通知
					if (DidEndDelegate != null) {
						DidEndDelegate ();
						DidEndDelegate = null;
					}
				});
		};

		gameObject.AddComponent<YTSHttpsConnection> ().ConnectToServer(api_req, did_end);
	}
}
