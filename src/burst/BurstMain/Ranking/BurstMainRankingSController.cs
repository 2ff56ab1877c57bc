/*
 * Sub-screen controller for the ranking page: OnInit sends the ranking request for the chosen
 * page, and OnDispStart attaches this object under ScreenAnchor and creates the ranking view,
 * handing it the shared screen data and page info.
 */
using UnityEngine;
using System;

using PELDETRO;
using PELDETRO.Burst;
using PELDETRO.Net;

public class BurstMainRankingSController : MCScreenController, IViewReloadable
{
    private BurstMainScreen m_screenData;

    private GameObject m_screen;
    private BurstMainRankingPageInfo m_pageInfo;

    public static BurstMainRankingSController Create(BurstMainScreen screenData, BurstMainRankingPageInfo pageInfo)
    {
        GameObject obj = new GameObject("BurstMainRanking");
        var sc = obj.AddComponent<BurstMainRankingSController>();
        sc.m_screenData = screenData;
        sc.m_pageInfo = pageInfo;
        return sc;
    }

    /// <summary>解放時処理</summary>
    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>初期化処理</summary>
    public override void OnInit(Action<bool> didEnd)
    {
        // A null page info, as on any switch after boot, means page 1 without jumping to the
        // player's own page.
        if(m_pageInfo == null)
            m_pageInfo = GetDefaultPageInfo();
        
        ReqApiGetAbExpRankingInfo req = m_pageInfo.ToNetRequest();
        req.ConnectToServer(res =>
        {
            // Only success is reported; the response is not kept here, and Screen_BurstMainRanking
            // later reads the list from the net cache.
            didEnd(!res.IsError);
        });
    }
    
    private static BurstMainRankingPageInfo GetDefaultPageInfo()
    {
        var result = new BurstMainRankingPageInfo();
        result.Index = 1;
        result.IsSkipToOwnPage = false;
        return result;
    }

    /// <summary>初期表示開始時</summary>
    public override void OnDispStart()
    {
        MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);
        m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_BurstMain/_Ranking/Screen_BurstMainRanking") as GameObject);
        m_screen.GetComponent<Screen_BurstMainRanking>().Init(m_screenData, m_pageInfo);
    }

    //--------------------
    public void Reload()
    {
        // Forwards the HUD reload to the ranking view, which requests its current page again.
        if(m_screen != null)
            (m_screen.GetComponent<MCView>() as IViewReloadable).Reload();
    }
}
