/*
 * Result dialog shown after a message-board write. It displays cheer points before and after the
 * write and a subtitle explaining the gain. The two Open overloads take the single-target and
 * multi-target responses; each sets the title key and then calls the matching Init. Init stores
 * the close callback and fills in the labels. Tapping runs the callback and destroys the dialog.
 */
using PELDETRO;
using UnityEngine;

public class Dialog_SendMsg_Result : YTSView {
	private string		m_titleMessageLocalizeKey;
	private System.Action	m_didClose;

	protected override void OnDestroy(){
		base.OnDestroy();
	}
	public static Dialog_SendMsg_Result Open( PELDETRO.Net.RocWriteMessageBoardComment ro, string targetPlayerName, System.Action didClose, string titleMessageLocalizeKey = "MESSAGEBOARD_RESULT_1" ) {
		GameObject	obj = Resources.Load( "_Common/_Message/Dialog_SendMsg_Result", typeof( GameObject ) ) as GameObject;
		Dialog_SendMsg_Result	view = ((GameObject)Object.Instantiate( obj )).GetComponent<Dialog_SendMsg_Result>();
		// The key is set before Init, because Init formats the title with it and the player name.
		view.m_titleMessageLocalizeKey = titleMessageLocalizeKey;

		view.Init( ro, targetPlayerName, didClose );
		return view;
	}

	private void Init( PELDETRO.Net.RocWriteMessageBoardComment ro, string targetPlayerName, System.Action didClose ){
		m_didClose = didClose;
		InitInternalLabel();
		InitInternalSFLabel();

		// The gain shown comes from the response field, not from NowCheerPoint minus
		// OldCheerPoint.
		var	gainCP = ro.GainCheerPoint;
		if( this.SFLabels.ContainsKey("PGM_WindowTitle") ){
			this.SFLabels[ "PGM_WindowTitle" ].Text = string.Format( Localization.instance[ m_titleMessageLocalizeKey ], targetPlayerName );
		}

		// The cap comes from the local user's static info.
		var	countMax = YTSApp.SharedInstance.MyUser.Info.Static.CheerPointMax;
		// The cap is checked first, so a player already at the cap gets RESULT_5 even if the
		// values differ. With a cap of 100: old 100 gives RESULT_5; old 40 and now 40 gives
		// RESULT_6; old 40 and now 45 shows RESULT_2 with the gain.
		if( ro.OldCheerPoint >= countMax ){
			this.Labels[ "PGM_WindowSubTitle" ].text = Localization.instance[ "MESSAGEBOARD_RESULT_5" ];	// 応援ポイントが最大値のため、もらえる応援ポイントがありませんでした
		}else if( ro.OldCheerPoint == ro.NowCheerPoint ){
			this.Labels[ "PGM_WindowSubTitle" ].text = Localization.instance[ "MESSAGEBOARD_RESULT_6" ];	// もらえる応援ポイントがありませんでした
		}else{
			this.Labels[ "PGM_WindowSubTitle" ].text = string.Format( Localization.instance[ "MESSAGEBOARD_RESULT_2" ], gainCP.ToString() );
		}
		this.Labels[ "PGM_CPBefore" ].text = ro.OldCheerPoint.ToString();
		this.Labels[ "PGM_CPAfter" ].text = ro.NowCheerPoint.ToString();
	}

	public static Dialog_SendMsg_Result Open( PELDETRO.Net.RocWriteMsgBoardCommentMulti ro, System.Action didClose, string titleMessageLocalizeKey = "MESSAGEBOARD_RESULT_1" ) {
		GameObject	obj = Resources.Load( "_Common/_Message/Dialog_SendMsg_Result", typeof( GameObject ) ) as GameObject;
		Dialog_SendMsg_Result	view = ((GameObject)Object.Instantiate( obj )).GetComponent<Dialog_SendMsg_Result>();
		view.m_titleMessageLocalizeKey = titleMessageLocalizeKey;

		view.Init( ro, didClose );
		return view;
	}

	private void Init( PELDETRO.Net.RocWriteMsgBoardCommentMulti ro, System.Action didClose ){
		m_didClose = didClose;
		InitInternalLabel();
		InitInternalSFLabel();

		var	gainCP = ro.GainCheerPoint;
		if( this.SFLabels.ContainsKey("PGM_WindowTitle") ){
			// The multi-target title always uses MESSAGEBOARD_RESULT_4 and ignores
			// m_titleMessageLocalizeKey.
			this.SFLabels[ "PGM_WindowTitle" ].Text = Localization.instance[ "MESSAGEBOARD_RESULT_4" ];
		}

		var	countMax = YTSApp.SharedInstance.MyUser.Info.Static.CheerPointMax;
		// Same three-way subtitle choice as the single-target Init.
		if( ro.OldCheerPoint >= countMax ){
			this.Labels[ "PGM_WindowSubTitle" ].text = Localization.instance[ "MESSAGEBOARD_RESULT_5" ];	// 応援ポイントが最大値のため、もらえる応援ポイントがありませんでした
		}else if( ro.OldCheerPoint == ro.NowCheerPoint ){
			this.Labels[ "PGM_WindowSubTitle" ].text = Localization.instance[ "MESSAGEBOARD_RESULT_6" ];	// もらえる応援ポイントがありませんでした
		}else{
			this.Labels[ "PGM_WindowSubTitle" ].text = string.Format( Localization.instance[ "MESSAGEBOARD_RESULT_2" ], gainCP.ToString() );
		}
		this.Labels[ "PGM_CPBefore" ].text = ro.OldCheerPoint.ToString();
		this.Labels[ "PGM_CPAfter" ].text = ro.NowCheerPoint.ToString();
	}

	

	private void DidTap(){
		if( m_didClose != null ) m_didClose();
		Destroy( this.gameObject );
	}

}
