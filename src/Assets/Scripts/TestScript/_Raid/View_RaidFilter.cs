using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// RaidリストUIのフィルター.
/// </summary>
public class View_RaidFilter : MCView
{
	/// <summary>
	/// フィルター変更時に通知されるイベントデリゲート.
	/// </summary>
	public event Action DidChangeEvent;

	public UILabel SortLabel;

	/// <summary>
	/// フィルター情報を取得 / 設定.
	/// </summary>
	/// <value>The filter.</value>
	public RaidFilter Filter{
		get;
		private set;
	}

	/// <summary>
	/// Releases all resource used by the <see cref="View_RaidFilter"/> object.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake(){
		// Filter is the object held in local data, so changing its sort below changes that stored
		// filter.
		Filter = YTSApp.SharedInstance.LocalData.Filter.RaidFilter;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		SortLabel.text = RaidFilterHelper.ToLocalizeString(Filter.SortFilter);
	}

	/// <summary>
	/// ソートボタンイベント.
	/// </summary>
	private void DidTapSort(){
		// Labels follow the enum order, so the index picked in the dialog maps straight back to
		// typeList.
		RaidFilter.SortFilterType[] typeList = (RaidFilter.SortFilterType[])Enum.GetValues(typeof(RaidFilter.SortFilterType));
		string[] labelList = Array.ConvertAll<RaidFilter.SortFilterType, string> (typeList, i => i.ToLocalizeString ());
		int startIndex = Array.FindIndex<RaidFilter.SortFilterType>(typeList, i=> i == Filter.SortFilter);
		// FindIndex gives -1 when the current sort is not listed; the dialog then opens on the
		// first entry.
		startIndex = Math.Max(0, startIndex);
		View_DialogStringSelector.Open(labelList, Localization.instance["RAIDLIST_SORT_TITLE"], delegate (int index) {
			// A negative index means nothing was picked: the filter is kept and no event is
			// raised.
			if (index < 0) {
				return;
			}
			Filter.SortFilter = typeList[index];
			SortLabel.text = RaidFilterHelper.ToLocalizeString(Filter.SortFilter);
			if (DidChangeEvent != null) {
				DidChangeEvent();
			}
		}, startIndex);
	}
}
