/*
 * Lets the player edit the post text, starting from the service's default message, and posts it,
 * reporting success or failure through a bool callback. Empty text does nothing, and connection
 * errors leave the dialog open without a callback. Any server error closes the dialog with false,
 * while success marks the service and closes it with true.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_SNS_Input : MCView
{
	public UISysFontLabel InputLabel;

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

		InputLabel.Text = sns.DefaultTweetMessage;
	}

	/// <summary>
	/// 決定ボタン.
	/// </summary>
	private void DidTapSend(){
		if (string.IsNullOrEmpty(InputLabel.Text)) {
			return;
		}
		ReqApiBase req = m_sns.TweetRequest(InputLabel.Text);
		req.ConnectToServer(delegate(NetResponse res){
			if(res.IsConnectError || IsDestroyed) {
				return;
			}
			if(res.IsServerError) {
				Destroy(gameObject);
				m_didEnd(false);
				return;
			}
			m_sns.TweetSuccess();
			Destroy(gameObject);
			m_didEnd(true);
			
			RocPostSnsMessage ro = res.ResultObjects.Find(i=> i.Key == ServerClassCode.RocPostSnsMessage).Value as RocPostSnsMessage;
			if(ro.PresentInfoList.Length > 0) {
				CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SNS_SUCCESS_SIGN_TWEET"], null);
			}
		});
	}
	
	/// <summary>
	/// キャンセルボタン.
	/// </summary>
	private void DidTapCancel(){
		Destroy(gameObject);
	}
}
