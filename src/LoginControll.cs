/*
 * Runs login for a Unity game client in one of three ways. An automatic login picks a dummy or
 * regular login from the stored login state, a manual login uses the credentials the player typed,
 * and a create-player request is followed by login. Each entry point wraps its caller's callback
 * in m_didEnd, which unlocks the loading view and receives true on error. A successful login leads
 * to a chain of player, item and friend requests, an optional campaign-present redemption, and a
 * scene change. Network callbacks test m_bDestroyed first, because OnDestroy clears m_didEnd and
 * responses can arrive after the component is gone.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using MeldavelMC.Unity.IO;
using PELDETRO.Net;
using UnityEngine;
using PELDETRO;

public class LoginControll : MonoBehaviour
{
	/// <summary>
	/// Raised only on the already-created-player path, after the info requests succeed and before
	/// the campaign check and scene change.
	/// </summary>
	public Action DidLoginEvent;

	public NetResponse LastResponse { get; private set; }

	private MCCoroutineChain m_chain;
	/// <summary>
	/// Set by ToCoroutineMethod before a request and cleared in its response callback; the
	/// coroutine polls it each frame to wait for the reply.
	/// </summary>
	private bool m_bNowLoading;
	private Action<bool>	m_didEnd;
	/// <summary>
	/// Shared by every step of one info chain: once a request fails, later ToCoroutineMethod steps
	/// exit at once and StartCoroutineGetInfo does not go on to its success steps.
	/// </summary>
	private bool			m_bError;
	/// <summary>
	/// Set in OnDestroy; response callbacks test it first and return without touching cleared
	/// state.
	/// </summary>
	private bool			m_bDestroyed = false;
	/// <summary>
	/// True only for StartAutoLogin; it decides whether typed credentials are saved after a regular
	/// login and whether the provisional-play dialog can appear.
	/// </summary>
	private bool			m_bAutoLogin;
	private LoginData.State m_prevLoginState;
	private FirstPlayDialogController m_dispFirstPlayCtrl;
	private AtomControl m_atom;

	/// <summary>
	/// Static, so it applies to every instance; when set, a successful login opens the service-end
	/// web page instead of the normal flow.
	/// </summary>
	public static bool IsEndOfService { get; set; }

	void Awake()
	{
		m_dispFirstPlayCtrl = gameObject.AddComponent<FirstPlayDialogController>();
		m_atom = new AtomControl();
	}

	void OnDestroy()
	{
		UnityEngine.Object.Destroy (m_dispFirstPlayCtrl);
		m_dispFirstPlayCtrl = null;

		LastResponse = null;
		m_didEnd = null;
		m_bDestroyed = true;
	}

	// ==========================================================================================
	// ================================ [Main] ==================================================
	public void StartAutoLogin(Action<bool> didEnd) 
	{ 
		AppLogger.Write("[LoginControll] StartAutoLogin");
		InitDidEndDelegate(didEnd);
		m_bError = false;
		m_bAutoLogin = true;

		// The first-play controller is initialised before any server contact; a failed init ends
		// the login with an error.
		m_dispFirstPlayCtrl.OnInit(bSuccess=>
			{
				if(bSuccess == false) {
					m_didEnd(true);
					return;
				}

				// The loading view is unlocked while the first-play display runs, then locked
				// again once the player continues.
				View_NowLoading.SharedInstance.IsVisibleLock = false;

				m_dispFirstPlayCtrl.DidDispEnd = bContinue => 
				{
					if(bContinue == false) {
						m_didEnd(true);
						return;
					}

					View_NowLoading.SharedInstance.IsVisibleLock = true;

					// New and Dummy states send a dummy login with the stored encrypted
					// credentials; the registration and change states log in with the stored
					// account ID and password; other states start no request.
					switch (YTSApp.SharedInstance.LocalData.Login.NowState)
					{
					case LoginData.State.New:
					case LoginData.State.Dummy:
						StartDummyLogin();
						break;

					case LoginData.State.NowRegistering:
					case LoginData.State.Registered:
					case LoginData.State.ChangingMailAddres:
					case LoginData.State.ChangingPassword:
						LoginData loginData = YTSApp.SharedInstance.LocalData.Login;
						StartMainLoginInternal(loginData.AccountID, loginData.Password);
						break;

					default:
						break;
					}
				};
				m_dispFirstPlayCtrl.OnDispStart();
			});
	}

	private void InitDidEndDelegate(Action<bool> didEnd)
	{
		m_prevLoginState = YTSApp.SharedInstance.LocalData.Login.NowState;
		View_NowLoading.SharedInstance.IsVisibleLock = true;
		// Every completion path goes through this wrapper, so the loading lock set above is
		// released before the caller hears the result; the argument is true on error.
		m_didEnd = bError => {
			View_NowLoading.SharedInstance.IsVisibleLock = false;
			didEnd(bError);
		};
	}

	public void StartMainLogin(string accountID, string password, Action<bool> didEnd)
	{
		LoginData login = YTSApp.SharedInstance.LocalData.Login;
		AppLogger.Write("[LoginControll] StartMainLogin : " + accountID + 
			"\n\tState = " + login.NowState + 
			" : Master = " + login.AccountID + 
			" : Change = " + login.ChangeAccountID);

		InitDidEndDelegate(didEnd);
		m_bAutoLogin = false;
		m_bError = false;
		StartMainLoginInternal(accountID, password);
	}

	private void StartDummyLogin()
	{
		// Credentials come from LoginData already encrypted, whereas StartMainLoginInternal
		// encrypts plain values with LoginData.ToEncryptStr.
		var request = NetCommand.REQ_API_SCM_DUMMY_LOGIN.ToRequest() as ReqApiScmDummyLogin;
		LoginData dataLogin = YTSApp.SharedInstance.LocalData.Login;
		request.acc_id = dataLogin.EncryptedAccountID;
		request.acc_pw = dataLogin.EncryptedPassword;
		request.device = YTSApp.DeviceModel;
		
		Action<NetResponse> didEnd = res =>
		{
			if(m_bDestroyed) return;
			LastResponse = res;
			if (res.IsError)
			{
				m_didEnd(true);
				return;
			}
			
			// ==========================================================
			// Success to connect server.
			RocScmDummyLogin ro = res.ResultObjects.Find(o => o.Key == ServerClassCode.RocScmDummyLogin).Value as RocScmDummyLogin;
			// ==========================================================
			
			if(ro != null)
			{
				CheckLoginResult(ro);
			}
			else
			{
				// Might be banned. Display dialog.
				RocAccountStatusText ban = res.ResultObjects.Find(o => o.Key == ServerClassCode.RocAccountStatusText).Value as RocAccountStatusText;
				// Reached when no dummy-login result could be read from the response; the
				// account-status object goes to the ban dialog, which ends the login with an error
				// when closed.
				DispDialogBAN(ban);
			}
		};
		
		gameObject.AddComponent<YTSHttpsConnection>().ConnectToServer(request, didEnd);
	}

	private void StartMainLoginInternal(string accountID, string password)
	{
		var request = NetCommand.REQ_API_SCM_REGULAR_LOGIN.ToRequest() as ReqApiScmRegularLogin;
		request.acc_id = LoginData.ToEncryptStr(accountID);
		request.acc_pw = LoginData.ToEncryptStr(password);
		request.device = YTSApp.DeviceModel;

		Action<NetResponse> didEnd = res =>
		{
			if(m_bDestroyed) return;
			LastResponse = res;
			if (res.IsError)
			{
				m_didEnd(true);
				return;
			}

			// ==========================================================
			// Success to connect server.
			IRocScmLogin ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocScmRegularLogin).Value as IRocScmLogin;
			// ==========================================================

			if(ro != null)
			{	
				// Only a manual login saves what was typed, and only after the server returned a
				// login result; auto login already read these values from local data.
				if(m_bAutoLogin == false)
				{
					// Save account id and password to local file.
					LocalData localData = YTSApp.SharedInstance.LocalData;
					// Only set for current state.
					localData.Login.UpdateFromLoginDialog(accountID, password);
					localData.WriteToFile();
				}
				CheckLoginResult(ro);
			}
			else
			{
				// ==========================================================
				// Might be banned. Display dialog.
				RocAccountStatusText ban = res.ResultObjects.Find(o => o.Key == ServerClassCode.RocAccountStatusText).Value as RocAccountStatusText;
				DispDialogBAN(ban);
			}
		};

		gameObject.AddComponent<YTSHttpsConnection>().ConnectToServer(request, didEnd);
	}

	private void CheckLoginResult(IRocScmLogin ro)
	{
		CheckLoginResultMain(ro);
	}

	private void CheckLoginResultMain(IRocScmLogin ro)
	{
		// The service-end check comes before the player check, so no info requests are sent once
		// the service has ended.
		if (IsEndOfService)
		{
			LoginResultServiceEnded(ro);
			return;
		}

		// A positive IsCreatePlayer means a player exists: fetch info, fire DidLoginEvent, redeem
		// any campaign code, then open the tutorial restart scene or My Page depending on
		// IsTutorial. Otherwise the new player goes to the start-edit scene.
		if (ro.IsCreatePlayer > 0)
		{
			// Already created player.
			Action proc = () =>
			{
				StartCoroutineGetInfo(() => {
					if(DidLoginEvent != null) DidLoginEvent();
					if (YTSApp.SharedInstance.IsTutorial)
					{
						// Connect atom
						ConnectAtom(bError => {
							if(bError)
							{
								m_didEnd(true);
								return;
							}
							AppLogger.Write("[LoginControll] GoToSceneTutorial");
							// Copied to a local before navigating because a scene change can
							// destroy this component and OnDestroy nulls m_didEnd; the
							// navigation's success flag is inverted into the error flag.
							Action<bool> didEnd = m_didEnd;
							YTSApp.SharedInstance.Tutorial.GoToRestartScene(bSuccess => didEnd(!bSuccess));
						});
					}
					else
					{
						// Connect atom
						ConnectAtom(bError => {
							if(bError)
							{
								m_didEnd(true);
								return;
							}
							Action<bool> didEnd = m_didEnd;
							AppLogger.Write("[LoginControll] GoToSceneMypage");
							YTSScreenNavigator.SharedInstance.GoToSceneMypage(bSuccess=>didEnd(!bSuccess));
						});
					}
				});
			};
			DispDialogProvisionalPlay(bContinue =>
				                          {
					if(bContinue)
					{
						proc();
					}
				});
		}
		else
		{
			// Not yet created player.
			DispDialogProvisionalPlay(
				bContinue =>
				{
					if(bContinue)
					{
						// Connect atom
						ConnectAtom(bError => {
							if(bError)
							{
								m_didEnd(true);
								return;
							}
							AppLogger.Write("[LoginControll] GoToSceneStartEdit");
							YTSScreenNavigator.SharedInstance.GoToSceneStartEdit();
							// Unlike the other branches, success is reported right after starting
							// the scene change rather than from a navigation callback.
							m_didEnd(false);
						});
					}
					else
					{
						// Declining the provisional-play dialog ends the login as an error.
						m_didEnd(true);
					}
				});
		}
	}

	private void StartCoroutineGetInfo(Action didEndSuccess)
	{
		// The callback runs after the chain ends; it re-checks m_bError so a failed step doesn't
		// lead to the device token update and purchase recovery.
		StartCoroutine(StartConnectGetInfo(() => 
		{
			if (m_bError)
			{
				m_didEnd(true);
				return;
			}
			YTSNotification.SharedInstance.UpdateDeviceToken();
			PurchaseRecoveryStart();
			didEndSuccess();
		}));
	}

	private void ConnectAtom(Action<bool> didEnd)
	{
		// With no campaign serial code there is nothing to redeem and success is reported at once;
		// the bool passed to didEnd is an error flag throughout.
		if(m_atom.IsHaveSerialCode == false) 
			didEnd(false);
		else
		{
			var request = NetCommand.REQ_API_RECIEVE_CAMPAIGN_PRESENT.ToRequest() as ReqApiRecieveCampaignPresent;
			request.cid = m_atom.ID;
			request.serial = m_atom.SerialCode;
			request.ConnectToServer(res => 
			{
				if(m_bDestroyed) return;

				if(res.IsError)
				{
					didEnd(true);
					return;
				}

				RocCampaignPresent ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocCampaignPresent).Value as RocCampaignPresent;
				if(ro == null)
				{
					YTSNetManager.DispInvalidROErrorDialog(()=>didEnd(true));
					return;
				}

				// The URL-scheme data is disposed once the server returns a valid result, before
				// checking whether any present was granted.
				m_atom.DisposeURLScheme();
				if(ro.PresentInfoList.Length <= 0)
				{
					didEnd(false);
					return;
				}

				View_NowLoading.SharedInstance.IsVisibleLock = false;
				// The message key is built from the campaign ID, so an ID of 5 reads ATOM_MSG_5;
				// the loading view stays unlocked until the dialog is closed.
				CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["ATOM_MSG_" + request.cid],
					                                             ()=>{
					View_NowLoading.SharedInstance.IsVisibleLock = true;
					didEnd(false);
				});
			});
		}
	}
	// ================================ [Main] ==================================================
	// ==========================================================================================

	#region PROVISIONAL_PLAY_DIALOG
	// Display dialog if dummy.
	private void DispDialogProvisionalPlay(Action<bool> didEnd)
	{
		// Shown only for an automatic login whose stored state is Dummy; in every other case the
		// callback runs at once with true.
		bool bDisp = m_bAutoLogin 	// Only auto login.
			&& YTSApp.SharedInstance.LocalData.Login.NowState == LoginData.State.Dummy; 	// Dummy user.
		
		if(bDisp) {
			View_NowLoading.SharedInstance.IsVisibleLock = false;
			Dialog_ProvisionalPlay.Create().Init(
				bContinue=>{
					// The loading lock is restored only when the player continues.
					if(bContinue) View_NowLoading.SharedInstance.IsVisibleLock = true;
					didEnd(bContinue);
				});
		}
		else didEnd(true);
	}
	#endregion

	#region YTS_DIALOG_PROCEDURE
	private void DispDialogBAN(RocAccountStatusText ro)
	{
		// The loading view is unlocked so the dialog can be used; closing it reports an error.
		View_NowLoading.SharedInstance.IsVisibleLock = false;
		Dialog_Ban.Create().Init(ro, ()=>{
			m_didEnd(true);
		});
	}
	#endregion
	// ==========================================================================================
	// ================================ [For CreatePlayer UI] ===================================

	public void StartCreatePlayerAndLogin(ReqApiCreatePlayer request, Action<bool> didEnd)
	{
		InitDidEndDelegate(didEnd);

		m_bError = false;

		// =============================================
		request.ConnectToServer(
			res =>
			{
				if(m_bDestroyed) return;

				LastResponse = res;
				if (res.IsError)
				{
					m_didEnd(true);
					return;
				}

				// =============================================
				// Success CreatePlayer.
				bool bCreatePlayer = true;

				// Passing true for bCreatePlayer leaves the card-list request out of the info
				// chain.
				StartCoroutine(StartConnectGetInfo(
					() => 
					{
						// Connect atom
						ConnectAtom(bError => {
							if(bError)
							{
								m_didEnd(true);
								return;
							}
							// Device token and purchase recovery run in the same order as in
							// StartCoroutineGetInfo, but here only after the campaign check.
							YTSNotification.SharedInstance.UpdateDeviceToken();
							PurchaseRecoveryStart();
							m_didEnd(false);
						});

					}, bCreatePlayer));
			});
		// =============================================
	}

	private IEnumerator StartConnectGetInfo(Action didEnd, bool bCreatePlayer = false)
	{ 
		// A new MCCoroutineChain component is added on each call and kept in m_chain. Requests are
		// pushed as player sync, player async, card list (left out for a newly created player),
		// item list, friend list.
		m_chain = gameObject.AddComponent<MCCoroutineChain>();
		m_chain.Push(ToCoroutineMethod(NetCommand.REQ_API_GET_PLAYER_SYNC.ToRequest()));
		m_chain.Push(ToCoroutineMethod(NetCommand.REQ_API_GET_PLAYER_ASYNC.ToRequest()));
		if(!bCreatePlayer)
		{
			m_chain.Push(ToCoroutineMethod(NetCommand.REQ_API_GET_CARD_LIST.ToRequest()));
		}
		m_chain.Push(ToCoroutineMethod(NetCommand.REQ_API_GET_ITEM_LIST.ToRequest()));
		// RequestFriendList is an iterator, so its body, including the PlayerId read, runs only
		// when the chain first advances it, not at this Push.
		m_chain.Push(RequestFriendList());
	
		return m_chain.Run(didEnd);
	}

	private IEnumerator ToCoroutineMethod(ReqApiBase request)
	{
		// Exits at once after an earlier step failed, so the remaining requests in the chain are
		// skipped.
		if(m_bError) yield break;

		m_bNowLoading = true;
		request.ConnectToServer(
			res => 
			{
				if(m_bDestroyed) return;

				m_bNowLoading = false;
				if (res.IsError)
				{
					// On error every coroutine on this component is stopped, which ends the info
					// chain, and the login is reported as failed.
					StopAllCoroutines();
					m_bError = true;
					m_didEnd(true);
				}
				else 
				{
					// For the player-sync response, logs are deleted when the debug flags are
					// absent or their 0x01 bit is clear; with the bit set the logs are kept.
					if(res.Command == NetCommand.REQ_API_GET_PLAYER_SYNC)
					{
						if(res.ResultObjects.Any(i => i.Key == ServerClassCode.RocDebugFlags))
						{
							RocDebugFlags ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocDebugFlags).Value as RocDebugFlags;
							if((ro.Flags & 0x01) == 0)
							{	// Delete all log.
								AppLogger.SharedInstance.LogDelete();
							}
						}
						else 
						{	// Delete all log.
							AppLogger.SharedInstance.LogDelete();
						}
					}
				}
			});
		while(m_bNowLoading) yield return null;
	}


	private IEnumerator RequestFriendList()
	{	// Obtain own friend list.
		var friendRequest = NetCommand.REQ_API_GET_FRIEND_LIST.ToRequest() as ReqApiGetFriendList;
		friendRequest.target_player_id = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;

		yield return StartCoroutine(ToCoroutineMethod(friendRequest));
	}

	private static void PurchaseRecoveryStart()
	{
		var netCaches = YTSNetManager.SharedInstance.NetCaches;
		// Purchase recovery is skipped only when cached debug flags exist with the 0x02 bit set;
		// with no cached flags recovery starts.
		if (netCaches.IsExist(ServerClassCode.RocDebugFlags))
		{
			RocDebugFlags ro = netCaches[ServerClassCode.RocDebugFlags] as RocDebugFlags;

			if ((ro.Flags & 0x02) != 0)
			{
				AppLogger.Write("[LoginControll] Skip Purchase Recovery");
				return;
			}
		}
		// ==========================================================
		// Check purchase recovery.
		PELDETRO.IAP.PurchaseHelper.RecoveryStart();
	}

	private void LoginResultServiceEnded(IRocScmLogin ro)
	{
		// Success is reported before the web view opens, so the caller's flow continues while the
		// service-end page is shown.
		m_didEnd(false);

		if (ro.IsCreatePlayer > 0)
		{	// Registerd player.
			string str = EncryptUserInfo();
			// Registered players get the page URL with the EncryptUserInfo string as the id query
			// parameter.
			string url = Localization.instance["SERVICE_END_CREATED_URL"] + "?id=" + str;
			Screen_WebView.Open(url, "Service End1", null);
		}
		else
		{	// NOT yet registerd player.
			string url = Localization.instance["SERVICE_END_UNCREATED_URL"];
			Screen_WebView.Open(url, "Service End0", null);
		}
	}

	private string EncryptUserInfo()
	{
		// playerIdを暗号化する際に使う鍵
		// [playerId][key]
		string key = "SEARCH_ID_KEY_PLACEHOLDER";

		// サーバから取得したPlayerIdを取得する
		int playerID = YTSNetManager.SharedInstance.NetCaches.LastResultBase.PlayerId;

		// 暗号化するのに使う元になる文字列
		ulong a = PELDETRO.Net.RocPlayerSync.PlayerIDToSearchID(playerID);

		// errorチェック用に使われる文字列
		ulong b = a ^ 789882707UL;

		// 暗号化で使われる鍵
		string encryptedPlayerID = MCEncryptHelper.ToHashKey(playerID.ToString() + key, Encoding.UTF8);
		// Only the last eight hex characters of the hash are kept, so they fit a uint: for example
		// "0000FFFF" parses to 65535.
		encryptedPlayerID = encryptedPlayerID.Substring(encryptedPlayerID.Length - 8, 8);
		// D10 pads each part to at least ten digits; c never exceeds ten digits, so its part is
		// exactly ten (65535 becomes 0000065535), while b's part can be longer.
		uint c = Convert.ToUInt32(encryptedPlayerID, 16);

		// 結果をstringに書き込む
		return b.ToString("D10") + c.ToString("D10");
	}
}
