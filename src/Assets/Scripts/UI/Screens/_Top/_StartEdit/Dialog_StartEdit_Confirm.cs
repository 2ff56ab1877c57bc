/*
 * Confirmation dialog for the new player's settings. Init shows the fan team, the hometown and the
 * owner and team names. Decide sends the create-player request and, only if it succeeds, calls the
 * delegate with the data and closes; a failed request leaves the dialog open. Close calls the
 * delegate with null, so the caller can tell a cancel from a confirm.
 */
using System;
using UnityEngine;

public class Dialog_StartEdit_Confirm : YTSView {
	private Action<StartEditData> m_didTapDelegate;
	private StartEditData m_editData;

	public void Init(StartEditData editData, Action<StartEditData> didTap) {
		InitInternalLabel();
		InitInternalSFLabel();

		m_didTapDelegate = didTap;
		m_editData = editData;

		Labels["PGM_FunTeam"].text = PELDETRO.TeamIDExt.GetName(m_editData.FanTeamId);
		Labels["PGM_Hometown"].text = PELDETRO.Net.YTSParams.GetHometownName(m_editData.HometownId).hometown_name;
		SFLabels["PGM_OwnerName"].Text = m_editData.OwnerName;
		SFLabels["PGM_TeamName"].Text = m_editData.TeamName;
	}


	private void DidTapDecide() {
		PELDETRO.StartEditHelper.RequestCreatePlayer(gameObject, m_editData, (bool bSuccess) => {
			if (bSuccess) {
				m_didTapDelegate(m_editData);
				Destroy(this.gameObject);
			}
		});
	}

	private void DidTapClose() {
		m_didTapDelegate(null);
		Destroy(this.gameObject);
	}
}
