/*
 * Parses gacha master tables from MessagePack rows. Each wrapper class hands its raw object array
 * to MsgPackHelper.ParseArrayList and keeps the returned rows in items. Each row class reads its
 * columns from obj strictly by position. Parse must run before any getter, since fields keep their
 * default values until then. Control rows also derive a per-rarity draw rate from seven integer
 * weights, while lineup rows expose most of their columns through read-only properties.
 */
namespace PELDETRO.Net
{
	/// <summary>ガチャ</summary>
	public class Tm_gacha_get_card_control : IMsgPack
	{
		public Tm_gacha_get_card_control_list[] items;

		public void Parse(object[] obj)
		{
			// items holds exactly what ParseArrayList returns for this row type; nothing here
			// filters, sorts or keys the rows.
			items = MsgPackHelper.ParseArrayList<Tm_gacha_get_card_control_list>(obj);
		}
	}

	public class Tm_gacha_get_card_control_list : IMsgPack, IValiditySettings
	{
		public int gacha_template_id;
		public int is_impossible;
		public int gacha_table_type;
		public int gacha_type;
		public int view_priority;
		public int get_card_count;
		public int use_value_type;
		public int use_value;
		public int first_value;
		public int use_ticket_type;
		public int use_ticket_count;
		public int bonus_template_id_0;
		public int bonus_template_id_1;
		public int bonus_template_id_2;
		public int get_players_n;
		public int get_players_r;
		public int get_players_g;
		public int get_players_s;
		public int get_players_ss;
		public int get_players_us;
		public int get_players_le;
		public int rarity_display;
		public ulong start_day;
		public ulong end_day;
		public ulong start_time;
		public ulong end_time;
		public int of_the_week;
		public int level_min;
		public int level_max;
		public string url;
		public string banner_url;

		/// <summary>
		/// Columns are read by fixed index 0 through 30, so obj needs at least 31 entries and the
		/// data's column order must match this sequence; a shorter array throws
		/// IndexOutOfRangeException partway through.
		/// </summary>
		public void Parse(object[] obj)
		{
			gacha_template_id = System.Convert.ToInt32(obj[0]);
			is_impossible = System.Convert.ToInt32(obj[1]);
			gacha_table_type = System.Convert.ToInt32(obj[2]);
			gacha_type = System.Convert.ToInt32(obj[3]);
			view_priority = System.Convert.ToInt32(obj[4]);
			get_card_count = System.Convert.ToInt32(obj[5]);
			use_value_type = System.Convert.ToInt32(obj[6]);
			use_value = System.Convert.ToInt32(obj[7]);
			first_value = System.Convert.ToInt32(obj[8]);
			use_ticket_type = System.Convert.ToInt32(obj[9]);
			use_ticket_count = System.Convert.ToInt32(obj[10]);
			bonus_template_id_0 = System.Convert.ToInt32(obj[11]);
			bonus_template_id_1 = System.Convert.ToInt32(obj[12]);
			bonus_template_id_2 = System.Convert.ToInt32(obj[13]);
			get_players_n = System.Convert.ToInt32(obj[14]);
			get_players_r = System.Convert.ToInt32(obj[15]);
			get_players_g = System.Convert.ToInt32(obj[16]);
			get_players_s = System.Convert.ToInt32(obj[17]);
			get_players_ss = System.Convert.ToInt32(obj[18]);
			get_players_us = System.Convert.ToInt32(obj[19]);
			get_players_le = System.Convert.ToInt32(obj[20]);
			rarity_display = System.Convert.ToInt32(obj[21]);
			// The four day and time columns are read as unsigned 64-bit values, so a negative cell
			// makes Convert.ToUInt64 throw OverflowException.
			start_day = System.Convert.ToUInt64(obj[22]);
			end_day = System.Convert.ToUInt64(obj[23]);
			start_time = System.Convert.ToUInt64(obj[24]);
			end_time = System.Convert.ToUInt64(obj[25]);
			of_the_week = System.Convert.ToInt32(obj[26]);
			level_min = System.Convert.ToInt32(obj[27]);
			level_max = System.Convert.ToInt32(obj[28]);
			// Strings arrive as raw bytes and are decoded as UTF-8; if the cell is not a byte
			// array, the as cast yields null and GetString throws ArgumentNullException.
			url = System.Text.Encoding.UTF8.GetString(obj[29] as byte[]);
			banner_url = System.Text.Encoding.UTF8.GetString(obj[30] as byte[]);
		}

		/// <summary>
		/// These properties return the raw fields unchanged, so IsImpossible stays an int flag and
		/// is not turned into a bool here.
		/// </summary>
		public int IsImpossible { get { return is_impossible; } }
		public ulong StartDay { get { return start_day; } }
		public ulong EndDay { get { return end_day; } }
		public ulong StartTime { get { return start_time; } }
		public ulong EndTime { get { return end_time; } }
		public int OfTheWeek { get { return of_the_week; } }
		public int MinLevel { get { return level_min; } }
		public int MaxLevel { get { return level_max; } }

