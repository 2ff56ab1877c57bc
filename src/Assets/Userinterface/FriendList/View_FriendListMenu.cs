/*
 * Drives the friend list's slide menu. It switches between the four list modes, keeps the menu
 * label in step with the open state, and hides the dock while the menu is open. Every mode button
 * is disabled while the menu moves, and the button for the current mode is always disabled.
 * Choosing a mode locks input until the delayed close finishes.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// フレンドリストのスライドメニュー(フレンド一覧・申請中・申請受信・検索の切り替え).
/// </summary>
public class View_FriendListMenu : MCView
{
	public UISlideMenu SlideMenu { get; private set; }
	public UILabel OpenButtonLabel;

	private FriendListData m_commonData;

	protected override void OnDestroy()
	{
		if (SlideMenu != null)
		{
			SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
		}
		base.OnDestroy();
	}

	public void Init(FriendListData commonData)
	{
		m_commonData = commonData;
		InitInternalButton();
		SetButtonEnable(false);

		SlideMenu = GetComponentInChildren<UISlideMenu>();
		SlideMenu.Init();
		// The dock is hidden as soon as opening starts. It is shown again only after a close has
		// finished.
		SlideMenu.WillOpenCloseMoveEvent += (UISlideMenu sender, bool IsWillOpen) => {
			if (IsWillOpen)
				Dock.SharedInstance.IsVisible = false;
		};
		SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
		// This sets the starting label and shows the dock as if the menu had just closed.
		DidChangeOpen(null, false);
	}

	void DidChangeOpen(UISlideMenu sender, bool bOpened)
	{
		if (!bOpened)
			Dock.SharedInstance.IsVisible = true;
		OpenButtonLabel.text = Localization.instance[bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU"];
	}

	void SetButtonEnable(bool bEnable)
	{
		// For example, in Search mode the Search button stays disabled even after the menu enables
		// its buttons.
		Buttons["FriendList"].SetEnable(bEnable && m_commonData.NowMode != FriendListData.Mode.FriendList);
		Buttons["SendRequest"].SetEnable(bEnable && m_commonData.NowMode != FriendListData.Mode.SendRequest);
		Buttons["ReceiveRequest"].SetEnable(bEnable && m_commonData.NowMode != FriendListData.Mode.ReceiveRequest);
		Buttons["Search"].SetEnable(bEnable && m_commonData.NowMode != FriendListData.Mode.Search);
	}

	public void DidTapOpenClose()
	{
		// The dock is set from the state before the move: an open menu is about to close, so the
		// dock is shown.
		Dock.SharedInstance.IsVisible = SlideMenu.IsOpened;
		SetButtonEnable(false);
		SlideMenu.StartOpenCloseMove(() => SetButtonEnable(true));
	}

	void DidTapFriendList()		{ DidTap(FriendListData.Mode.FriendList); }
	void DidTapSendRequest()	{ DidTap(FriendListData.Mode.SendRequest); }
	void DidTapReceiveRequest()	{ DidTap(FriendListData.Mode.ReceiveRequest); }
	void DidTapSearch()			{ DidTap(FriendListData.Mode.Search); }

	void DidTap(FriendListData.Mode mode)
	{
		// Input stays locked until the menu has closed after 0.5 seconds, so a second tap cannot
		// start another change mid-move.
		MCUIManager.SharedInstance.LockInput = true;
		m_commonData.ChangeMode(mode);
		SetButtonEnable(true);
		SlideMenu.StartCloseDelay(0.5f, () => {
			Dock.SharedInstance.IsVisible = true;
			MCUIManager.SharedInstance.LockInput = false;
		});
	}
}
