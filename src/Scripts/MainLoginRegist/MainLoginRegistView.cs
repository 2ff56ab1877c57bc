/*
 * Base view for the login registration form. Child UISysFontLabel fields are collected into
 * Inputs, keyed by GameObject name. Their text is then copied into LastInputs, which holds the
 * last accepted value of each field. InitInternalInput must run before InitInternalLastInput, or
 * the snapshot is skipped. Each submit handler checks a field and then either saves it to
 * LastInputs or puts the saved value back. Password fields are shown masked after submit, so their
 * real value lives only in LastInputs. The final checks read it from there.
 */
using PELDETRO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//=========================
/// <summary>
/// View.
/// </summary>
public class MainLoginRegistView : MCView
{
	/// <summary>
	/// Allowed password length is 6 to 12 characters inclusive. The maximum also limits typing in
	/// PasswordValidator.
	/// </summary>
	protected const int PASSWORD_STR_LENGTH_MIN = 6;
	protected const int PASSWORD_STR_LENGTH_MAX = 12;

	/// <summary>
	/// 入力欄
	/// </summary>
	protected Dictionary<string, UISysFontLabel> Inputs;

	/// <summary>
	/// Called when the component is destroyed
	/// </summary>
	protected override void OnDestroy ()
	{
		if (Inputs != null) { Inputs.Clear(); }
		if(LastInputs != null) { LastInputs.Clear(); }

		base.OnDestroy ();
	}


	//=============================
	// - 初期化処理
	//=============================

	/// <summary>
	/// 入力欄の初期化処理
	/// </summary>
	protected void InitInternalInput()
	{
		// Runs only once: later calls keep the existing map.
		if(Inputs != null) { return; }

		Inputs = new Dictionary<string, UISysFontLabel>();

		UISysFontLabel[] labels = GetComponentsInChildren<UISysFontLabel>();
		foreach(UISysFontLabel item in labels)
		{
			// Dictionary.Add throws if two child labels share a name, so field names must be
			// unique under this view.
			Inputs.Add(item.name, item);
		}
	}

	//=============================
	// - 最後入力オブジェクト
	//=============================
	protected Dictionary<string, string> LastInputs;

	/// <summary>
	/// 最後入力情報記録
	/// </summary>
	protected void InitInternalLastInput()
	{
		// Needs Inputs first and runs only once. Later calls do not reset the saved values.
		if (Inputs == null || LastInputs != null) { return; }

		LastInputs = new Dictionary<string, string>();
		foreach (var pair in Inputs)
		{
			LastInputs.Add(pair.Key, pair.Value.Text);
		}
	}

	//=============================
	// - イベント関連処理
	//=============================

	//----------
	// 入力操作
	//----------

	/// <summary>
	/// 入力欄初期化時処理
	/// </summary>
	/// <returns>The start validator.</returns>
	/// <param name="key">Key.</param>
	/// <param name="text">Text.</param>
	protected string CheckStartValidator(string key, string text)
	{
		// * で構成されているか？
		if (System.Text.RegularExpressions.Regex.IsMatch(text, @"^\*+$"))
		{
			// When editing starts on a field that shows only asterisks, the saved real password is
			// put back into the field. This lets the user edit it instead of the mask.
			string before = LastInputs[key];
			Inputs[key].Text = before;
			return before;
		}

		return text;
	}

