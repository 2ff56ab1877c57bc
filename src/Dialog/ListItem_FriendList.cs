/*
 * Builds one friend-list row from a player's info and sets its buttons for one of four layouts: a
 * friend, a request sent, a request received, or any other player. Each public InitFor method
 * stores the player, runs the shared view setup, records the layout in m_type and then has
 * InitializeButtons fill in labels and tap handlers. The dialog-based tap handlers block the row's
 * buttons, open a confirm or message dialog and call the server helper. When the dialog or reply
 * ends, they re-enable the buttons and run InitializeButtons again, so the row shows the layout
 * for m_type once more.
 */
using PELDETRO;
using System;
using UnityEngine;
using PELDETRO.Net;

public class ListItem_FriendList : MCView
{
	public GameObject Button0;
	public GameObject Button1;
	public GameObject Button2;
	
	/// <summary>
	/// Positions for the two-button layout; InitButtonPosition(true) reads indexes 0 and 1, so the
	/// array needs at least two entries.
	/// </summary>
	public Vector3[] Button2Positions;
	/// <summary>
	/// Positions for the three-button layout; InitButtonPosition(false) reads indexes 0 to 2, so it
	/// needs at least three entries.
	/// </summary>
	public Vector3[] Button3Positions;
	
	private enum ListType
	{
		Friend,
		SendRequest,
		ReceiveRequest,
		Other,
	}
	
	/// <summary>
	/// Set by the owning screen; DidTapTeamName calls it with the row's player ID and a callback
	/// that re-enables the buttons when the handler reports back.
	/// </summary>
	public System.Action<int, System.Action<bool>> DidTapUserLink = null;
	
	// Resources
	private static GameObject InnerPrefab;
	/// <summary>
	/// Loads the row prefab on first use and caches it in a static field shared by every row.
	/// </summary>
	public static GameObject Prefab
	{
		get
		{
			if (InnerPrefab == null)
			{
				InnerPrefab = Resources.Load("_FriendList/ListItem_FriendList") as GameObject;
			}
			return InnerPrefab;
		}
	}
	
	/// <summary>
	/// Clearing the shared cache when any row is destroyed makes the next Prefab read load it from
	/// Resources again.
	/// </summary>
	protected override void OnDestroy()
	{
		// Resource Unload
		InnerPrefab = null;
		base.OnDestroy();
	}
	
	private PELDETRO.FriendUserInfo m_user;
	private ListType m_type;
	
	
	public void InitForFriend(PELDETRO.FriendUserInfo info)
	{
		m_user = info;
		InitInternal();
		m_type = ListType.Friend;
		InitializeButtons();
	}
	
	public void InitForReceiveRequest(PELDETRO.FriendUserInfo info)
	{
		m_user = info;
		InitInternal();
		m_type = ListType.ReceiveRequest;
		InitializeButtons();
	}
	
	public void InitForSendRequest(PELDETRO.FriendUserInfo info)
	{
		m_user = info;
		InitInternal();
		m_type = ListType.SendRequest;
		InitializeButtons();
	}

	public void InitForOther(PELDETRO.FriendUserInfo info)
	{
		m_user = info;
		InitInternal();
		m_type = ListType.Other;
		InitializeButtons();
	}
	
	private void InitInternal()
	{
		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();
	}
	
	/// <summary>
	/// Picks the layout from m_type and runs again after each dialog or request ends, which
	/// restores labels and handlers for the current type; for Other it also re-reads the friend
	/// state from the local friend list.
	/// </summary>
	private void InitializeButtons()
	{
		switch(m_type)
		{
		case ListType.Friend:
			InitForFriend();
			break;
		case ListType.ReceiveRequest:
			InitForReceiveRequest();
			break;
		case ListType.SendRequest:
			InitForSendRequest();
			break;
		case ListType.Other:
			InitForOther();
			break;
		}
	}
	
	private void InitForFriend()
	{
		// Friend rows use the two-button layout: comment and remove.
		this.InitButtonPosition(true);
		
		// Button0 : Comment
		this.Labels["PGM_Button0Label"].text = Localization.instance["FRIEND_BUTTON_COMMENT"];
		// Each functionName string matches one of the DidTap methods in this class, so the two
		// must be kept in step when renaming.
		this.Buttons["Button0"].functionName = "DidTapComment";
		
		// Button1 : Kill
		this.Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_KILL"];
		this.Buttons["Button1"].functionName = "DidTapKillFriend";
		
		// Setting place
		this.Sprites["FriendPlace"].enabled = true;
		// Only friend rows show the place sprite; the other layouts turn it off.
		this.Sprites["FriendPlace"].spriteName = m_user.Place.ToSpriteName();
	}
	
