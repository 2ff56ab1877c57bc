/*
 * Shows the local player's friends as a paged, filtered list with a cheer-point counter. Init
 * hands over the shared screen data, and Start waits for it before subscribing to player and
 * friend-list changes and building the list. UpdateList picks the friends and creates the
 * page-skip, notes and filter views once. UpdatePage then fills the current page with rows. A
 * static LastPageNum carries the page across a rebuild or a trip to a user page and is reset to 0
 * once applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;


public class Screen_FriendList : MCView
{
	public UIList List;
	public GameObject FilterAnchor;
	
	private FriendListData m_commonData = null;
	private FriendUserInfo[] m_FriendInfoList;
	private FriendUserInfo[] m_sortedInfoList;
	
	private View_FriendFilter m_friendFilterView;
	private View_ListItem_PageSkip m_pageSkip;
	private UIListItem m_listNotes;
	
	/// <summary>
	/// Static so the page index survives this screen being destroyed and created again.
	/// </summary>
	private static int LastPageNum = 0;
	
	protected override void OnDestroy ()
	{
		RocPlayerSync.DidChangeEvent -= DidChangePlayerSync;
		FriendList.DidChangeEvent -= DidChangeOwnFriendList;
		if(m_friendFilterView != null){
			m_friendFilterView.DidChangeEvent -= DidChangeFilter;
		}
		if(m_pageSkip != null){
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy();
	}
	
	private IEnumerator Start()
	{
		// Start waits for Init, since the code below and the friend-list handler read
		// m_commonData.
		while(m_commonData == null)
			yield return null;
		
		DidChangePlayerSync (YTSApp.SharedInstance.MyUser.Info.Static);
		RocPlayerSync.DidChangeEvent += DidChangePlayerSync;
		FriendList.DidChangeEvent += DidChangeOwnFriendList;
		
		StartCoroutine(UpdateList ());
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

		// The use-point button needs at least 10 points: 9 leaves it disabled, 10 enables it.
		bool isEnable = ro.CheerPoint >= 10;
		Buttons["PointUseButton"].SetEnable(isEnable);
	}
	
	private void DidChangeOwnFriendList(FriendList list)
	{
		if(m_pageSkip != null)
		{
			// Saving the page before ChangeMode lets the rebuilt list reopen on the same page.
			LastPageNum = m_pageSkip.PageIndex;
		}
		m_commonData.ChangeMode (FriendListData.Mode.FriendList);
	}
	
	private System.Collections.IEnumerator UpdateList()
	{
		m_FriendInfoList = System.Array.FindAll(YTSApp.SharedInstance.MyUser.FriendList.List, i => i.State == FriendUserState.Friend);
		// With no friends, only the notes label shows; no page-skip, filter or rows are created.
		if(m_FriendInfoList.Length == 0)
		{
			Labels["PGM_LabelNotes"].text = Localization.instance["FRIEND_NOFRIEND"];
			Labels["PGM_LabelNotes"].enabled = true;
			yield break;
		}
		Labels["PGM_LabelNotes"].enabled = false;
		
		if (m_listNotes == null) {
			m_listNotes = List.CreateItem(Resources.Load("_FriendList/ListItem_FriendListNotes") as GameObject);
		}
		
		if(m_pageSkip == null)
		{
			m_pageSkip = View_ListItem_PageSkip.Create();
			m_pageSkip.DidChangeEvent += DidChangePage;
		}
		
		m_pageSkip.Init(m_FriendInfoList.Length, 0);
		m_pageSkip.SetPageIndex(LastPageNum);
		LastPageNum = 0;
		
		if(m_friendFilterView == null)
		{
			m_friendFilterView = MCUIManager.CreateChild(FilterAnchor, View_FriendFilter.Prefab).GetComponent<View_FriendFilter>();
			m_friendFilterView.DidChangeEvent += DidChangeFilter;
		}
		
		m_sortedInfoList = m_friendFilterView.Filter.Apply(m_FriendInfoList);
		UpdatePage();
	}
	
	private void DidChangeFilter()
	{
		m_sortedInfoList = m_friendFilterView.Filter.Apply (m_FriendInfoList);
		if(m_pageSkip != null)
		{
			m_pageSkip.Init(m_sortedInfoList.Length, 0);
		}
		
		UpdatePage();
	}
	
	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		UpdatePage ();
	}
	
	private void UpdatePage()
	{
		// The page-skip and notes items are taken out of List.Items before clearing and added back
		// after the rows, so they stay at the end of the list.
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.Items.Remove(m_listNotes);
		List.ClearItems(true);
		List.Reposition(true);

		int topIndex = m_pageSkip.GetNowPageTopIndex();
		for(int i=0;i<m_pageSkip.GetNowPageItemLength();i++)
		{
			var item = List.CreateItem(ListItem_FriendList.Prefab).GetComponent<ListItem_FriendList>();
			item.DidTapUserLink += DidTapOtherUserLink;
			// Rows index the filtered array from the page's top index; with a top index of 20 and
			// a page length of 10, this shows entries 20 to 29.
			item.InitForFriend(m_sortedInfoList[topIndex+i]);
			item.GetComponent<View_ListItem_FriendInfo>().Init(m_sortedInfoList[topIndex+i]);
		}
		m_pageSkip.AddListItem (List);
		List.AddItem (m_listNotes);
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
		// The page is captured now and restored only when the user page navigates back to this
		// list.
		int lastPage = m_pageSkip.PageIndex;
		YTSScreenNavigator.SharedInstance.GoToSceneUserPage (playerId, UserType.PC, UserPageData.Mode.Profile, (System.Action<bool> callback) => {
			LastPageNum = lastPage;
			YTSScreenNavigator.SharedInstance.GoToSceneFriendList(callback, FriendListData.Mode.FriendList);
		}, didLoad);
	}
}
