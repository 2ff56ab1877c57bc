/*
 * A row of the prize history. Init writes four texts that Screen_InvitePrize has already
 * formatted, including the date string and the item name with count.
 */
using UnityEngine;

/// <summary>
/// アイテムリスト項目.
/// </summary>
public class ListItem_InvitePrize : MCView
{
    #region inspector

    #endregion

    #region field

    #endregion

    #region property

    #endregion

    #region LifeCycle

    public ListItem_InvitePrize ()
    {
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    #endregion

    #region Event

    public void Init ( string date, string ownerName, string itemName, string reason )
    {
        InitInternalLabel ();
        InitInternalButton ();

        // The owner name is set on a UISysFontLabel found at Text/PGM_OwnerName, not through
        // Labels, so the prefab must keep that path.
        transform.Find ( "Text/PGM_OwnerName" ).GetComponent< UISysFontLabel > ().Text = ownerName;
        Labels [ "PGM_ItemName" ].text = itemName;
        Labels [ "PGM_Text" ].text = reason;
        Labels [ "PGM_Date" ].text = date;
    }

    #endregion

    #region Notification

    #endregion

    #region Method

    #endregion

    #region UnityCallback

    #endregion

    #region NGUI

    #endregion
}
