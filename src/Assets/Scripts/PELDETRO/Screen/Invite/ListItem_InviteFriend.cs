/*
 * Shows one row of the invited-friends list for a RocInvitePlayerInfo: team, owner, level, power,
 * invite status, last login, team logo and leader card. Init fills the row and wires three buttons
 * by name to this object. UpdateFriendState sets the friend button from the local friend list and
 * runs again whenever a message or friend-request dialog ends. Each tap handler disables buttons
 * until its dialog, request or navigation finishes.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class ListItem_InviteFriend : MCView
{
	private RocInvitePlayerInfo m_info;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(RocInvitePlayerInfo info, int number)
	{
		m_info = info;

		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		//チーム名
		transform.Find("DataText/PGM_TeamName").GetComponent<UISysFontLabel>().Text = m_info.TeamName;

		//監督名
		transform.Find("DataText/PGM_OwnerName").GetComponent<UISysFontLabel>().Text = m_info.OwnerName;

		// チームLv
		Labels["PGM_TeamLv"].text = m_info.Level.ToString();
		//総合力
		Labels["PGM_TeamPower"].text = m_info.TeamPower.ToString();

		// 招待ステータス / 紹介数
		if (number == 0) {
			// Number 0 shows the plain invited text; any other value is formatted into the count
			// text as a string.
			Labels["PGM_FriendStatus"].text = Localization.instance["INVITE_FRIEND_INVITED"];
		} else {
			Labels["PGM_FriendStatus"].text = string.Format(Localization.instance["INVITE_FRIEND_COUNT"],number.ToString());
		}

		// 最終ログイン日時
		Labels["PGM_LastLoginDate"].text = PELDETRO.UnixTimeHelper.UnixTimeToDateTimeString(m_info.LastLoginDate);

		Buttons["Button0"].target = gameObject;
		Buttons["Button0"].functionName = "DidTapCommentButton";

		// フレンド申請（初期）
		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapFriendButton";
	
		// ユーザーページ遷移
	    Buttons["TeamNameButton"].target = gameObject;
	    Buttons["TeamNameButton"].functionName = "DidTapTeamNameButton";

	    TeamID teamID = (TeamID)m_info.FunTeamId;
	    Sprites["TeamMark"].spriteName = teamID.ToSpriteNameOfLogoS();
		
		CardSmall.CreateForSprite(new PlayerCard(m_info.LeaderCardId), obj =>
		{
			//コールバック実行時に、ファイナライズ作業を行っている事がある（シーン遷移など）
			if(!this)
			{
				Destroy(obj.gameObject);
				return;
			}
			MCUIManager.AddChild(transform.Find("CardAnchor").gameObject, obj.gameObject);
		});

		// Run once here so the friend button matches the current friend list before any tap.
		UpdateFriendState();
	}
	
    public void UpdateFriendState()
    {
        // Hidden first and shown again only in the Friend case; states not listed below leave the
        // button as the prefab set it.
        Sprites["FriendPlace"].enabled = false;

        // userInfo is only used in the Friend case, where it supplies the place sprite.
        FriendUserInfo userInfo = YTSApp.SharedInstance.MyUser.FriendList.GetFriendUserInfo(m_info.TargetPlayerId);
    	FriendUserState state = YTSApp.SharedInstance.MyUser.FriendList.GetFriendUserState(m_info.TargetPlayerId);
    	switch (state)
    	{
    		case FriendUserState.Invalid:
    		    // Invalid is the only state that leaves the request button enabled.
    		    Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_SEND_REQUEST"];
    		    Buttons["Button1"].SetEnable(true);
    			break;
    			
    		case FriendUserState.SendApplied:
    		    Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_ALREADY_REQUEST"];
    		    Buttons["Button1"].SetEnable(false);
    			break;
    			
    		case FriendUserState.ReceiveApplied:
    		    Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_RECEIVE_REQUEST"];
    		    Buttons["Button1"].SetEnable(false);
    			break;
    			
    		case FriendUserState.Friend:
    		    Labels["PGM_Button1Label"].text = Localization.instance["FRIEND_BUTTON_FRIEND"];
    		    Buttons["Button1"].SetEnable(false);
                Sprites["FriendPlace"].enabled = true;
                Sprites["FriendPlace"].spriteName = userInfo.Place.ToSpriteName();
    			break;
    	}
    }

	public void DidTapCommentButton()
	{
		IsEnableButton = false;
		var dialog = Dialog_SendMsg_Input.Open(m_info.TargetPlayerId, m_info.OwnerName, "MESSAGEBOARD_SEND");
		
        var state = YTSApp.SharedInstance.MyUser.FriendList.GetFriendUserState(m_info.TargetPlayerId);
        // The default message depends on the friend state at the moment the dialog opens.
        var defaultStr = state == FriendUserState.Friend ? "MESSAGE_DEFAULT_FRIEND" : "MESSAGE_DEFAULT_NON_FRIEND";
        dialog.DefaultMessage = Localization.instance[defaultStr];

		// Success and cancel both restore the buttons and refresh the state, since a message can
		// be sent either way.
		dialog.DidEndSuccess += () => {
			IsEnableButton = true;
            UpdateFriendState();
		};
		dialog.DidEndCancel += () => {
			IsEnableButton = true;
			UpdateFriendState();
		};
	}

    public void DidTapFriendButton()
    {
		IsEnableButton = false;
    	// Cancelling restores the row right away; confirming sends the request, and the row is
    	// refreshed whatever the result so the label shows the new state.
    	Dialog_FriendList_ApplyCheck.Open(Localization.instance["FRIEND_CHECK_SEND_REQUEST"], isOk => {
    		if (!isOk) {
    			IsEnableButton = true;
        		UpdateFriendState();
    			return;
    		}

    		FriendListHelper.RequestFriendApplication (m_info.TargetPlayerId, bSuccess => {
				IsEnableButton = true;
        		UpdateFriendState();
    		});
    	});
    }
    
    private void DidTapTeamNameButton()
    {   
        IsEnableButton = false;
        // Opens this player's user page in profile mode; the first callback it is given leads back
        // to the invite scene.
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(m_info.TargetPlayerId, UserType.PC, UserPageData.Mode.Profile, callback => {
            YTSScreenNavigator.SharedInstance.GoToSceneInvite(callback);
        }, bSuccess => {
        });
    }
}
