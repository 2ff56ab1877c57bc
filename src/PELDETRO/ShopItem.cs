/*
 * Presents one YC shop offer, pairing the server list info with the YC shop master row found by
 * the template id. The constructor builds Item lists for gained and bonus items from parallel id
 * and count arrays. The overrides then read the YC price, flags, limits and times. A zero master
 * limit means no limit, and a zero end time means the offer has no time limit.
 */
using UnityEngine;
using PELDETRO.Net;
using System;

namespace PELDETRO
{
	public class ShopItem : ShopItemBase
	{
		private RocShopItemListInfo m_ro;
		private Tm_yc_shop_list_list m_param;

		public ShopItem(RocShopItemListInfo ro)
		{
			m_ro = ro;

			this.ID = ro.ItemTemplateId;

			// Ids and counts are matched by position; the count list sets the length here and the
			// id list sets it for the bonus items.
			int length = m_ro.GainItemCountList.Length;
			this.GainItemList = new Item[length];
			for (int i = 0; i < length; ++i)
				this.GainItemList[i] = new Item(m_ro.GainItemTemplateIdList[i], m_ro.GainItemCountList[i]);

			int length2 = m_ro.AddedBonusItemTemplayteIdList.Length;
			this.BonusitemList = new Item[length2];
			for (int i = 0; i < length2; ++i)
				this.BonusitemList[i] = new Item(m_ro.AddedBonusItemTemplayteIdList[i], m_ro.AddedBonusItemCountList[i]);

			this.m_param = YTSParams.GetShopItemInfo(ID);
		}

		public override string Name { get { return m_ro.Title; } }

		public override string Description { get { return m_ro.Message00; } }

		/// <summary>
		/// Second server message text, alongside Message00, which Description returns.
		/// </summary>
		public string Description2 { get { return m_ro.Message01; } }

		public override int Price { get { return m_ro.YcCount; } }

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
		/// <summary>
		/// The current period count comes from the server row while its maximum comes from the
		/// master row.
		/// </summary>
		public override int CountLimitNow { get { return m_ro.CountPeriod; } }
		public override int CountLimitMax { get { return m_param.limited_shop_count; } }

		public override bool IsLimitedTimeItem { get { return EndTime != 0; } }

		public override UInt64 StartTime { get { return m_ro.StartTime; } }

		public override UInt64 EndTime { get { return m_ro.EndTime; } }

		/// <summary>
		/// The offer counts as a variety pack once it yields two or more kinds of item.
		/// </summary>
		public override bool IsVarietyItem { get { return GainItemList.Length >= 2; } }


		/// <summary>ソート順</summary>
		public override int ViewPriority { get { return m_ro.ViewPriority; } }

		public override string IconUrl { get { return m_param.img_url; } }

	}
}
