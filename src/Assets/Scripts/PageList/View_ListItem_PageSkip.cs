/*
 * Pager row for a paged list. It tracks the item count, items per page and current page, shows
 * "current/total", and enables the prev and next buttons. Init computes the page count and hides
 * the row; AddListItem shows it and adds it to a UIList only when there is more than one page. The
 * prev and next buttons and the page picker dialog change PageIndex, refresh the display and raise
 * DidChangeEvent. Callers then use GetNowPageTopIndex and GetNowPageItemLength to slice out the
 * current page's items.
 */
using UnityEngine;

public class View_ListItem_PageSkip : MCView {
	public UIButton	ButtonPrev;
	public UIButton	ButtonNext;

	public int				PageIndex { get; private set; }
	public int				PageLength { get; private set; }
	public int				ListItemLength { get; private set; }

	public System.Action<View_ListItem_PageSkip>	DidChangeEvent;

	private bool			m_bInitEnd;

	public const int	ITEM_NUM_PER_PAGE = 10;
	/// <summary>
	/// Uses ITEM_NUM_PER_PAGE unless InitWithItemNumPerPage overrides it.
	/// </summary>
	private int			m_itemNumPerPage = ITEM_NUM_PER_PAGE;

	public static View_ListItem_PageSkip Create() {
		var	obj		= (GameObject)Object.Instantiate( Resources.Load( "_Common/_Page/ListItem_PageSkip", typeof( GameObject ) ) );
		return obj.GetComponent<View_ListItem_PageSkip>();
	}

	protected override void OnDestroy() {
		DidChangeEvent		= null;

		base.OnDestroy();
	}

	// アイテム数1ページあたりの行数を指定して初期化
	public void InitWithItemNumPerPage( int itemNum, int itemNumPerPage, int pageIndex = 0 ) {
		// Must be set before Init, because Init divides by this value.
		m_itemNumPerPage		= itemNumPerPage;
		this.Init( itemNum, pageIndex );
	}

	// アイテム数を指定して初期化
	public void Init( int itemNum, int pageIndex = 0 ) {
		if( !m_bInitEnd ) {		// 一度だけ初期化させる
			this.InitInternalLabel();
			this.InitInternalButton();
			m_bInitEnd = true;
		}

		// 二重にしているのは、割り切れる場合とできない場合に対応するため
		if( itemNum <= 0 ) {
			PageLength = 0;
		}
		else {
			// Rounds up. 25 items at 10 per page gives 2 + 1 = 3 pages, and 20 items gives exactly
			// 2.
			PageLength = itemNum / m_itemNumPerPage + ( itemNum % m_itemNumPerPage > 0 ? 1 : 0 );
		}

		ListItemLength = itemNum;
		PageIndex	= pageIndex;
		UpdateDisp();

		// Stays hidden until AddListItem decides whether the row is needed.
		gameObject.SetActive( false );
	}

	protected void UpdateDisp() {
		// Each number is padded to width 2, so the first of 3 pages shows " 1/ 3".
		Labels[ "PGM_PageNUM" ].text = string.Format( "{0,2}/{1,2}", PageIndex + 1, PageLength );
		ButtonPrev.SetEnable( PageIndex > 0 );
		ButtonNext.SetEnable( PageIndex < PageLength - 1 );
	}

	public void SetPageIndex( int idx ) {
		// Clamps the index into 0..PageLength-1.
		if( idx <= 0 ) {
			PageIndex = 0;
		}
		else if( PageLength <= idx ) {
			PageIndex = PageLength - 1;
		}
		else {
			PageIndex = idx;
		}
		UpdateDisp();
	}

	public void AddListItem( UIList list ) {
		// A single page, or no pages, needs no pager, so the row stays inactive.
		if( PageLength > 1 ) {
			gameObject.SetActive( true );
			list.AddItem( GetComponent<UIListItem>() );
		}
		else {
			gameObject.SetActive( false );
		}
	}

	// 現在のページの先頭アイテムの番号
	public int GetNowPageTopIndex() { return m_itemNumPerPage * PageIndex; }

	// 現在のページでいくつアイテムを管理しているか
	public int GetNowPageItemLength() {
		if( PageLength <= 0 ) return 0;

		if( PageIndex == PageLength - 1 ) {	// 最終ページ
			// The last page holds the remainder: with 25 items and PageIndex 2, this gives 25 - 20
			// = 5.
			return ListItemLength - m_itemNumPerPage * PageIndex;
		}
		else {
			return m_itemNumPerPage;
		}
	}


	private void DidTapPrev() {
		PageIndex--;
		if( PageIndex < 0 ) PageIndex = 0;

		UpdateDisp();
		if( DidChangeEvent != null ) DidChangeEvent( this );
	}

	private void DidTapNext() {
		PageIndex++;
		if( PageIndex >= PageLength ) PageIndex = PageLength - 1;

		UpdateDisp();
		if( DidChangeEvent != null ) DidChangeEvent( this );
	}
	
	/// <summary>
	/// Raises the tap page event.
	/// </summary>
	protected virtual void DidTapPage() {
		var view = Dialog_PageSelect.Create();
		view.Init( PageIndex, PageLength, ( int index ) => {
			// Ignores the result if this row was destroyed while the dialog was open, or if the
			// same page was picked. Otherwise SetPageIndex clamps the returned index, which can be
			// PageLength when the end entry is chosen.
			if( IsDestroyed || PageIndex == index ) return;

			SetPageIndex( index );
			UpdateDisp();

			if( DidChangeEvent != null ) DidChangeEvent( this );
		});
	}
}
