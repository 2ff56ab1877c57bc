/*
 * Wraps an Item for raid recovery and sets UsePriority from its ID in the constructor. The four
 * listed IDs get 1, 10, 100 or 1000, and any other ID keeps 0.
 */
namespace PELDETRO.Raid
{

  /// <summary>
  ///   レイド回復用のアイテムクラス
  /// </summary>
  public class RaidRecoverItem : Item
  {

    /// <summary>
    ///  使用順番
    /// </summary>
    public int UsePriority;



    /// <summary>
    ///   コンストラクタ
    /// </summary>
    public RaidRecoverItem(int id) : base(id)
    {

      SetPriority();

    }

    private void SetPriority()
    {
      switch (ID)
      {
        case 536870913:
          UsePriority = 1;
          break;
        case 536870917:
          UsePriority = 10;
          break;
        case 536870918:
          UsePriority = 100;
          break;
        case 536871056: //-応援ポイント
          UsePriority = 1000;
          break;
        default:
          break;
      }
    }

  }

}
