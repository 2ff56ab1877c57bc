/*
 * Shows the owner's own message board. Every message uses the same item prefab, and each item gets
 * tap, delete and reply handlers. A tapped sender opens that player's user page. Deletion goes
 * through UserPageHelper, and a reply opens a send dialog addressed to the original sender.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.UserPage;

public class Screen_MessageBoardSelf : Screen_MessageBoard
{
	public GameObject							SelfMessageListItemPrefab;

	protected override void CreateMessageListItems()
	{
		foreach( var messageInfo in m_ro.MessageBoardInfo )
		{
			UIListItem messageItem				= MessagesAnchor.CreateItem( SelfMessageListItemPrefab );

			// Unlike the board of another user, items here also get a reply handler.
			messageItem.GetComponent<ListItem_MessageBoard>().Init( messageInfo, DidTapMessage, DidTapDelete, DidTapReply );
		}
	}
	
	void DidTapMessage( ListItem_MessageBoard message, UserPageData.Mode mode )
	{
		int playerId								= message.MessageBoardInfoRo.SendPlayerId;
		
		m_commonData.GoToOtherUserPage( playerId, PELDETRO.UserType.PC, mode, (obj) => {} );
	}
	
	void DidTapDelete( ListItem_MessageBoard message )
	{
		PELDETRO.UserPageHelper.RequestMessageBoardDelete( OwnerPlayerId, message.MessageBoardInfoRo.MessageIndex, message.MessageBoardInfoRo.RegisterDate, ( bool bSuccess ) =>
		{
			if( bSuccess )
			{
				// On success the item shows the owner-deleted text; a failed request leaves the
				// message unchanged.
				message.DeleteMessage( Localization.instance["MESSAGEBOARD_DELETE_MESSAGE_BY_OWNER"] );
			}
		});
	}

	void DidTapReply( ListItem_MessageBoard message )
	{
		string replyName 							= message.MessageBoardInfoRo.SendPlayerName;
		// The reply goes to the sender of the tapped message, not to the board owner.
		Dialog_SendMsg_Input.Open( message.MessageBoardInfoRo.SendPlayerId, replyName, "MESSAGEBOARD_SEND" );
	}
}