	private void InitForReceiveRequest()
	{
		// Received requests are the only layout with three buttons: comment, accept and decline.
		this.InitButtonPosition(false);
		
		// Button0 : Comment
		this.Labels["PGM_Button0Label"].text = Localization.instance["FRIEND_BUTTON_COMMENT"];
		this.Buttons["Button0"].functionName = "DidTapComment";

		// Button1 : Ok
		this.Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_OK"];
		this.Buttons["Button1"].functionName = "DidTapOkRequest";
		
		// Button2 : Ng
		this.Labels["PGM_Button2Label"].text = Localization.instance["FRIEND_BUTTON_NG"];
		this.Buttons["Button2"].functionName = "DidTapNgRequest";
		
		this.Sprites["FriendPlace"].enabled = false;
	}
	
	private void InitForSendRequest()
	{
		this.InitButtonPosition(true);
		
		// Button0 : Comment
		this.Labels["PGM_Button0Label"].text = Localization.instance["FRIEND_BUTTON_COMMENT"];
		this.Buttons["Button0"].functionName = "DidTapComment";

		// Button1 : Cancel
		this.Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_WITHDRAWAL"];
		this.Buttons["Button1"].functionName = "DidTapWithdrawal";
		
		this.Sprites["FriendPlace"].enabled = false;
	}

