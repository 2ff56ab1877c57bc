/*
 * Holds the recovery items and cheer-point uses queued for a raid battle and totals how much game
 * point they would restore.
 */
using System.Collections.Generic;

namespace PELDETRO.Raid
{

  /// <summary>
  ///   レイドバトルに使用するアイテムリスト
  /// </summary>
  public class RaidBattleItemList
  {

    /// <summary>
    ///   アイテム
    /// </summary>
    public List<RaidRecoverItem> ItemList { get; private set; }
    /// <summary>
    ///   応援ポイント
    /// </summary>
    public int UseCheerCount { get; private set; }

    /// <summary>
    ///   コンストラクタ
    /// </summary>
    public RaidBattleItemList()
    {
      ItemList = new List<RaidRecoverItem>();
      UseCheerCount = 0;
    }

    /// <summary>
    ///   アイテム追加
    /// </summary>
    public void AddItem(RaidRecoverItem item)
    {
      ItemList.Add(item);
    }

    /// <summary>
    ///   応援ポイント使用数増やす
    /// </summary>
    public void AddUseCheerPoint()
    {
      UseCheerCount++;
    }

    /// <summary>
    ///   クリアする
    /// </summary>
    public void Clear()
    {
      ItemList.Clear();
      // The count is reset along with the list, so an emptied list reports zero recovery.
      UseCheerCount = 0;
    }

    public int GetWillRecoveryGamePoint()
    {
      var value = 0;
      foreach(RaidRecoverItem item in ItemList)
      {
        // Integer division per item, so Value0 250 adds 2 and Value0 99 adds 0. Each cheer use
        // then adds 1 more.
        value += item.Value0 / 100;
      }
      value += UseCheerCount;
      return value;
    }

  }

}
