/*
 * Holds one row of step-up gacha control data decoded from a positional message array. It also
 * works out one rarity's share of the card pool from the per-rarity counts. Parse must run first,
 * because GetRarityRate reads the seven get_players_* counts that Parse fills from indexes 14 to
 * 20.
 */
using System;
using System.Text;

namespace PELDETRO.Net{
	public class Tm_stepup_gacha_get_card_control_list : IMsgPack{
		public int gacha_template_id;
		public int step_id;
		public int gacha_table_type;
		public int effect_id;
		public int get_card_count;
		public int retry_count;
		public int retry_value;
		public int retry_rare_flag;
		public int hold_flag;
		public int use_value;
		public int first_value;
		public int first_value_count;
		public int sp_case_value;
		public int no_stock_probability;
		/// <summary>
		/// The seven get_players_* counts are the weights that GetRarityRate divides by their sum.
		/// </summary>
		public int get_players_n;
		public int get_players_r;
		public int get_players_g;
		public int get_players_s;
		public int get_players_ss;
		public int get_players_us;
		public int get_players_le;
		/// <summary>
		/// The four bonus pairs are interleaved, id then value, at indexes 21 to 28.
		/// </summary>
		public int bonus_template_id_0;
		public int bonus_value_0;
		public int bonus_template_id_1;
		public int bonus_value_1;
		public int bonus_template_id_2;
		public int bonus_value_2;
		public int bonus_template_id_3;
		public int bonus_value_3;
		public int rarity_display;
		public int item_gacha_id;
		public string url;
		public string banner_url_0;
		public string banner_url_1;
		public string banner_url_2;
		public string banner_url_3;
		public string banner_url_4;
		public string banner_url_5;
		public string banner_url_6;
		public string banner_url_7;
		public string banner_url_8;
		public string banner_url_9;
		public string banner_url_10;
		public string banner_url_11;
		public string button_banner_url;
		public string attention_text;
		
		/// <summary>
		/// Reads each field by fixed position, so the array must keep this order and hold at least
		/// 46 elements; a shorter one throws IndexOutOfRangeException with the earlier fields
		/// already set.
		/// </summary>
		public void Parse(object[] obj){
			// Convert.ToInt32 accepts any boxed numeric type, throws OverflowException if the
			// value does not fit in an int, and turns null into 0.
			this.gacha_template_id = System.Convert.ToInt32(obj[0]);
			this.step_id = System.Convert.ToInt32(obj[1]);
			this.gacha_table_type = System.Convert.ToInt32(obj[2]);
			this.effect_id = System.Convert.ToInt32(obj[3]);
			this.get_card_count = System.Convert.ToInt32(obj[4]);
			this.retry_count = System.Convert.ToInt32(obj[5]);
			this.retry_value = System.Convert.ToInt32(obj[6]);
			this.retry_rare_flag = System.Convert.ToInt32(obj[7]);
			this.hold_flag = System.Convert.ToInt32(obj[8]);
			this.use_value = System.Convert.ToInt32(obj[9]);
			this.first_value = System.Convert.ToInt32(obj[10]);
			this.first_value_count = System.Convert.ToInt32(obj[11]);
			this.sp_case_value = System.Convert.ToInt32(obj[12]);
			this.no_stock_probability = System.Convert.ToInt32(obj[13]);
			this.get_players_n = System.Convert.ToInt32(obj[14]);
			this.get_players_r = System.Convert.ToInt32(obj[15]);
			this.get_players_g = System.Convert.ToInt32(obj[16]);
			this.get_players_s = System.Convert.ToInt32(obj[17]);
			this.get_players_ss = System.Convert.ToInt32(obj[18]);
			this.get_players_us = System.Convert.ToInt32(obj[19]);
			this.get_players_le = System.Convert.ToInt32(obj[20]);
			this.bonus_template_id_0 = System.Convert.ToInt32(obj[21]);
			this.bonus_value_0 = System.Convert.ToInt32(obj[22]);
			this.bonus_template_id_1 = System.Convert.ToInt32(obj[23]);
			this.bonus_value_1 = System.Convert.ToInt32(obj[24]);
			this.bonus_template_id_2 = System.Convert.ToInt32(obj[25]);
			this.bonus_value_2 = System.Convert.ToInt32(obj[26]);
			this.bonus_template_id_3 = System.Convert.ToInt32(obj[27]);
			this.bonus_value_3 = System.Convert.ToInt32(obj[28]);
			this.rarity_display = System.Convert.ToInt32(obj[29]);
			this.item_gacha_id = System.Convert.ToInt32(obj[30]);
			// Strings arrive as raw UTF-8 bytes; an element that is not a byte[] becomes null
			// through the as cast, and GetString then throws ArgumentNullException.
			this.url = System.Text.Encoding.UTF8.GetString(obj[31] as byte[]);
			this.banner_url_0 = System.Text.Encoding.UTF8.GetString(obj[32] as byte[]);
			this.banner_url_1 = System.Text.Encoding.UTF8.GetString(obj[33] as byte[]);
			this.banner_url_2 = System.Text.Encoding.UTF8.GetString(obj[34] as byte[]);
			this.banner_url_3 = System.Text.Encoding.UTF8.GetString(obj[35] as byte[]);
			this.banner_url_4 = System.Text.Encoding.UTF8.GetString(obj[36] as byte[]);
			this.banner_url_5 = System.Text.Encoding.UTF8.GetString(obj[37] as byte[]);
			this.banner_url_6 = System.Text.Encoding.UTF8.GetString(obj[38] as byte[]);
			this.banner_url_7 = System.Text.Encoding.UTF8.GetString(obj[39] as byte[]);
			this.banner_url_8 = System.Text.Encoding.UTF8.GetString(obj[40] as byte[]);
			this.banner_url_9 = System.Text.Encoding.UTF8.GetString(obj[41] as byte[]);
			this.banner_url_10 = System.Text.Encoding.UTF8.GetString(obj[42] as byte[]);
			this.banner_url_11 = System.Text.Encoding.UTF8.GetString(obj[43] as byte[]);
			this.button_banner_url = System.Text.Encoding.UTF8.GetString(obj[44] as byte[]);
			this.attention_text = System.Text.Encoding.UTF8.GetString(obj[45] as byte[]);
		}
		
		/// <summary>
		/// Returns the fraction of the seven get_players_* counts that belongs to rarity r.
		/// </summary>
		public float GetRarityRate(CardRarityRaw r) {
			// The denominator is the sum of all seven rarities, whichever rarity is asked for.
			var all = get_players_n + get_players_r + get_players_g + get_players_s + get_players_ss + get_players_us + get_players_le;
			var it = 0;

			// A value outside these seven cases leaves it at 0, so the rate is 0.
			switch (r){
				case CardRarityRaw.Normal:
					it = get_players_n;
					break;
				case CardRarityRaw.Regular:
					it = get_players_r;
					break;
				case CardRarityRaw.Great:
					it = get_players_g;
					break;
				case CardRarityRaw.Star:
					it = get_players_s;
					break;
				case CardRarityRaw.SuperStar:
					it = get_players_ss;
					break;
				case CardRarityRaw.UltraStar:
					it = get_players_us;
					break;
				case CardRarityRaw.Legend:
					it = get_players_le;
					break;
			}

			// The float cast makes this a floating division rather than an integer one, which
			// would truncate to 0. Example: n=50, r=30, g=20 and the rest 0 give all=100, so
			// Regular returns 30/100 = 0.3. If all is 0 the result is NaN or infinity.
			return (float)it / all;
		}
	}
}
