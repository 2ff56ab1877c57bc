/*
 * Shows a team ranking as two side-by-side UI lists: an index column and a ranking column. Each
 * list starts with a title row whose sort taps are forwarded to the caller's delegate. Every
 * refresh keeps those titles, rebuilds one row per record in both lists with row-based colouring
 * and repositions them, so the two lists stay row-aligned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PELDETRO.PennantResult;

public class View_Pennant_LeagueABRanking : YTSView
{
    public UIList indexList;
    public GameObject listitemIndexTitle;
    public GameObject listitemIndexContents;
    public UIList rankingList;
    public GameObject listitemRankingTitle;
    public GameObject listitemRankingContents;

    private PennantResultScreenData screenData;
    /// <summary>
    /// Caller's sort handler; it is cleared on destroy, and taps after that are ignored.
    /// </summary>
    private Action<GameObject> didTapSort;

    protected override void OnDestroy()
    {
        didTapSort = null;
        base.OnDestroy();
    }
    
    
    public void Init(PennantResultScreenData screenData, Action<GameObject> sortDelegate, List<TeamRecordData> recordList)
    {
        InitInternalLabel();
        InitInternalButton();
        InitInternalSFLabel();

        this.screenData = screenData;
        this.didTapSort = sortDelegate;

        // Both title rows forward to DidTapSort, so taps in either column reach the same delegate.
        ListItem_Pennant_RankingListSortIndex itemTitleIndex = indexList.CreateItem(listitemIndexTitle).gameObject.GetComponent<ListItem_Pennant_RankingListSortIndex>();
        itemTitleIndex.Init(DidTapSort);

        ListItem_Pennant_RankingListSortIndex itemTitle = rankingList.CreateItem(listitemRankingTitle).gameObject.GetComponent<ListItem_Pennant_RankingListSortIndex>();
        itemTitle.Init(DidTapSort);

        UpdateListWithoutTopItem(recordList);
    }

    public void UpdateListWithoutTopItem(List<TeamRecordData> recordList)
    {
        if (rankingList.Items.Count > 1)
        {
            // Removes from the end down to index 1, keeping the title at index 0. The same index
            // is removed from indexList, so both lists must have the same row count.
            for (int i = rankingList.Items.Count - 1; i > 0; i--)
            {
                rankingList.RemoveAt(i, true);
                indexList.RemoveAt(i, true);
            }
        }

        int len = recordList.Count;
        for (int i = 0; i < len; i++)
        {
            View_ListItem_PennantLeagueCIndex itemIndex = indexList.CreateItem(listitemIndexContents).gameObject.GetComponent<View_ListItem_PennantLeagueCIndex>();
            // The row index picks the colour, so row 0 and row 1 can be styled differently.
            itemIndex.ChangeColor(i);
            itemIndex.InitDisp(screenData, recordList[i]);

            View_ListItem_PennantTeamSort item = rankingList.CreateItem(listitemRankingContents).gameObject.GetComponent<View_ListItem_PennantTeamSort>();
            item.ChangeColor(i);
            item.InitDisp(recordList[i]);
            
        }

        indexList.Reposition();
        rankingList.Reposition();
    }
        
    void DidTapSort(GameObject sender)
    {
        if (this.didTapSort != null)
        {
            didTapSort(sender);
        }
    }

}
