namespace PELDETRO.Raid
{
  /// <summary>
  ///   RaidRanking用の定義
  /// </summary>
  public static class RaidRankingExt
  {

    /// <summary>
    ///   ページ表示データ名を取得する
    /// </summary>
    /// <param name="type">ページタイプ</param>
    /// <returns>ページ表示データ名</returns>
    public static string ToName(this RaidRankingPageInfo.FilterType type)
    {
      // Indexed by the FilterType value, so this order must match the enum. A new FilterType
      // without a key here throws IndexOutOfRangeException.
      string[] textKeys = new string[]{
        "RAID_RANKING_TYPE_NORMAL",       // 通常
        "RAID_RANKING_TYPE_EVENT",        // 平常・臨時
      };
      return Localization.instance[textKeys[(int)type]];
    }

  }

}
