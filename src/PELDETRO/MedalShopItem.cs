/*
 * Presents one medal shop offer from the server list info, combined with the medal shop master row
 * looked up by its template id. The constructor turns parallel id and count arrays into Item lists
 * for gained and bonus items. The overrides read price, flags and limits from either source.
 * CanBuyMaxNum combines the player's medal balance, the inventory room from CanHaveMaxNum, and the
 * daily and period limits into one purchasable quantity. IsCanBuy adds a league level window on
 * top of the base rule.
 */
using System;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
	public class MedalShopItem : ShopItemBase
	{
		private RocMedalShopItemListInfo m_ro;
		private Tm_medal_shop_list_list m_param;

		public MedalShopItem(RocMedalShopItemListInfo ro)
		{
			m_ro = ro;

			this.ID = ro.ItemTemplateId;

			// The gain arrays are paired by position and sized from the count list; the bonus
			// arrays below are sized from the id list.
			int length = m_ro.GainItemCountList.Length;
			this.GainItemList = new Item[length];
			for (int i = 0; i < length; ++i)
				this.GainItemList[i] = new Item(m_ro.GainItemTemplateIdList[i], m_ro.GainItemCountList[i]);

			int length2 = m_ro.AddedBonusItemTemplayteIdList.Length;
			this.BonusitemList = new Item[length2];
			for (int i = 0; i < length2; ++i)
				this.BonusitemList[i] = new Item(m_ro.AddedBonusItemTemplayteIdList[i], m_ro.AddedBonusItemCountList[i]);

			this.m_param = YTSParams.GetMedalShopItemInfo(ID);
		}

		public override string Name { get { return m_ro.Title; } }

		public override string Description { get { return m_ro.Message00; } }

		public override int Price { get { return m_ro.MedalCount; } }

		/// <summary>新アイテム判別フラグ</summary>
		public override bool IsNew { get { return m_ro.NewArrived != 0; } }

		/// <summary>セールフラグ</summary>
		public override bool IsSale { get { return m_ro.SaleFlag != 0; } }

		/// <summary>一日当たりの購入上限数があるかどうかを判別</summary>
		public override bool IsCount1Day { get { return Count1DayMax != 0; } }
		public override int Count1DayNow { get { return m_ro.Count1day; } }
		public override int Count1DayMax { get { return m_param.count_1day; } }

		/// <summary>複数回購入につき購入上限が存在するかどうかを判別</summary>
		public override bool IsCountLimit { get { return CountLimitMax != 0; } }
		public override int CountLimitNow { get { return m_ro.CountPeriod; } }
		public override int CountLimitMax { get { return m_param.limited_shop_count; } }

		public override bool IsLimitedTimeItem { get { return EndTime != 0; } }

		public override UInt64 StartTime { get { return m_ro.StartTime; } }

		public override UInt64 EndTime { get { return m_ro.EndTime; } }

		public override bool IsVarietyItem { get { return GainItemList.Length >= 2; } }


		/// <summary>ソート順</summary>
		public override int ViewPriority { get { return m_ro.ViewPriority; } }

		public override string IconUrl { get { return m_param.img_url; } }
		
		/// <summary>
		/// True when either supervisor id differs from -1.
		/// </summary>
		public bool IsSupervisor { get { return SupervisorIdN != -1 || SupervisorIdR != -1; } }


		public override bool IsCanBuy
		{
			get
			{
				return base.IsCanBuy && IsDuringLeagueLv;
			}
		}

		public bool IsDuringLeagueLv
		{
			get
			{
				// A zero in either bound disables the league check, so the offer is open at any
				// level.
				if (m_param.league_level_min == 0 || m_param.league_level_max == 0)
					return true;

				int myLv = YTSApp.SharedInstance.MyUser.Info.Static.PennantLeagueLevel;
				// Both bounds are inclusive, e.g. min 3 and max 5 accept levels 3, 4 and 5.
				return (m_param.league_level_min <= myLv && myLv <= m_param.league_level_max);
			}
		}

		/// <summary>所有メダルを使って購入した場合、購入できる数</summary>
		public int CanBuyMaxNum()
		{
			MyUserInfo user = YTSApp.SharedInstance.MyUser;

			// Starts unbounded so that a price of zero imposes no medal limit; each later step can
			// only lower the value.
			int buyinng_max = int.MaxValue;
			if (Price != 0)
			{
				// The medal balance is the Count of the first owned item whose use type is
				// GainMedal; with no such item the result is 0.
				Item medal = System.Array.Find(user.ItemList.List, i => i.UseType == ItemUseType.GainMedal);
				// Integer division drops the remainder, e.g. 250 medals at price 100 allow 2.
				buyinng_max = (medal != null) ? (medal.Count / Price) : 0;
			}

			int buyinng_max_can_have = CanHaveMaxNum();
			if (buyinng_max_can_have < buyinng_max)
				buyinng_max = buyinng_max_can_have;

			// The daily and period counters act as remaining allowances, e.g. 2 from medals and
			// Count1DayNow 1 give 1.
			if (IsCount1Day)
			{
				if (Count1DayNow < buyinng_max)
					buyinng_max = Count1DayNow;
			}

			if (IsCountLimit)
			{
				if (CountLimitNow < buyinng_max)
					buyinng_max = CountLimitNow;
			}

			return buyinng_max;
		}

		/// <summary>アイテムを持ちきれるだけ購入した場合、購入できる数</summary>
		public int CanHaveMaxNum()
		{
			// Stays int.MaxValue when GainItemList is empty.
			int buyinng_max_can_have = int.MaxValue;

			foreach (Item item in GainItemList)
			{
				Item gain_item = System.Array.Find(YTSApp.SharedInstance.MyUser.ItemList.List, i => i.ID == item.ID);
				int have_count = (gain_item != null) ? gain_item.Count : 0;

				// Room left divided by units per purchase, e.g. CountMax 99, 90 owned and 3 per
				// purchase give 3; the smallest value over all gained items wins.
				int max = (item.CountMax - have_count) / item.Count;
				if (max < buyinng_max_can_have)
					buyinng_max_can_have = max;
			}

			return buyinng_max_can_have;
		}
	}
}
