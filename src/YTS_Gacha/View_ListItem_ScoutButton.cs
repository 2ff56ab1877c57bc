/*
 * Drives a gacha's point and ticket buttons. Init stores the gacha and the result callback,
 * subscribes to the gacha's change event and the player-sync event, writes the price labels, then
 * refreshes button states; OnDestroy removes both subscriptions. Labels are rebuilt when the gacha
 * changes, while button enabled states and the highlight effect are recomputed on each player
 * sync. Time-limited gachas reuse the point button for either a ticket run or a point run by
 * swapping the handler name it calls. Both tap handlers check that the user can pay before passing
 * the run to the base class ExecGacha.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ガチャボタンクラス
/// </summary>
public class View_ListItem_ScoutButton : View_ListItem_ScoutButtonBase
{
    private Gacha m_gacha;
    private bool m_isTicketEffectCreated;

	/// <summary>
	/// 事前破棄.
	/// </summary>
	protected override void OnDestroy ()
	{
        // The null check covers destruction before Init ran, when no handler had been added to the
        // gacha.
        if(m_gacha != null) m_gacha.DidChangeEvent -= DidChangeGachaInfo;
		RocPlayerSync.DidChangeEvent -= UpdateDisp;
        base.OnDestroy();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init (Gacha gacha, Action<ExecSpecialGacha> willOpenCloseResult, Func<bool> isCanExecGachaFunc)
    {
        // The base class needs the permission function before any tap reaches ExecGacha.
        InitInternal(isCanExecGachaFunc);
        
        m_willOpenCloseResult = willOpenCloseResult;
        m_gacha = gacha;
        // This subscription is paired with its removal in OnDestroy, so the gacha does not keep
        // calling a destroyed view.
        m_gacha.DidChangeEvent += DidChangeGachaInfo;
        InitInternalLabel ();
        InitInternalButton ();
        InitInternalSprite ();

        InitLabel();
        
        RocPlayerSync.DidChangeEvent += UpdateDisp;
        // Called once directly so the buttons have a state before the first sync event.
        UpdateDisp ();
    }

    // 情報が変わった時 
    private void DidChangeGachaInfo(Gacha gacha)
    {
        InitLabel();
    }

    // Label系の描画
    private void InitLabel()
    {
        InitLabelPoint(m_gacha);

        // Ticket labels are written only for gachas with a ticket type. Otherwise they keep their
        // prefab text unless the time-limited branch below overwrites them.
        if(m_gacha.TicketType != GachaTicketType.None)
        {
            Labels["PGM_PriceLabel_Ticket"].text = m_gacha.TicketType.GetName();
            Labels["PGM_PriceNum_Ticket"].text = m_gacha.UseTicketCount.ToString();
            Sprites["TicketIcon"].spriteName = m_gacha.TicketType.GetSpriteName();
        }

        if(m_gacha.Type == GachaType.YC_TIMES_LIMITED)
        {
            Labels["PGM_LimitCount"].text = m_gacha.RemainCountOfTimesLimited.ToString();
            // The count is yellow while runs remain and red otherwise; 2 remaining shows "2" in
            // yellow, 0 shows "0" in red.
            Labels["PGM_LimitCount"].color = m_gacha.RemainCountOfTimesLimited > 0 ? Color.yellow : Color.red;
            // The limited-sale icon appears only once the first run has been used; the first-run
            // sale icon is set in InitLabelPoint.
            Sprites ["LimitSaleIcon"].enabled = ! m_gacha.IsFirstExec;            
        }
        
        if(m_gacha.Type == GachaType.TIME_LIMITED)
        {
            InitLabelTimeLimited();
        }
    }

    // 時間限定ガチャの時のLabel系の描画
    private void InitLabelTimeLimited()
    {

        Labels["PGM_PriceLabel_Ticket"].text = m_gacha.GetTimeGachaUseItemName();
        Labels["PGM_PriceNum_Ticket"].text = m_gacha.GetTimeGachaUseItemCount().ToString();
        Labels["PGM_RemainCount"].text = string.Format(Localization.instance["SPECIALSCOUT_PRICE_2"], m_gacha.RemainCountOfTimesLimited);
        Labels["PGM_PointButton"].text = string.Format(Localization.instance["SPECIALSCOUT_BUTTON_PT"], m_gacha.ExeCount);
        var spriteItemIcon = Sprites["TicketIcon"];
        spriteItemIcon.spriteName = m_gacha.GetTimeGachaSpriteName();
        spriteItemIcon.MakePixelPerfect();
        
        bool isUseTicket = m_gacha.TimeLimitedType == GachaTimeLimitedType.Ticket;
        
        // ボタン押下のメソッド名変更
        UIButtonMessageOnDragPanel ibMessage = Buttons["ButtonPoint"].gameObject.GetComponent<UIButtonMessageOnDragPanel>();
        string ticketName = "DidTapTicket";
        string pointName = "DidTapPoint";
        // The button and its drag-panel message component are both retargeted. A tap then reaches
        // DidTapTicket for ticket-type time gachas and DidTapPoint otherwise, so these strings
        // must match the method names below.
        Buttons["ButtonPoint"].functionName = isUseTicket ? ticketName : pointName;
        ibMessage.functionName = isUseTicket ? ticketName : pointName;
    }

    private void UpdateDisp(RocPlayerSync ro = null)
    {
        // Time-limited gachas use only the point button and return early, so the ticket and
        // times-limited branches below never apply to them.
        if (m_gacha.Type == GachaType.TIME_LIMITED)
        {
            UpdateDispTimeLimited(ro);
            return;
        }

        if(m_gacha.TicketType != GachaTicketType.None)
        {
            bool isCanExec = YTSApp.SharedInstance.MyUser.IsCanExecGachaForTicket(m_gacha);
            UIButtonExtension.SetEnable(Buttons["ButtonTicket"], isCanExec);
            // m_isTicketEffectCreated makes sure the highlight effect is added at most once per
            // view.
            if(isCanExec && IsHighlightExecButton && !m_isTicketEffectCreated)
            {
                MCUIManager.CreateChildFromResources(Buttons["ButtonTicket"].gameObject, "_Scout/_Effect/View_ScoutButtonEffect", typeof(GameObject));
                m_isTicketEffectCreated = true;
            }
        }

        if (m_gacha.Type == GachaType.YC_TIMES_LIMITED)
        {
            if(m_gacha.IsTimesLimited)
            {
                UIButtonExtension.SetEnable(Buttons["ButtonPoint"], false);
                Labels["PGM_PointButton"].text = Localization.instance["SPECIALSCOUT_BUTTON_TIMES_LIMIT"];
            }
            else
            {
                UIButtonExtension.SetEnable(Buttons["ButtonPoint"], true);
                Labels["PGM_PointButton"].text = string.Format(Localization.instance["SPECIALSCOUT_BUTTON_PT"], m_gacha.ExeCount);
            }
        }
    }

    /// <summary>
    /// 時間限定の時の表示更新
    /// </summary>
    /// <param name="ro">Ro.</param>
    private void UpdateDispTimeLimited(RocPlayerSync ro = null)
    {
        // Reaching the run limit takes precedence over the ticket and point checks.
        if(m_gacha.IsTimesLimited)
        {
            UIButtonExtension.SetEnable(Buttons["ButtonPoint"], false);
            Labels["PGM_PointButton"].text = Localization.instance["SPECIALSCOUT_BUTTON_TIMES_LIMIT"];
        }
        else if(m_gacha.TimeLimitedType == GachaTimeLimitedType.Ticket)
        {
            bool isCanExec = YTSApp.SharedInstance.MyUser.IsCanExecGachaForTicket(m_gacha);
            UIButtonExtension.SetEnable(Buttons["ButtonPoint"], isCanExec);
            if(isCanExec && IsHighlightExecButton && !m_isTicketEffectCreated)
            {
                MCUIManager.CreateChildFromResources(Buttons["ButtonPoint"].gameObject, "_Scout/_Effect/View_ScoutButtonEffect", typeof(GameObject));
                m_isTicketEffectCreated = true;
            }
        }
        else
        {
            UIButtonExtension.SetEnable(Buttons["ButtonPoint"], true);
            Labels["PGM_PointButton"].text = string.Format(Localization.instance["SPECIALSCOUT_BUTTON_PT"], m_gacha.ExeCount);
        }
    }

    // (ガチャボタンの)強調用エフェクト出すかどうか
    private bool IsHighlightExecButton
    {
        get
        {
            // The highlight applies only when the ticket can be used. It is always shown for
            // gachas without a point price and never for point types other than YC. For YC it is
            // shown only when the user's Yc is below UsePoint: with UsePoint 50, Yc 30 gives true
            // and Yc 60 gives false.
            bool isCanExecGachaForTicket = YTSApp.SharedInstance.MyUser.IsCanExecGachaForTicket(m_gacha);
            if(!isCanExecGachaForTicket)
            {
                return false;
            }

            if(m_gacha.PointType == GachaPointType.None)
            {
                return true;
            }

            if(m_gacha.PointType != GachaPointType.YC)
            {
                return false;
            }
            bool b = YTSApp.SharedInstance.MyUser.Info.Static.Yc >= m_gacha.UsePoint;
            return isCanExecGachaForTicket && !b;
        }
    }

    /// <summary>
    /// スカウトボタン押下Callback
    /// </summary>
    private void DidTapPoint()
    {
        // When points are short, the dialog depends on the point type: YC and SP get their own
        // shortage dialogs, and any other type gets a generic error naming it.
        if(!YTSApp.SharedInstance.MyUser.IsCanExecGachaForPoint(m_gacha))
        {
            if(m_gacha.PointType == GachaPointType.YC)
            {
                Dialog_LackOfYC.Create().Init(Localization.instance["SPECIALSCOUT_ERROR_2"], null);
            }
            else if(m_gacha.PointType == GachaPointType.SP)
            {
                Dialog_LackOfSP.Create();
            }
            else {
                // 不明なタイプ
                CommonDialogFactory.CreateSystemWithClose().Init(string.Format(Localization.instance["SPECIALSCOUT_ERROR_3"], m_gacha.PointType.ToString()), null);                
            }
            
            return;
        }

        // A times-limited YC gacha at its limit does nothing, even when the points would be
        // enough.
        if(m_gacha.Type == GachaType.YC_TIMES_LIMITED && m_gacha.IsTimesLimited)
        {
            return;
        }

        ExecGacha(m_gacha, ExecSpecialGacha.ExecType.Point);
    }

    /// <summary>
    /// チケット実行ボタン押下Callback
    /// </summary>
    private void DidTapTicket()
    {
        // The error message names the ticket type the user lacks.
        if(!YTSApp.SharedInstance.MyUser.IsCanExecGachaForTicket(m_gacha))
        {
            CommonDialogFactory.CreateSystemWithClose().Init(string.Format(Localization.instance["SPECIALSCOUT_ERROR_4"], m_gacha.TicketType.GetName()), null);
            return;
        }
        ExecGacha(m_gacha, ExecSpecialGacha.ExecType.Ticket);
    }

    /// <summary>
    /// YC購入押下Callback
    /// </summary>
    private void DidTapBuyYC()
    {
        Dialog_Purchase.Open(delegate(){}, delegate(){} );
    }

}
