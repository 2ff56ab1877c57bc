/*
 * Controls entry to the invite screen. OnInit shows an error dialog and reports failure when no
 * invite period is current. Otherwise it requests the invitee list and reports success only if the
 * controller still exists and the response has no error. OnDispStart plays the main BGM and, one
 * frame later, builds the Screen_InviteRoot object that draws the screen.
 */
using System;
using System.Collections;

using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class InviteSController : MCScreenController
{
	public override void Dispose() {
		base.Dispose();
	}
	
	public override void OnInit(Action<bool> didEnd)
	{
		if (YTSParams.GetNowInviteManagement() == null) {
			// The block is unlocked so the dialog can be tapped, and it is closed again in the
			// close callback before failure is reported.
			MCUIManager.SharedInstance.UnlockBlockBegin();
			CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["INVITE_ERROR_PERIOD"], () => {
				MCUIManager.SharedInstance.UnlockBlockEnd();
				didEnd(false);
			});
			return;
		}
		
		var request = NetCommand.REQ_API_INVITE_INVITEE_LIST.ToRequest() as ReqApiInviteInviteeList;
		request.offset	= 0;
		request.count	= 0;
		request.ConnectToServer(res => {
			// A controller destroyed while the request was pending is reported as a failure, the
			// same as a server error.
			if (IsDestroyed || res.IsError) {
				didEnd(false);
				return;
			}
			didEnd(true);
		});
	}
	
	public override void OnDispStart()
	{
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
		
		StartCoroutine(InitDispProc());
	}
	
	IEnumerator InitDispProc()
	{
		yield return null;
		
		var obj = MCUIManager.AddChild(gameObject, new GameObject());
		obj.name = "Screen_InviteRoot";
		obj.tag = "ScreenAnchor";
		
		var script = obj.AddComponent<Screen_InviteRoot>();
		script.Init();
	}
}
