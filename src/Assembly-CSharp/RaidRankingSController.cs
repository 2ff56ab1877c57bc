/*
 * Creates the raid ranking screen object and fetches the ranking page from the server in OnInit.
 * OnDispStart then attaches the object under the object tagged ScreenAnchor and loads the
 * Screen_RaidRanking prefab with the page info. OnDispStart relies on OnInit having run first,
 * because only OnInit replaces a null page info with the default. Reload is passed on to the
 * loaded screen's view.
 */
using System;
using UnityEngine;
using PELDETRO.Net;
using PELDETRO.Raid;

/// <summary>
///   レイドランキング画面コントローラー
/// </summary>
public class RaidRankingSController : MCScreenController, PELDETRO.IViewReloadable
{

  private RaidScreen m_screenData;
  private GameObject m_screen;
  private RaidRankingPageInfo m_pageInfo;

  public static RaidRankingSController Create(RaidScreen screenData, RaidRankingPageInfo pageInfo)
  {
    var go       = new GameObject("RaidRanking");
    var instance = go.AddComponent<RaidRankingSController>();
    instance.m_screenData = screenData;
    instance.m_pageInfo = pageInfo;
    return instance;
  }

  public override void Dispose()
  {
    base.Dispose();
  }

  public override void OnInit(Action<bool> didEnd)
  {
    if (m_pageInfo == null)
    {
      m_pageInfo = GetDefaultPageInfo();
    }

    var req = m_pageInfo.ToNetRequest();
    req.ConnectToServer((res) =>
    {
      // Only whether the request failed is reported; the response data is not read here.
      didEnd(!res.IsError);
    });
  }

  /// <summary>
  ///   デフォルトのページ情報の作成
  /// </summary>
  /// <returns>ページ情報</returns>
  private static RaidRankingPageInfo GetDefaultPageInfo()
  {
    var pageInfo         = new RaidRankingPageInfo();
    // The default is page 1 of today's ranking, not skipping to the user's own page, and the
    // filter depends on whether the raid event is running.
    pageInfo.Index       = 1;
    pageInfo.Filter      = RaidScreen.IsRaidEventTime ? RaidRankingPageInfo.FilterType.EP : RaidRankingPageInfo.FilterType.Contribution;
    pageInfo.IsToday     = true;
    pageInfo.IsSkipToOwnPage = false;
    return pageInfo;
  }

  /// <summary>
  ///   画面起動
  /// </summary>
  public override void OnDispStart()
  {
    MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);

    m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_Raid/_Ranking/Screen_RaidRanking") as GameObject);
    var screenCom = m_screen.GetComponent<Screen_RaidRanking>();
    screenCom.Init(m_screenData, m_pageInfo);
  }

  /// <summary>
  ///   リロード
  /// </summary>
  public void Reload()
  {
    // Does nothing until OnDispStart has created the screen.
    if(m_screen != null)
    {
      (m_screen.GetComponent<MCView>() as PELDETRO.IViewReloadable).Reload();
    }
  }

}
