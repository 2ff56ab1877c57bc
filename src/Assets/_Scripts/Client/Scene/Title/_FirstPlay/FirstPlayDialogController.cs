/*
 * Shows the agreement dialog on a new login only. OnInit downloads the agreement text once and
 * reports whether that succeeded; OnDispStart then either reports true at once for an existing
 * login or shows Dialog_LoginAgreement and forwards its answer to DidDispEnd.
 */
using UnityEngine;
using System;

public class FirstPlayDialogController : MCScreenController
{
    public Action<bool> DidDispEnd;

    string m_agreementStr;

    public override void Dispose()
    {
        DidDispEnd = null;
        base.Dispose();
    }

    public override void OnInit(System.Action<bool> didEnd)
    {
        // Skips the download when the login is not new or the text is already held.
        if (YTSApp.SharedInstance.LocalData.Login.NowState != PELDETRO.LoginData.State.New
            || m_agreementStr != null)
        {
            didEnd(true);
            return;
        }

        PELDETRO.EulaData.DownloadEulaFile((bSuccess) =>
        {
            // Ignores the result if this controller was destroyed while downloading.
            if (IsDestroyed) return;

            if (!bSuccess)
            {
                didEnd(bSuccess);
            }
            else
            {
                m_agreementStr = PELDETRO.EulaData.AgreementText;
                didEnd(true);
            }
        });
    }

    public override void OnDispStart()
    {
        if (YTSApp.SharedInstance.LocalData.Login.NowState != PELDETRO.LoginData.State.New)
        {
            DidDispEnd(true);
            // Clearing DidDispEnd after calling it makes it fire once.
            DidDispEnd = null;
            return;
        }

        var agreementObj = Instantiate(Resources.Load("_Title/_FirstPlay/Dialog_LoginAgreement")) as GameObject;
        agreementObj.GetComponent<Dialog_LoginAgreement>().Init(m_agreementStr, (bContinue) =>
        {
            DidDispEnd(bContinue);
            DidDispEnd = null;
        });
    }
}
