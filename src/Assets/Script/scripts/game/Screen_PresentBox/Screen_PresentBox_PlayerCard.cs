/*
 * Player card tab. When cards exist, it adds a sort row and an all-receipt/sell-all row above the
 * list, and it orders items with the persisted card filter. A new filter choice is saved, the list
 * is re-ordered, and display returns to the first page. The sub action on a card row starts
 * selling: it refuses US growth cards and warns before selling protected, skilled or
 * special-effect cards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Config.ProtectCard;

public class Screen_PresentBox_PlayerCard : Screen_PresentBox_AllReceipt
{
	private PresentBoxCardFilter m_filter;

	/// <summary>
	/// The filter lives in local data; selections are persisted through LocalData.WriteToFile.
	/// </summary>
	private void Awake()
	{
		m_filter = YTSApp.SharedInstance.LocalData.Filter.PresentBoxCardFilter;
	}

	/// <summary>
	/// Header rows are created lazily on the first non-empty display and kept afterwards.
	/// </summary>
	protected override void UpdateDisp()
	{
		if (m_items.Length > 0)
		{
			if (m_listItemFilter == null)
			{
				CreateFilter();
			}
			if (m_listItemAllReceipt == null)
			{
				m_listItemAllReceipt = CreateListItemAllReceipt();
			}
		}
		base.UpdateDisp();
	}

	/// <summary>
	/// The button calls this object's method by the string "DidTapScoutFilter", so renaming that
	/// method breaks the row. ApplyFilter then applies the saved choice and sets the row's label.
	/// </summary>
	private void CreateFilter()
	{
		UIListItem component = (Instantiate(Resources.Load("_PresentBox/ListItem_PresentBoxSortFilter")) as GameObject).GetComponent<UIListItem>();
		UIButtonMessageOnDragPanel componentInChildren = component.GetComponentInChildren<UIButtonMessageOnDragPanel>();
		componentInChildren.target = base.gameObject;
		componentInChildren.functionName = "DidTapScoutFilter";
		m_listItemFilter = component;
		ApplyFilter((int)m_filter.Selecter);
	}

	/// <summary>
	/// Both buttons dispatch by method-name strings on this object.
	/// </summary>
	private UIListItem CreateListItemAllReceipt()
	{
		UIListItem component = (Instantiate(Resources.Load("_PresentBox/ListItem_PresentAllReceiptPlayerCard")) as GameObject).GetComponent<UIListItem>();
		MCSimpleView mCSimpleView = component.gameObject.AddComponent<MCSimpleView>();
		mCSimpleView.InitButton();
		mCSimpleView.Buttons["ReceiptButton"].target = base.gameObject;
		mCSimpleView.Buttons["ReceiptButton"].functionName = "DidTapAllReceipt";
		mCSimpleView.Buttons["SellButton"].target = base.gameObject;
		mCSimpleView.Buttons["SellButton"].functionName = "DidTapAllSellCard";
		return component;
	}

	/// <summary>
	/// The base resets m_items to the unfiltered list, then the filtered order replaces it, keeping
	/// the page index.
	/// </summary>
	protected override void UpdatePageSkip()
	{
		base.UpdatePageSkip();
		UpdatePresentItems(m_filter.Apply(m_items));
	}

	private void DidTapScoutFilter()
	{
		View_DialogStringSelector.Open(PresentBoxCardFilter.GetSelectTypeList(), string.Empty, delegate(int index)
		{
			// A negative index or the current selection is ignored. Otherwise the list is
			// re-ordered and paging restarts at page 0.
			if (index >= 0 && index != (int)m_filter.Selecter)
			{
				ApplyFilter(index);
				m_pageSkip.Init(m_items.Length, 0);
				UpdateDisp();
			}
		}, (int)m_filter.Selecter);
	}

	private void ApplyFilter(int index)
	{
		// Selecter must be set before UpdatePageSkip reads it. m_listItemFilter must already exist
		// for the label update.
		m_filter.Selecter = (PresentBoxCardFilter.SelectType)index;
		YTSApp.SharedInstance.LocalData.WriteToFile();
		UpdatePageSkip();
		m_listItemFilter.GetComponentInChildren<UILabel>().text = PresentBoxCardFilter.GetSelectTypeList()[(int)m_filter.Selecter];
	}

	private void DidTapAllSellCard()
	{
		PresentItem[] sellCardList = GetSellCardList();
		if (sellCardList.Length == 0)
		{
			CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["PRESENTBOX_CARDSELL_WARN_NONE"], null);
		}
		else
		{
			Dialog_PresentBoxCardSellAllConfirm.Create().Init(sellCardList, delegate
			{
				DispSellCompleteDialog();
			});
		}
	}

	private PresentItem[] GetSellCardList()
	{
		// Only cards from the current page's top index onward are considered. Protected rarity,
		// skilled, special-effect and US growth cards are excluded.
		IEnumerable<PresentItem> values = from i in m_items.Skip(m_pageSkip.GetNowPageTopIndex())
			where i.TypeName == TemplateIDType.PlayerCard
			where !ProtectSettingHelper.IsOn(i.GetCardInfo().RarityRaw)
			where !i.GetCardSkill().IsHaveSkillOneOrMore
			where !i.HasValidSpecialEffect
			where !i.GetCardInfo().IsUSGrowth
			select i into _
			select _;
		// Capped at presentbox_sale_count. With top index 20 and a cap of 50, at most 50 eligible
		// cards from m_items[20] onward are offered.
		return values.Take(YTSParams.GetParamControl().presentbox_sale_count).ToArray();
	}

	protected override void DidTapSubAction(PresentItem item)
	{
		PlayerCard cardInfo = item.GetCardInfo();
		PlayerSkill cardSkill = item.GetCardSkill();
		// US growth cards only get the refusal dialog and cannot be sold.
		if (cardInfo.IsUSGrowth)
		{
			Dialog_PresentBoxCardSellNot.Create().Init(cardInfo, Localization.instance["PRESENTBOX_CARDSELL_WARN_US"]);
			base.DidTapSubAction(item);
			return;
		}
		string empty = string.Empty;
		// Only the first matching warning is shown, checked in order: special effect, then
		// protect, then skill. Confirming the warning continues to the sell confirmation.
		if (item.HasValidSpecialEffect)
		{
			empty = Localization.instance["PRESENTBOX_CARDSELL_WARN_SPECIAL_EFFECT"];
		}
		else if (ProtectSettingHelper.IsOn(cardInfo.RarityRaw))
		{
			empty = Localization.instance["PRESENTBOX_CARDSELL_WARN_PROTECT"];
		}
		else if (cardSkill.IsHaveSkillOneOrMore)
		{
			empty = Localization.instance["PRESENTBOX_CARDSELL_WARN_SKILL"];
		}
		if (empty != string.Empty)
		{
			Dialog_PresentBoxCardSellProtect.Create().Init(cardInfo, empty, delegate
			{
				DispSellConfirmDialog(item);
			});
		}
		else
		{
			DispSellConfirmDialog(item);
		}
		base.DidTapSubAction(item);
	}

	private void DispSellConfirmDialog(PresentItem item)
	{
		Dialog_PresentBoxCardSellConfirm.Create().Init(item, delegate
		{
			DispSellCompleteDialog();
		});
	}

	private void DispSellCompleteDialog()
	{
		Dialog_PresentBoxCardSellResult dialog = Dialog_PresentBoxCardSellResult.Create();
		// The result dialog is destroyed only after a successful refresh.
		dialog.DidTapDelegate = delegate
		{
			RefleshDisp(delegate
			{
				UnityEngine.Object.Destroy(dialog.gameObject);
			});
		};
	}

	protected override void RefleshDisp(Action didEndSuccess = null)
	{
		// The receipt result row is removed and destroyed before refetching, so no stale result
		// survives the refresh.
		if (m_listItemReceipt != null)
		{
			List.Items.Remove(m_listItemReceipt);
			UnityEngine.Object.Destroy(m_listItemReceipt.gameObject);
			m_listItemReceipt = null;
		}
		base.RefleshDisp(didEndSuccess);
	}
}
