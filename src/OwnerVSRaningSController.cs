/*
 * Sets up the owner-versus ranking screen: Create makes a GameObject holding this controller and
 * stores the screen data and optional page settings. OnInit then sends the ranking request for
 * those settings, falling back to page 1 of today's normal ranking, and OnDispStart builds the
 * Screen_OwnerVSRanking view from its prefab under the "ScreenAnchor" object. Reload passes on to
 * that view once it exists.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.OwnerVersus;
using PELDETRO.Net;

public class OwnerVSRaningSController : MCScreenController, IViewReloadable
{
    private OwnerVersusScreen m_screenData = null;
    private GameObject m_screen = null;
    private OwnerVSRankingPageInfo m_pageInfo = null;

    public OwnerVSRaningSController() : base() { }
    /// <summary>
    /// Passing a null pageInfo is allowed; OnInit replaces it with the defaults before any request
    /// is built.
    /// </summary>
    public static OwnerVSRaningSController Create(OwnerVersusScreen screenData, OwnerVSRankingPageInfo pageInfo)
    {
        var go = new GameObject("Ranking");
        var controller = go.AddComponent<OwnerVSRaningSController>();
        controller.m_screenData = screenData;
        controller.m_pageInfo = pageInfo;
        return controller; 
    }
    public override void Dispose() { base.Dispose(); }


    public override void OnInit(System.Action<bool> didEnd)
    {
        if (m_pageInfo == null) {
            m_pageInfo = GetDefaultPageInfo();
        }
        var req = m_pageInfo.ToNetRequest();
        // The framework is told the init succeeded only when the response has no error. The screen
        // later reads the ranking list from the network manager's cache, not from this response.
        req.ConnectToServer(res => { didEnd(!res.IsError); });
    }

    private static OwnerVSRankingPageInfo GetDefaultPageInfo()
    {
        var info = new OwnerVSRankingPageInfo();
        info.Index = 1;
        info.Filter = OwnerVSRankingPageInfo.FilterType.Normal;
        info.IsToday = true;
        info.IsSkipToOwnPage = false;
        return info;
    }

    /// <summary>
    /// Parents this controller's object under the tagged anchor first, then creates the screen
    /// prefab as its child, so the view sits inside the screen hierarchy.
    /// </summary>
    public override void OnDispStart()
    {
        MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);
        m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_OwnerVersus/_Ranking/Screen_OwnerVSRanking") as GameObject);
        m_screen.GetComponent<Screen_OwnerVSRanking>().Init(m_screenData, m_pageInfo);
    }

    public void Reload()
    {
        // Before OnDispStart has run there is no view yet, so a reload request is ignored.
        if (m_screen != null) {
            (m_screen.GetComponent<MCView>() as IViewReloadable).Reload();
        }
    }
}
