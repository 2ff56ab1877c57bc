/*
 * Dialog for writing a message-board comment to one player, or to a list of players. It works in
 * two modes. In input mode, Send has the text checked asynchronously, replaces it with the
 * returned text, revalidates it and switches to confirm mode. In confirm mode, Send posts the
 * write request; on success it opens the result dialog, whose close raises DidEndSuccess and
 * destroys this dialog. Cancel in confirm mode returns to input mode, and cancel in input mode
 * raises DidEndCancel and destroys the dialog.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_SendMsg_Input : YTSView {
	public UISysFontInput	MessageInput;

	private int				m_targetPlayerId;
	private string			m_targetPlayerName;
	private string			m_titleMessageLocalizeKey;
	/// <summary>
	/// True while the text is editable; false while the dialog is waiting for the user to confirm
	/// sending.
	/// </summary>
	private bool			m_bInputMode = true;
	/// <summary>
	/// Player ids joined by commas; this field is only set for the multi-target form.
	/// </summary>
	private string			m_csvTargetPlayerIds;

	
	public event System.Action	DidEndSuccess;
	public event System.Action	DidEndCancel;

	/// <summary>
	/// Setting the text also runs validation, so the send button state matches the new text.
	/// </summary>
	public string DefaultMessage {
		set {
			MessageInput.text = value;
			OnSubmit();
		}
	}


	public static Dialog_SendMsg_Input Open( int targetPlayerId, string targetPlayerName, string titleMessageLocalizeKey = "MESSAGEBOARD_SEND" ) {
		GameObject	obj = Resources.Load( "_Common/_Message/Dialog_SendMsg_Input", typeof( GameObject ) ) as GameObject;
		Dialog_SendMsg_Input	view = ((GameObject)Object.Instantiate( obj )).GetComponent<Dialog_SendMsg_Input>();
		// The title key is set before Init, because Init formats the window title with it.
		view.m_titleMessageLocalizeKey = titleMessageLocalizeKey;

		view.Init( targetPlayerId, targetPlayerName );
		return view;
	}

	protected override void OnDestroy(){
		base.OnDestroy();
	}

	private void Init( int targetPlayerId, string targetPlayerName ){
		InitInternalLabel();
		InitInternalButton();
		InitInternalSFLabel();

		m_targetPlayerId = targetPlayerId;
		m_targetPlayerName = targetPlayerName;
		if( this.SFLabels.ContainsKey("PGM_WindowTitle") ){
			this.SFLabels[ "PGM_WindowTitle" ].Text = string.Format( Localization.instance[ m_titleMessageLocalizeKey ], targetPlayerName );
		}
		this.Labels[ "PGM_WindowSubTitle" ].text = string.Empty;
		// Sending stays disabled until CheckInputText accepts the text.
		Buttons[ "SendButton" ].SetEnable( false );

		SwitchInputMode( true );
	}

	public static Dialog_SendMsg_Input Open( int[] aTargetPlayerId, string titleMessageLocalizeKey = "MESSAGEBOARD_SEND" ) {
		GameObject	obj = Resources.Load( "_Common/_Message/Dialog_SendMsg_Input", typeof( GameObject ) ) as GameObject;
		Dialog_SendMsg_Input	view = ((GameObject)Object.Instantiate( obj )).GetComponent<Dialog_SendMsg_Input>();
		view.m_titleMessageLocalizeKey = titleMessageLocalizeKey;

		view.Init( aTargetPlayerId );
		return view;
	}

	private void Init( int[] aTargetPlayerId ){
		InitInternalLabel();
		InitInternalButton();
		InitInternalSFLabel();

		// For ids {12, 34}, this builds "12,34".
		var	idStrList = System.Array.ConvertAll( aTargetPlayerId, (int id) => id.ToString() );
		m_csvTargetPlayerIds = string.Join( ",", idStrList );
		if( this.SFLabels.ContainsKey("PGM_WindowTitle") ){
			this.SFLabels[ "PGM_WindowTitle" ].Text = Localization.instance[ m_titleMessageLocalizeKey ];
		}
		this.Labels[ "PGM_WindowSubTitle" ].text = string.Empty;
		Buttons[ "SendButton" ].SetEnable( false );
		// Points the send button at DidTapSendAll, so the multi-target request is used instead of
		// the single one.
		Buttons[ "SendButton" ].functionName = "DidTapSendAll";

		SwitchInputMode( true );
	}


	private void OnSubmit(){
		CheckInputText();
	}

	/// <summary>
	/// More than 48 characters shows an error and disables sending. An empty text clears the
	/// subtitle and disables sending. Any length from 1 to 48 enables sending.
	/// </summary>
	private bool CheckInputText(){
		int	length = MessageInput.text.Length;
		if( length > 48 ){
			this.Labels[ "PGM_WindowSubTitle" ].text = Localization.instance[ "MESSAGEBOARD_SEND_ERROR_1" ];
			Buttons[ "SendButton" ].SetEnable( false );
			return false;
		}else if( length == 0 ){
			this.Labels[ "PGM_WindowSubTitle" ].text = string.Empty;
			Buttons[ "SendButton" ].SetEnable( false );
			return false;
		}

		Buttons[ "SendButton" ].SetEnable( true );
		return true;
	}

	private void SwitchInputMode( bool bInputMode ){
		if( bInputMode ){
			this.Labels[ "PGM_SendButton" ].text			= Localization.instance[ "MESSAGE_BUTTON_0" ];
			this.Labels[ "PGM_StopButton" ].text			= Localization.instance[ "MESSAGE_BUTTON_2" ];
			this.Labels[ "PGM_WindowSubTitle" ].text		= string.Empty;
			MessageInput.enabled							= true;
		}else{
			this.Labels[ "PGM_SendButton" ].text			= Localization.instance[ "MESSAGE_BUTTON_1" ];
			this.Labels[ "PGM_StopButton" ].text			= Localization.instance[ "MESSAGE_BUTTON_3" ];
			// In confirm mode the input is locked and the buttons and subtitle are relabeled for
			// the confirm step.
			this.Labels[ "PGM_WindowSubTitle" ].text		= Localization.instance[ "MESSAGEBOARD_SEND_ERROR_2" ];
			MessageInput.enabled							= false;
		}

		m_bInputMode = bInputMode;
	}


	private void DidComplete(){
		if( DidEndSuccess != null )	DidEndSuccess();
		Destroy( this.gameObject );
	}
	
	private void DidCancel(){
		if( DidEndCancel != null )	DidEndCancel();
		Destroy( this.gameObject );
	}


	private void DidTapCancel(){
		if( m_bInputMode ){
			DidCancel();
		}else{
			SwitchInputMode( true );
		}
	}

	private void DidTapSend(){
		if( m_bInputMode ){
			YTSStringChecker.RequestCheckInputText( MessageInput.text, (bool bSuccess, string newText) => {
				// The check is asynchronous: the dialog may have been destroyed meanwhile, and a
				// failed check leaves the dialog in input mode.
				if( this.IsDestroyed ) return;
				else if( !bSuccess ) return;

				// The returned text replaces the input and is validated again, since the checker
				// may change its length.
				MessageInput.text = newText;
				if( !CheckInputText() ) return;

				SwitchInputMode( false );
			});
			return;
		}

		var req			= PELDETRO.Net.NetCommand.REQ_API_WRITE_MESSAGE_BOARD_COMMENT.ToRequest() as PELDETRO.Net.ReqApiWriteMessageBoardComment;
		req.target_player_id = m_targetPlayerId;
		// The message is URL-escaped before it goes into the request.
		req.message		= WWW.EscapeURL( MessageInput.text );
		req.message_type = GetFixedPhraseParam( MessageInput.text );

		CallAPIWriteMessageBoard( req, () => {
			// The response body is read from the network manager's cache, keyed by its server
			// class code, rather than from the callback argument.
			var res		= YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocWriteMessageBoardComment ] as PELDETRO.Net.RocWriteMessageBoardComment;
			Dialog_SendMsg_Result.Open( res, m_targetPlayerName, () => {
				DidComplete();
			}, "MESSAGEBOARD_RESULT_1" );
		});
	}

	private void DidTapSendAll(){
		if( m_bInputMode ){
			YTSStringChecker.RequestCheckInputText( MessageInput.text, (bool bSuccess, string newText) => {
				if( this.IsDestroyed ) return;
				else if( !bSuccess ) return;

				MessageInput.text = newText;
				if( !CheckInputText() ) return;

				SwitchInputMode( false );
			});
			return;
		}

		var req		= PELDETRO.Net.NetCommand.REQ_API_WRITE_MESSAGE_BOARD_COMMENT_MULTI.ToRequest() as PELDETRO.Net.ReqApiWriteMessageBoardCommentMulti;
		req.target_player_id_list = m_csvTargetPlayerIds;
		req.message		= WWW.EscapeURL( MessageInput.text );
		req.message_type = GetFixedPhraseParam( MessageInput.text );

		CallAPIWriteMessageBoard( req, () => {
			var res		= YTSNetManager.SharedInstance.NetCaches[ PELDETRO.Net.ServerClassCode.RocWriteMsgBoardCommentMulti ] as PELDETRO.Net.RocWriteMsgBoardCommentMulti;
			Dialog_SendMsg_Result.Open( res, () => {
				DidComplete();
			}, "MESSAGEBOARD_RESULT_1" );
		});
	}

	private void CallAPIWriteMessageBoard( PELDETRO.Net.ReqApiBase request, System.Action didSuccess ){
		// Buttons stay disabled while the request is in flight and are re-enabled on any response.
		// On an error, nothing else happens and the dialog stays in confirm mode.
		IsEnableButton = false;

		request.ConnectToServer( (PELDETRO.Net.NetResponse res) => {
			IsEnableButton = true;
			if( res.IsError ) return;

			if( didSuccess != null ) didSuccess();
		});
	}

	/// <summary>
	/// message_type is 0 when the text is a fixed phrase and 1 otherwise.
	/// </summary>
	private int GetFixedPhraseParam( string text ){
		if( YTSStringChecker.IsFixedPhrase( text ) ) return 0;
		return 1;
	}
}
