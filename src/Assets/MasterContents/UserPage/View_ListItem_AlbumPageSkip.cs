/*
 * A page-skip variant whose Create instantiates the album page-skip prefab from Resources and
 * returns its component.
 */
using UnityEngine;

public class View_ListItem_AlbumPageSkip : View_ListItem_PageSkip
{
    public static View_ListItem_AlbumPageSkip Create()
    {
        var go = Object.Instantiate( Resources.Load( "_UserPage/ListItem_AlbumPageSkip", typeof( GameObject ) ) ) as GameObject;
        return go.GetComponent<View_ListItem_AlbumPageSkip>();
    }
}
