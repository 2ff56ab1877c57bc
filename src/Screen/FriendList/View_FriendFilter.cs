/*
 * Shows the current friend sort type and lets the player pick another from a selection dialog. The
 * choice is written into the filter object held in the local data, and DidChangeEvent is raised.
 */
using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// 友人一覧UIのフィルター(並べ替えの選択).
/// </summary>
public class View_FriendFilter : MCView
{
	/// <summary>フィルター変更時に通知される</summary>
	public event Action DidChangeEvent;

	public UILabel SortLabel;

	public static GameObject Prefab
	{
		get { return Resources.Load("_FriendList/View_FriendFilter") as GameObject; }
	}

	/// <summary>フィルター情報(ローカルデータに保存される)</summary>
	public FriendFilter Filter
	{
		get { return YTSApp.SharedInstance.LocalData.Filter.FriendFilter; }
	}

	private void Start()
	{
		SortLabel.text = Filter.SortFilter.ToLocalizeString();
	}

	private void DidTapSort()
	{
		FriendFilter.SortFilterType[] typeList = (FriendFilter.SortFilterType[])Enum.GetValues(typeof(FriendFilter.SortFilterType));
		string[] labelList = Array.ConvertAll(typeList, i => i.ToLocalizeString());
		// The selector opens on the current type; Math.Max turns a not-found -1 into the first
		// entry.
		int startIndex = Math.Max(0, Array.IndexOf(typeList, Filter.SortFilter));
		View_DialogStringSelector.Open(labelList, Localization.instance["FRIENDLIST_SORT_TITLE"], delegate(int index)
		{
			// A negative index leaves the filter and the label unchanged.
			if (index < 0)
			{
				return;
			}
			Filter.SortFilter = typeList[index];
			SortLabel.text = Filter.SortFilter.ToLocalizeString();
			if (DidChangeEvent != null)
			{
				DidChangeEvent();
			}
		}, startIndex);
	}
}
