/*
 * Holds the player's owned items as an array and keeps it in step with server responses. Each
 * UpdateFrom overload applies one kind of result by adding, updating or removing entries, then
 * raises the static DidChangeEvent so listeners can refresh. Receipt checks and counts look items
 * up by master ID, while updates match the per-item Index. An entry whose count falls to zero or
 * below is dropped by building a new filtered array.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO
{
	public class ItemList
	{
		/// <summary>
		/// The event starts with an empty handler, so it can be raised without a null check.
		/// </summary>
		public static event Action<ItemList> DidChangeEvent = (ItemList list) => {};

		public ItemList()
		{
			List = new Item[0];
		}

		public Item[] List { get; private set; }

		// Methods

		public void Clear()
		{
			List = new Item[0];
		}

		/// <summary>
		/// An item not yet owned always fits. Otherwise the present fits if the owned count plus
		/// the present stays within CountMax. For a sellable item it also fits when the present's
		/// full sell value keeps YP at or below 99999999. For example, nowYP 99999000 with 3 items
		/// at price 500 gives 100000500, so the present is refused.
		/// </summary>
		public bool IsCanReceipt(PresentItem present, int nowYP)
		{
			Item itemInfo = present.GetItemInfo();
			Item item = Array.Find(List, (i) => { return i.ID == itemInfo.ID;  });
			if (item == null)
			{
				return true;
			}

			var isCanReceipt = item.Count + present.Count <= item.CountMax;
			if (itemInfo.IsCanSell)
			{
				if (isCanReceipt)
				{
					return true;
				}

				return nowYP + present.Count * item.SellPrice <= 99999999;
			}

			return isCanReceipt;
		}

		public int GetHaveCount(int id)
		{
			Item item = Array.Find(List, (i) => { return i.ID == id;  });
			return item != null ? item.Count : 0;
		}

		// 初回リストロード
		public void UpdateFrom(RocItemList ro)
		{
			// Replaces the whole array, so any earlier contents are discarded.
			List = new Item[ro.ItemList.Length];
			for(int i = 0; i < List.Length; i++ ) {
				List[i] = new Item(ro.ItemList[i]);
			}
			DidChangeEvent(this);
		}

		// アイテム使用
		public void UpdateFrom(RocUseItem ro)
		{
			// The used item must be in the list, because FindIndex returns -1 otherwise and the
			// indexing throws. The card and skill upgrade overloads below follow the same pattern.
			var index = Array.FindIndex(List, (i) => { return i.Index == ro.ItemIndex; } );
			List[index].UpdateFrom(ro);
			if (List[index].Count <= 0) {
				var eliminatedItemList = Array.FindAll (List, (i) => { return i.Index != ro.ItemIndex; } );
				List = eliminatedItemList;
			}
			DidChangeEvent(this);
		}

		// アイテムの購入
		public void UpdateFrom(RocBuyShop ro)
		{
			foreach( RocItem item in ro.RocItem )
			{
				GainItem(item);
			}
			DidChangeEvent(this);
		}

		// 勇気メダルの購入
		public void UpdateFrom(RocBuyMedalShop ro)
		{
			foreach( RocItem item in ro.RocItem )
			{
				GainItem(item);
			}
			// 勇気メダル消費
			Item coinItem = Array.Find(List, i => (i.UseType == ItemUseType.GainMedal) );
			
			// 勇気メダルがもともとなく、勇気メダルで購入したのならいつかエラーが出るはず
			// ガード入れておきます
			if( coinItem == null )
			{
				// Returning here skips DidChangeEvent, even though the purchased items were
				// already added above.
				return;
			}
			
			coinItem.UpdateFrom(ro);
			if( coinItem.Count <= 0 )
			{
				// Removes every entry with the medal use type, not only the one found.
				var eliminatedItemList = Array.FindAll(List, i => { return !(i.UseType == ItemUseType.GainMedal); } );
				List = eliminatedItemList;
			}
			DidChangeEvent(this);
		}
		
		// プレゼントの受け取り
		public void UpdateFrom(RocGainPresentInfo ro)
		{
			foreach( RocItem item in ro.AddItemList )
			{
				GainItem(item);
			}
			DidChangeEvent(this);
		}

		/// <summary>
		/// Merges by Index. An existing entry updates itself from the response; a new one is
		/// appended by copying the list into an array one element longer.
		/// </summary>
		private void GainItem(RocItem ro)
		{
			Item item = Array.Find(List, (i) => { return i.Index == ro.ItemIndex;  });
			if (item != null)
			{
				item.UpdateFrom(ro);
			}
			else
			{
				Item[] newList = new Item[List.Length + 1];
				List.CopyTo(newList, 0);
				newList[newList.Length - 1] = new Item(ro);
				List = newList;
			}
		}

		// ガチャアイテム獲得
		public void UpdateFrom(RocGachaGainItemList ro)
		{
			// An empty gain list changes nothing and raises no event.
			if (ro.GainItemList.Length <= 0)
			{
				return;
			}
			foreach (RocItem item in ro.GainItemList)
			{
				GainItem(item);
			}
			DidChangeEvent(this);
		}

		// コーチスキルに寄る選手カードレベルアップ
		public void UpdateFrom(RocUpgradeCardByCoach ro)
		{
			var index = Array.FindIndex(List, (i) => { return i.Index == ro.TargetItemIndex; } );
			List[index].UpdateFrom(ro);
			if (List[index].Count <= 0) {
				var eliminatedItemList = Array.FindAll (List, (i) => { return i.Index != ro.TargetItemIndex; } );
				List = eliminatedItemList;
			}
			DidChangeEvent(this);
		}

		// 選手カードの限界突破
		public void UpdateFrom(RocLimitUpgradeBySv ro)
		{
			var index = Array.FindIndex(List, (i) => { return i.Index == ro.TargetItemIndex; } );
			List[index].UpdateFrom(ro);
			if (List[index].Count <= 0) {
				var eliminatedItemList = Array.FindAll (List, (i) => { return i.Index != ro.TargetItemIndex; } );
				List = eliminatedItemList;
			}
			DidChangeEvent(this);
		}

		// 必殺技のアップグレード
		public void UpdateFrom(RocSpecialUpgrade ro)
		{
			var index = Array.FindIndex(List, (i) => { return i.Index == ro.TargetItemIndex; } );
			List[index].UpdateFrom(ro);
			if (List[index].Count <= 0) {
				var eliminatedItemList = Array.FindAll (List, (i) => { return i.Index != ro.TargetItemIndex; } );
				List = eliminatedItemList;
			}
			DidChangeEvent(this);
		}

		// スキル枠拡張
		public void UpdateFrom(RocReleaseSkill ro)
		{
			// Only the first entry with the skill-expand use type is updated. If none exists, the
			// event is still raised.
			Item skillUpSlotItem = Array.Find (List, (i) => { return i.UseType == ItemUseType.SkillExpand; } );
			if( skillUpSlotItem != null )
			{
				skillUpSlotItem.UpdateFrom (ro);
				if (skillUpSlotItem.Count <= 0) {
					var eliminatedItemList = Array.FindAll (List, (i) => { return i.Index != skillUpSlotItem.Index; } );
					List = eliminatedItemList;
				}
			}
			DidChangeEvent(this);
		}

		// コーチスキルに寄るスキルカードレベルアップ
		public void UpdateFrom(RocUpgradeSkillByCoach ro)
		{

			var index = Array.FindIndex(List, (i) => { return i.Index == ro.TargetItemIndex; } );
			List[index].UpdateFrom(ro);
			if (List[index].Count <= 0) {
				var eliminatedItemList = Array.FindAll (List, (i) => { return i.Index != ro.TargetItemIndex; } );
				List = eliminatedItemList;
			}
			DidChangeEvent(this);
		}
	}
}
