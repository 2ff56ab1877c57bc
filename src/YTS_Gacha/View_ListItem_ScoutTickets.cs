/*
 * Shows one gacha in the scout list. Init only stores the gacha; Start waits each frame until it
 * is set, then builds the lookups. When the layout has a TicketIcon sprite, Start also subscribes
 * to player sync to keep the owned-ticket count current. OnDestroy unsubscribes only in that case,
 * and DidTapLineUp reports the gacha to whoever set the delegate.
 */
using System.Collections;
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>スカウト可能なガチャの一覧項目</summary>
public class View_ListItem_ScoutTickets : MCView
{
    public Action<IGacha> DidTapLineUpDelegate;
	
    /// <summary>スカウト可能なガチャの情報</summary>
    private IGacha m_gacha;
    /// <summary>チケットの所持枚数表示有りか</summary>
    private bool m_bWithTicket;

    /// <summary>
    /// 事前破棄.
    /// </summary>
    protected override void OnDestroy ()
    {
        if(m_bWithTicket)
        {
            RocPlayerSync.DidChangeEvent -= UpdateDisp;
        }
        DidTapLineUpDelegate = null;
        base.OnDestroy ();
    }

    // 初期化
    public void Init (IGacha gacha)
    {
        m_gacha = gacha;
    }

    /// <summary>
    /// 最初の処理
    /// </summary>
    private IEnumerator Start()
    {
        while(m_gacha == null)
        {
            yield return null;
        }

        InitInternalLabel ();
        InitInternalSprite ();

        // Whether TicketIcon exists decides whether this layout has ticket labels. The same flag
        // tells OnDestroy whether there is a subscription to remove.
        m_bWithTicket = Sprites.ContainsKey("TicketIcon");
        if(!m_bWithTicket)
        {
            yield break;
        }

        RocPlayerSync.DidChangeEvent += UpdateDisp;
        // Called once directly so the count is filled before the first sync event.
        UpdateDisp();
        
        Sprites["TicketIcon"].spriteName = m_gacha.TicketType.GetSpriteName();
    }

    /// <summary>
    /// Labelの表示更新
    /// </summary>
    private void UpdateDisp(RocPlayerSync ro = null)
    {
        Labels["PGM_LabelTichetNum"].text = string.Format(Localization.instance["SPECIALSCOUT_HAVE_COUNT_1"], m_gacha.TicketType.GetName());
        Labels["PGM_TicketNum"].text = string.Format(Localization.instance["SPECIALSCOUT_HAVE_COUNT_2"], YTSApp.SharedInstance.MyUser.GetNowTicketCount(m_gacha.TicketType));
    }

    /// <summary>このガチャのラインナップ表示を通知する</summary>
    private void DidTapLineUp()
    {
        if(DidTapLineUpDelegate != null)
        {
            DidTapLineUpDelegate(m_gacha);
        }
    }
}
