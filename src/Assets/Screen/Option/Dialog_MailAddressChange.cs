/*
 * Lets the user replace the account mail address. The current address, a new address typed twice
 * and the password start with placeholder text. They are checked only after a yes/no confirmation,
 * then sent in one change request. On success a close dialog is shown, and closing it destroys
 * this dialog and fires DidEndDelegate.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.Net;

public class Dialog_MailAddressChange : MainLoginRegistView
{
	/// <summary>
	/// Invoked after a successful change, when the result dialog is closed; it is set to null right
	/// after, so it fires at most once.
	/// </summary>
	public System.Action DidEndDelegate;

	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}

	void Start()
	{
		// 入力の初期化
		InitInternalInput ();
		Inputs ["PGM_MailAdress"].Text = INPUT_MAIL_ADDRESS_FIRST;
		Inputs ["PGM_MailAdress_New1"].Text = Inputs ["PGM_MailAdress_New2"].Text = INPUT_MAIL_ADDRESS_FIRST;
		string wk_input = "PGM_Password";
		Inputs [wk_input].Text = INPUT_PASSWARD_FIRST;
		var wk_fi = NGUITools.FindInParents<UISysFontInput> (Inputs [wk_input].gameObject);
		wk_fi.validator = PasswordValidator;
		wk_fi.startValidator = (text)=>CheckStartValidator ("PGM_Password", text);
		InitInternalLastInput ();
	}

	void OnSubmitInputMail()
	{
		CheckSubmitInputMail ("PGM_MailAdress");
	}

	void OnSubmitInputMailNew1()
	{
		CheckSubmitInputMail ("PGM_MailAdress_New1");
	}

	void OnSubmitInputMailNew2()
	{
		CheckSubmitInputMail ("PGM_MailAdress_New2");
	}

	void OnSubmitInputPassward()
	{
		CheckSubmitInputPassward ("PGM_Password");
	}

	void DidTapCancel()
	{
		Destroy (this.gameObject);
	}

	void DidTapDecide()
	{
		View_DialogYesNo dialog = CommonDialogFactory.CreateSystemWithYesNo ();
		dialog.Init (Localization.instance ["LOGIN_CHANGE_MAIL_CONFIRM"]);
		dialog.DidTapYesEvent += () => {
			Destroy (dialog.gameObject);
			// Validation runs only after Yes, once the confirm dialog is gone; a failed check
			// leaves this dialog open for correction.
			if (CheckValidInput ()) {
				Connect ();
			}
		};
		dialog.DidTapNoEvent += () => {
			Destroy (dialog.gameObject);
		};
	}

	bool CheckValidInput()
	{
		// 各項目の入力チェック
		if (!CheckValidMailAddress ("PGM_MailAdress") ||
			!CheckValidMailAddress ("PGM_MailAdress_New1") ||
			!CheckValidMailAddress ("PGM_MailAdress_New2"))
		{
			return false;
		}

		// メール入力が合致してるか
		if (Inputs ["PGM_MailAdress_New1"].Text != Inputs ["PGM_MailAdress_New2"].Text) {
			CommonDialogFactory.CreateSystemWithClose ().Init (
				Localization.instance ["LOGIN_INPUT_ERR_MAIL_3"], null);
			return false;
		}

		// パスワード入力チェック
		if (!CheckValidPassward ("PGM_Password")) {
			return false;
		}

		return true;
	}


	void Connect()
	{
		// メールアドレス変更API
		PELDETRO.Net.ReqApiScmChangeAccid api_req =
			PELDETRO.Net.NetCommand.REQ_API_SCM_CHANGE_ACCID.ToRequest () as PELDETRO.Net.ReqApiScmChangeAccid;
		api_req.now_acc_id	= Inputs ["PGM_MailAdress"].Text.Trim();
		// The password is read from LastInputs, not from the field text used for the addresses.
		api_req.acc_pw		= LastInputs ["PGM_Password"].Trim();
		api_req.new_acc_id	= Inputs ["PGM_MailAdress_New1"].Text.Trim();

		System.Action<PELDETRO.Net.NetResponse> did_end = (res)=>{
			// Nothing is shown on error, or if the dialog was destroyed while the request ran.
			if (IsDestroyed || res.IsError) { return; }
			CommonDialogFactory.CreateSystemWithClose().Init(
				Localization.instance["LOGIN_CHANGE_MAIL_CONFIRM_END"],
				()=>{
					Destroy (this.gameObject);
					// 終了通知
					if (DidEndDelegate != null) {
						DidEndDelegate ();
						DidEndDelegate = null;
					}
				});
		};
		gameObject.AddComponent<YTSHttpsConnection>().ConnectToServer(api_req, did_end);
	}
}
