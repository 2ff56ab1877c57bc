/*
 * Shows the player's own search ID split into two five-digit groups. Tapping copy puts the ID on
 * the clipboard and confirms with a dialog.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class ListItem_InviteMenu1 : MCView
{
	public ulong m_searchID;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init()
	{
		InitInternalLabel();
		InitInternalButton();

		m_searchID = YTSApp.SharedInstance.MyUser.Info.Static.SearchID;
		// For example, 1234567890 shows as "12345-67890" and 42 as "00000-00042".
		Labels["PGM_OwnSearchID"].text = string.Format("{0:D5}-{1:D5}", m_searchID / 100000, m_searchID % 100000);

		Buttons["CopyButton"].target		= gameObject;
		Buttons["CopyButton"].functionName	= "DidTapCopyButton";
	}

	public void DidTapCopyButton()
	{
		// Copied without the dash, padded with zeros to ten digits.
		PasteBoardPlugin.Set(m_searchID.ToString("D10"));

		CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["USERPAGE_COPY_ID"], null);
	}
}
