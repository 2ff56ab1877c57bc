/*
 * Holds the state that raid battle views share. Attack requests, the items planned for recovery
 * and opening or closing the recover menu all go through it as events. Each of the three item
 * methods here changes the same ItemList instance and then raises DidChangeWillUseItemsEvent with
 * it.
 */
using System;

namespace PELDETRO.Raid
{
  public class RaidBattleData
  {


    public enum RaidAttackType
    {
      NormalPower,
      FullPower
    }

    public event Action<Action<bool>> WillRaidAttackEvent;

    public RaidAttackType AttackType { get; set; }

    public bool IsDigest { get; set; }

    public RaidBattleData()
    {
      ItemList = new RaidBattleItemList();
    }

    public void RaidAttack(Action<bool> didEnd)
    {
      // With no subscriber the attack cannot run, so didEnd is called at once with false.
      if (WillRaidAttackEvent != null)
      {
        WillRaidAttackEvent(didEnd);
      }
      else
      {
        didEnd(false);
      }
    }



    public event Action<RaidBattleItemList> DidChangeWillUseItemsEvent;

    public RaidBattleItemList ItemList { get; private set; }

    public void AddWillUseItem(RaidRecoverItem item)
    {
      ItemList.AddItem(item);

      if (DidChangeWillUseItemsEvent != null)
      {
        DidChangeWillUseItemsEvent(ItemList);
      }
    }

    public void AddWillUseCheerPoint()
    {
      // Each call adds one to UseCheerCount and also appends an item with this ID, so both the
      // count and the list grow.
      var item = 536871056;
      ItemList.AddUseCheerPoint();
      ItemList.AddItem(new RaidRecoverItem(item));
      if(DidChangeWillUseItemsEvent != null)
      {
        DidChangeWillUseItemsEvent(ItemList);
      }
    }

    public void ClearWillUseItems()
    {
      ItemList.Clear();

      if (DidChangeWillUseItemsEvent != null)
      {
        DidChangeWillUseItemsEvent(ItemList);
      }
    }



    public event Action<bool> WillOpenCloseRecoverMenuEvent;

    public void OpenCloseRecoverMenu(bool bOpen)
    {
      if (WillOpenCloseRecoverMenuEvent != null)
      {
        WillOpenCloseRecoverMenuEvent(bOpen);
      }
    }

  }

}
