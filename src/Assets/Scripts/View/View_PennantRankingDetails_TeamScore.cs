/*
 * Shows a sortable player-record table split into four panels: a sortable header row (index), a
 * fixed corner header (indexFix), the scrolling body (contents) and a fixed name column
 * (contentsFix). Only contents is dragged, and Update copies its x offset to index and its y
 * offset to contentsFix so the header and name column stay aligned with it. Init must run first to
 * find the four UIList components and store the sort callback. InitDisp then rebuilds everything
 * in a coroutine that waits for Start, while UpdateDisp after a sort rebuilds only the body and
 * name column and moves the selected sort button.
 */
using UnityEngine;
using PELDETRO.Net;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.PennantResult;

///
/// View_パナント用_ランキング一覧
///
public class View_PennantRankingDetails_TeamScore : MCView
{
	#region public
	public GameObject index;
	public GameObject indexFix;
	public GameObject contents;
	public GameObject contentsFix;
	
	public GameObject fielderIndexListItem;
	public GameObject fielderIndexListItemFix;
	public GameObject fielderResultListItem;
	public GameObject fielderResultListItemFix;
	public GameObject pitcherIndexListItem;
	public GameObject pitcherIndexListItemFix;
	public GameObject pitcherResultListItem;
	public GameObject pitcherResultListItemFix;
	public GameObject maskNoPlayer;
	#endregion

	#region private
	/// <summary>
	/// Passed to the sortable header item created in InitDispFielder or InitDispPitcher, and
	/// cleared in OnDestroy.
	/// </summary>
	private System.Action<GameObject> sortDelegate;
	
	private UIList indexList;
	private UIList indexFixList;
	private UIList contentsList;
	private UIList contentsFixList;
	
	///	現在のx座標
	private float curOffsX;
	/// <summary>
	/// tmpOffsX and tmpOffsY hold the last offset copied, so Update moves the other panels only
	/// when contents has actually moved.
	/// </summary>
	private float tmpOffsX;
	///	現在のy座標
	private float curOffsY;
	private float tmpOffsY;
	///	初期化済ﾌﾗｸﾞ
	private bool isInit;
	///	スタート処理終了フラグ
	private bool isStart;
	#endregion
	
	#region Unity
	
	///
	///	start
	///
	private void Start ()
	{
		isStart = true;
	}
	
	///
	///	update
	///
	void Update()
	{
		// isInit is false from ClearListAll until the rows are built, so no syncing runs against
		// half-built lists.
		if (!isInit)
			return;
		
		//	表示始めを合わせる。
		UpdateIndexFixPos ();
		UpdateContentsFixPos ();
	}
	
	///
	///	indexのx座標を調整する。
	///
	private void UpdateIndexFixPos()
	{
		curOffsX = contents.transform.localPosition.x;
		if (curOffsX == tmpOffsX)
			return;
		
		tmpOffsX = curOffsX;
		Vector3 vec = index.transform.localPosition;
		vec.x = curOffsX;
		index.transform.localPosition = vec;
	}
	
	///
	///	contentsFixのy座標を調整する。
	///
	private void UpdateContentsFixPos()
	{
		// For example, dragging contents to y = 120 sets contentsFix to y = 120 on the same
		// frame's Update, keeping each name beside its stat row.
		curOffsY = contents.transform.localPosition.y;
		if (curOffsY == tmpOffsY)
			return;
		
		tmpOffsY = curOffsY;
		Vector3 vec = contentsFix.transform.localPosition;
		vec.y = curOffsY;
		contentsFix.transform.localPosition = vec;
	}
	
	///
	///	ondestroy
	///
	protected override void OnDestroy ()
	{
		sortDelegate = null;
		base.OnDestroy ();
	}
	#endregion
	
	#region public
	
	///
	///	初期化処理
	///
	public void Init(System.Action<GameObject> _sortDelegate){
		maskNoPlayer.SetActive(false);
		sortDelegate = _sortDelegate;
		
		indexList = index.GetComponentInChildren<UIList>();
		indexFixList = indexFix.GetComponentInChildren<UIList>();
		contentsList = contents.GetComponentInChildren<UIList>();
		contentsFixList = contentsFix.GetComponentInChildren<UIList>();
		
		// With the offsets reset to 0, the first sync happens once contents' position differs from
		// 0 on that axis.
		curOffsX = 0;
		tmpOffsX = 0;
		curOffsY = 0;
		tmpOffsY = 0;
	}
	
