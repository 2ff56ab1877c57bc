/*
 * Shows a dialog with the YP balance from before the sale and the current balance after it. On tap
 * it destroys itself, then runs the close callback.
 */
using UnityEngine;
using System;
using PELDETRO;

public class Dialog_CardSellFinish : MCView
{
    private Action m_didTap;

    public void Init(int beforeYP, Action didClose)
    {
        InitInternalLabel ();
        m_didTap = didClose;

        int nowYP = YTSApp.SharedInstance.MyUser.Info.Static.Yp;
        Labels ["PGM_YP_After"].text = nowYP.ToString () + "YP";
        Labels ["PGM_YP_Befor"].text = beforeYP.ToString () + "YP";
    }

    void DidTap()
    {
        Destroy (this.gameObject);

        if (m_didTap != null) {
            m_didTap ();
        }
    }
}
