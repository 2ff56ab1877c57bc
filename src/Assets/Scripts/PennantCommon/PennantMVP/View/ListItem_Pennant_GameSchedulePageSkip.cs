/*
 * Pages a schedule list by game section: each page is one day/section pair, and it holds as many
 * list items as that section has games. The per-section game counts are gathered once into
 * gameNumList. A page index becomes an item range by summing the counts of earlier pages.
 * Prev/next taps, day/section jumps and the page dialog all clamp the index, refresh the "n/m"
 * label and arrow buttons, then raise DidChangeEvent. bRookie must be set through Init before the
 * public InitGameNumList runs, because the counts depend on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;

/// <summary>
/// 月別ページコントロールリストアイテム
/// </summary>
public class ListItem_Pennant_GameSchedulePageSkip : MCView
{
    /// <summary>
    /// Zero-based page number; SetPageIndex keeps it within 0..PageLength-1 whenever there is at
    /// least one page.
    /// </summary>
    public int PageIndex { get; private set; }
    /// <summary>
    /// Number of section pages, equal to gameNumList.Count; stays 0 until a list is built.
    /// </summary>
    public int PageLength { get; private set; }
    /// <summary>
    /// Set to the length passed to Init(bool, int), or to the summed game count of every page by
    /// Init(bool, int, int).
    /// </summary>
    public int ListItemLength { get; private set; }
    
    public UIButton ButtonPrev;
    public UIButton ButtonNext;

    public Action DidChangeEvent;

    /// <summary>
    /// Game count of each page, in day order and then section order; both builders return early
    /// once it exists, so the first build is kept.
    /// </summary>
    List<int> gameNumList;
    /// <summary>
    /// Only the public InitGameNumList sets beginDay and beginSection; SetDayAndSection and
    /// GoToStartDate count pages from them.
    /// </summary>
    int beginDay;
    int beginSection;
    bool m_bInitEnd;
    bool bRookie;

    public static ListItem_Pennant_GameSchedulePageSkip Create()
    {
        return ( UnityEngine.Object.Instantiate( Resources.Load( "_Pennant/ListItem_Pennant_GameSchedulePageSkip" ) ) as GameObject ).GetComponent< ListItem_Pennant_GameSchedulePageSkip >();
    }

    protected override void OnDestroy()
    {
        gameNumList = null;
        DidChangeEvent = null;
        
        base.OnDestroy();
    }
    
    /// <summary>
    /// The label and button lookups run only on the first call, so Init can be repeated to reset to
    /// page 1. The control stays hidden until AddListItem decides to show it.
    /// </summary>
    public void Init( bool bRookie, int length)
    {
        if( !m_bInitEnd )
        {
            InitInternalLabel();
            InitInternalButton();
            m_bInitEnd = true;
        }

        this.bRookie = bRookie;
        PageIndex = 0;
        ListItemLength = length;
        UpdateDisp();
        
        gameObject.SetActive( false );
    }

    /// <summary>
    /// Example: begin day 3, section 2, end day 4, section 1 gives pages (3,2) up to
    /// (3,MaxSectionNumInDay) and then (4,1). If the begin day is after the end day, the list stays
    /// empty and PageLength is 0.
    /// </summary>
    public void InitGameNumList( int _beginDay, int _beginSection, int _endDay, int _endSection )
    {
        if( gameNumList != null ) return;

        beginDay = _beginDay;
        beginSection = _beginSection;

        gameNumList = new List<int>();

        int section = beginSection;
        for (var day = beginDay; day <= _endDay; day++)
        {
            // Only the last day stops at _endSection; earlier days run to the fixed per-day
            // maximum.
            var maxSection = day == _endDay ? _endSection : PennantDefine.MaxSectionNumInDay;
            for (var sec = section; sec <= maxSection; sec++)
            {
                gameNumList.Add(PennantHelper.GetGameNumInSection(bRookie, day, sec));
            }

            // Only the first day can start mid-day; every later day starts from section 1.
            section = 1;
        }

        PageLength = gameNumList.Count;

        UpdateDisp();
    }

    /// <summary>
    /// Builds the pages from day 1, section 1 through the given day and section. bRookie is stored
    /// first because the counts read it.
    /// </summary>
    public void Init( bool bRookie, int day, int section )
    {
        if( !m_bInitEnd )
        {
            InitInternalLabel();
            InitInternalButton();
            m_bInitEnd = true;
        }

        this.bRookie = bRookie;
        InitGameNumList( day, section );

        PageIndex = 0;
        ListItemLength = GetTotalListItemNum();

        gameObject.SetActive( false );
    }
    
    /// <summary>
    /// Example: maxDay 2 and maxSection 3 give every section of day 1 and then sections 1 to 3 of
    /// day 2.
    /// </summary>
    void InitGameNumList( int maxDay, int maxSection )
    {
        if( gameNumList != null ) return;

        gameNumList = new List<int>();

        for( int i = 1; i <= maxDay; i++ )
        {
            int maxSection2 = ( i == maxDay ) ? maxSection : PennantDefine.MaxSectionNumInDay;
            
            for( int j = 1; j <= maxSection2; j++ )
            {
                gameNumList.Add( PennantHelper.GetGameNumInSection( bRookie, i, j ) );
            }
        }

        PageLength = gameNumList.Count;
    }

    
    void UpdateDisp()
    {
        // {0,2} pads to width 2, so page 3 of 12 shows " 3/12".
        Labels["PGM_PageNUM"].text = string.Format( "{0,2}/{1,2}", PageIndex + 1, PageLength );

        ButtonPrev.SetEnable( PageIndex > 0 );
        ButtonNext.SetEnable( PageIndex < PageLength - 1 );
    }

    int GetTotalListItemNum()
    {
        int num = 0;
        foreach( var n in gameNumList ) num += n;

        return num;
    }

    /// <summary>
    /// Turns a day/section pair into a page offset from (beginDay, beginSection). Example: begin
    /// (3,2), target (4,3), day 3 has 4 sections: 4-(2-1)=3, plus 3-1=2, gives page 5.
    /// </summary>
    void SetDayAndSection(int day, int section)
    {
        var idx = 0;
        for (var i = beginDay; i < day; i++)
        {
            var max = PennantHelper.GetMaxSectionNumInDay(bRookie, i);
            if (i == beginDay)
            {
                max -= beginSection - 1;
            }

            idx += max;
        }

        idx += section - ((day == beginDay) ? beginSection : 1);

        SetPageIndex(idx);
        
        UpdateDisp();
    }

    /// <summary>
    /// A list with one page or none hides the control instead of adding it.
    /// </summary>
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

    /// <summary>
    /// Example: counts [3,2,3] and PageIndex 2 give a top index of 5.
    /// </summary>
    public int GetNowPageTopIndex()
    {
        int topIndex = 0;
        for( int i = 0; i < PageIndex; i++ ) topIndex += gameNumList[ i ];

        return topIndex;
    }

    /// <summary>
    /// Top plus this page's count, so the result points one past the page's last item; in the
    /// example above it is 8.
    /// </summary>
    public int GetNowPageBottomIndex()
    {
        return GetNowPageTopIndex() + GetNowPageItemLength();
    }

    public int GetNowPageItemLength()
    {
        return gameNumList[ PageIndex ];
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
        SetPageIndex(_pageIndex);
        GoTo();
    }

    public void GoTo(int day, int section)
    {
        SetDayAndSection(day, section);
        GoTo();
    }

    public void GoToStartDate( int day )
    {
        int section = ( day == beginDay ) ? beginSection : 1;
        SetDayAndSection(day, section);
        GoTo();
    }

    /// <summary>
    /// Out-of-range requests snap to the first or last page, so prev on page 0 stays on page 0.
    /// </summary>
    void SetPageIndex( int index )
    {
        PageIndex = index;
        
        if( PageIndex >= PageLength )
        {
            PageIndex = PageLength - 1;
        }
        else if ( PageIndex < 0 )
        {
            PageIndex = 0;
        }
    }

    /// <summary>
    /// Shared tail for every move: refresh the label and buttons, then notify the subscriber, which
    /// reads the new page range.
    /// </summary>
    void GoTo()
    {
        UpdateDisp();

        if( DidChangeEvent != null )
        {
            DidChangeEvent();
        }
    }

    void DidTapPage()
    {
        Dialog_PageSelect.Create().Init(
                PageIndex,
                PageLength,
                index =>
                {
                    // Skips the refresh and the event when the view is gone or the chosen page is
                    // already shown.
                    if( IsDestroyed || PageIndex == index ) return;

                    SetPageIndex(index);

                    UpdateDisp();

                    if( DidChangeEvent != null )
                    {
                        DidChangeEvent();
                    }
            } );
    }
}
