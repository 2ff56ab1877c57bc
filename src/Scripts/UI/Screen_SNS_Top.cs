/*
 * Drives the social sign-in screen for Twitter and Facebook. Start disables both bottom buttons,
 * creates the two SNS helpers with DidLogin subscribed, then fills the labels and button states. A
 * tap signs in when logged out, or opens a confirm dialog when logged in. After a sign-in,
 * DidLogin refreshes the screen and sends the tapped SNS's login-success request. A server error
 * logs that SNS out again, and a response carrying presents shows a notice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using System.Linq;
using PELDETRO.Net;


public class Screen_SNS_Top : MCView
{
	public GameObject TwitterButtonPanel;
	public GameObject FacebookButtonPanel;

	SNSBase m_loginSNS;

	YTSTwitter m_twitter;
	YTSFacebook m_facebook;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Start()
	{
		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();

		// Both buttons stay disabled unless UpdateButton shows their panel and enables them by
		// login state.
		Buttons["BottomTwitter"].SetEnable(false);
		Buttons["BottomFacebook"].SetEnable(false);

		m_twitter = YTSTwitter.Create(gameObject);
		m_twitter.DidLoginSuccessEvent += DidLogin;

		m_facebook = YTSFacebook.Create(gameObject);
		m_facebook.DidLoginSuccessEvent += DidLogin;

		InitLabel();
		UpdateButton();
	}

	void InitLabel()
	{
		Labels["PGM_Message"].text = Localization.instance["SNS_TOP_MESSAGE"];

		UpdatePresentLabel(m_twitter, "PGM_Tw_Present");
		UpdatePresentLabel(m_facebook, "PGM_Fb_Present");
	}

	void UpdatePresentLabel(SNSBase sns, string presentKey)
	{
		string msg;
		// Logged in shows the tweet reward; logged out shows the sign-in reward.
		if (sns.IsLogin)
			msg = GetPresetString(sns.TweetPresentItem, Localization.instance["SNS_TAG_PRESENT_TWEET"]);
		else
			msg = GetPresetString(sns.LoginPresentItem, Localization.instance["SNS_TAG_PRESENT_SIGN_IN"]);

		Labels[presentKey].text = msg;
	}

	static string GetPresetString(PELDETRO.Item item, string tag)
	{
		// Point items show only the tag and name. Other items append " x " and the count.
		var format = (PELDETRO.ItemCategory.Point == item.Category) ? "{0} {1}" : "{0} {1} x {2}";
		return string.Format(format, tag, item.Name, item.Count);
	}

	void UpdateButton()
	{
		var snsInfo = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocSnsInfo] as RocSnsInfo;
		// With no cached SNS info, both panels show; only an explicit false flag hides one.
		if (null != snsInfo && (false == snsInfo.IsVisibleTwitterButton))
		{
			TwitterButtonPanel.SetActive(false);
		}
		else
		{
			TwitterButtonPanel.SetActive(true);
			UpdateButtons(m_twitter, "PGM_TwiMsg", "BottomTwitter", "Item_Twitter");
		}

		if (null != snsInfo && (false == snsInfo.IsVisibleFacebookButton))
		{
			FacebookButtonPanel.SetActive(false);
		}
		else
		{
			FacebookButtonPanel.SetActive(true);
			UpdateButtons(m_facebook, "PGM_FbMsg", "BottomFacebook", "Item_Facebook");
		}
	}

	void UpdateButtons(SNSBase sns, string labelKey, string buttonKey, string iconKey)
	{
		if (sns.IsLogin)
			Labels[labelKey].text = sns.IsCanTweet ? Localization.instance["SNS_LETS_TWEET"] : Localization.instance["SNS_DID_TWEET"];
		else
			Labels[labelKey].text = Localization.instance["SNS_LETS_SIGN_IN"];
		
		// Enabled when logged out, so the user can sign in, or when a tweet is still possible.
		// Once logged in and already tweeted, it is disabled.
		Buttons[buttonKey].SetEnable(!sns.IsLogin || sns.IsCanTweet);

		// Updata Icon
		View_ListItem_ItemInfo info = Array.Find(gameObject.GetComponentsInChildren<View_ListItem_ItemInfo>(), i => i.name == iconKey);
		if (null != info)
		{
			if (info.IsInitEnd)
			{
				// スプライトが描画されないことがあるので作り直し
				var go = info.gameObject;
				Destroy(info);
				info = go.AddComponent<View_ListItem_ItemInfo>();
			}
			info.InitForItem(sns.PresentItem);
		}
	}

	void DidLogin()
	{
		InitLabel();
		UpdateButton();

		// Login events that come without a tapped SNS only refresh the screen.
		if (null == m_loginSNS) return;

		var req = m_loginSNS.LoginSuccessRequest();
		Action<NetResponse> didEnd = res =>
			{
				// The response can arrive after this screen is destroyed.
				if (IsDestroyed)
					return;

				if (res.IsError)
				{
					if (res.IsServerError)
					{
						// Input stays locked through the logout and the 0.4 s wait, until
						// LogoutProc refreshes the buttons.
						MCUIManager.SharedInstance.LockInput = true;
						StartCoroutine(LogoutProc());
					}
					else
					{
						// Client-side errors only forget the pending SNS; no logout happens.
						m_loginSNS = null;
					}
				}
				else
				{
					var present = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocReceiveSnsEntryPresent).Value as RocReceiveSnsEntryPresent;

					// The sign-in notice appears only when the server returned at least one
					// present.
					if (present.PresentInfoList.Length > 0)
					{
						CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SNS_SUCCESS_SIGN_IN"], null);
					}

					m_loginSNS = null;
				}
			};

		// Each login response adds a new connection component to this object.
		var connect = gameObject.AddComponent<YTSHttpsConnection>();
		connect.ConnectToServer(req, didEnd);
	}

	IEnumerator LogoutProc()
	{
		m_loginSNS.Logout();

		yield return new WaitForSeconds(0.4f);

		UpdateButton();
		MCUIManager.SharedInstance.LockInput = false;
	}

	void DidTapTW()
	{
		DidTap(m_twitter);
	}

	void DidTapFB()
	{
		DidTap(m_facebook);
	}

	void DidTap(SNSBase sns)
	{
		// Nothing is attempted while the device reports no network.
		if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["SYSTEM_ERROR_NET_CONNECT"], null);
			return;
		}

		m_loginSNS = sns;

		if (false == sns.IsLogin)
		{
			m_loginSNS.Login();
		}
		else
		{
			var go = Instantiate(Resources.Load("_SNS/Dialog_SNS_Confirm")) as GameObject;
			// The dialog's result refreshes the buttons whatever bSuccess is.
			go.GetComponent<Dialog_SNS_Confirm>().Init(sns, (bSuccess) => UpdateButton());
		}
	}
}
