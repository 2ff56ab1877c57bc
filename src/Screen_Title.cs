/*
 * Title screen view. Start locks input, sets up labels, buttons and login panels from the stored
 * login state, removes the debug root, applies the end-of-service layout, plays the title BGM and
 * opens the web view; after one more second it enables the banner and unlocks input. The start,
 * have-ID, registration and option tap handlers hide or close the web view and banner and disable
 * buttons while their flow runs. They restore them when the flow fails or the service has ended.
 * The web view helpers all go through WebViewObject and do nothing when it is null.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

public class Screen_Title : MCView
{
    /// <summary>
    /// Shown only in the New login state; Awake hides both panels, so only InitLoginPanel turns
    /// them on.
    /// </summary>
    public UIPanel NewPanel;
    public UIPanel DummyPanel;
	public UIButton OptionButton;
	public UnityEngine.GameObject DebugDispRoot;
	public UnityEngine.GameObject TitleEffectRoot;

	public TitleWebView WebViewObject;

    // パネルの初期化
    private void Awake()
    {
        // パネルを非表示に設定
        this.NewPanel.gameObject.SetActive(false);
        this.DummyPanel.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        // Turns the banner off together with this view, undoing the enable done at the end of
        // Start.
        NoahHandler.SharedInstance.SetEnableBannerView(false);
        base.OnDestroy();
    }

    // 初期化
    IEnumerator Start()
    {
        // Input stays locked until the end of this coroutine, one frame plus one second later.
        MCUIManager.SharedInstance.LockInput = true;

        // ラベル初期化
        InitInternalLabel();

        // ボタン初期化
        InitInternalButton();

        // ログインパネル初期化
        InitLoginPanel();

		// デバッグディスプレイ初期化
		InitDebugDisp();

		if (LoginControll.IsEndOfService) {
			// サービス終了のお知らせ初期化
			InitEndOfService();
		}

		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Title, true);
		
        yield return null;

        // 通知初期化
        YTSNotification.SharedInstance.InitTypes();

		WebViewOpen();

        yield return new WaitForSeconds(1.0f);
        NoahHandler.SharedInstance.SetEnableBannerView(true);
        MCUIManager.SharedInstance.LockInput = false;
    }

    // ログインパネルの初期化
    void InitLoginPanel()
    {
        var state = YTSApp.SharedInstance.LocalData.Login.NowState;

        // Each state sets the registration button and the panels. NowRegistering leaves the panels
        // as they are, so on the first call they keep the hidden state from Awake.
        switch (state)
        {
        case LoginData.State.New:
            Buttons["Ragistration_Button"].gameObject.SetActive(false);
            NewPanel.gameObject.SetActive(true);
            break;

        case LoginData.State.Dummy:
            Buttons["Ragistration_Button"].gameObject.SetActive(true);
            DummyPanel.gameObject.SetActive(true);
            break;

        case LoginData.State.NowRegistering:
            Buttons["Ragistration_Button"].gameObject.SetActive(true);
            break;

        case LoginData.State.Registered:
        case LoginData.State.ChangingMailAddres:
        case LoginData.State.ChangingPassword:
            Buttons["Ragistration_Button"].gameObject.SetActive(false);
            NewPanel.gameObject.SetActive(false);
            DummyPanel.gameObject.SetActive(false);
            break;
        }
    }

	public void InitDebugDisp()
	{
		// The debug root is destroyed unconditionally.
		GameObject.Destroy(this.DebugDispRoot);
	}

    // アプリ開始
    void DidTapStart()
    {
		// The web view and banner are hidden and the buttons disabled until the login result comes
		// back.
		WebViewSetVisibility(false);
        NoahHandler.SharedInstance.SetEnableBannerView(false);

        IsEnableButton = false;

		// An attached LoginControll is reused, so the cheer sound handler is added only once.
		var login				= this.gameObject.GetComponent<LoginControll>();
		if (login == null) {
			login				= gameObject.AddComponent<LoginControll>();
			login.DidLoginEvent	+= () => {
				YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_Cheer, false);
			};
		}

		login.StartAutoLogin((bError) => {
			
			// サービス終了お知らせの場合、Eulaの同意は不要。Webビューは残す
			if (!LoginControll.IsEndOfService && !bError) { WebViewClose(); }
            
            // いないはずだが、呼ばれた時のための予防線
            if (this.IsDestroyed) { return; }
            
            // On the login-or-password server error, the user is sent into the Eula and login flow
            // of DidTapHaveID; any other error restores the title for a retry. On success outside
            // end of service, nothing is restored here.
            if (bError) {
                // 失敗したらEulaを表示してやり直し。あるいは、再度通信失敗を出す。
                if (login.LastResponse != null && 
					login.LastResponse.IsServerError && 
					login.LastResponse.ResultCode == PELDETRO.Net.ServerResultCode.ERR_SCM_LOGIN_OR_PASSWORD) {
					DidTapHaveID();
                } else {
					WebViewSetVisibility(true);
                    NoahHandler.SharedInstance.SetEnableBannerView(true);
                    IsEnableButton = true;
                }
				
			} else if (LoginControll.IsEndOfService) {
				// サービス終了時お知らせ
				WebViewSetVisibility(true);
                NoahHandler.SharedInstance.SetEnableBannerView(true);
				IsEnableButton = true;
				// Applies the login panel layout again, then the end-of-service layout.
				UpdateDispTitle();
            }
        });
    }
    
    // IDを持ってるユーザが、引き継ぎ等でダミーじゃなくなった時
    void DidTapHaveID()
    {
		WebViewSetVisibility(false);
        NoahHandler.SharedInstance.SetEnableBannerView(false);

        IsEnableButton = false;

        // A failed Eula download restores the title controls; success opens the login screen.
        EulaData.DownloadEulaFile((bool bSuccessEula) =>
        {
            if (this.IsDestroyed)
            {
                return;
            }

            if (!bSuccessEula)
            {
				WebViewSetVisibility(true);
                NoahHandler.SharedInstance.SetEnableBannerView(true);
                this.IsEnableButton = true;
                return;
            }

            // Screen_Login is instantiated from Resources; its DidEndEvent restores the title on
            // failure or at end of service, and does nothing on plain success.
            var controller_	= (GameObject.Instantiate(Resources.Load("_Common/Screen_Login", typeof(GameObject))) as GameObject).GetComponent<Screen_Login>();
            controller_.DidEndEvent += (bSuccess) =>
            {
                if (!bSuccess) {
					WebViewSetVisibility(true);
                    NoahHandler.SharedInstance.SetEnableBannerView(true);
                    this.IsEnableButton = true;
				} else if (LoginControll.IsEndOfService) {
					// サービス終了
					WebViewSetVisibility(true);
                    NoahHandler.SharedInstance.SetEnableBannerView(true);
					IsEnableButton = true;
					UpdateDispTitle();
				}
            };
        });
    }

    // 本登録シーンに遷移
    void DidTapMainRegist()
    {
		WebViewClose();
        this.IsEnableButton = false;

        // Whatever its result, the registration controller sends the app back to the title scene.
        // If the scene change fails, the web view closed above is opened again and the buttons are
        // enabled.
        MainLoginRegistSController controller_ = MCScreenController.Create<MainLoginRegistSController>();

        controller_.DidEndEvent += (bSuccess) =>
        {
            // ヘルプオブジェクトを削除するためにシーン遷移する
            YTSScreenNavigator.SharedInstance.GoToSceneTitle(null);
        };

        YTSScreenNavigator.SharedInstance.GoToSceneMainRegist(controller_, (bSuccess) =>
        {
            if (!bSuccess)
            {
				WebViewOpen();
                this.IsEnableButton = true;
            }
        });
    }

    // オプションボタンタップ
    void DidTapOption()
    {
		WebViewClose();
        YTSScreenNavigator.SharedInstance.GoToSceneOption();
    }

	void InitEndOfService() {
		//  サービス終了お知らせ
		Buttons["Ragistration_Button"].gameObject.SetActive(false);
		TitleEffectRoot.SetActive(false);
	}

	void UpdateDispTitle() {
		InitLoginPanel();
		InitEndOfService();
	}
	
	private void WebViewOpen() {
        // Each call creates a new GameObject with a TitleWebView; the field then refers to the
        // newest one.
        this.WebViewObject = new GameObject("TitleWebView").AddComponent<TitleWebView>();
	}
	
	private void WebViewClose() {
		if (this.WebViewObject == null) { return; }
		// Calls the component's OnDestroy directly, which destroys its WebViewObject but keeps the
		// TitleWebView GameObject and this field.
		this.WebViewObject.OnDestroy();
	}

	
	private void WebViewSetVisibility(bool bFlag){
		if (this.WebViewObject == null) { return; }
		this.WebViewObject.SetVisibility(bFlag);
	}
}
