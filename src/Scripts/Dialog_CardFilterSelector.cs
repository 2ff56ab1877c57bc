/*
 * An Init method on each subclass stores a callback and the CardFilter; Start waits until the
 * filter is set, then CreateList fills the list from Items and centers the entry equal to
 * NowValue. Deciding passes the centered entry's value, or the current value if nothing is
 * centered, to the subclass's Decide and destroys the dialog. Dialog_CardSelector runs the same
 * steps twice, for a team list and a position list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;

/// <summary>
/// カード絞り込みの選択ダイアログの基底.
/// 候補を縦リストに並べ、中央に来た(タップした)候補を「決定」で絞り込みに設定する.
/// </summary>
public abstract class Dialog_CardFilterSelectorBase : MCView
{
	public UIList List;
	public UICenterOnChildEx ListCenter;

	/// <summary>
	/// Null until a subclass Init calls InitFilter; Start waits on it and DidTapDecide does nothing
	/// while it is null.
	/// </summary>
	protected CardFilter m_filter;

	/// <summary>並べる候補と、その表示名</summary>
	protected abstract IEnumerable<KeyValuePair<object, string>> Items { get; }

	/// <summary>今の選択値</summary>
	protected abstract object NowValue { get; }

	/// <summary>決定した値を設定して閉じる</summary>
	protected abstract void Decide(object value);

	protected void InitFilter(CardFilter filter)
	{
		m_filter = filter;
	}

	protected static IEnumerator CreateList(UIList list, UICenterOnChildEx center, IEnumerable<KeyValuePair<object, string>> items, object nowValue)
	{
		GameObject prefab = Resources.Load("_Common/_Card/_Filter/ListItem_CardSelector") as GameObject;
		View_ListItem_CardFilter centerItem = null;
		foreach (KeyValuePair<object, string> i in items)
		{
			View_ListItem_CardFilter item = list.CreateItem(prefab).GetComponent<View_ListItem_CardFilter>();
			// The boxed candidate value rides on the item and is read back by CenteredValue.
			item.Type = i.Key;
			item.ItemName.text = i.Value;
			// Tapping an item makes it the centered object, which the decide step reads.
			item.DidTapDelegate = go => center.centeredObject = go;
			// Equals on boxed enums matches same type and value; if several match, the last one is
			// centered.
			if (i.Key.Equals(nowValue))
			{
				centerItem = item;
			}
		}
		list.Reposition(true);
		// Waits one frame between laying out the list and recentering on the current value's item.
		yield return null;
		if (centerItem != null)
		{
			center.Recenter(centerItem.gameObject, 10.0f);
		}
	}

	protected static object CenteredValue(UICenterOnChildEx center, object defaultValue)
	{
		// Without a centered item the default wins, so deciding without scrolling keeps the
		// current setting.
		return center.centeredObject != null ? center.centeredObject.GetComponent<View_ListItem_CardFilter>().Type : defaultValue;
	}

	protected virtual IEnumerator Start()
	{
		// Polls every frame, so the list appears only after Init has been called.
		while (m_filter == null)
		{
			yield return null;
		}
		yield return StartCoroutine(CreateList(List, ListCenter, Items, NowValue));
	}

	protected virtual void DidTapDecide()
	{
		if (m_filter == null)
		{
			return;
		}
		Decide(CenteredValue(ListCenter, NowValue));
		Destroy(gameObject);
	}

	void DidTapClose()
	{
		// Closing destroys the dialog without calling Decide, leaving the filter unchanged.
		Destroy(gameObject);
	}

	/// <summary>
	/// Iterator: toName runs only when CreateList enumerates it.
	/// </summary>
	protected static IEnumerable<KeyValuePair<object, string>> EnumItems<T>(IEnumerable<T> values, Func<T, string> toName)
	{
		foreach (T v in values)
		{
			yield return new KeyValuePair<object, string>(v, toName(v));
		}
	}

	protected static T[] AllValues<T>()
	{
		return (T[])Enum.GetValues(typeof(T));
	}
}

/// <summary>並べ替えの選択</summary>
public class Dialog_CardSortFilter : Dialog_CardFilterSelectorBase
{
	Action<CardFilter.SortFilterType> m_didChangeEnd;

	public void Init(CardFilter filter, Action<CardFilter.SortFilterType> didChangeEnd)
	{
		m_didChangeEnd = didChangeEnd;
		InitFilter(filter);
	}

	protected override IEnumerable<KeyValuePair<object, string>> Items
	{
		// Only the sort options the filter reports as selectable are listed, not every enum value.
		get { return EnumItems(m_filter.SelectableSortFilters, t => t.ToLocalizeString()); }
	}

	protected override object NowValue { get { return m_filter.SortFilter; } }

	protected override void Decide(object value)
	{
		// Unlike the other selectors, this leaves the filter unchanged and hands the value to the
		// callback.
		if (m_didChangeEnd != null) m_didChangeEnd((CardFilter.SortFilterType)value);
	}
}

/// <summary>スキルレベルの絞り込みの選択</summary>
public class Dialog_CardSkillLevelSelector : Dialog_CardFilterSelectorBase
{
	Action m_didChangeEnd;

	public void Init(CardFilter filter, Action didChangeEnd)
	{
		m_didChangeEnd = didChangeEnd;
		InitFilter(filter);
	}

	protected override IEnumerable<KeyValuePair<object, string>> Items
	{
		get { return EnumItems(AllValues<CardFilter.SkillLevelSelectType>(), t => t.ToLocalizeString()); }
	}

	protected override object NowValue { get { return m_filter.SkillLevelSelector; } }

	protected override void Decide(object value)
	{
		m_filter.SkillLevelSelector = (CardFilter.SkillLevelSelectType)value;
		if (m_didChangeEnd != null) m_didChangeEnd();
	}
}

/// <summary>スキルランク・分類の絞り込みの選択</summary>
public class Dialog_CardSkillRankSelector : Dialog_CardFilterSelectorBase
{
	Action m_didChangeEnd;

	public void Init(CardFilter filter, Action didChangeEnd)
	{
		m_didChangeEnd = didChangeEnd;
		InitFilter(filter);
	}

	protected override IEnumerable<KeyValuePair<object, string>> Items
	{
		get { return EnumItems(AllValues<CardFilter.SkillRankCategorySelectType>(), t => t.ToLocalizeString()); }
	}

	protected override object NowValue { get { return m_filter.SkillRankSelector; } }

	protected override void Decide(object value)
	{
		m_filter.SkillRankSelector = (CardFilter.SkillRankCategorySelectType)value;
		if (m_didChangeEnd != null) m_didChangeEnd();
	}
}

/// <summary>一覧の表示形式の選択</summary>
public class Dialog_CardViewModeSelector : Dialog_CardFilterSelectorBase
{
	Action m_didChangeEnd;

	public void Init(CardFilter filter, Action didChangeEnd)
	{
		m_didChangeEnd = didChangeEnd;
		InitFilter(filter);
	}

	protected override IEnumerable<KeyValuePair<object, string>> Items
	{
		get { return EnumItems(AllValues<CardFilter.PlayerInfoViewMode>(), t => t.ToLocalizeString()); }
	}

	protected override object NowValue { get { return m_filter.PlayerInfoViewSelector; } }

	protected override void Decide(object value)
	{
		m_filter.PlayerInfoViewSelector = (CardFilter.PlayerInfoViewMode)value;
		if (m_didChangeEnd != null) m_didChangeEnd();
	}
}

/// <summary>球団(左のリスト)と守備位置(右のリスト)の絞り込みの選択</summary>
public class Dialog_CardSelector : Dialog_CardFilterSelectorBase
{
	public UIList PlayerList;
	public UICenterOnChildEx PlayerListCenter;

	Action m_didChangeEnd;

	public void Init(CardFilter filter, Action didChangeEnd)
	{
		m_didChangeEnd = didChangeEnd;
		InitFilter(filter);
	}

	protected override IEnumerable<KeyValuePair<object, string>> Items
	{
		get { return EnumItems(AllValues<CardFilter.TeamSelectType>(), t => t.ToLocalizeString()); }
	}

	protected override object NowValue { get { return m_filter.TeamSelecter; } }

	protected override IEnumerator Start()
	{
		// The base Start waits for the filter and builds the team list, so m_filter is set before
		// the position list is built.
		yield return StartCoroutine(base.Start());
		yield return StartCoroutine(CreateList(PlayerList, PlayerListCenter,
			EnumItems(AllValues<CardFilter.PlayerSelectType>(), t => t.ToLocalizeString()), m_filter.PlayerSelecter));
	}

	protected override void Decide(object value)
	{
		m_filter.TeamSelecter = (CardFilter.TeamSelectType)value;
		// The position list is read the same way, keeping the current position when nothing is
		// centered.
		m_filter.PlayerSelecter = (CardFilter.PlayerSelectType)CenteredValue(PlayerListCenter, m_filter.PlayerSelecter);
		if (m_didChangeEnd != null) m_didChangeEnd();
	}
}
