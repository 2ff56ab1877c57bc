/*
 * Shared base for gacha button views. It holds the permission function, a lazily created
 * ExecSpecialGacha runner and the result callback set by subclasses. InitLabelPoint writes the
 * single-run price labels. ExecGacha checks the permission function, runs the gacha, and on
 * success passes the runner to the result callback if the view still exists. OnDestroy disposes
 * the runner.
 */
using System;
using UnityEngine;
using PELDETRO;

public class View_ListItem_ScoutButtonBase : MCView
{
    private Func<bool> m_isCanExecGachaFunc;
    protected ExecSpecialGacha m_execGacha;
    protected Action<ExecSpecialGacha> m_willOpenCloseResult;

    protected void InitInternal (Func<bool> isCanExecGachaFunc)
    {
        m_isCanExecGachaFunc = isCanExecGachaFunc;
    }

    /// <summary>
    /// 事前破棄.
    /// </summary>
    protected override void OnDestroy ()
    {
        if(m_execGacha != null)
        {
            m_execGacha.Dispose();
            m_execGacha = null;
        }
        m_isCanExecGachaFunc = null;
        base.OnDestroy ();
    }

    protected void InitLabelPoint(Gacha gacha)
    {
        // Layouts without a SaleIcon sprite skip every point label here, not only the icon.
        if(!Sprites.ContainsKey("SaleIcon"))
        {
            return;
        }
        Sprites["SaleIcon"].enabled = gacha.IsFirstExec;

        if(gacha.IsFirstExec)
        {
            Labels["PGM_PriceLabel_One"].text = string.Format(Localization.instance["SPECIALSCOUT_PRICE_1"], 1);
            // A first run shows the normal price, then the first-run price in yellow through the
            // color tag; 100 and 50 give "100→[ffff00]50".
            Labels["PGM_PriceNum_One"].text = string.Format("{0}→[ffff00]{1}", gacha.NormalUsePoint, gacha.FirstUsePoint);
        }
        else
        {
            Labels["PGM_PriceLabel_One"].text = string.Format(Localization.instance["SPECIALSCOUT_PRICE_2"], 1);
            Labels["PGM_PriceNum_One"].text = string.Format("{0}", gacha.NormalUsePoint);
        }
        Labels["PGM_PointButton"].text = string.Format(Localization.instance["SPECIALSCOUT_BUTTON_PT"], gacha.ExeCount);
    }

    protected void ExecGacha(Gacha gacha, ExecSpecialGacha.ExecType type)
    {
        // InitInternal must have been called first, because the stored function is invoked without
        // a null check.
        if(!m_isCanExecGachaFunc())
        {
            return;
        }
        
        // One runner is reused for every run and is disposed only in OnDestroy.
        if(m_execGacha == null)
        {
            m_execGacha = new ExecSpecialGacha();
        }
        m_execGacha.Run(gacha, type, delegate(bool bSuccess) {
            // The run finishes asynchronously, so the result callback is skipped if the view was
            // destroyed meanwhile.
            if (IsDestroyed)
            {
                return;
            }
            
            if(bSuccess)
            {                                    
                m_willOpenCloseResult(m_execGacha);
            }
        });
    }
    
    /// <summary>
    /// 購入ダイアログ
    /// </summary>
    private void DidTapBuy()
    {
        Dialog_Purchase.Open(delegate() {}, delegate() {});
    }
}
