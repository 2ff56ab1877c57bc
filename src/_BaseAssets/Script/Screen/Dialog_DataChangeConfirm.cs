/*
 * Confirmation dialog for one edited player field. Init fills the labels from EditPlayerData. OK
 * sends an update-player-info request carrying only the field picked by the edit type; once the
 * server replies without error, it calls the OK callback and destroys itself. Cancel calls its
 * callback and destroys itself with no request.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_DataChangeConfirm : YTSView
{
	private EditPlayerInfoType type;
	private EditPlayerData editData;
	private Action didTapOk;
	private Action didTapCancel;

	protected override void OnDestroy()
	{
		didTapOk = null;
		didTapCancel = null;
		base.OnDestroy();
	}

	public void Init(EditPlayerInfoType type, EditPlayerData editData, Action didOk = null, Action didCancel = null)
	{
		InitInternalLabel();
		InitInternalSFLabel();

		didTapOk = didOk;
		didTapCancel = didCancel;
		
		this.type = type;
		this.editData = editData;
		
		InitDisp(this.editData.GetDispStr(this.type));
	}
	
	private void InitDisp(string editedStr)
	{
		SFLabels["PGM_ChangeData_Text"].Text = editedStr;
		
		// The key ends with the enum's integer value, e.g. an edit type whose value is 2 reads
		// CONFIG_PLAYER_INFO_EDITTYPE_2.
		string messageKey = "CONFIG_PLAYER_INFO_EDITTYPE_" + (int)this.type;
		Labels["PGM_EditType_Text"].text = Localization.instance[messageKey];
	}
	
	private void DidTapOk()
	{
		PELDETRO.Net.ReqApiUpdatePlayerInfo request = NetCommand.REQ_API_UPDATE_PLAYER_INFO.ToRequest() as ReqApiUpdatePlayerInfo;
		
		if (type == EditPlayerInfoType.Home)
		{
			request.home_ground_id = this.editData.HomeID.ToString();
		}
		else if (type == EditPlayerInfoType.FunTeam)
		{
			request.fun_team_id = this.editData.FunTeamID.ToString();
		}
		else if (type == EditPlayerInfoType.OwnerName)
		{
			// Names are URL-escaped before sending, while the numeric IDs are sent as plain
			// strings.
			request.owner_name = WWW.EscapeURL(this.editData.OwnerName);
		}
		else if (type == EditPlayerInfoType.TeamName)
		{
			request.team_name = WWW.EscapeURL(this.editData.TeamName);
		}
		
		request.ConnectToServer((res) => {
			// On error, or if the dialog is already destroyed, nothing happens, so the dialog
			// stays open after a failed request.
			if (IsDestroyed || res.IsError)
			{
				return;
			}

			if(didTapOk != null)
			{
				didTapOk();
			}
			
			this.DestroySelf();

		});
	}
	
	private void DidTapCancel()
	{
		if(didTapCancel != null)
		{
			didTapCancel();
		}

		this.DestroySelf();
	}

	/// <summary>
	/// 自身を破棄します
	/// </summary>
	private void DestroySelf()
	{
		Destroy(this.gameObject);
	}


};
