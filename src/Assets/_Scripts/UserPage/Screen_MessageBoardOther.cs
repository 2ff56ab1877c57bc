/*
 * Shows another user's message board, following the base board screen's list flow. Messages the
 * current player sent use one prefab and all other messages use a second one. Each item gets the
 * tap and delete handlers but no reply handler. Tapping a sender opens that player's user page.
 * Deleting a message goes through UserPageHelper. Commenting opens a send dialog and reloads the
 * list when the send succeeds.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.UserPage;

public class Screen_MessageBoardOther : Screen_MessageBoard
{
	public GameObject							OtherMessageListSelfItemPrefab;
	public GameObject							OtherMessageListOtherItemPrefab;

	protected override void CreateMessageListItems()
	{
		PELDETRO.MyUserInfo myInfo						= YTSApp.SharedInstance.MyUser;

		foreach( var messageInfo in m_ro.MessageBoardInfo )
		{
			UIListItem messageItem;

			// Messages are split by comparing the sender's id with the local player's id, so your
			// own posts on someone else's board use the self prefab.
			if( messageInfo.SendPlayerId == myInfo.Info.Static.PlayerId )
			{
				messageItem = MessagesAnchor.CreateItem( OtherMessageListSelfItemPrefab );
			}
			else
			{
				messageItem = MessagesAnchor.CreateItem( OtherMessageListOtherItemPrefab );
			}

			// The reply callback is null here, unlike the owner's board, so items on another
			// user's board get no reply handler.
			messageItem.GetComponent<ListItem_MessageBoard>().Init( messageInfo, DidTapMessage, DidTapDelete, null );
		}
	}

	void DidTapMessage( ListItem_MessageBoard message, UserPageData.Mode mode )
	{
		int playerId								= message.MessageBoardInfoRo.SendPlayerId;
		
		m_commonData.GoToOtherUserPage( playerId, PELDETRO.UserType.PC, mode, (obj) => {} );
	}
	
	void DidTapDelete( ListItem_MessageBoard message )
	{
		// The item is only marked as deleted when the server reports success; on failure the
		// message stays as it was.
		PELDETRO.UserPageHelper.RequestMessageBoardDelete( OwnerPlayerId, message.MessageBoardInfoRo.MessageIndex, message.MessageBoardInfoRo.RegisterDate, ( bool bSuccess ) =>
		{
			if( bSuccess )
			{
				message.DeleteMessage( Localization.instance["MESSAGEBOARD_DELETE_MESSAGE_BY_SENDER"] );
			}
		});
	}
	
	void DidTapComment()
	{
		string ownerName							= m_commonData.NowUserPageInfo.ProfileRO.OwnerName;
		Dialog_SendMsg_Input dialog					= Dialog_SendMsg_Input.Open( OwnerPlayerId, ownerName, "MESSAGEBOARD_SEND" );
		PELDETRO.FriendUserState state					= YTSApp.SharedInstance.MyUser.FriendList.GetFriendUserState( OwnerPlayerId );
		// The placeholder text depends on friendship: friends get the friend default and any other
		// state gets the non-friend default.
		string defaultKey							= ( state == PELDETRO.FriendUserState.Friend )? "MESSAGE_DEFAULT_FRIEND" : "MESSAGE_DEFAULT_NON_FRIEND";

		dialog.DefaultMessage						= Localization.instance[ defaultKey ];
		dialog.DidEndSuccess						+= () =>
		{
			// Reloading from index 0 rebuilds the list so the newly sent message appears.
			ReloadMessageList( 0 );
		};
	}
}
