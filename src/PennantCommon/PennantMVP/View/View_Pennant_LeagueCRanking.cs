/*
 * Shows league rankings as an index column plus a ranking column whose title and rows depend on
 * LeagueRankingDispMode: team ranking, fielder stats or pitcher stats. Title rows forward sort
 * taps to the caller's delegate. Each refresh keeps the titles and rebuilds one row per record in
 * both lists. A frame later it disables vertical dragging of the panels that contain both lists.
 */
using PELDETRO.PennantResult;
using System.Collections;
using System.Collections.Generic;

public class View_Pennant_LeagueCRanking : MCView
{
	public UIList rankingList;
    public UIList indexList;

    public UnityEngine.GameObject listitemIndexTitle;
    public UnityEngine.GameObject listitemIndexContents;
    public UnityEngine.GameObject listitemRankingTitle;
    public UnityEngine.GameObject listitemRankingContents;
    public UnityEngine.GameObject listitemFielderTitle;
    public UnityEngine.GameObject listitemFielderContents;
    public UnityEngine.GameObject listitemPitcherTitle;
    public UnityEngine.GameObject listitemPitcherContents;

    private System.Action<UnityEngine.GameObject> didTapSort;

    protected override void OnDestroy()
    {
        didTapSort = null;
        base.OnDestroy();
    }
    
    
    /// <summary>
    /// Unlike the AB view, it does not run the internal label and button lookups here.
    /// </summary>
    public void Init(PennantResultScreenData screenData, System.Action<UnityEngine.GameObject> sortDelegate, List<TeamRecordData> recordList, LeagueRankingDispMode mode)
    {
        this.didTapSort = sortDelegate;

        ListItem_Pennant_RankingListSortIndex itemTitleIndex = indexList.CreateItem(listitemIndexTitle).gameObject.GetComponent<ListItem_Pennant_RankingListSortIndex>();
        itemTitleIndex.Init(DidTapSort);

        // Each mode uses its own title prefab; a mode other than these three adds no ranking
        // title.
        if (mode == LeagueRankingDispMode.Ranking)
        {           
            ListItem_Pennant_RankingListSortIndex itemTitle = rankingList.CreateItem(listitemRankingTitle).gameObject.GetComponent<ListItem_Pennant_RankingListSortIndex>();
            itemTitle.Init(DidTapSort);
        }
        else if (mode == LeagueRankingDispMode.Fielder)
        {
            ListItem_Pennant_RankingListSortIndex itemTitle = rankingList.CreateItem(listitemFielderTitle).gameObject.GetComponent<ListItem_Pennant_RankingListSortIndex>();
            itemTitle.Init(DidTapSort);
        }
        else if (mode == LeagueRankingDispMode.Pitcher)
        {
            ListItem_Pennant_RankingListSortIndex itemTitle = rankingList.CreateItem(listitemPitcherTitle).gameObject.GetComponent<ListItem_Pennant_RankingListSortIndex>();
            itemTitle.Init(DidTapSort);
        }

        UpdateListWithoutTopItem(screenData, recordList, mode);
    }
    
    
    public void UpdateListWithoutTopItem(PennantResultScreenData screenData, List<TeamRecordData> recordList, LeagueRankingDispMode mode)
    {
        // リストアイテムをクリア
        if (rankingList.Items.Count > 1)
        {
            // Removes from the end down to index 1 in both lists, keeping each title row; both
            // lists must have matching counts.
            for (int i = rankingList.Items.Count - 1; i > 0; i--)
            {
                rankingList.RemoveAt(i, true);
                indexList.RemoveAt(i, true);
            }
        }

        // Zero-based row number passed to ChangeColor in both columns.
        int chengIndex = 0;
        foreach (var record in recordList)
        {
            View_ListItem_PennantLeagueCIndex itemIndex = indexList.CreateItem(listitemIndexContents).gameObject.GetComponent<View_ListItem_PennantLeagueCIndex>();
            itemIndex.ChangeColor(chengIndex);
            itemIndex.InitDisp(screenData, record);

            // The same mode choice as in Init selects the row prefab and component type, so titles
            // and rows always match.
            if (mode == LeagueRankingDispMode.Ranking)
            {
                View_ListItem_PennantTeamSort item = rankingList.CreateItem(listitemRankingContents).gameObject.GetComponent<View_ListItem_PennantTeamSort>();
                item.ChangeColor(chengIndex);
                item.InitDisp(record);
            }
            else if (mode == LeagueRankingDispMode.Fielder)
            {
                View_ListItem_PennantTeamSortFielder item = rankingList.CreateItem(listitemFielderContents).gameObject.GetComponent<View_ListItem_PennantTeamSortFielder>();
                item.ChangeColor(chengIndex);
                item.InitDisp(record);
            }
            else if (mode == LeagueRankingDispMode.Pitcher)
            {
                View_ListItem_PennantTeamSortPitcher item = rankingList.CreateItem(listitemPitcherContents).gameObject.GetComponent<View_ListItem_PennantTeamSortPitcher>();
                item.ChangeColor(chengIndex);
                item.InitDisp(record);
            }

            chengIndex++;
        }
        indexList.Reposition();
        rankingList.Reposition();
        // Started after the repositioning so the drag lock applies to the rebuilt lists.
        StartCoroutine( DisableMoveY() );
    }

    IEnumerator DisableMoveY()
    {
        // Waits one frame before changing the panels.
        yield return null;

        {
            UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>( rankingList.gameObject );
            // A y scale of 0 removes vertical movement from the enclosing UIDraggablePanel; a list
            // without such a parent is skipped.
            if( drag != null ) drag.scale.y = 0.0f;
        }

        {
            UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>( indexList.gameObject );
            if( drag != null ) drag.scale.y = 0.0f;
        }
    }


    void DidTapSort(UnityEngine.GameObject sender)
    {
        // Taps are ignored once OnDestroy has cleared the delegate.
        if (this.didTapSort != null)
        {
            didTapSort(sender);
        }
    }

}