	/// <summary>
	/// メールアドレス決定時処理
	/// </summary>
	protected void CheckSubmitInputMail(string key)
	{
		// The trimmed text is written back first, so both the check and the saved value have no
		// outer spaces.
		Inputs[key].Text = Inputs[key].Text.Trim();
		var input = Inputs[key].Text;

		// メールアドレスチェックの正規表現
		if (!System.Text.RegularExpressions.Regex.IsMatch(input, ClientDefine.MAIL_ADRESS_REGEX_STR))
		{
			// On a bad address, closing the error dialog restores the last accepted address.
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_MAIL_1"], () =>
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
	/// パスワード(1)決定時処理
	/// </summary>
	protected void CheckSubmitInputPassward(string key)
	{
		string input = Inputs[key].Text;

		// Only ASCII letters and digits pass, and at least one is needed. This check runs before
		// the length checks, so an empty field gets the character error.
		if (!System.Text.RegularExpressions.Regex.IsMatch(input, @"^([a-zA-Z0-9]+)$"))
		{
			ErrorSubmitInitPassward(key, Localization.instance["LOGIN_INPUT_ERR_PASS_4"]);
			return;
		}

		if (input.Length < PASSWORD_STR_LENGTH_MIN)
		{
			ErrorSubmitInitPassward(key, Localization.instance["LOGIN_INPUT_ERR_PASS_1"]);
			return;
		}

		// Text longer than 12 is cut, not rejected. For example, a 15-character entry is saved as
		// its first 12 characters.
		if (PASSWORD_STR_LENGTH_MAX < input.Length)
		{
			Inputs[key].Text = input.Substring(0, PASSWORD_STR_LENGTH_MAX);
		}

		// The real value is saved before masking starts, because the masked text can't be read
		// back.
		LastInputs[key] = Inputs[key].Text;
		StartCoroutine(UpdatePasswordIputs(key));
	}

	/// <summary>
	/// 更新.
	/// </summary>
	/// <returns>The password iputs.</returns>
	/// <param name="key">Key.</param>
	IEnumerator UpdatePasswordIputs(string key)
	{
		// Masking waits one frame, so it runs after the current submit handling has returned.
		yield return null;

		// A field still showing the localized default text is left unmasked.
		if (Inputs[key].Text != Localization.instance[INPUT_PASSWARD_FIRST])
		{
			// Overwrites the visible text with asterisks. After this, the field no longer holds
			// the typed password.
			Inputs[key].Text = System.Text.RegularExpressions.Regex.Replace(Inputs[key].Text, @"[a-zA-Z0-9]?", "*");
		}
	}

	/// <summary>
	/// パスワード(1)決定時の初期化エラー時処理
	/// </summary>
	/// <param name="key">入力欄キー</param>
	/// <param name="errorMessage">エラー文</param>
	private void ErrorSubmitInitPassward(string key, string errorMessage)
	{
		// The last accepted value is restored both at once and after the dialog closes. It is then
		// masked again.
		Inputs[key].Text = LastInputs[key];

		CommonDialogFactory.CreateSystemWithClose()
			.Init(errorMessage, () =>
		{
			Inputs[key].Text = LastInputs[key];
			StartCoroutine(UpdatePasswordIputs(key));
		});
	}

	/// <summary>
	/// パスワード入力バリデーション
	/// </summary>
	/// <returns>The validator.</returns>
	/// <param name="currentText">Current text.</param>
	/// <param name="nextChar">Next char.</param>
	protected char PasswordValidator(string currentText, char nextChar)
	{
		// Once the text has 12 characters, typed characters become '\0'. Below that, they pass
		// through unchanged.
		if (PASSWORD_STR_LENGTH_MAX <= currentText.Length) { return '\0'; }
		
		return nextChar;
	}

	//----------
	// 入力チェック
	//----------

	/// <summary>
	/// メールアドレスが正しく入力されているかチェックする
	/// </summary>
	/// <returns>入力が正しい場合はtrue</returns>
	/// <param name="key">メールアドレス入力欄のキー</param>
	protected bool CheckValidMailAddress(string key)
	{
		// メールアドレス入力欄が初期値の場合はエラー
		if (Inputs[key].Text == INPUT_MAIL_ADDRESS_FIRST)
		{
			// This check compares the visible text with the default, while the password checks
			// compare the saved values.
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_MAIL_2"]);
			return false;
		}

		return true;
	}

	/// <summary>
	/// 入力パスワードのツインが正しく入力されているかチェックする.
	/// </summary>
	/// <returns>入力が正しい場合はtrue</returns>
	/// <param name="key1">パスワード入力欄のキー1</param>
	/// <param name="key2">パスワード入力欄のキー2</param>
	protected bool CheckValidPasswardTwin(string key1, string key2)
	{
		// 入力したパスワードが正しく入力されているかチェック
		if ( ! CheckValidPassward(key1) || ! CheckValidPassward(key2)) { return false; }

		// パスワード入力欄のシンクロチェック
		if (LastInputs[key1] != LastInputs[key2])
		{
			// Passwords are compared by their saved values, since the visible text is masked.
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_PASS_2"]);
			return false;
		}

		return true;
	}

	/// <summary>
	/// 入力パスワードが正しく入力されているかチェックする.
	/// </summary>
	/// <returns>入力が正しい場合はtrue</returns>
	/// <param name="key">パスワード入力欄のキー</param>
	protected bool CheckValidPassward(string key)
	{
		// パスワード入力欄が初期値の場合はエラー
		if (LastInputs[key] == INPUT_PASSWARD_FIRST)
		{
			// A password field never submitted still holds the default text in LastInputs, and
			// fails here.
			CommonDialogFactory.CreateSystemWithClose()
				.Init(Localization.instance["LOGIN_INPUT_ERR_PASS_3"]);
			return false;
		}

		return true;
	}

	//=============================
	// - Utility
	//=============================

	/// <summary>
	/// メールアドレス入力デフォルト
	/// </summary>
	/// <value>The error message.</value>
	protected static string INPUT_MAIL_ADDRESS_FIRST
	{
		// Read from Localization on each access, so it follows the current localized string.
		get { return Localization.instance["LOGIN_INPUT_MAIL_DEFAULT"]; }
	}

	/// <summary>
	/// パスワード入力デフォルト
	/// </summary>
	protected static string INPUT_PASSWARD_FIRST
	{
		get { return Localization.instance["LOGIN_INPUT_PASSWORD_DEFAULT"]; }
	}
}