		/// <summary>レアリティの排出率(0～1)</summary>
		public float GetRarityRate(CardRarityRaw r)
		{
			// Weights and rarities are matched by position, so both arrays must list rarities in
			// the same order; moving one entry without the other returns the wrong rate.
			int[] rates = { get_players_n, get_players_r, get_players_g, get_players_s, get_players_ss, get_players_us, get_players_le };
			CardRarityRaw[] rarities = { CardRarityRaw.Normal, CardRarityRaw.Regular, CardRarityRaw.Great, CardRarityRaw.Star, CardRarityRaw.SuperStar, CardRarityRaw.UltraStar, CardRarityRaw.Legend };
			int all = 0;
			foreach (int v in rates) {
				all += v;
			}
			int index = System.Array.IndexOf(rarities, r);
			// Returns the chosen weight divided by the sum of all seven, or 0 when r is not in the
			// list or the sum is not positive. For example, weights 70, 20, 10 and four zeros give
			// all = 100, so Regular yields 20 / 100 = 0.2 and Legend yields 0.
			return (index < 0 || all <= 0) ? 0f : (float)rates[index] / all;
		}
	}

	/// <summary>ガチャのラインナップ</summary>
	public class Tm_gacha_get_card_list : IMsgPack
	{
		public Tm_gacha_get_card_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_gacha_get_card_list_list>(obj);
		}
	}

	/// <summary>ガチャのラインナップの行 (Tm_stepup_gacha_get_card_list_N_list も同じ並び)</summary>
	public class Tm_gacha_get_card_list_list : IMsgPack, IGachaLineup
	{
		public int gacha_table_type;
		public ulong players_template_id;
		public int rarity;
		public int is_featured;
		public int special_effect_id;
		public int is_impossible;
		public ulong start_day;
		public ulong end_day;
		public ulong start_time;
		public ulong end_time;
		public int of_the_week;
		public int level_min;
		public int level_max;

		/// <summary>
		/// Reads thirteen columns at indices 0 through 12; the day and time columns use ToUInt64 as
		/// in the control rows, so they reject negative values.
		/// </summary>
		public void Parse(object[] obj)
		{
			gacha_table_type = System.Convert.ToInt32(obj[0]);
			players_template_id = System.Convert.ToUInt64(obj[1]);
			rarity = System.Convert.ToInt32(obj[2]);
			is_featured = System.Convert.ToInt32(obj[3]);
			special_effect_id = System.Convert.ToInt32(obj[4]);
			is_impossible = System.Convert.ToInt32(obj[5]);
			start_day = System.Convert.ToUInt64(obj[6]);
			end_day = System.Convert.ToUInt64(obj[7]);
			start_time = System.Convert.ToUInt64(obj[8]);
			end_time = System.Convert.ToUInt64(obj[9]);
			of_the_week = System.Convert.ToInt32(obj[10]);
			level_min = System.Convert.ToInt32(obj[11]);
			level_max = System.Convert.ToInt32(obj[12]);
		}

		public ulong PlayerTemplateID { get { return players_template_id; } }
		public int Rarity { get { return rarity; } }
		/// <summary>
		/// Any nonzero value counts as featured, so both 1 and 2 give true.
		/// </summary>
		public bool IsFeatured { get { return is_featured != 0; } }
		public int SpecialEffectID { get { return special_effect_id; } }
		public int IsImpossible { get { return is_impossible; } }
		public ulong StartDay { get { return start_day; } }
		public ulong EndDay { get { return end_day; } }
		public ulong StartTime { get { return start_time; } }
		public ulong EndTime { get { return end_time; } }
		public int OfTheWeek { get { return of_the_week; } }
		public int MinLevel { get { return level_min; } }
		public int MaxLevel { get { return level_max; } }
	}

	/// <summary>ガチャ演出の確率</summary>
	public class Tm_gacha_effect_probability : IMsgPack
	{
		public Tm_gacha_effect_probability_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_gacha_effect_probability_list>(obj);
		}
	}

	/// <summary>
	/// Each row holds a rarity id followed by two integer grade columns, read from indices 0 to 2.
	/// </summary>
	public class Tm_gacha_effect_probability_list : IMsgPack
	{
		public int rarity_id;
		public int grade_0;
		public int grade_1;

		public void Parse(object[] obj)
		{
			rarity_id = System.Convert.ToInt32(obj[0]);
			grade_0 = System.Convert.ToInt32(obj[1]);
			grade_1 = System.Convert.ToInt32(obj[2]);
		}
	}
}
