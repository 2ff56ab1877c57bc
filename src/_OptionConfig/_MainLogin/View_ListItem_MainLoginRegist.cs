/*
 * The registration form item. Start sets the default texts, attaches the per-character limits,
 * saves the first values to LastInputs and clears the agreement box. Each submit handler checks a
 * field and either saves it or restores the last saved value. DidTapDecide runs the final checks
 * in order: mail, both passwords, birth date, agreement, then the age warning. Passing them leads
 * to a confirm dialog and then the account change request. On success the returned login data is
 * stored and DidEndDelegate(true) is called, while Cancel calls it with false.
 */
using PELDETRO;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using PELDETRO.Net;

//=========================
/// <summary>
/// View_ListItem_MainLoginRegist.
/// </summary>
public class View_ListItem_MainLoginRegist : MainLoginRegistView
{
	/// <summary>
	/// Agreement checkbox. DidTapDecide stops with an error while it is unchecked.
	/// </summary>
	public UICheckbox CheckAgreement;

	/// <summary>
	/// 画面遷移コールバック
	/// </summary>
	public System.Action<bool> DidEndDelegate;
	/// <summary>
	/// Set by the screen. It gives the agreement text, whose first line is used as the dialog
	/// title.
	/// </summary>
	public Func<string> GetAgreementStrDelegate;

	//------------------------------
	// - override
	//------------------------------

	protected override void OnDestroy ()
	{
		DidEndDelegate = null;
		GetAgreementStrDelegate = null;
		
		base.OnDestroy ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Buttons first, then inputs. InitInput needs Inputs built before it sets the default
		// texts.
		InitInternalButton();
		InitInput();
		InitAgreement();
	}
	
	//------------------------------
	// - 初期化
	//------------------------------

	/// <summary>
	/// 入力欄初期化処理
	/// </summary>
	private void InitInput()
	{
		InitInternalInput();

		// The mail and password keys must match the child label names, or the Inputs lookups
		// throw.
		string key = "PGM_MailAdress";
		Inputs[key].Text = MainLoginRegistView.INPUT_MAIL_ADDRESS_FIRST;

		key = "PGM_Password1";
		Inputs[key].Text = MainLoginRegistView.INPUT_PASSWARD_FIRST;

		// The typing limit and start validator belong to the parent UISysFontInput, found from the
		// label's GameObject.
		var input = NGUITools.FindInParents<UISysFontInput>(Inputs[key].gameObject);
		input.validator = new UISysFontInput.Validator(PasswordValidator);
		input.startValidator = (text) => { return CheckStartValidator("PGM_Password1", text); };

		key = "PGM_Password2";
		Inputs[key].Text = MainLoginRegistView.INPUT_PASSWARD_FIRST;
		input = NGUITools.FindInParents<UISysFontInput>(Inputs[key].gameObject);
		input.validator = new UISysFontInput.Validator(PasswordValidator);
		input.startValidator = (text) => { return CheckStartValidator("PGM_Password2", text); };

		// Year fields accept at most 4 characters while typing. Month and day accept at most 2,
		// both through MonthValidator.
		key = "PGM_Year";
		input = NGUITools.FindInParents<UISysFontInput>(Inputs[key].gameObject);
		input.validator = new UISysFontInput.Validator(YearValidator);

		key = "PGM_Month";
		input = NGUITools.FindInParents<UISysFontInput>(Inputs[key].gameObject);
		input.validator = new UISysFontInput.Validator(MonthValidator);

		key = "PGM_Day";
		input = NGUITools.FindInParents<UISysFontInput>(Inputs[key].gameObject);
		input.validator = new UISysFontInput.Validator(MonthValidator);

		// Runs after the defaults are set, so LastInputs starts with the placeholder texts. The
		// final checks rely on this.
		InitInternalLastInput();
	}

	/// <summary>
	/// 利用規約初期化
	/// </summary>
	private void InitAgreement()
	{
		CheckAgreement.isChecked = false;
	}

	//------------------------------
	// - イベント処理
	//------------------------------


	/// <summary>
	/// メールアドレス(1)決定時処理
	/// </summary>
	private void OnSubmitInputMail()
	{
		CheckSubmitInputMail("PGM_MailAdress");
	}

	/// <summary>
	/// パスワード(1)決定時処理
	/// </summary>
	private void OnSubmitInputPassward1()
	{
		CheckSubmitInputPassward("PGM_Password1");
	}

	/// <summary>
	/// パスワード(2)決定時処理
	/// </summary>
	private void OnSubmitInputPassward2()
	{
		CheckSubmitInputPassward("PGM_Password2");
	}

