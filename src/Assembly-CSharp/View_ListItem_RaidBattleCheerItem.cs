/*
 * A list row for spending cheer points to recover game point in a raid battle. Init subscribes to
 * the shared RaidBattleData and looks up the cheer item parameters. Each change to the planned
 * items reloads the planned cheer count and redraws the before and after point labels. The use
 * button is enabled only when the daily use count, the cheer point balance, the game point cap and
 * the Value0 rule all allow one more use. A tap rechecks these before queuing.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Raid;

/// <summary>
///   Viewレイドバトルのおもてなしアイテム
/// </summary>
public class View_ListItem_RaidBattleCheerItem : MCView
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
  private Item m_item;
  /// <summary>
  ///   パラム
  /// </summary>
  private PELDETRO.Net.Tm_cheer_point_use_item_list_list m_param;
  /// <summary>
  ///   使用予定数
  /// </summary>
  private int m_useCount;

  /// <summary>
  ///   リリースする時に呼ばれるコールバック
  /// </summary>
  protected override void OnDestroy()
  {
    // Unsubscribes so the shared battle data stops calling into a destroyed view. m_battleData is
    // null if Init never ran.
    if (m_battleData != null)
    {
      m_battleData.DidChangeWillUseItemsEvent -= DidChangeWillUseItems;
    }
    base.OnDestroy();
  }

  public void Init(RaidBattleData data)
  {
    m_battleData = data;

    InitInternalLabel();
    InitInternalSprite();
    InitInternalButton();

    m_battleData.DidChangeWillUseItemsEvent += DidChangeWillUseItems;

    // When m_param is null, m_item stays unset, and CheckButtonEnable returns false before it
    // reads m_item.
    m_param = PELDETRO.Net.YTSParams.GetCheerPointItem(ItemUseType.RecoveryGamePt);
    if (m_param != null)
    {
      m_item = new Item(m_param.item_template_id);
    }

    UpdateDisp();
  }

  private void DidChangeWillUseItems(RaidBattleItemList itemList)
  {
    m_useCount = m_battleData.ItemList.UseCheerCount;
    UpdateDisp();
  }

  private void UpdateDisp()
  {
    var gameData = YTSApp.SharedInstance.MyUser.Info.Static;
    Labels["PGM_ItemBefore"].text = string.Format("{0}Pt", gameData.CheerPoint);
    // With 100 points, a cost of 30 and two planned uses, the row shows 40Pt after. Without
    // m_param the cost counts as 0.
    Labels["PGM_ItemAfter"].text = string.Format("{0}Pt", gameData.CheerPoint - m_useCount * (m_param != null ? m_param.use_cheer_point : 0));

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
    var gameData = YTSApp.SharedInstance.MyUser.Info.Static;

    var willAddgamePoint = m_battleData.ItemList.GetWillRecoveryGamePoint();
    var gamePoint = gameData.GamePointForDisplay + willAddgamePoint;
    if (gamePoint > gameData.MaxGamePointForDisplay)
      gamePoint = gameData.MaxGamePointForDisplay;

    // With 3 uses left today and 3 already planned, 3 - 3 is 0, so the limit icon shows and the
    // button is disabled.
    if (gameData.NumUsesCheerPoint - m_useCount <= 0)
    {
      Sprites["UseLimitIcon"].enabled = true;
      return false;
    }
    else
    {
      Sprites["UseLimitIcon"].enabled = false;
    }

    // Needs enough points for every planned use plus this one, so a cost of 30 with 2 planned
    // needs at least 90.
    if (m_param == null || gameData.CheerPoint < m_param.use_cheer_point * (m_useCount + 1))
    {
      return false;
    }

    if (gamePoint == gameData.MaxGamePointForDisplay)
    {
      return false;
    }

    // An item whose Value0 is 300 is refused once any recovery is already planned.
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
    var enable = CheckButtonEnable();
    if(!enable)
    {
      Buttons["UseButton"].SetEnable(enable);
      return;
    }
    
    m_battleData.AddWillUseCheerPoint();
  }

}
