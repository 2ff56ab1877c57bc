/*
 * Collects the recover items queued for a battle, together with a count of cheer uses, and totals
 * the points they will restore.
 */
using System.Collections.Generic;

namespace PELDETRO.OwnerVersus
{
	public class OwnerVersusBattleItemList
	{
		public OwnerVersusBattleItemList()
		{
			ItemList = new List<OwnerVersusRecoverItem>();
			UseCheerCount = 0;
		}

		public List<OwnerVersusRecoverItem>	ItemList			{ get; private set; }
		public int							UseCheerCount		{ get; private set;	}

		public void AddItem(OwnerVersusRecoverItem item)
		{
			ItemList.Add(item);
		}

		public void AddUseCheerPoint()
		{
			UseCheerCount++;
		}

		public void Clear()
        {
            ItemList.Clear();
			UseCheerCount = 0;
        }

		public int GetWillRecoveryOwnerVsPoint()
		{
			int point = 0;
			foreach (var item in ItemList) {
				// Integer division truncates each item, then every cheer adds 1. For example,
				// items with Value0 250 and 150 plus one cheer give 2+1+1=4.
				point += item.Value0 / 100;
			}

			point += UseCheerCount;

			return point;
		}
	}
}
