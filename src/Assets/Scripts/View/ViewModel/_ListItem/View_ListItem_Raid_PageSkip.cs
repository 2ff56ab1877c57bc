/*
 * Page-skip list item for the raid ranking: tapping the page opens a page-number dialog, and
 * choosing a new page updates the item and notifies its listeners.
 */
using UnityEngine;
using PELDETRO.OwnerVersus;
using PELDETRO.Net;

public class View_ListItem_Raid_PageSkip : View_ListItem_PageSkip
{
    public static View_ListItem_Raid_PageSkip Create()
    {
        GameObject obj = Instantiate(Resources.Load("_Raid/_Ranking/ListItem_Raid_PageSkip", typeof(GameObject))) as GameObject;
        return obj.GetComponent<View_ListItem_Raid_PageSkip>();
    }

    protected override void DidTapPage()
    {
        GameObject obj = Instantiate(Resources.Load("_Raid/_Ranking/Dialog_Raid_PageNumInput", typeof(GameObject))) as GameObject;
        obj.GetComponent<Dialog_Raid_PageNumInput>().Init(PageIndex, PageLength, (index) =>
        {
            // A destroyed item or an unchanged page stops here, so listeners only hear of real
            // page changes.
            if (this.IsDestroyed || this.PageIndex == index)
            {
                return;
            }
            SetPageIndex(index);
            UpdateDisp();
            if (this.DidChangeEvent != null)
            {
                this.DidChangeEvent(this); 
            }
        });
    }
}