	private void InitForOther()
	{
		this.InitButtonPosition(true);
		
		this.Sprites["FriendPlace"].enabled = false;
		// The local player's own row gets no buttons at all; Button2 is already hidden by the
		// two-button layout.
		if (m_user.PlayerID == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId)
		{
			this.Button0.SetActive(false);
			this.Button1.SetActive(false);
			this.Button2.SetActive(false);
			return;
		}
		
		// Button0 : Available comment
		this.Labels["PGM_Button0Label"].text = Localization.instance["FRIEND_BUTTON_COMMENT"];
		this.Buttons["Button0"].functionName = "DidTapComment";
		
		// Button1 : depend item
		PELDETRO.FriendUserState state = YTSApp.SharedInstance.MyUser.FriendList.GetFriendUserState(m_user.PlayerID);
		// Button1 follows the local friend list: Invalid makes it a tappable send-request button,
		// the pending, received and friend states show a label on a disabled button, and any other
		// state leaves its label and handler as they were.
		switch (state)
		{
		case PELDETRO.FriendUserState.Invalid:
			this.Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_SEND_REQUEST"];
			this.Buttons["Button1"].functionName = "DidTapSendRequest";
			break;
		case PELDETRO.FriendUserState.SendApplied:
			this.Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_ALREADY_REQUEST"];
			this.Buttons["Button1"].SetEnable(false);
			break;
		case PELDETRO.FriendUserState.ReceiveApplied:
			this.Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_RECEIVE_REQUEST"];
			this.Buttons["Button1"].SetEnable(false);
			break;
		case PELDETRO.FriendUserState.Friend:
			this.Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_FRIEND"];
			this.Buttons["Button1"].SetEnable(false);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// true selects the two-slot layout and hides Button2; false places all three buttons and shows
	/// Button2.
	/// </summary>
	private void InitButtonPosition(bool isButton2)
	{
		if(isButton2)
		{
			this.Button0.transform.localPosition = this.Button2Positions[0];
			this.Button1.transform.localPosition = this.Button2Positions[1];
			this.Button2.SetActive(false);
		}else
		{
			this.Button0.transform.localPosition = this.Button3Positions[0];
			this.Button1.transform.localPosition = this.Button3Positions[1];
			this.Button2.transform.localPosition = this.Button3Positions[2];
			this.Button2.SetActive(true);
		}		
	}
	
	private void DidTapComment()
	{
		// Blocks the row's buttons while the message dialog is open; both the success and cancel
		// paths undo this.
		this.IsEnableButton = false;
		
		// コメント送信
		var dialog = Dialog_SendMsg_Input.Open(m_user.PlayerID, m_user.OwnerName, "MESSAGEBOARD_SEND");
		PELDETRO.FriendUserState state = YTSApp.SharedInstance.MyUser.FriendList.GetFriendUserState(m_user.PlayerID);
		// Friends get the friend default message; every other state, including pending requests,
		// gets the non-friend one.
		string defaultMsgTag = state == PELDETRO.FriendUserState.Friend ? "MESSAGE_DEFAULT_FRIEND" : "MESSAGE_DEFAULT_NON_FRIEND";
		dialog.DefaultMessage = Localization.instance[defaultMsgTag];
		dialog.DidEndSuccess += () => {
			this.IsEnableButton = true;
			InitializeButtons();
		};
		dialog.DidEndCancel += () => {
			this.IsEnableButton = true;
			InitializeButtons();
		};
	}
	
	private void DidTapSendRequest()
	{
		// Confirm-then-request pattern shared by the handlers below: cancelling only restores the
		// buttons, while confirming sends the request, and the reply restores them whether it
		// succeeded or not.
		this.IsEnableButton = false;
		
		Dialog_FriendList_ApplyCheck.Open(Localization.instance["FRIEND_CHECK_SEND_REQUEST"], (bool isOk) => {
			if(isOk == false){
				this.IsEnableButton = true;
				InitializeButtons();
				return;
			}

			PELDETRO.FriendListHelper.RequestFriendApplication(m_user.PlayerID, (bool bSuccess) => {
				this.IsEnableButton = true;
				InitializeButtons();
				
				if(bSuccess == false)
					return;

				// On success the Other layout is built again, whatever m_type is, so Button1
				// reflects the updated friend state.
				this.InitForOther();
			});
		});
	}
	
	private void DidTapOkRequest()
	{
		this.IsEnableButton = false;
		
		Dialog_FriendList_ApplyCheck.Open(Localization.instance["FRIEND_CHECK_OK"], (bool isOk) => {
			if(isOk == false){
				this.IsEnableButton = true;
				InitializeButtons();
				return;
			}
			
			PELDETRO.FriendListHelper.RequestFriendAnswerOk(m_user.PlayerID, (bool bSuccess) => {
				this.IsEnableButton = true;
				InitializeButtons();
			});
		});
	}
	
	private void DidTapNgRequest()
	{
		this.IsEnableButton = false;
		
		Dialog_FriendList_ApplyCheck.Open(Localization.instance["FRIEND_CHECK_NG"], (bool isOk) => {
			if(isOk == false){
				this.IsEnableButton = true;
				InitializeButtons();
				return;
			}
			
			PELDETRO.FriendListHelper.RequestFriendAnswerNg(m_user.PlayerID, (bool bSuccess) => {
				this.IsEnableButton = true;
				InitializeButtons();
			});
		});
	}
	
	private void DidTapWithdrawal()
	{
		this.IsEnableButton = false;
		
		Dialog_FriendList_ApplyCheck.Open(Localization.instance["FRIEND_CHECK_WITHDRAWAL"], (bool isOk) => {
			if(isOk == false){
				this.IsEnableButton = true;
				InitializeButtons();
				return;
			}
			
			PELDETRO.FriendListHelper.RequestFriendAnswerWithdrawal(m_user.PlayerID, (bool bSuccess) => {
				this.IsEnableButton = true;
				InitializeButtons();
			});
		});
	}
	
	private void DidTapKillFriend()
	{
		this.IsEnableButton = false;
		
		Dialog_FriendList_ApplyCheck.Open(Localization.instance["FRIEND_CHECK_KILL"], (bool isOk) => {
			if(isOk == false){
				this.IsEnableButton = true;
				InitializeButtons();
				return;
			}
			
			PELDETRO.FriendListHelper.RequestFriendDelete(m_user.PlayerID, (bool bSuccess) => {
				this.IsEnableButton = true;
				InitializeButtons();
			});
		});
	}
	
	private void DidTapTeamName()
	{
		this.IsEnableButton = false;
		if(DidTapUserLink != null){
			DidTapUserLink(m_user.PlayerID, (bool bSuccess) => {
				// The row can be destroyed before this callback arrives; in that case nothing more
				// is done.
				if(IsDestroyed)
					return;
				this.IsEnableButton = true;
				InitializeButtons();
			});
		}
	}
}
