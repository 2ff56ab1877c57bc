/*
 * A list row for one recovery item in the raid battle recover menu. Init builds a RaidRecoverItem
 * for the given ID and subscribes to the shared RaidBattleData. Each change recounts the planned
 * uses of this ID and redraws the name, icon, held count before and after use, and the button.
 * Enabling the button requires room under the daily limit, stock beyond the planned uses,
 * projected game point below the cap and the Value0 rule. A tap rechecks all of these before
 * queuing the item.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Raid;

/// <summary>
///   Viewレイドバトルのアイテム
/// </summary>
public class View_ListItem_RaidBattleUseItem : MCView
{

  /// <summary>
  ///   ラベルの位置（個数表示アリ
  /// </summary>
  public Vector3 LabelPositionUse;
  /// <summary>
  ///   ラベルの位置（個数表示ナシ
  /// </summary>
  public Vector3 LabelPositionNoUse;

  /// <summary>
  ///   バトルデータ
  /// </summary>
  private RaidBattleData m_battleData;
  /// <summary>
  ///   アイテム
  /// </summary>
  private RaidRecoverItem m_item;
  /// <summary>
  ///   使用予定数
  /// </summary>
  private int m_useCount;

  /// <summary>
  ///   リリースする時に呼ばれるコールバック
  /// </summary>
  protected override void OnDestroy()
  {
    // Unsubscribes so the shared battle data stops calling into a destroyed row. m_battleData is
    // null if Init never ran.
    if (m_battleData != null)
    {
      m_battleData.DidChangeWillUseItemsEvent -= DidChangeWillUseItems;
    }
    base.OnDestroy();
  }

  public void Init(RaidBattleData data, int itemId)
  {
    m_battleData = data;
    m_item = new RaidRecoverItem(itemId);

    InitInternalLabel();
    InitInternalSprite();
    InitInternalButton();

    m_battleData.DidChangeWillUseItemsEvent += DidChangeWillUseItems;
    UpdateDisp();
  }

  private void DidChangeWillUseItems(RaidBattleItemList itemList)
  {
    // Counts only items with this row's ID, so each row tracks its own planned uses. A cleared
    // list gives 0.
    m_useCount = itemList.ItemList.FindAll((RaidRecoverItem i) => { return i.ID == m_item.ID; }).Count;
    UpdateDisp();
  }

  private void UpdateDisp()
  {
    var item = YTSApp.SharedInstance.MyUser;
    var haveCount = item.ItemList.GetHaveCount(m_item.ID);

    Labels["PGM_ItemName"].text = m_item.Name;
    Sprites["ItemIcon"].spriteName = m_item.SpriteName;
    Labels["PGM_ItemBefore"].text = string.Format(Localization.instance["COMMON_NUM"], haveCount);
    // Holding 4 with 1 planned shows 4 before and 3 after. The after label is hidden while nothing
    // is planned.
    Labels["PGM_ItemAfter"].text = string.Format(Localization.instance["COMMON_NUM"], haveCount - m_useCount);

    bool isCountNTZero = (m_useCount != 0);
    Sprites["UseItemAllow"].enabled = isCountNTZero;
    Labels["PGM_ItemAfter"].enabled = isCountNTZero;
    Labels["PGM_ItemBefore"].transform.localPosition = isCountNTZero ? LabelPositionUse : LabelPositionNoUse;

    var isEnable = CheckButtonEnable();
    Buttons["UseButton"].SetEnable(isEnable);
    var color = isEnable ? Color.black : Color.white;
    Labels["PGM_ItemBefore"].color = color;
    Labels["PGM_ItemAfter"].color = color;
  }

  private bool CheckButtonEnable()
  {
    var myUser = YTSApp.SharedInstance.MyUser;

    var willAddgamePoint = m_battleData.ItemList.GetWillRecoveryGamePoint();
    // Includes every planned recovery, cheer uses too, capped at the maximum.
    var gamePoint = myUser.Info.Static.GamePointForDisplay + willAddgamePoint;
    if (gamePoint > myUser.Info.Static.MaxGamePointForDisplay)
      gamePoint = myUser.Info.Static.MaxGamePointForDisplay;

    // If the user holds no entry for this ID, the result is null and the daily-limit check is
    // skipped.
    var itemData = System.Array.Find(myUser.ItemList.List, (Item i) => { return i.ID == m_item.ID; });
    // With a limit of 5, 3 used today and 2 planned, 5 < 3 + 2 + 1 holds, so the button is refused
    // and the limit icon shows.
    if (itemData != null && itemData.IsHaveOneDayLimit && itemData.OneDayLimitCount < itemData.TodayUseCount + m_useCount + 1)
    {
      Sprites["UseLimitIcon"].enabled = true;
      return false;
    }
    else
    {
      Sprites["UseLimitIcon"].enabled = false;
    }

    // Holding 2 with 2 planned fails, because one more would need a third.
    if (myUser.ItemList.GetHaveCount(m_item.ID) < (m_useCount + 1))
    {
      return false;
    }

    if (gamePoint == myUser.Info.Static.MaxGamePointForDisplay)
    {
      return false;
    }

    // An item whose Value0 is 300 is refused once any recovery, including a cheer use, is already
    // planned.
    if (m_item.Value0 == 300 && willAddgamePoint > 0)
    {
      return false;
    }

    return true;
  }

  /// <summary>
  ///   コールバック
  /// </summary>
  private void DidTap()
  {
    // Rechecks at tap time because stock or limits may have changed since the last redraw. A
    // refusal only disables the button.
    var enable = CheckButtonEnable();
    if(!enable)
    {
      Buttons["UseButton"].SetEnable(enable);
      return;
    }

    m_battleData.AddWillUseItem(m_item);
  }

}
