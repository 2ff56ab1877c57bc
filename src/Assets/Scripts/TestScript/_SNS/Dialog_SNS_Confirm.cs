/*
 * Confirms and posts the SNS service's default message, then reports the outcome to the caller
 * through a bool callback. Init stores the service and callback and shows the message, and
 * DidTapSend sends the post over an HTTPS connection component added to this object. A Twitter or
 * Facebook posting error triggers a logout and login with input locked, then closes with false so
 * the caller can ask again. Other server errors close with false, success closes with true, and
 * cancel closes without calling back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_SNS_Confirm : MCView
{
	private SNSBase m_sns;
	private Action<bool> m_didEnd;

	/// <summary>
	/// リソースの解放.
	/// </summary>
	protected override void OnDestroy ()
	{
		m_didEnd = null;
		base.OnDestroy ();
	}

	public void Init(SNSBase sns, Action<bool> didEnd){
		m_sns = sns;
		m_didEnd = didEnd;

		InitInternalLabel();

		GetComponentInChildren<UISysFontLabel>().Text = m_sns.DefaultTweetMessage;
	}

	/// <summary>
	/// 決定ボタン.
	/// </summary>
	private void DidTapSend(){
		ReqApiBase req = m_sns.TweetRequest(m_sns.DefaultTweetMessage);
		Action<NetResponse> didConnect= delegate(NetResponse res){
			// A connection error returns without a callback and leaves the dialog open; a response
			// after destruction is ignored.
			if (res.IsConnectError || IsDestroyed) {
				return;
			}
			
			if(res.IsServerError) {
				if(res.ResultCode == ServerResultCode.ERR_SNS_TW_POST_MESSAGE || res.ResultCode == ServerResultCode.ERR_SNS_FB_POST_MESSAGE) {
					MCUIManager.SharedInstance.LockInput = true;
					StartCoroutine(Relogin());
				}else {
					Destroy(gameObject);
					m_didEnd(false);
				}
				return;
			}
			m_sns.TweetSuccess();

			Destroy(gameObject);
			m_didEnd(true);
			
			RocPostSnsMessage ro = res.ResultObjects.Find(i=> i.Key == ServerClassCode.RocPostSnsMessage).Value as RocPostSnsMessage;
			// A non-empty present list in the post result adds a system dialog with the success
			// message.
			if(ro.PresentInfoList.Length > 0) {
				CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SNS_SUCCESS_SIGN_TWEET"], null);
			}
		};
		gameObject.AddComponent<YTSHttpsConnection>().ConnectToServer(req, didConnect);
	}

	/// <summary>
	/// リログイン用.
	/// </summary>
	/// <returns>The relogin.</returns>
	private IEnumerator Relogin(){
		m_sns.Logout();
		// The waits space out logout and login before the dialog closes and input is unlocked.
		yield return new WaitForSeconds(0.6f);
		
		m_sns.Login();
		yield return new WaitForSeconds(1.0f);
		
		Destroy(gameObject);
		MCUIManager.SharedInstance.LockInput = false;
		// SNS側の処理が原因でうまくツイートできなかったのでもう一度送ってねとしないといけない。
		m_didEnd(false);
	}

	/// <summary>
	/// キャンセルボタン.
	/// </summary>
	private void DidTapCancel(){
		Destroy(gameObject);
	}
}
