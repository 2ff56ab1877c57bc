/*
 * Copies one team set onto another after a yes/no confirmation and reports the result through the
 * Init callback. Start waits until Init supplies the callback, then defaults to copying set 1 into
 * set 2. The copy button is enabled only while source and destination differ. Confirming sends an
 * update-order request built from the user's card list, and only a successful response closes the
 * dialog with true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;

public class Dialog_TeamEdit_TeamSetCopy : MCView
{
	public GameObject RootGo;
	TeamEditData m_commonData = null;

	int m_srcSetSourceType = 0;
	int m_destSetSourceType = 0;

	private Action<bool> m_didEnd = null;

	public static Dialog_TeamEdit_TeamSetCopy Create()
	{
		GameObject prefab = UnityEngine.Resources.Load("_TeamEdit/_Dialog/Dialog_TeamEdit_TeamSetCopy") as GameObject;
		GameObject go = GameObject.Instantiate(prefab) as GameObject;

		return go.GetComponent<Dialog_TeamEdit_TeamSetCopy>();
	}
	public void Init(TeamEditData commonData, Action<bool> didEnd )
	{
		m_commonData = commonData;
		m_didEnd = didEnd;
	}
    IEnumerator Start()
    {
		// Create returns before Init, so Start polls each frame until the callback exists.
		while( m_didEnd == null )
		{
			yield return null;
		}

		m_srcSetSourceType = TeamSet.SetSourceType.Type1.ToSourceIndex();
		m_destSetSourceType = TeamSet.SetSourceType.Type2.ToSourceIndex();

		InitInternalLabel();
		UpdateLabels();

		InitInternalButton();
		UpdateButtonEnable();
    }
	private void UpdateLabels()
	{
		string setLabel = Localization.instance[ "TEAMEDIT_TEAMSET_COPY_SetLabel" ];
		this.Labels[ "PGM_Src" ].text = setLabel + ( 1 + m_srcSetSourceType ).ToString();
		this.Labels[ "PGM_Dest" ].text = setLabel + ( 1 + m_destSetSourceType ).ToString();
	}
	private void UpdateButtonEnable()
	{
		// A set cannot be copied onto itself: the button is disabled while both indices match.
		this.Buttons[ "CopyButton" ].SetEnable( m_srcSetSourceType != m_destSetSourceType );
	}
	protected override void OnDestroy()
	{
		m_didEnd = null;
		base.OnDestroy();
	}
	/// <summary>
	/// Reuses the change dialog's set names. A negative index is ignored and an unchanged pick
	/// skips the refresh; DidTapDest works the same way for the destination.
	/// </summary>
	private void DidTapSrc()
	{
		View_DialogStringSelector.Open(
			Dialog_TeamEdit_TeamSetChange.SelectStrings,
			Localization.instance[ "TEAMEDIT_TEAMSET_COPY_TitleSrc" ],
			( index ) => {
				// 変更された
				if( index >= 0 )
				{
					if( m_srcSetSourceType != index )
					{
						m_srcSetSourceType = index;

						this.UpdateLabels();
						this.UpdateButtonEnable();
					}
				}
			},
			m_srcSetSourceType
			);
	}
	private void DidTapDest()
	{
		View_DialogStringSelector.Open(
			Dialog_TeamEdit_TeamSetChange.SelectStrings,
			Localization.instance[ "TEAMEDIT_TEAMSET_COPY_TitleDest" ],
			( index ) => {
				// 変更された
				if( index >= 0 )
				{
					if( m_destSetSourceType != index )
					{
						m_destSetSourceType = index;

						this.UpdateLabels();
						this.UpdateButtonEnable();
					}
				}
			},
			m_destSetSourceType
			);
	}
	private void DidTapCopy()
	{
		if( m_didEnd == null )
		{
			return;
		}

		// 非表示に戻す
		this.transform.Translate(0.0f, 3000.0f, 0.0f);
		// The dialog is both moved off screen and has RootGo deactivated while the confirmation
		// shows; the No handler undoes both.
		this.RootGo.SetActive( false );

		GameObject prefab = UnityEngine.Resources.Load("_TeamEdit/_Dialog/Dialog_TeamEdit_TeamSetCopyConfirm") as GameObject;
		GameObject go = GameObject.Instantiate( prefab ) as GameObject;
		View_DialogYesNo dialog = go.GetComponent<View_DialogYesNo>();
		dialog.Init( string.Empty );

		// On Yes the confirmation stays up until the server answers. Only a success restores the
		// position, removes the confirmation and closes with true.
		dialog.DidTapYesEvent += new Action( () => {
			this.UpdateToServer( ( bError ) => {
				if( !bError )
				{
					// 表示する
					this.transform.Translate( 0.0f, -3000.0f, 0.0f );
					Destroy( dialog.gameObject );

					this.CloseDialog( true );
				}
			} );
		} );
		dialog.DidTapNoEvent += new Action( () => {
			Destroy( dialog.gameObject );

			// 表示する
			this.RootGo.SetActive( true );
			this.transform.Translate(0.0f, -3000.0f, 0.0f);
		} );
	}
	/// <summary>
	/// コピーした状態をサーバーに反映する
	/// </summary>
	private void UpdateToServer( Action<bool> didEnd )
	{
		// didEnd receives true on error and false on success.
		CardList cardList = YTSApp.SharedInstance.MyUser.CardList;

		// 操作情報の反映タイミング調整用フラグ
		m_commonData.TeamSet.IsIgnoreUpdate = true;

		// IsIgnoreUpdate, set just above, stays true until the response arrives and is cleared on
		// both error and success.
		ReqApiUpdateOrder request = NetCommandExtension.ToRequest(NetCommand.REQ_API_UPDATE_ORDER) as ReqApiUpdateOrder;
		request.SetParamForCopy( ( TeamSet.SetSourceType )m_srcSetSourceType, ( TeamSet.SetSourceType )m_destSetSourceType, cardList.List );

		request.ConnectToServer( new Action<NetResponse>( ( res ) => {
			m_commonData.TeamSet.IsIgnoreUpdate = false;

			// 失敗した
			if( res.IsError )
			{
				didEnd( true );
				return;
			}

			// 成功
			YTSApp.SharedInstance.MyUser.CardList.RevertEdit();

			// After a successful copy, the card list's pending edit has already been reverted
			// before this message shows; didEnd then reports no error.
			CommonDialogFactory.CreateSystemWithClose().Init(
				Localization.instance[ "TEAMEDIT_TEAMSET_COPY_ResultMessage" ],
				null
				);

			didEnd( false );
		}) );
	}
	private void DidTapBack()
	{
		this.CloseDialog( false );
	}
	/// <summary>
	/// Destroys first, then calls the callback once and clears it, so a second CloseDialog returns
	/// at once.
	/// </summary>
	private void CloseDialog(bool bExec)
	{
		if (m_didEnd == null)
			return;

		Destroy( this.gameObject );

		m_didEnd( bExec );
		m_didEnd = null;
	}
}
