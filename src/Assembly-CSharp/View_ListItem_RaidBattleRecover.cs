/*
 * Builds the raid battle recovery menu. It creates one use-item row per listed ID, in the listed
 * order, then one cheer-point row, and all rows share the same RaidBattleData. The menu starts
 * collapsed with a y scale of 0, and Cancel collapses it again. Cancel and the cancel tap both
 * clear the planned items and tell listeners the menu is closed.
 */
using UnityEngine;
using PELDETRO.Raid;

/// <summary>
///   Viewレイドバトルの回復
/// </summary>
public class View_ListItem_RaidBattleRecover : MCView
{

  public UIGrid ItemButtonGrid;
  public GameObject ItemButtonPrefab;
  public GameObject CheerItemButtonPrefab;

  /// <summary>
  ///   バトルデータ
  /// </summary>
  private RaidBattleData m_battleData;

  /// <summary>
  ///   リリースする時に呼ばれるコールバック
  /// </summary>
  protected override void OnDestroy()
  {
    base.OnDestroy();
  }

  private void Update()
  {
    // 背景等表示が適切ではなかったため再描画
    foreach(var widget in GetComponentsInChildren<UIWidget>())
    {
      widget.MarkAsChanged();
    }
  }

  public void Init(RaidBattleData data)
  {
    m_battleData = data;

    InitInternalLabel();
    InitInternalButton();

    InitDisp();
    // A y scale of 0 hides the menu until something outside this class scales it up.
    transform.localScale = new Vector3(1.0f, 0, 1);
  }

  private void InitDisp()
  {
    int[] itemIds = new int[]{
      536870918,
      536870917,
      536870913
    };

    for(var i = 0; i < itemIds.Length; i++)
    {
      var item = MCUIManager.CreateChild(ItemButtonGrid.gameObject, ItemButtonPrefab).GetComponent<View_ListItem_RaidBattleUseItem>();
      item.gameObject.name = "ListItemUseItem" + i;
      item.Init(m_battleData, itemIds[i]);
    }

    var cheerItem = MCUIManager.CreateChild(ItemButtonGrid.gameObject, CheerItemButtonPrefab).GetComponent<View_ListItem_RaidBattleCheerItem>();
    cheerItem.Init(m_battleData);
    // Named after the item rows so its number follows theirs; with three items this gives
    // ListItemUseItem3.
    cheerItem.gameObject.name = "ListItemUseItem" + itemIds.Length;

    // Called after every row exists, so the grid lays out all four together.
    ItemButtonGrid.Reposition();
  }

  /// <summary>
  ///   閉じる
  /// </summary>
  public void Cancel()
  {
    transform.localScale = new Vector3(1.0f, 0, 1);

    m_battleData.ClearWillUseItems();
    m_battleData.OpenCloseRecoverMenu(false);
  }

  /// <summary>
  ///   おもてなしショップへのボタンオンタップ
  /// </summary>
  private void DidTapShop()
  {
    // Opens the shop without clearing the planned items.
    YTSScreenNavigator.SharedInstance.GoToSceneShop(null, ShopData.Mode.YCShop);
  }

  /// <summary>
  ///   コールバック
  /// </summary>
  private void DidTapCancel()
  {
    m_battleData.ClearWillUseItems();
    m_battleData.OpenCloseRecoverMenu(false);
  }

}
