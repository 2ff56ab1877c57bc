/*
 * Pages a flat list at a fixed ten items per page. Init derives the page count from the item
 * count. Page moves clamp the index, refresh the "n/m" label and the prev/next enable state, then
 * pass this control to DidChangeEvent, so the subscriber can read the new item range from the
 * index getters. The control shows itself only when there is more than one page.
 */
using System;

using UnityEngine;

public class ListItem_Pennant_PageSkip : MCView
{
    public int PageIndex { get; private set; }
    public int PageLength { get; private set; }
    public int ListItemLength { get; private set; }

    /// <summary>
    /// Every page holds this many items except the last, which holds the remainder.
    /// </summary>
    public const int ITEM_NUM_PER_PAGE = 10;
    
    public UIButton ButtonPrev;
    public UIButton ButtonNext;
    /// <summary>
    /// Receives this control so a handler can query the page range directly.
    /// </summary>
    public Action<ListItem_Pennant_PageSkip> DidChangeEvent;
    
    private bool m_bInitEnd;
    
    public static ListItem_Pennant_PageSkip Create()
    {
        return ( UnityEngine.Object.Instantiate( Resources.Load( "_Pennant/ListItem_Pennant_PageSkip" ) ) as GameObject ).GetComponent< ListItem_Pennant_PageSkip >();
    }

    protected override void OnDestroy()
    {
        DidChangeEvent = null;
        
        base.OnDestroy();
    }
    
    public void Init(int itemNum)
    {
        if( !m_bInitEnd )
        {
            InitInternalLabel();
            InitInternalButton();
            m_bInitEnd = true;
        }

        // Ceiling division; example: 25 items give 2 + 1 = 3 pages, and 0 items give 0 pages.
        PageLength = ( itemNum / ITEM_NUM_PER_PAGE ) + ( ( itemNum % ITEM_NUM_PER_PAGE ) > 0 ? 1 : 0 );
        PageIndex = 0;
        ListItemLength = itemNum;
        UpdateDisp();
        
        // Kept hidden until AddListItem finds more than one page.
        gameObject.SetActive( false );
    }

    void UpdateDisp()
    {
        Labels["PGM_PageNUM"].text = string.Format( "{0,2}/{1,2}", PageIndex + 1, PageLength );

        ButtonPrev.SetEnable( PageIndex > 0 );
        ButtonNext.SetEnable( PageIndex < PageLength - 1 );
    }

    public void AddListItem( UIList list )
    {
        if( PageLength > 1 )
        {
            gameObject.SetActive( true );
            list.AddItem( GetComponent< UIListItem >() );
        }
        else
        {
            gameObject.SetActive( false );
        }
    }

    public int GetNowPageTopIndex()
    {
        return ITEM_NUM_PER_PAGE * PageIndex;
    }

    public int GetNowPageBottomIndex()
    {
        // Inclusive last index; page 1 gives 19. On a short last page it lies beyond the final
        // item, and GetNowPageItemLength gives the actual count.
        return ( ITEM_NUM_PER_PAGE * PageIndex ) + ITEM_NUM_PER_PAGE - 1;
    }

    public int GetNowPageItemLength()
    {
        if ( PageIndex == PageLength - 1 )
        {
            // Remainder on the last page; 25 items on page 2 give 25 - 20 = 5.
            return ListItemLength - ( ITEM_NUM_PER_PAGE * PageIndex );
        }
        
        return ITEM_NUM_PER_PAGE;
    }

    /// <summary>
    /// Maps an item index to its page, clamped to the valid range; with 3 pages, item 25 gives page
    /// 2 and item 40 also gives page 2.
    /// </summary>
    public int ItemIndexToPageIndex( int idx )
    {
        int page = idx / ITEM_NUM_PER_PAGE;

        if ( page >= PageLength )
        {
            page = PageLength - 1;
        }
        else if ( page < 0 )
        {
            page = 0;
        }

        return page;
    }

    /// <summary>
    /// Also refreshes the display, so callers show the clamped page even when they skip their own
    /// refresh.
    /// </summary>
    private void SetPageIndex( int _pageIndex )
    {
        PageIndex = _pageIndex;
        
        if( PageIndex >= PageLength )
        {
            PageIndex = PageLength - 1;
        }
        else if ( PageIndex < 0 )
        {
            PageIndex = 0;
        }
        
        UpdateDisp();
    }

    public void DidTapPrev()
    {
        GoTo( PageIndex - 1 );
    }

    public void DidTapNext()
    {
        GoTo( PageIndex + 1 );
    }

    public void GoTo( int _pageIndex )
    {
        SetPageIndex( _pageIndex );
        UpdateDisp();

        if( DidChangeEvent != null )
        {
            DidChangeEvent( this );
        }
    }

    void DidTapPage()
    {
        Dialog_PageSelect.Create().Init(
                PageIndex,
                PageLength,
                index =>
                {
                    // Ignores the dialog's answer if the view was destroyed or the same page was
                    // picked, so no redundant change event fires.
                    if( IsDestroyed || PageIndex == index ) return;

                    SetPageIndex(index);

                    UpdateDisp();

                    if( DidChangeEvent != null )
                    {
                        DidChangeEvent(this);
                    }
            } );
    }
}
