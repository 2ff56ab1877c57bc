/*
 * Screen controller for the quiz. OnInit fetches quiz info from the server and reports false on an
 * error or if the controller is already destroyed. OnDispStart starts the main BGM and builds the
 * Screen_Quiz view one frame later.
 */
using UnityEngine;
using System.Collections.Generic;
using PELDETRO.Net;

public class QuizSController : MCScreenController 
{
	public override void Dispose()
	{
		base.Dispose();
	}

	public override void OnInit( System.Action<bool> didEnd )
	{
		var req = NetCommand.REQ_API_GET_QUIZ_INFO.ToRequest() as ReqApiGetQuizInfo;

		req.ConnectToServer( ( PELDETRO.Net.NetResponse res ) => {
			if ( IsDestroyed || res.IsError )
			{
				didEnd( false );
				return;
			}
			didEnd( true );
		});
	}

	public override void OnDispStart()
	{
		YTSSoundControl.SharedInstance.PlayBGM( YTSSoundClip.BGM_Main, true );

		StartCoroutine( InitDispProc() );
	}

	System.Collections.IEnumerator InitDispProc()
	{
		yield return null;

		var go = MCUIManager.CreateChild( gameObject, Resources.Load( "_Quiz/Screen_Quiz" ) as GameObject );
		var v  = go.AddComponent<Screen_Quiz>();
		v.Init();
	}
}
