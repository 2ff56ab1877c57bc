/*
 * Describes which raid ranking page to fetch and turns it into a server request. Clone copies all
 * four fields, so a caller can change one field without altering the original.
 */
using PELDETRO.Net;

namespace PELDETRO.Raid
{
  /// <summary>
  ///   表示ページ情報
  /// </summary>
  public class RaidRankingPageInfo
  {

    /// <summary>
    ///   ページ種類
    /// </summary>
    public enum FilterType
    {
      /// <summary>
      /// The numeric values are sent as req.type and also index ToName's two-entry key array, so
      /// the order of these members matters.
      /// </summary>
      Contribution, // 通常
      EP,           // 平常・臨時
    }

    public int            Index;
    public FilterType     Filter;
    public bool           IsToday;
    public bool           IsSkipToOwnPage;



    /// <summary>
    ///   ネットワーク通信を行うクラスの作成
    /// </summary>
    /// <returns>ネットワーク通信を行うクラスの作成</returns>
    public ReqApiGetRaidRankingList ToNetRequest()
    {
      var req         = NetCommand.REQ_API_GET_RAID_RANKING_LIST.ToRequest() as ReqApiGetRaidRankingList;
      req.page        = Index;
      req.type        = (int)Filter;
      req.date        = IsToday ? 0 : 1;
      req.own_page    = IsSkipToOwnPage ? 1 : 0;
      return req;
    }

    /// <summary>
    ///   複製する
    /// </summary>
    /// <returns>複製</returns>
    public RaidRankingPageInfo Clone()
    {
      return new RaidRankingPageInfo {
        Index         = Index,
        Filter        = Filter,
        IsToday       = IsToday,
        IsSkipToOwnPage = IsSkipToOwnPage,
      };
    }

  }

}
