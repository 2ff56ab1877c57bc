/*
 * An invite view whose Init only prepares its labels and buttons.
 */
using UnityEngine;

public class View_InviteTop : MCView
{
    #region inspector

    #endregion

    #region field

    #endregion

    #region property

    #endregion

    #region LifeCycle

    public View_InviteTop ()
    {
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    #endregion

    #region Event

    public void Init ()
    {
        InitInternalLabel ();
        InitInternalButton ();
    }

    #endregion

    #region Notification

    #endregion

    #region Method

    #endregion

    #region UnityCallback

    #endregion
}
