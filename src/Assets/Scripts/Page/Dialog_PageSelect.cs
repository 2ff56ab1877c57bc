/*
 * Shows a scrolling list of page numbers around the current page, framed by a top entry and an end
 * entry, and reports the chosen page through a callback. Create instantiates the prefab and Init
 * stores the current page, the page count and the callback. The Start coroutine waits until the
 * callback is set, then builds the list, repositions it and centers the current page one frame
 * later. Tapping an item centers it, DidTapDecide converts the centered item's label into a page
 * index for the callback, and both decide and close destroy the dialog.
 */
using PELDETRO;
using UnityEngine;

public class Dialog_PageSelect : MCView {
	private const int	DISP_PAGE_NUM = 50;

	public UIList			List;
	public UICenterOnChildEx			ListCenter;

	private int				m_nowIdx;
	private int				m_pageLength;
	private System.Action<int>	m_didEnd;
	/// <summary>
	/// The loaded prefab is kept in a static field, so every later Create reuses it without loading
	/// again.
	/// </summary>
	private static Object	m_prefab;


	public static Dialog_PageSelect Create() {
		if( m_prefab == null ) {
			m_prefab = Resources.Load( "_Common/_Page/Dialog_PageSelect" );
		}
		var obj				= (GameObject)Object.Instantiate( m_prefab );

		return obj.GetComponent<Dialog_PageSelect>();
	}

	protected override void OnDestroy() {
		m_didEnd = null;

		base.OnDestroy();
	}

	public void Init( int nowIdx, int length, System.Action<int> didEnd ) {
		m_didEnd		= didEnd;
		m_nowIdx		= nowIdx;
		m_pageLength	= length;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	System.Collections.IEnumerator Start() {
		while( m_didEnd == null ) yield return null;

		// Shows at most DISP_PAGE_NUM/2 (25) pages on each side of the current one, clamped to the
		// valid range. With nowIdx 60 and length 70: startIdx 35, endIdx 70, dispLength 35, labels
		// 36 to 70.
		int		startIdx = System.Math.Max( m_nowIdx - DISP_PAGE_NUM/2, 0 );
		int		endIdx = System.Math.Min( m_nowIdx + DISP_PAGE_NUM/2, m_pageLength );
		int		dispLength = endIdx - startIdx;

		GameObject	centerObj = null;
		GameObject prefab			= Resources.Load( "_Common/ListItem_StringSelector" ) as GameObject;
		// 先頭にTOPボタンを追加
		InitListItem( prefab, Localization.instance[ "PAGESELECT_TOP" ] );
		for( int i=0; i<dispLength; ++i ) {
			// Labels are one-based, while m_nowIdx and startIdx + i are zero-based.
			int			idx = 1 + startIdx + i;
			var			item = InitListItem( prefab, idx.ToString() );

			// 現在表示しているページに一致したときはセンターで表示しておく
			if( startIdx + i == m_nowIdx ) {
				centerObj = item;
			}
		}
		// 最後にENDボタンを追加
		InitListItem( prefab, Localization.instance[ "PAGESELECT_END" ] );


		// 作業が終わったらリポジションをし、センター位置を合わせる
		List.Reposition( true );
		// Recenter runs one frame after Reposition.
		yield return null;
		ListCenter.Recenter( centerObj, 10 );
	}

	private GameObject InitListItem( GameObject prefab, string text ){
		var i		= List.CreateItem( prefab ).GetComponent<VIew_ListItemStringSelector>();
		i.Init( text, DidTapItem );
		return i.gameObject;
	}

	private void DidTapItem( GameObject obj ){
		ListCenter.centeredObject = obj;
	}

	private void DidTapDecide() {
		// 選んだアイテムの検索
		UIListItem	target = List.Items.Find ((UIListItem i ) => {
			return i.gameObject == ListCenter.centeredObject;
		});

		// 検索したアイテムから文字列を取得
		string		text = target.GetComponent<MCView>().Labels[ "PGM_Text" ].text;

		// Label text "TOP" maps to 0 and "END" maps to m_pageLength. Any other text is parsed as
		// the one-based label number and reduced by one, so "36" returns 35.
		if( text == "TOP" ) {		// 先頭がデータの中に入っている場合
			m_didEnd( 0 );
		}
		else if( text == "END" ) {	// 最終ページが特別な文字で表示されている場合
			m_didEnd( m_pageLength );
		}
		else {
			// 選択したページを最後に返す
			m_didEnd( System.Convert.ToInt32( text ) - 1 );
		}

		Destroy( this.gameObject );
	}

	private void DidTapClose() {
		Destroy( this.gameObject );
	}
}
