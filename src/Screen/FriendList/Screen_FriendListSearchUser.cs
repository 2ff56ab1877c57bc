/*
 * Lets the player look up another player by a numeric search ID and shows the result as a single
 * friend row. Init shows the player's own ID and disables the search button until OnSubmit finds
 * valid input. DidTapSearch converts the ID to a player ID and asks the server for that player's
 * info. It then shows either a row through DispUserInfo or a not-found message through
 * DispNotFound.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;


public class Screen_FriendListSearchUser : MCView
{
	public GameObject UserAnchor;
	public UIInput SearchInput;
	
	private GameObject m_userGO;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init()
	{
		InitInternalLabel ();
		InitInternalButton ();
		
		// Own searchID
		ulong searchid = YTSApp.SharedInstance.MyUser.Info.Static.SearchID;
		// Splits the ID into two zero-padded five-digit groups: 1234567890 becomes 12345-67890,
		// and 42 becomes 00000-00042.
		Labels["PGM_OwnSearchID"].text = string.Format("{0:D5}-{1:D5}", searchid/100000UL, searchid%100000UL);
		
		// Search button
		Buttons["SearchButton"].SetEnable(false);
		
		Labels["Label_NoFriend"].enabled = false;
		
		// Start secretary text
		var changeLabel = Labels["PGM_SecretaryText"].GetComponent<UILabelChangeSpeedExtension>();
		changeLabel.Play(Localization.instance["FRIEND_SEARCH_SECRETARY_DEFAULT"]);
	}

	private bool IsEnableInput(string str)
	{
		// Input needs at least 10 characters and must parse as an unsigned number, so 12345 and
		// 12345-67890 are both rejected.
		if(str.Length < 10)	return false;

		ulong temp;
		if(ulong.TryParse(str, out temp) == false)	return false;

		return true;
	}

	private void DispUserInfo(FriendUserInfo user)
	{
		// Only one result row exists at a time; the previous one is destroyed first.
		if(m_userGO != null)
			Destroy(m_userGO);
		
		m_userGO = MCUIManager.CreateChild(UserAnchor, ListItem_FriendList.Prefab);
		m_userGO.GetComponent<View_ListItem_FriendInfo>().Init(user);
		// InitForOther sets the buttons from the current friend state and hides them when the
		// result is the local player.
		m_userGO.GetComponent<ListItem_FriendList>().InitForOther(user);
		m_userGO.GetComponent<ListItem_FriendList>().DidTapUserLink += DidTapOtherUserLink;

		Labels["Label_NoFriend"].enabled = false;
		
		// Secretary text
		var changeLabel = Labels["PGM_SecretaryText"].GetComponent<UILabelChangeSpeedExtension>();
		changeLabel.Play(Localization.instance["FRIEND_SEARCH_SECRETARY_FOUND"]);
	}
	
	private void CallApiGetOtherPlayerInfo(int playerId, Action<RocFriendInfo> didLoad)
    {	
		// Buttons stay blocked until the reply; on an error they are re-enabled but didLoad is not
		// called, so the shown result does not change.
		this.IsEnableButton = false;
        ReqApiGetOtherPlayerInfo request = NetCommand.REQ_API_GET_OTHER_PLAYER_INFO.ToRequest() as ReqApiGetOtherPlayerInfo;
        request.target_player_id = playerId;
        request.ConnectToServer(res =>
        {
			if(this.IsDestroyed)
				return;
			this.IsEnableButton = true;
			
            if (res.IsError)
            {
				return;
			}
            
			RocFriendInfo ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocFriendInfo).Value as RocFriendInfo;
			if (didLoad != null)
			{
				didLoad(ro);
			}
        });
    }
	
	private void DispNotFound()
	{
		if(m_userGO != null){
			Destroy(m_userGO);
			m_userGO = null;
		}
		
		Labels["Label_NoFriend"].enabled = true;

		// Secretary text
		var changeLabel = Labels["PGM_SecretaryText"].GetComponent<UILabelChangeSpeedExtension>();
		changeLabel.Play(Localization.instance["FRIEND_SEARCH_SECRETARY_NOTFOUND"]);
	}

	private void DidTapSearch()
	{
		if(IsEnableInput(SearchInput.text) == false)
			return;

		ulong searchId;
		if(ulong.TryParse(SearchInput.text, out searchId) == false)
		{
			DispNotFound();
			return;
		}

		int playerId = RocPlayerSync.SearchIDToPlayerID(searchId);
		// A result of -1 from SearchIDToPlayerID is treated as no such player.
		if(playerId == -1)
		{
			DispNotFound();
			return;
		}

		CallApiGetOtherPlayerInfo(playerId, (ro) => {
			if(ro == null)
			{
				DispNotFound();
				return;
			}
			var user = new FriendUserInfo(ro);
			DispUserInfo(user);
		});
	}

	private void OnSubmit(string str)
	{
		// Reads SearchInput.text rather than the passed string to decide whether searching is
		// allowed.
		bool isEnable = IsEnableInput(SearchInput.text);
		Buttons["SearchButton"].SetEnable(isEnable);
	}
	
	private void DidTapOtherUserLink(int playerId, System.Action<bool> didLoad)
	{
		YTSScreenNavigator.SharedInstance.GoToSceneUserPage (playerId, UserType.PC, UserPageData.Mode.Profile, (System.Action<bool> callback) => {
			YTSScreenNavigator.SharedInstance.GoToSceneFriendList(callback, FriendListData.Mode.FriendList);
		}, didLoad);
	}
}
