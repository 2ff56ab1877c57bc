using PELDETRO;
using UnityEngine;

// オプション画面
public class Screen_Option : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}

	void Start ()
	{
		// 入力の初期化
		InitInternalLabel ();
		InitInternalButton ();
		RemoveButton ("DebugMenuButton");

		// ボタンの作成
		InitDisp();
		InitButton ();
	}

	void InitDisp()
	{
		// 内部ディスプレイ
		var wk_login = YTSApp.SharedInstance.LocalData.Login;
		Labels ["PGM_Status"].text = wk_login.NowState.ToDispStr ();
		Labels ["PGM_Password"].text = wk_login.Password;
		Labels ["PGM_Ver"].text = YTSApp.SharedInstance.AppVersion;

		if (wk_login.NowState == PELDETRO.LoginData.State.Dummy) {
			Labels ["PGM_ID"].text = Localization.instance ["LOGIN_DUMMY_ID"];
			Labels ["PGM_ID"].transform.localScale = new Vector3 (32f, 32f, 1f);
		} else {
			Labels ["PGM_ID"].text = wk_login.AccountID;
		}
		Labels ["PGM_Key"].text = wk_login.AccountID;
	}

	void InitButton ()
	{
		PELDETRO.LoginData.State wk_nowState = YTSApp.SharedInstance.LocalData.Login.NowState;
		bool wk_isRegisterd = (wk_nowState == PELDETRO.LoginData.State.Registered);
		Buttons ["PasswordButton"].SetEnable (wk_isRegisterd || wk_nowState == PELDETRO.LoginData.State.ChangingPassword);
		Buttons ["MailAddButton"].SetEnable (wk_isRegisterd || wk_nowState == PELDETRO.LoginData.State.ChangingMailAddres);
		if (!LoginControll.IsEndOfService) {
			// 本登録
			Buttons ["RegistButton"].SetEnable ((wk_nowState > PELDETRO.LoginData.State.Dummy) && (wk_nowState <= PELDETRO.LoginData.State.NowRegistering));
		}
		// サービス終了によるログイン資格停止中
		else {
			// 本登録
			Buttons ["RegistButton"].SetEnable (wk_nowState == PELDETRO.LoginData.State.NowRegistering);
		}
	}
	
	// パスワード変更
	void DidTapChangePassward()
	{
		var wk_fade = GameObject.Instantiate (Resources.Load("_OptionConfig/Dialog_PasswordChange", typeof(GameObject))) as GameObject;
		var wk_change = wk_fade.GetComponent<Dialog_PasswordChange > ();
		wk_change.DidEndDelegate = () => {
			InitButton();
		};
	}
	
	// 本登録・メールアドレス変更
	void DidTapChangeMail()
	{
		var wk_fade = GameObject.Instantiate (Resources.Load("_OptionConfig/Dialog_MailAddressChange", typeof(GameObject))) as GameObject;
		var wk_change = wk_fade.GetComponent<Dialog_MailAddressChange > ();
		wk_change.DidEndDelegate = () => {
			InitButton();
		};
	}

	void DidTapSupport()
	{
		var wk_key = "SUPPORT_SITE_URL";

#if UNITY_ANDROID
		wk_key += "_Android";
#elif UNITY_IOS
		wk_key += "_iOS";
#endif

		Application.OpenURL (Localization.instance [wk_key]);
	}

	void DidTapMainRegist()
	{
		IsEnableButton = false;
		var wk_ctrlr = MainLoginRegistSController.Create
			<MainLoginRegistSController> ();
		wk_ctrlr.DidEndEvent += (bSuccess) => {
			if(bSuccess){
				YTSScreenNavigator.SharedInstance.GoToSceneTitle ();
			} else {
				YTSScreenNavigator.SharedInstance.GoToSceneOption ();
			}
		};
		YTSScreenNavigator.SharedInstance.GoToSceneMainRegist (wk_ctrlr, (bSuccess) => {
			if(false == bSuccess){
				IsEnableButton = true;
			}
		});
	}

	void DidTapSound()
	{
		GameObject.Instantiate (Resources.Load("_OptionConfig/Dialog_OptionSound", typeof(GameObject)));
	}

	void DidTapLicense()
	{
		string wk_key = "yts_licence_";

		wk_key += YTSApp.RuntimeOS.ToString();

		TextAsset wk_noticeText = Resources.Load (wk_key, typeof(TextAsset)) as TextAsset;
		Dialog_Agreement.Open(Localization.instance["OPTION_SOURCE_LICENSE_TITLE"],
		                      wk_noticeText.text, null);
	}

	void DidTapReturn()
	{
		YTSScreenNavigator.SharedInstance.GoToSceneTitle ();
	}
	
	void DidTapKeyCopy()
	{
		PasteBoardPlugin.Set(YTSApp.SharedInstance.LocalData.Login.AccountID);
		CommonDialogFactory.CreateSystemWithClose().Init(
			Localization.instance["OPTION_COPY_KEY"], null);
	}
}
