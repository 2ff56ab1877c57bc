/*
 * A row showing the number of invite entries, with a button that asks Screen_InviteRoot to switch
 * the content to the prize history screen.
 */
using UnityEngine;

/// <summary>
/// アイテムリスト項目.
/// </summary>
public class ListItem_InviteMenu3 : MCView
{
    #region inspector

    #endregion

    #region field

    #endregion

    #region property

    #endregion

    #region LifeCycle

    public ListItem_InviteMenu3 ()
    {
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    #endregion
    
    #region Event

    public void Init ( int count )
    {
        InitInternalLabel ();
        InitInternalButton ();
        // Screen_Invite passes its sorted list's length here.
        Labels [ "PGM_InviteNum" ].text = count.ToString();
        Buttons [ "PrizeButton" ].target = gameObject;
        Buttons [ "PrizeButton" ].functionName = "DidTapPrizeButton";
    }

    public void DidTapPrizeButton ()
    {
        // The result callback is empty; GoToScreen_InvitePrize calls it with true before it builds
        // the prize screen.
        Screen_InviteRoot.SharedInstance.GoToScreen_InvitePrize ( ( bSuccess ) => {} );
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