	///
	///	リストを全てクリアする。
	///
	private void ClearListAll()
	{
		indexList.ClearItems (true);
		indexFixList.ClearItems (true);
		contentsList.ClearItems (true);
		contentsFixList.ClearItems (true);
		
		// Stops Update's panel syncing until a rebuild sets isInit again.
		isInit = false;
	}
	#endregion
	
	#region 内部呼出
	public void InitDisp( List<RocFielderRecord> recordList )
	{
		ClearListAll();
		StartCoroutine (InitDispFielder ( recordList ));
	}
	
	///
	///	createは処理が重いのでフレーム跨ぎを行う。
	///
	private IEnumerator InitDispFielder( List<RocFielderRecord> recordList )
	{
		// The build waits until Start has set isStart, so a call made before the component has
		// started is deferred rather than run early.
		while( !isStart ){
			yield return null;
		}
		
		InitFielderList ( recordList );

		indexFixList.CreateItem ( fielderIndexListItemFix );
		indexList.CreateItem ( fielderIndexListItem ).GetComponent < ListItem_Pennant_RankingListSortIndex > ().Init( sortDelegate );
		
		RepositionAll ();
		isInit = true;
	}

	private void InitFielderList( List<RocFielderRecord> recordList )
	{
		// Each record gives a name-title row in the fixed column and a stat row in the body at the
		// same index i, so the two columns line up row for row, and ChangeColor gets the same i in
		// both.
		for (int i = 0; i < recordList.Count; i++) {
			View_ListItem_PennantTeamRecordLineTitle title = contentsFixList.CreateItem( fielderResultListItemFix ).gameObject.GetComponent < View_ListItem_PennantTeamRecordLineTitle > ();
			InitRecordTitle( title, i, recordList[i].CardId ); 
			
			View_ListItem_Pennant_PlayerSortBatter sortBatter = contentsList.CreateItem( fielderResultListItem ).gameObject.GetComponent < View_ListItem_Pennant_PlayerSortBatter > ();
			sortBatter.ChangeColor(i);
			sortBatter.InitDisp (recordList[i]);
		}
	}
	
	private void InitRecordTitle( View_ListItem_PennantTeamRecordLineTitle title, int idx, ulong id){
		title.ChangeColor (idx);
		// The rank shown is 1-based, so record 0 is displayed as 1.
		title.InitDisp (idx + 1, PennantHelper.GetPlayerFullName(id));
	}
	#endregion
	
	#region 内部呼出
	public void InitDisp( List<RocPitcherRecord> recordList )
	{
		ClearListAll();
		StartCoroutine (InitDispPitcher ( recordList ));
	}
	
	///
	///	createは処理が重いのでフレーム跨ぎを行う。
	///
	private IEnumerator InitDispPitcher( List<RocPitcherRecord> recordList )
	{
		while( !isStart ){
			yield return null;
		}
		
		InitPitcherList ( recordList );

		indexFixList.CreateItem ( pitcherIndexListItemFix );
		indexList.CreateItem(pitcherIndexListItem).GetComponent<ListItem_Pennant_RankingListSortIndex>().Init(sortDelegate);
		
		RepositionAll ();
		isInit = true;
	}
	
	///
	/// ピッチャーリスト
	/// 
	private void InitPitcherList( List<RocPitcherRecord> recordList )
	{
		for (int i = 0; i < recordList.Count; i++) {
			View_ListItem_PennantTeamRecordLineTitle title = contentsFixList.CreateItem( pitcherResultListItemFix ).GetComponent < View_ListItem_PennantTeamRecordLineTitle > ();
			InitRecordTitle( title, i, recordList[i].CardId ); 
			
			View_ListItem_Pennant_PlayerSortPitcher sortPitcher = contentsList.CreateItem( pitcherResultListItem ).gameObject.GetComponent < View_ListItem_Pennant_PlayerSortPitcher > ();
			sortPitcher.ChangeColor(i);
			sortPitcher.InitDisp (recordList[i]);
		}
	}
	#endregion
	
	private void RepositionAll()
	{
		contentsList.Reposition (true);
		contentsFixList.Reposition (true);
		indexList.Reposition (true);
		indexFixList.Reposition (true);
		
		// DisableDrag waits one frame, so the drag settings are applied after these repositions.
		StartCoroutine( DisableDrag());
	}
	
