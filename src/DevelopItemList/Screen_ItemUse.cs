/*
 * Confirms the use of one item. Init locks the slide menu's open/close button and adds a preview
 * view. Use checks eligibility and sends a request for a count of 1; on success the screen closes
 * itself and opens a result dialog built from the preview. Closing the screen calls the end
 * callback, and OnDestroy unlocks the menu button.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Screen_ItemUse : MCView {
	private Item m_item;
	private Action m_didEnd;
	private View_ItemListMenu m_slideMenu;
	private View_ItemUseInfo m_view;

	public Screen_ItemUse() {
	}

	protected override void OnDestroy() {
		if( m_slideMenu != null ) {
			m_slideMenu.SetEnableOpenCloseButton(true);
		}

		base.OnDestroy();
	}

	public void Init(Item item, Action didEnd) {
		m_item = item;
		m_didEnd = didEnd;

		InitInternalButton();

		m_slideMenu = FindObjectOfType(typeof(View_ItemListMenu)) as View_ItemListMenu;
		m_slideMenu.SetEnableOpenCloseButton(false);

		m_view = gameObject.AddComponent<View_ItemUseInfo>();
		m_view.Init(item);
	}

	void DidTapUse() {
		if (!CheckUse()) {
			return;
		}

		var req = NetCommand.REQ_API_USE_ITEM.ToRequest() as ReqApiUseItem;
		req.item_index = m_item.Index;
		req.item_count = 1;
		req.ConnectToServer(res => {
			// A response that arrives after the screen was destroyed, or that is an error, is
			// ignored, and the screen stays open.
			if (IsDestroyed || res.IsError) {
				return;
			}

			Dispose();

			var dialog = Dialog_ItemUseResult.Create();
			dialog.Init(m_view, null);
		});
	}

	private bool CheckUse()
	{
		if (!YTSApp.SharedInstance.MyUser.IsCanUseItem(m_item)) {
			CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["ITEMUSE_ERROR_1"],
			                                       () => { DidTapClose(); } );
			return false;
		}

		return true;
	}

	void DidTapClose() {
		Dispose();
	}

	private void Dispose() {
		Destroy(gameObject);

		m_didEnd();
	}
}
