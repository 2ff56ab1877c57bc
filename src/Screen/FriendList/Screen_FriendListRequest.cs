/*
 * Shows pending friend requests, either sent or received depending on the shared data's mode, as a
 * paged list with a cheer-point counter. Start waits for Init to supply the data, subscribes to
 * player and friend-list changes, then calls UpdateFriendList. That method filters the local
 * friend list by request state and sets up paging. UpdatePage builds one row per entry on the
 * current page in the row layout matching the mode. A static LastPageNum carries the page across a
 * rebuild and is reset after use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;


public class Screen_FriendListRequest : MCView
{
	public UIList List;
	
	private FriendListData m_commonData = null;
	private FriendUserInfo[] m_FriendInfoList;
	
	private View_ListItem_PageSkip m_pageSkip;
	
	private static int LastPageNum = 0;
	
	protected override void OnDestroy ()
	{
		RocPlayerSync.DidChangeEvent -= DidChangePlayerSync;
		FriendList.DidChangeEvent -= DidChangeOwnFriendList;
		if(m_pageSkip != null){
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy();
	}
	
	private IEnumerator Start()
	{
		while(m_commonData == null)
			yield return null;
		
		DidChangePlayerSync (YTSApp.SharedInstance.MyUser.Info.Static);
		RocPlayerSync.DidChangeEvent += DidChangePlayerSync;
		FriendList.DidChangeEvent += DidChangeOwnFriendList;
		
		UpdateFriendList(m_commonData);
	}
	
	public void Init(FriendListData data)
	{
		m_commonData = data;
		InitInternalLabel ();
		InitInternalButton ();
	}
	
	private void DidChangePlayerSync(RocPlayerSync ro)
	{
		Labels["PGM_RooterPoint"].text = ro.CheerPoint.ToString()+"/"+ro.CheerPointMax.ToString();
		
		bool isEnable = ro.CheerPoint >= 10;
		Buttons["PointUseButton"].SetEnable(isEnable);
	}
	
	private void DidChangeOwnFriendList(FriendList list)
	{  
		if(m_pageSkip != null)
		{
			LastPageNum = m_pageSkip.PageIndex;
		}
		// Reapplying the current mode rebuilds the same request list rather than switching to the
		// friend list.
		m_commonData.ChangeMode (m_commonData.NowMode);
	}
	
	public void UpdateFriendList(FriendListData data)
	{
		m_commonData = data;
		List.ClearItems(true);
		

		// Only the two request modes are handled; the notes text is chosen with the list so the
		// empty message matches the mode.
		switch(m_commonData.NowMode)
		{
		case FriendListData.Mode.SendRequest:
			m_FriendInfoList = System.Array.FindAll(YTSApp.SharedInstance.MyUser.FriendList.List, i => i.State == FriendUserState.SendApplied);
			Labels["PGM_LabelNotes"].text = Localization.instance["FRIEND_NOAPPLICATION"];
			break;
		case FriendListData.Mode.ReceiveRequest:
			m_FriendInfoList = System.Array.FindAll(YTSApp.SharedInstance.MyUser.FriendList.List, i => i.State == FriendUserState.ReceiveApplied);
			Labels["PGM_LabelNotes"].text = Localization.instance["FRIEND_NOREQUEST"];
			break;
		}
		// An empty list shows only the notes label, and the list was already cleared above.
		if(m_FriendInfoList.Length == 0){
			Labels["PGM_LabelNotes"].enabled = true;
			return;
		}else{
			Labels["PGM_LabelNotes"].enabled = false;
		}

		if(m_pageSkip == null)
		{
			m_pageSkip = View_ListItem_PageSkip.Create();
			m_pageSkip.DidChangeEvent += DidChangePage;
		}
				
		m_pageSkip.Init(m_FriendInfoList.Length, 0);
		// Restores the page saved by DidChangeOwnFriendList, then resets it so a later open starts
		// from page 0.
		m_pageSkip.SetPageIndex(LastPageNum);
		LastPageNum = 0;
		
		UpdatePage();
	}
	
	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		UpdatePage ();
	}
	
	private void UpdatePage()
	{
		// The page-skip item is kept out of the clear and re-added after the rows, so it stays
		// last.
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.ClearItems(true);
		List.Reposition(true);
		
		int topIndex = m_pageSkip.GetNowPageTopIndex();
		for(int i=0;i<m_pageSkip.GetNowPageItemLength();i++)
		{
			var item = List.CreateItem(ListItem_FriendList.Prefab).GetComponent<ListItem_FriendList>();
			item.GetComponent<View_ListItem_FriendInfo>().Init(m_FriendInfoList[topIndex+i]);
			item.DidTapUserLink += DidTapOtherUserLink;
			
			// Row layout follows the mode: sent requests get comment and withdraw, and received
			// requests get comment, accept and decline.
			switch(m_commonData.NowMode)
			{
			case FriendListData.Mode.SendRequest:
				item.InitForSendRequest(m_FriendInfoList[topIndex+i]);
				break;
			case FriendListData.Mode.ReceiveRequest:
				item.InitForReceiveRequest(m_FriendInfoList[topIndex+i]);
				break;
			}
		}
		m_pageSkip.AddListItem (List);
		List.Reposition(true);
	}
	
	private void DidTapUserCheerPoint()
	{
		Screen_FriendUsePoint.Create((bool bSuccess, Screen_FriendUsePoint view) => {
			if(bSuccess == false)
				return;
			MCUIManager.AddChild(this.gameObject, view.gameObject);
		}, null);
	}
	
	private void DidTapOtherUserLink(int playerId, System.Action<bool> didLoad)
	{
		// The return path opens the friend list in FriendList mode, not this request mode, and no
		// page is recorded for it.
		YTSScreenNavigator.SharedInstance.GoToSceneUserPage (playerId, UserType.PC, UserPageData.Mode.Profile, (System.Action<bool> callback) => {
			YTSScreenNavigator.SharedInstance.GoToSceneFriendList(callback, FriendListData.Mode.FriendList);
		}, didLoad);
	}
}
