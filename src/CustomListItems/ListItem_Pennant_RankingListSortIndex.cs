/*
 * Header row of a sortable ranking list; each sort tap is passed, together with the tapped object,
 * to the callback given to Init.
 */
using System;
using UnityEngine;

/// <summary>
/// ペナントリスト表示項目\ペナント順位表\頭インデックス
/// </summary>
public class ListItem_Pennant_RankingListSortIndex : MCView {

	Action<GameObject>	didTapSort;

	void Awake(){
	}
	
	void Start(){
	}

	//解放
	protected override void OnDestroy()
	{
		// With the callback cleared, a DidTapSort that arrives after destruction does nothing.
		this.didTapSort	= null;
		base.OnDestroy();
	}

	public void Init(Action<GameObject> sortDelegate)
	{
		this.didTapSort	= sortDelegate;
	}
	
	public void DidTapSort(GameObject sender)
	{
		if (this.didTapSort != null)
			this.didTapSort(sender);
	}
}
