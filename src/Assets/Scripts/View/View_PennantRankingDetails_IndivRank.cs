/*
 * Shows an individual-title ranking as a scrolling list in which each title is a tappable header
 * followed by a default number of ranked rows. Tapping a header slides the remaining rows in or
 * out. UpdateDisp stores the screen data, position, league and no-games flag, then UpdateList
 * rebuilds the whole list from the rank data. A tap goes through DidTapExpansion, which locks UI
 * input; Expansion or Contraction then inserts or removes rows and runs a per-frame scale
 * coroutine whose callback, DidExpansion, unlocks input. Opening a header first collapses any
 * other open one without animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// View_パナント用_ランキング詳細_個人ランク
/// </summary>
public class View_PennantRankingDetails_IndivRank : MCView
{

	#region public
	public UIList list;
	public UIDraggablePanel drag;						///	ドラッグ
	public GameObject expansionListItem;				///	開閉式リストアイテム
	public GameObject normalListItem;					///	通常リストアイテム
	public GameObject absentListItem;					///	該当者なしリストアイテム
	public GameObject preinitiationListItem;			///	試合未実施リストアイテム
	#endregion

	#region private
	private PELDETRO.PennantResult.PennantResultScreenData screenData;
	private PELDETRO.Pennant.PennantLeague league;
	private PELDETRO.PennantResult.DeffencePosition defPos;
	private bool bPreinitiation;								///	試合未実施フラグ
	private PELDETRO.PennantResult.IndivRankData indivTitleData;		///	表彰情報（全て）
	/// <summary>
	/// Holds the rows inserted by the open header, in display order. The animations step through
	/// it, and it is emptied on collapse and on every rebuild because a rebuild clears the list
	/// those rows were in.
	/// </summary>
	private List<UIListItem> insertListItemList = new List<UIListItem>();
	/// <summary>
	/// FRAME is the frame budget of one animation and COMP_FRAME the frames one row takes to go
	/// from 0 to full height. CalcStartInterval spreads the remaining FRAME - COMP_FRAME frames
	/// over the row start times.
	/// </summary>
	private readonly int FRAME = 20;
	private readonly int COMP_FRAME = 10;
	#endregion


	#region Unity
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	#endregion

	#region public
	///
	/// 一つのListItem_Rankingの情報を受け取る。
	/// 
	public void UpdateDisp( PELDETRO.PennantResult.PennantResultScreenData screenData, PELDETRO.PennantResult.IndivRankData indivTitleData,
					  PELDETRO.PennantResult.DeffencePosition defPos, PELDETRO.Pennant.PennantLeague league, bool bPreinitiation )
	{
		this.screenData = screenData;
		this.indivTitleData = indivTitleData;
		this.defPos = defPos;
		this.league = league;
		this.bPreinitiation = bPreinitiation;
		
		// Rows tracked from an earlier expansion belong to the list that UpdateList is about to
		// clear, so the tracker is reset first.
		insertListItemList.Clear();
		
		UpdateList();
	}
	#endregion
	
	#region private
	///
	/// 表彰名簡易表示
	/// 
	private void UpdateList()
	{
		list.ClearItems( true );
		
		// Holds one IndivRankList per title for the chosen position and league, and each one
		// yields a header plus its default rows.
		PELDETRO.PennantResult.IndivRankList[] indivRankLists = indivTitleData[ defPos, league ];
		foreach( PELDETRO.PennantResult.IndivRankList rankList in indivRankLists ){
			//	表彰者数
			int invidNum = ( rankList.ValidInfoList == null )? 0 : rankList.ValidInfoList.Count;
			//	表彰名
			GameObject indexObj = list.CreateItem( expansionListItem ).gameObject;
			ListItem_Pennant_RankingDetailsIndex listitemIndex = indexObj.GetComponentInChildren<ListItem_Pennant_RankingDetailsIndex>();
			listitemIndex.Init( DidTapExpansion, rankList.Type, invidNum, bPreinitiation );
			// With no games played, a fixed count of no-award placeholder rows is made without
			// reading ValidInfoList.
			if( bPreinitiation )
			{
				//	試合未実施状態
				for( int i = 0; i< PELDETRO.PennantDefine.DEFAULT_DISP_INVID_TITLE_NUM; i ++ )
				{
					//	デフォルト五人分だけ作成
					GameObject invidObj = list.CreateItem( normalListItem ).gameObject;
					ListItem_Pennant_RankingDetails listitem = invidObj.GetComponent<ListItem_Pennant_RankingDetails>();
					listitem.ChangeColor( i );
					listitem.InitDispNoAward();
				}
			} else
			{
				// A title with no entries (a null or empty list) gets a single absent row instead
				// of ranked rows.
				if( invidNum <= 0 ){
					//	ここに来る可能性は低い。
					list.CreateItem( absentListItem );
				} else
				{
					// This reads ValidInfoList[0] through [DefaultDispNum - 1], so it relies on
					// the list holding at least DefaultDispNum entries; rows past that are created
					// only on expansion.
					for( int i = 0; i< listitemIndex.DefaultDispNum; i ++ )
					{
						//	デフォルト五人分だけ作成
						GameObject invidObj = list.CreateItem( normalListItem ).gameObject;
						ListItem_Pennant_RankingDetails listitem = invidObj.GetComponent<ListItem_Pennant_RankingDetails>();
						listitem.ChangeColor( i );
						listitem.InitDisp( screenData, rankList.ValidInfoList[i] );
					}
				}
			}
		}
		
		list.Reposition( true );
	}

	///
	///	メンバタップ
	///
	private void DidTapExpansion(ListItem_Pennant_RankingDetailsIndex listitem)
	{
		// Input is locked here and unlocked only in DidExpansion, which the open and close paths
		// call once their animation finishes.
		MCUIManager.SharedInstance.LockInput = true;

		bool bExpansion = !listitem.IsOpened;
		if (bExpansion == true) {
			Expansion( listitem );
		} else {
			Contraction( listitem );
		}
	}

	private void Expansion(ListItem_Pennant_RankingDetailsIndex listitem)
	{

		//	アニメーションのおかしさを軽減する。
		ListItem_Pennant_RankingDetailsIndex openedListitem = AlreadyOpenItem ();
		// Collapsing the other header removes rows from the list. If those rows were above the
		// tapped header, the header moves, so the panel is shifted by beforePos - currentPos to
		// keep it at the same place on screen.
		if( openedListitem != null ){
			Vector3 beforePos = listitem.gameObject.transform.localPosition;
			ContractionWithoutAnim( openedListitem );
			openedListitem.DownOpenFlag();
			Vector3 currentPos = listitem.gameObject.transform.localPosition;
			if( currentPos != beforePos )
			{
				drag.MoveRelative( beforePos- currentPos );
				drag.RestrictWithinBounds(false);
			}
		}

		// GetIndex gives the position of the last default row under this header, so new rows go
		// right after it.
		int insertIdx = GetIndex ( listitem );

		InsertListitem (listitem, insertIdx);
		StartCoroutine (OpenAnimation( () => DidExpansion() ) );
	}
	
	///
	/// メンバ収縮
	///
	private void Contraction(ListItem_Pennant_RankingDetailsIndex listitem)
	{
		//	アニメーション
		StartCoroutine( CloseAnimation( () => {																							
			ContractionWithoutAnim( listitem );
			listitem.DownOpenFlag();
			DidExpansion ();
										} ) 	);
	}

	///
	///	挿入
	/// 
	private void InsertListitem(ListItem_Pennant_RankingDetailsIndex listitem, int insertIdx)
	{
		// Rows beyond DefaultDispNum are created here. For example, a header at list index 3 with
		// DefaultDispNum 5 and 8 entries gives insertIdx 8, and rows for entries 5, 6 and 7 go to
		// indexes 9, 10 and 11.
		List<PELDETRO.PennantResult.IndivRankInfo> infoList = indivTitleData [ defPos, league, listitem.Type ].ValidInfoList;
		int invidNum = infoList.Count;
		for( int i = 1 ; i <= invidNum - listitem.DefaultDispNum ; i++ ){
			UIListItem item = CreateInsertItem ();
			insertListItemList.Add( item );
			// Each new row starts flat (y scale 0) so that OpenAnimation can grow it.
			item.gameObject.transform.localScale = new Vector3( 1f, 0f, 1f );
			int curIdx = listitem.DefaultDispNum + i - 1;
			ListItem_Pennant_RankingDetails invidListitem = item.gameObject.GetComponent<ListItem_Pennant_RankingDetails>();
			invidListitem.ChangeColor( curIdx );
			invidListitem.InitDisp( screenData, infoList[curIdx] );
			list.InsertItem( insertIdx+i, item );
		}
	}



	///
	///	挿入されたアイテムを削除
	///
	private void ContractionWithoutAnim(ListItem_Pennant_RankingDetailsIndex listitem)
	{
		int removeStartIdx = GetIndex ( listitem );
		int invidNum = indivTitleData [ defPos, league, listitem.Type ].ValidInfoList.Count;
		// This is the same count InsertListitem added, removed starting just after the last
		// default row.
		int removeNum = invidNum - listitem.DefaultDispNum;
		
		list.RemoveRange ( removeStartIdx + 1, removeNum, true );
		list.Reposition (false);
		insertListItemList.Clear ();
	}

	///
	/// 開閉式から始まるインデックスを返す。
	/// 
	private int GetIndex(ListItem_Pennant_RankingDetailsIndex listitem){
		UIListItem target = listitem.gameObject.GetComponent<UIListItem> ();
		// Returns the header index plus DefaultDispNum, which is the index of the last default row
		// below the header, not of the header itself.
		return list.Items.FindIndex (i => i == target) + listitem.DefaultDispNum;
	}

	///
	///	開いているメンバを返す。
	///
	private ListItem_Pennant_RankingDetailsIndex AlreadyOpenItem()
	{
		// Searches all child headers and returns the first with IsOpened set, or null.
		ListItem_Pennant_RankingDetailsIndex[] listItems =  GetComponentsInChildren<ListItem_Pennant_RankingDetailsIndex>();
		foreach (ListItem_Pennant_RankingDetailsIndex listItem in listItems) {
			if( listItem.IsOpened ){
				return listItem;
			}
		}
		return null;
	}
	
	private UIListItem CreateInsertItem(){
		GameObject item = MCUIManager.CreateChild (list.gameObject, normalListItem);
		return item.GetComponent<UIListItem> ();
	}
	
	///
	/// 開いた後、各メンバからの通達
	/// 
	private void DidExpansion()
	{
		MCUIManager.SharedInstance.LockInput = false;
	}

	///
	/// 開くアニメーション
	/// 
	private IEnumerator OpenAnimation( System.Action didOpen ){
		float addVal = 1f / COMP_FRAME;
		int animStartIdx = 0;
		int curFrame = 0;
		int interval = CalcStartInterval ();

		// Loops until every tracked row reaches full height. animStartIdx skips rows that are
		// done, and they finish in order because they also start in order.
		while (animStartIdx <= insertListItemList.Count - 1) {
			for ( int i = animStartIdx; i < insertListItemList.Count; i++ ) {
				if ( insertListItemList [i].gameObject.transform.localScale.y >= 1f) {
					animStartIdx = i + 1;
					continue;
				}

				// Row i starts once curFrame passes i * interval, so rows open one after another.
				// With interval 2, row 0 starts on frame 1, row 1 on frame 3 and row 2 on frame 5,
				// each taking COMP_FRAME frames.
				if ( curFrame <= i * interval ) {
					continue;	
				}

				FlexibleListItem ( insertListItemList [i].gameObject, addVal);
			}
			// Repositioning every frame lets the rows below follow the growing heights, and the
			// bounds call pulls the panel back inside its content.
			list.Reposition (false);
			drag.RestrictWithinBounds(false);
			curFrame++;

			yield return null;
		}
		
		if (didOpen != null)
			didOpen ();
	}
	
	///
	/// 閉じるアニメーション
	/// 
	private IEnumerator CloseAnimation( System.Action didClose ){
		float addVal = -1f / COMP_FRAME;
		int listCount = insertListItemList.Count;
		int animStartIdx = listCount - 1;
		int curFrame = 0;
		int interval = CalcStartInterval ();

		// This mirrors OpenAnimation but works from the last row backwards. Row i starts shrinking
		// once curFrame passes (listCount - i) * interval, so the bottom row goes first.
		while (0 <= animStartIdx) {
			for ( int i = animStartIdx; 0 <= i; i-- ) {
				if ( insertListItemList [i].gameObject.transform.localScale.y <= 0f) {
					animStartIdx = i - 1;
					continue;
				}
				if ( curFrame <= ( listCount - i ) * interval ) {
					continue;	
				}


				FlexibleListItem ( insertListItemList [i].gameObject, addVal);
			}
			list.Reposition (false);
			drag.RestrictWithinBounds(false);
			curFrame++;
			
			yield return null;
		}
		
		if (didClose != null)
			didClose ();
	}

	///
	/// 一つアニメーションする毎の時間を計算
	/// 
	private int CalcStartInterval()
	{
		// Integer division happens before the subtraction: 3 rows give 10 / 3 - 1 = 2, 2 rows give
		// 4, and 12 rows give -1, which the check below raises to 1.
		int interval = Mathf.FloorToInt ( ( FRAME - COMP_FRAME ) / insertListItemList.Count - 1 );
		if (interval <= 0)
			interval = 1;
		return interval;
	}

	///
	/// アニメーションする際のアイテムの変形
	/// 
	private void FlexibleListItem( GameObject target, float addScale ){
		// The y scale is clamped to 0..1, so the last step lands exactly on the values the
		// animation loops test for.
		float scaleSize = Mathf.Clamp ( target.transform.localScale.y + addScale, 0f, 1f );
		Vector3 scale = new Vector3 ( target.transform.localScale.x, scaleSize, target.transform.localScale.z );
		target.transform.localScale = scale;
		//	強制更新フラグを立てる。
		UIWidget[] widgets = target.GetComponentsInChildren<UIWidget> ();
		foreach (UIWidget widget in widgets) {
			widget.MarkAsChanged();
		}
	}
	
	#endregion
}
