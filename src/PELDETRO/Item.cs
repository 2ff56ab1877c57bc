/*
 * Wraps one item's master data (the use list row, plus the name row found by template id) with a
 * per-instance count and remaining daily uses. An Item is built either from a server item record
 * or from an id and a count. Every public constructor sets Index, Count and m_useCount first and
 * then calls Init, which resolves the display text from the template id. Later server responses
 * replace Count through the UpdateFrom overloads. The extension class sorts use types and
 * categories into gacha tickets and coach cards.
 */
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
	public class Item
	{
		/// <summary>
		/// Default remaining-use value for items not built from a server item record; because it is
		/// above zero, IsOneDayLimit stays false until UpdateFrom(RocUseItem) overwrites it.
		/// </summary>
		public const int USE_COUNT_INFINITY = 999;

		private RocItem m_ro;
		private Tm_item_use_list m_data;
		private Tm_item_use_name_list m_text;

		/// <summary>
		/// Remaining uses for today as sent by the server; TodayUseCount subtracts it from the
		/// daily limit, e.g. count_1day 3 and m_useCount 1 give 2 used today.
		/// </summary>
		private int m_useCount;

		/// <summary>
		/// Only this constructor keeps a server index and a real remaining-use count; the others
		/// set Index to -1 (or the gacha view priority) and use USE_COUNT_INFINITY.
		/// </summary>
		public Item(RocItem ro)
		{
			m_ro = ro;
			Index = m_ro.ItemIndex;
			Count = m_ro.ItemCount;
			m_useCount = m_ro.UseCount;

			Init(YTSParams.GetItemInfo(m_ro.ItemId));
		}

		public Item(int id)
			: this(id, 0)
		{
		}

		public Item(int id, int count)
		{
			Index = -1;
			Count = count;
			m_useCount = USE_COUNT_INFINITY;

			Init(YTSParams.GetItemInfo(id));
		}

		public Item(Tm_item_use_list data)
		{
			Index = -1;
			Count = 0;
			m_useCount = USE_COUNT_INFINITY;

			Init(data);
		}


		public Item(Tm_tutorial_present_list_list ro)
		{
			Index = -1;
			Count = ro.item_count;
			m_useCount = USE_COUNT_INFINITY;

			Init(YTSParams.GetItemInfo(ro.item_template_id));
        }

		public Item(RocItemGachaListItem ro)
		{
            // Index is filled from the gacha list view priority rather than from an inventory
            // slot.
            this.Index = ro.ViewPriority;
            this.Count = ro.ItemCount;
            this.m_useCount = USE_COUNT_INFINITY;

            this.Init(YTSParams.GetItemInfo(ro.ItemId));
		}

		/// <summary>
		/// Leaves every field at its default and does not call Init, so m_data and m_text stay null
		/// here.
		/// </summary>
		protected Item() { }	// for classes derived from this class
		
		public static string GetSpriteName(int itemID)
		{
			// Formats the template id as uppercase hex with a 0x prefix, e.g. 255 becomes "0xFF".
			return string.Format("0x{0:X}", itemID);
		}

		public int ID { get { return m_data.item_template_id; } }

		public int Index { get; private set; }

		public string Name
		{
			get
			{
				// For point items the name text is a format string and Count is inserted into it;
				// other categories return the text unchanged.
				if (Category == ItemCategory.Point)
				{
					return string.Format(m_text.item_use_name, Count);
				}
				else
				{
					return m_text.item_use_name;
				}
			}
		}

		// アイテム名に[x(１日制限数)]を追加する
		public string NameWithCount
		{
			get
			{
				// アイテム名に加算表示 シナリオ共通に変更されたため、アイテムのカテゴリがポイントの時のみ
				if (Category == ItemCategory.Point)
				{
					return string.Format(m_text.item_use_name, Count);
				}
				else
				{
					// Non-point items show the quantity only above one, e.g. a name "Ball" with
					// Count 3 yields "Ball x 3".
					if (Count > 1)
						return m_text.item_use_name + " x " + Count;
					else
						return m_text.item_use_name;
				}
			}
		}

		public string Description
		{
			get
			{
				// レイドモードで「SpECIAL POINT」の表示を「EVENTPOINT」に置換する処理を追加
				if (this.UseType == ItemUseType.SpUpMission)
				{
					// The SpUpMission text is a format string whose placeholder gets "EP" during a
					// raid event and "SP" otherwise.
					string str = (PELDETRO.Raid.RaidScreen.IsRaidEventTime == true) ? "EP" : "SP";

					return string.Format(m_text.item_use_text, str);
				}

				return m_text.item_use_text;
			}
		}
		
		public ItemUseType UseType { get; private set; }
		public ItemCategory Category { get; private set; }
		public int Count { get; private set; }
		public int CountMax { get { return m_data.item_count_max; } }
		/// <summary>
		/// True once Count has reached or passed the master maximum.
		/// </summary>
		public bool IsCountMax { get { return Count >= CountMax; } }
		public int Value0 { get { return m_data.item_value_0; } }
		public int Value1 { get { return m_data.item_value_1; } }

		public int SellPrice { get { return m_data.sale_value; } }
		public bool IsCanSell { get { return m_data.sale_value > 0; } }

		public int OneDayLimitCount { get { return m_data.count_1day; } }
		public bool IsHaveOneDayLimit { get { return m_data.count_1day > 0; } }

		/// <summary>
		/// A zero count_1day means no daily limit, so the item is limited only when a limit exists
		/// and no uses remain.
		/// </summary>
		public bool IsOneDayLimit { get { return IsHaveOneDayLimit && m_useCount <= 0; } }
		public int TodayUseCount { get { return m_data.count_1day - m_useCount; } }
		
		public int ViewPriority { get { return m_data.view_priority; } }
		public bool IsAlwaysDisp { get { return m_data.view_fix != 0; } }

		public bool IsCanReceiptAll { get { return m_data.is_get_all > 0; } }

		public string SpriteName { get { return GetSpriteName(this.ID); } }
		
		private void Init(Tm_item_use_list data)
		{
			// m_data must be assigned before the name lookup, because ID reads the template id
			// from it.
			m_data = data;
			UseType = (ItemUseType)m_data.item_use_type;
			Category = (ItemCategory)m_data.category;

			m_text = YTSParams.GetItemName(this.ID);
		}


		// メダルショップによる書き換え
		public void UpdateFrom(RocBuyMedalShop ro)
		{
			// A null response leaves Count untouched; otherwise the item's Count becomes the medal
			// total after the purchase.
			if (ro == null)
				return;

			this.Count = ro.NowMedal;
		}

		public void UpdateFrom(RocItem ro)
		{
			this.Count = ro.ItemCount;
		}

		public void UpdateFrom(RocUseItem ro)
		{
			// Only this overload also refreshes the remaining daily uses.
			this.Count = ro.ItemCount;
			this.m_useCount = ro.UseCount;
		}

		public void UpdateFrom(RocUpgradeCardByCoach ro)
		{
			this.Count = ro.TargetItemCount;
		}

		// CLimit
		public void UpdateFrom(RocLimitUpgradeBySv ro)
		{
			this.Count = ro.TargetItemCount;
		}
		public void UpdateFrom(RocSpecialUpgrade ro)
		{
			this.Count = ro.TargetItemCount;
		}

		public void UpdateFrom(RocReleaseSkill ro)
		{
			this.Count = ro.NowNumItem;
		}

		public void UpdateFrom(RocUpgradeSkillByCoach ro)
		{
			this.Count = ro.NowNumItem;
		}
	}

	public static class ItemExtension
	{
		public static bool IsGachaTicket(this ItemUseType type)
		{
			// True only for raw values 100 through 112 inclusive, e.g. 99 and 113 are false.
			if ((int)type < 100)
				return false;

			if ((int)type > 112)
				return false;

			return true;
		}

		public static GachaTicketType ToGachaChicket(this ItemUseType type)
		{
			// Maps each listed scout ticket use type to its ticket type; any other value returns
			// None.
			switch (type)
			{
				case ItemUseType.ScoutTicketPlatinum: return GachaTicketType.Platinum;
				case ItemUseType.ScoutTicketGold: return GachaTicketType.Gold;
				case ItemUseType.ScoutTicketSpecial1: return GachaTicketType.Special1;
				case ItemUseType.ScoutTicketSpecial2: return GachaTicketType.Special2;
				case ItemUseType.ScoutTicketSpecial3: return GachaTicketType.Special3;
				case ItemUseType.ScoutTicketSpecial4: return GachaTicketType.Special4;
				case ItemUseType.ScoutTicketSpecial5: return GachaTicketType.Special5;
				case ItemUseType.ScoutTicketSpecial6: return GachaTicketType.Special6;
				case ItemUseType.ScoutTicketSpecial7: return GachaTicketType.Special7;
				case ItemUseType.ScoutTicketSpecial8: return GachaTicketType.Special8;
				case ItemUseType.ScoutTicketSpecial9: return GachaTicketType.Special9;
				case ItemUseType.ScoutTicketSpecial10: return GachaTicketType.Special10;
				case ItemUseType.ScoutTicketSpecial11: return GachaTicketType.Special11;
			}

			return GachaTicketType.None;
		}

		public static bool IsKindCoach(this ItemCategory category)
		{
			// True for the plain, DX and skill coach card categories.
			return (category == ItemCategory.CoachCard || category == ItemCategory.CoachCardDX || category == ItemCategory.SkillCoachCard);
		}
	}
}
