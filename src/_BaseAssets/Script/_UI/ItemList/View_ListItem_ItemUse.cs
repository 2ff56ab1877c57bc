/*
 * List row for one owned item whose use button and message depend on the item's state. Init stores
 * the item and a callback. Start waits for Init and OnEnable refreshes on re-activation, both
 * through UpdateDisp. UpdateDisp rebinds the button's handler by name to the shop, the medal shop
 * or use. DidTapUse reports the use screen as open through the callback with true, and with false
 * when it closes.
 */
using PELDETRO;
using System;
using UnityEngine;

public class View_ListItem_ItemUse : MCView
{
	private Action<bool> DialogOpenDelegate;

	private PELDETRO.Item m_item;

	private void OnEnable()
	{
		if (m_item != null)
		{
			UpdateDisp();
		}
	}

	protected override void OnDestroy()
	{
		DialogOpenDelegate = null;
		base.OnDestroy();
	}

	public void Init(PELDETRO.Item item, Action<bool> dialogOpenDelegate)
	{
		InitInternalLabel();
		InitInternalButton();
		m_item = item;
		DialogOpenDelegate = dialogOpenDelegate;
	}

	/// <summary>
	/// Start may run before Init, so it waits a frame at a time until an item is set.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		while (m_item == null)
		{
			yield return null;
		}
		UpdateDisp();
	}

	private void UpdateDisp()
	{
		// Cases are checked in order: none owned leads to the shop, an unusable item disables the
		// button, medals lead to the medal shop, else the item is usable, subject to any daily
		// limit.
		if (m_item.Count <= 0)
		{
			// アイテム使用ボタン
			Buttons["UseButton"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapShop";
			Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_SHOP"];
			// メッセージ
			Labels["PGM_message"].text = Localization.instance["ITEMLIST_CAN_SHOP"];
		}
		else if (!YTSApp.SharedInstance.MyUser.IsCanUseItem(m_item))
		{
			// The button is disabled but keeps whatever handler it already had.
			UIButtonExtension.SetEnable(Buttons["UseButton"], false);
			// アイテム使用ボタン
			if (m_item.Category ==PELDETRO.ItemCategory.RecoveryPoint)
			{
				Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_NO_USE_RECOVER"];	
			}
			else
			{
				Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_USE"];	
			}

			// メッセージ
			if (m_item.Category == PELDETRO.ItemCategory.CapacityUpCard || m_item.Category == PELDETRO.ItemCategory.CapacityUpWarehouse)
			{
				Labels["PGM_message"].text = Localization.instance["ITEMUSE_ERROR_4"];
			}
			else
			{
				Labels["PGM_message"].text = Localization.instance["ITEMUSE_ERROR_1"];
			}
		}
		else if (m_item.Category == PELDETRO.ItemCategory.Medal)
		{
			Buttons["UseButton"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapMedalShop";
			Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_MEDALSHOP"];
			Labels["PGM_message"].text = string.Empty;
		}
		else
		{
			Buttons["UseButton"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapUse";
			Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_USE"];
			if (!m_item.IsHaveOneDayLimit)
			{
				Labels["PGM_message"].text = string.Empty;
			}
			else
			{
				// 1日回数制限
				if (m_item.IsOneDayLimit)
				{
					// ボタンを無効
					UIButtonExtension.SetEnable(Buttons["UseButton"], false);
					// アイテム使用ボタン
					Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_USE_LIMIT"];
					// メッセージ
					Labels["PGM_message"].text = GetOneDayLimitMessage(Localization.instance["ITEMUSE_ERROR_2"]);
				}
				else
				{
					// メッセージ
					Labels["PGM_message"].text = GetOneDayLimitMessage(Localization.instance["ITEMUSE_ERROR_3"]);
				}
			}
		}
	}

	private string GetOneDayLimitMessage(string body)
	{
		// E.g. a body text X with 2 uses today out of a limit of 3 gives X(2/3).
		return string.Format("{0}({1}/{2})",
			body,
			m_item.TodayUseCount,
			m_item.OneDayLimitCount);
	}
	
	private void DidTapUse()
	{
		DialogOpenDelegate(true);

		// The use screen is placed under the object tagged ScreenAnchor, not under this row.
		var root = GameObject.FindWithTag("ScreenAnchor");
		var view = MCUIManager.CreateChild(root, Resources.Load("_ItemList/Screen_ItemUse") as GameObject).GetComponent<Screen_ItemUse>();
		view.Init(m_item, () =>
		{
			DialogOpenDelegate(false);
			return;
		});
	}

	private void DidTapShop()
	{
		YTSScreenNavigator.SharedInstance.GoToSceneShop(null, ShopData.Mode.YCShop);
	}

	private void DidTapMedalShop()
	{
		YTSScreenNavigator.SharedInstance.GoToSceneShop((obj) => { }, ShopData.Mode.MedalShop);
	}

};
