/*
 * Drives the item list's slide-out submenu. It relabels the open/close button, hides the Dock
 * while the menu opens and shows it again once the menu has closed, and switches list modes
 * through the shared ItemListData. The button for the current mode is disabled. Init must run
 * before any tap handler, because the handlers use SlideMenu and m_commonData.
 */
using UnityEngine;
using PELDETRO;

public class View_ItemListMenu : MCView {
	public UISlideMenu SlideMenu { get; private set; }
	public GameObject OpenButton;

	public View_ItemListMenu() {
	}

	protected override void OnDestroy() {
		if( SlideMenu != null ) {
			SlideMenu.DidOpenCloseMoveEvent -= SetOpenCloseButtonLabel;
		}

		base.OnDestroy();
	}

	public void Init(ItemListData commonData) {
		m_commonData = commonData;
		InitInternalLabel();
		InitInternalButton();
		SlideMenu = GetComponentInChildren<UISlideMenu>();
		SlideMenu.Init(null);
		SlideMenu.WillOpenCloseMoveEvent += (sender, IsWillOpen) => {
			if (IsWillOpen) {
				Dock.SharedInstance.IsVisible = false;
			}
		};
		SlideMenu.DidOpenCloseMoveEvent += SetOpenCloseButtonLabel;

		// Applies the closed state at start: the Dock is visible and the button shows the submenu
		// label.
		SetOpenCloseButtonLabel(null, false);
	}

	private void SetOpenCloseButtonLabel(UISlideMenu sender, bool bOpened) {
		if (!bOpened) {
			Dock.SharedInstance.IsVisible = true;
		}
		var labelKey = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
		OpenButton.GetComponentInChildren<UILabel>().text = Localization.instance [labelKey];
	}

	public void SetEnableOpenCloseButton(bool bOn) {
		var button = OpenButton.GetComponentInChildren<UIButtonMessage>();
		if( button != null ) {
			button.SetEnable(bOn);
		}
	}

	private void SetEnableButton(bool bEnable)
	{
		Buttons["itemButton"].SetEnable(bEnable&&(m_commonData.NowMode != ItemListData.Mode.Item));
		Buttons["SupervisorButton"].SetEnable(bEnable&&(m_commonData.NowMode != ItemListData.Mode.Supervisor));
		Buttons["CoachButton"].SetEnable(bEnable&&(m_commonData.NowMode != ItemListData.Mode.Coach));
	}

	public void DidTapOpenClose() {
		// Dock visibility is set to the current open state before toggling: closing an open menu
		// shows the Dock, and opening a closed one hides it.
		Dock.SharedInstance.IsVisible = SlideMenu.IsOpened;

		SlideMenu.StartOpenCloseMove(() => {
			SetEnableButton(true);
		});
	}

	void DidTapItem() {
		DidTap(ItemListData.Mode.Item);
	}

	void DidTapSupervisor() {
		DidTap(ItemListData.Mode.Supervisor);
	}

	void DidTapCoach() {
		DidTap(ItemListData.Mode.Coach);
	}

	void DidTap(ItemListData.Mode mode) {
		// Input stays locked from the mode change until the delayed close finishes 0.5 seconds
		// later.
		MCUIManager.SharedInstance.LockInput = true;

		m_commonData.ChangeMode(mode);

		SetEnableButton(true);
		SlideMenu.StartCloseDelay(0.5f, () => {
			Dock.SharedInstance.IsVisible = true;
			MCUIManager.SharedInstance.LockInput = false;
		});
	}

	private ItemListData m_commonData;
}