	///
	///	初期ｿｰﾄﾎﾞﾀﾝの上色
	///
	public void InitSelectFielderSortBtn( SortTypeFielderRecord initSortType )
	{
		FielderRecordSortButton[] ss = gameObject.GetComponentsInChildren<FielderRecordSortButton>();
		foreach (FielderRecordSortButton s in ss) {
			// Only the first button whose SortType matches is marked; the other buttons are left
			// as they are.
			if( s.SortType == initSortType ){
				s.SelectedState();
				break;
			}
		}
	}
	///
	///	初期ｿｰﾄﾎﾞﾀﾝの上色
	///
	public void InitSelectPitcherSortBtn( SortTypePitcherRecord initSortType )
	{
		PitcherRecordSortButton[] ss = gameObject.GetComponentsInChildren<PitcherRecordSortButton>();
		foreach (PitcherRecordSortButton s in ss) {
			if( s.SortType == initSortType ){
				s.SelectedState();
				break;
			}
		}
	}
	
	
	#region - UpdateDisp
	///
	///	中身のみの更新
	///
	public void UpdateDisp( List<RocFielderRecord> recordList, GameObject sender )
	{
		UpdateFielderIndex ( sender );
		
		// The header row and sort buttons are kept, and only the body and name column are rebuilt
		// from the re-sorted records.
		contentsList.ClearItems( true );
		contentsFixList.ClearItems( true );
		InitFielderList ( recordList );
		
		contentsList.Reposition (false);
		contentsFixList.Reposition (false);
		StartCoroutine(DisableDrag());
	}
	///
	///	野手-中身ソートボタンアップデート
	///
	public void UpdateFielderIndex( GameObject sender )
	{
		FielderRecordSortButton select = sender.GetComponent < FielderRecordSortButton > ();
		FielderRecordSortButton[] ss = gameObject.GetComponentsInChildren<FielderRecordSortButton>();
		foreach (FielderRecordSortButton s in ss) {
			// Every button except the pressed one is reset and the pressed one is selected, so
			// only it stays highlighted. sender must carry a FielderRecordSortButton.
			if (select == s){
				continue;
			}
			s.Reset();
		}
		select.SelectedState ();
	}
	
	///
	///	中身のみの更新
	///
	public void UpdateDisp( List<RocPitcherRecord> recordList, GameObject sender )
	{
		UpdatePitcherIndex ( sender );
		
		contentsList.ClearItems( true );
		contentsFixList.ClearItems( true );
		InitPitcherList ( recordList );
		
		contentsList.Reposition (false);
		contentsFixList.Reposition (false);
		StartCoroutine(DisableDrag());
	}
	///
	///	投手-中身ソートボタンアップデート
	///
	public void UpdatePitcherIndex( GameObject sender )
	{
		PitcherRecordSortButton select = sender.GetComponent < PitcherRecordSortButton > ();
		PitcherRecordSortButton[] ss = gameObject.GetComponentsInChildren<PitcherRecordSortButton>();
		foreach (PitcherRecordSortButton s in ss) {
			if (select == s){
				continue;
			}
			s.Reset();
		}
		select.SelectedState ();
	}
	
	#endregion
	
	///	ドラッグ機能を無効にする。
	private IEnumerator DisableDrag()
	{
		yield return null;
		//	大本
		index.GetComponent<UIDraggablePanel>().scale = Vector3.zero;
		indexFix.GetComponent<UIDraggablePanel>().scale = Vector3.zero;
		contentsFix.GetComponent<UIDraggablePanel>().scale = Vector3.zero;
		
		//	見た目の摘んで引っ張れる全体を小さくする
		float scrollHeight = contents.GetComponent<UIPanel>().clipRange.w;
		float totalHeight = 0;
		foreach(UIListItem item in contentsList.Items){
			totalHeight += item.LocalCellHeight;
		}

		if (totalHeight < scrollHeight) {
			contents.GetComponent<UIDraggablePanel> ().scale = new Vector3 (1.0f, 0.0f, 0.0f);
		}

		//	コンテンツの固定しているものは、そのものをつかませない。
		foreach(UIListItem item in contentsFixList.Items){
			// Drags that start on a name row are routed to the contents panel, so the table
			// scrolls from either column.
			item.draggablePanel = contents.GetComponent<UIDraggablePanel>();
		}
		
	}
	
}