	/// <summary>
	/// 年決定時処理
	/// </summary>
	private void OnSubimtInputAgeYear()
	{
		// The year must be four digits: the first is 1 or 2 and the second is 0 or 9. For example,
		// 1985 and 2003 pass, and 85 fails.
		string key = "PGM_Year";

		// 入力内容が2015/1/1のように年を西暦４桁を記入してあるかチェック
		if (!System.Text.RegularExpressions.Regex.IsMatch(Inputs[key].Text, @"^([1-2][09][0-9][0-9])$"))
		{
			// A bad entry is reverted at once and again when the dialog closes.
			Inputs[key].Text = LastInputs[key];
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_BIRTH_1"], () =>
			{
				Inputs[key].Text = LastInputs[key];
			});
		}
		else
		{
			LastInputs[key] = Inputs[key].Text;
		}
	}

	/// <summary>
	/// 月決定時処理
	/// </summary>
	private void OnSubimtInputAgeMonth()
	{
		// Accepts months 1 to 12 with or without a leading zero. For example, 3 and 03 pass, and
		// 13 and 00 fail.
		string key = "PGM_Month";

		// ２月等12より大きい数字は受け付けないのチェック
		if (!System.Text.RegularExpressions.Regex.IsMatch(Inputs[key].Text, @"^([1-9]|0[1-9]|1[012])$"))
		{
			Inputs[key].Text = LastInputs[key];
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_BIRTH_2"], () =>
			{
				Inputs[key].Text = LastInputs[key];
			});
		}
		else
		{
			LastInputs[key] = Inputs[key].Text;
		}
	}

	/// <summary>
	/// 日決定時処理
	/// </summary>
	private void OnSubimtInputAgeDay()
	{
		// Accepts days 1 to 31 with or without a leading zero. Whether the day exists in that
		// month is checked later in IsValidAge.
		string key = "PGM_Day";

		// ３１みたいな日にちはなしのチェック
		if (!System.Text.RegularExpressions.Regex.IsMatch(Inputs[key].Text, @"^([1-9]|0[1-9]|[12][0-9]|3[01])$"))
		{
			Inputs[key].Text = LastInputs[key];
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_BIRTH_3"], () =>
			{
				Inputs[key].Text = LastInputs[key];
			});
		}
		else
		{
			LastInputs[key] = Inputs[key].Text;
		}
	}

	/// <summary>
	/// 年用バリデータ
	/// </summary>
	/// <returns>The validator.</returns>
	/// <param name="currentText">Current text.</param>
	/// <param name="nextChar">Next char.</param>
	protected char YearValidator(string currentText, char nextChar)
	{
		return (currentText.Length >= 4)? '\0': nextChar;
	}

	/// <summary>
	/// 月用バリデータ
	/// </summary>
	/// <returns>The validator.</returns>
	/// <param name="currentText">Current text.</param>
	/// <param name="nextChar">Next char.</param>
	protected char MonthValidator(string currentText, char nextChar)
	{
		return (currentText.Length >= 2)? '\0': nextChar;
	}

	/// <summary>
	/// 規約表示処理
	/// </summary>
	private void DidTapAgreement()
	{
		// Only the first line of the agreement text is used as the title. The full text, first
		// line included, is the body.
		var strArray = GetAgreementStrDelegate().Split('\n');
		Dialog_Agreement.Open(strArray[0], GetAgreementStrDelegate());
	}

	/// <summary>
	/// 決定ボタン遷移前選択処理
	/// </summary>
	private void DidTapDecide()
	{
		// メールアドレスが正しく入力されているかチェック
		if ( ! CheckValidMailAddress("PGM_MailAdress")) { return; }
		// 入力したパスワードが正しく入力されているかチェック
		if ( ! CheckValidPasswardTwin("PGM_Password1", "PGM_Password2")) { return; }

		// The birth-date check comes before the agreement check, so a bad date is reported first.
		if ( ! IsValidAge())
		{
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_BIRTH_4"]);
			return;
		}

		if ( ! CheckAgreement.isChecked)
		{
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_AGREEMENT"]);
			return;
		}

		// IsCheckUnderAge is true for birth dates more than 19 years ago. For other dates a yes/no
		// warning is shown, and only Yes continues to the confirm dialog.
		if (!IsCheckUnderAge())
		{
			var dialog = CommonDialogFactory.CreateSystemWithYesNo();
			dialog.Init(Localization.instance["LOGIN_REGIST_WARNING_UNDER_AGE"]);
			dialog.DidTapYesEvent += () =>
			{
				UnityEngine.Object.Destroy(dialog.gameObject);
				DispConfigurationDialog();
			};
			dialog.DidTapNoEvent += () =>
			{
				UnityEngine.Object.Destroy(dialog.gameObject);
			};
		}
		else
		{
			// Birth dates older than 19 years go straight to the confirm dialog.
			DispConfigurationDialog();
		}
	}

	//数値が妥当か返す
	private bool IsValidAge() {
		//テキストから日付用文字列を生成
		DateTime date;
		try
		{
			// Builds text such as 1990/3/15 and parses it with DateTime.Parse. A date that doesn't
			// exist, such as 2001/2/30, or a month that isn't a number, throws and returns false.
			date = DateTime.Parse(string.Format("{0}/{1}/{2}"
					, Inputs["PGM_Year"].Text, Convert.ToInt32(Inputs["PGM_Month"].Text), Inputs["PGM_Day"].Text));
		}
		catch
		{
			//ここに来た時点で存在しない日にち
			return false;
		}

		//生年月日と現在時刻との差
		var days = DateTime.Now - date;

		// Rejects when the Milliseconds part of the difference is negative, or when the difference
		// is 130*365 = 47450 days or more.
		if (days.Milliseconds < 0		//マイナス
		|| days.Days >= 130 * 365)
		{
			return false;
		}

		return true;
	}

	private bool IsCheckUnderAge()
	{
		// No try here: this runs only after IsValidAge has parsed the same fields.
		DateTime date = DateTime.Parse(string.Format("{0}/{1}/{2}"
				, Inputs["PGM_Year"].Text, Convert.ToInt32(Inputs["PGM_Month"].Text), Inputs["PGM_Day"].Text));

		// 現在日時 から19年引いた値を求める
		var minyear = DateTime.Now.AddYears(-19);

		// 19年より前の生まれかチェック
		return (minyear > date);
	}

	/// <summary>
	/// 決定ボタン遷移前選択処理
	/// </summary>
	private void DispConfigurationDialog()
	{
		// - 確認ダイアログを表示したい
		var dialog = CommonDialogFactory.CreateSystemWithYesNo();
		// Confirm dialog: Yes closes it and sends the request, No only closes it.
		dialog.Init(Localization.instance["LOGIN_REGIST_CONFIRM"]);

		dialog.DidTapYesEvent += ()=>
		{
			UnityEngine.Object.Destroy(dialog.gameObject);
			ConnectRegist();
		};

		dialog.DidTapNoEvent += ()=>
		{
			UnityEngine.Object.Destroy(dialog.gameObject);
		};
	}

	/// <summary>
	/// REG実行処理
	/// </summary>
	private void ConnectRegist()
	{
		YTSApp app = YTSApp.SharedInstance;

		//-------------------------------
		// - login
		//-------------------------------
		PELDETRO.Net.ReqApiScmChangeAccount reqArgs = PELDETRO.Net.NetCommand.REQ_API_SCM_CHANGE_ACCOUNT.ToRequest() as PELDETRO.Net.ReqApiScmChangeAccount;
		// The current ID and password come from saved login data. The new ones come from the form.
		reqArgs.now_acc_id = app.LocalData.Login.ChangeAccountID;
		reqArgs.new_acc_id = Inputs["PGM_MailAdress"].Text.Trim();    // メールアドレス
		reqArgs.now_acc_pw = app.LocalData.Login.ChangePassword;           // 現在のパスワード
		// The password is read from LastInputs, since the visible field is masked.
		reqArgs.new_acc_pw = LastInputs["PGM_Password1"].Trim();				// パスワード
		// The month and day are padded to two digits. For example, 1990, 3 and 5 give 19900305.
		reqArgs.birthday = string.Format("{0}{1:d2}{2:d2}"
				, Inputs["PGM_Year"].Text, Convert.ToInt32(Inputs["PGM_Month"].Text), Convert.ToInt32(Inputs["PGM_Day"].Text));	// 誕生日（西暦4桁）

		// The response is ignored once this view is destroyed or when the server reports an error.
		Action<PELDETRO.Net.NetResponse> did = (res) =>
		{
			// 終了
			if (IsDestroyed || res.IsError) { return; }

			// If the matching result isn't a RocScmRegistrationInfo, the invalid-result dialog is
			// shown and nothing is saved.
			PELDETRO.Net.RocScmRegistrationInfo result = res.ResultObjects.Find(i => i.Key == PELDETRO.Net.ServerClassCode.RocScmRegistrationInfo).Value as PELDETRO.Net.RocScmRegistrationInfo;
			if (result == null)
			{
				YTSNetManager.DispInvalidROErrorDialog(() =>
				{
				});
				return;
			}

			// The returned login data is stored and written to file before the completion dialog
			// appears.
			app.LocalData.Login.UpdateFrom(result);
			app.LocalData.WriteToFile();

			// DidEndDelegate(true) runs only after the user closes the completion dialog.
			CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["LOGIN_REGIST_CONFIRM_END"], () =>
			{
				// 完了したら戻る
				if (DidEndDelegate != null)
				{
					DidEndDelegate(true);
				}
			});
		};

		// The connection is added as a component on this GameObject.
		gameObject.AddComponent<YTSHttpsConnection>().ConnectToServer(reqArgs, did);
	}

	/// <summary>
	/// キャンセル時処理
	/// </summary>
	private void DidTapCancel()
	{
		// ひとつ戻る
		if (DidEndDelegate != null)
		{
			// Cancel reports false to the same callback used for success.
			DidEndDelegate(false);
		}
	}
}
