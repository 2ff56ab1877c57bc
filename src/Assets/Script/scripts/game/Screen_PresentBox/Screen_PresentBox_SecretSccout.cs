/*
 * Secret scout tab. It adds a sort row once items exist and orders items with the persisted
 * SecretScoutFilter, using the same selector flow as the card tab. A row's sub action opens the
 * secret scout scene with the whole current list.
 */
using UnityEngine;
using PELDETRO;

public class Screen_PresentBox_SecretSccout : Screen_PresentBox_Base
{
	private SecretScoutFilter m_filter;

	private void Awake()
	{
		m_filter = YTSApp.SharedInstance.LocalData.Filter.SecretScoutFilter;
	}

	protected override void UpdateDisp()
	{
		if (m_items.Length > 0 && m_listItemFilter == null)
		{
			CreateFilter();
		}
		base.UpdateDisp();
	}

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
	/// The base resets m_items to the unfiltered list; the sorted copy replaces it and the page
	/// index is kept.
	/// </summary>
	protected override void UpdatePageSkip()
	{
		base.UpdatePageSkip();
		PresentItem[] items = m_items;
		PresentItem[] list = m_filter.Apply(items);
		UpdatePresentItems(list);
	}

	/// <summary>
	/// The selector ignores a negative index or the current choice. A new choice re-orders the list
	/// and returns to page 0.
	/// </summary>
	private void DidTapScoutFilter()
	{
		View_DialogStringSelector.Open(SecretScoutFilter.GetSelectTypeList(), string.Empty, delegate(int index)
		{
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
		// Selecter must be set before UpdatePageSkip sorts with it.
		m_filter.Selecter = (SecretScoutFilter.SelectType)index;
		YTSApp.SharedInstance.LocalData.WriteToFile();
		UpdatePageSkip();
		m_listItemFilter.GetComponentInChildren<UILabel>().text = SecretScoutFilter.GetSelectTypeList()[(int)m_filter.Selecter];
	}

	protected override void DidTapSubAction(PresentItem item)
	{
		SecretScoutSController sc = MCScreenController.Create<SecretScoutSController>();
		// Passes the sorted m_items and the tapped ID. The scene opens only if initialization
		// succeeds.
		if (sc.InitFromPresentItems(m_items, item.ID))
		{
			GoToSceneSecretScout(sc);
		}
	}
}
