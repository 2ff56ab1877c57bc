/*
 * Turns master-table payloads that arrive as positional object arrays into typed C# records. Each
 * row class copies array cells into fields by fixed index: Convert.ToInt32 or Convert.ToUInt64 for
 * numbers, and UTF-8 decoding of byte arrays for text. Each wrapper class passes the outer payload
 * to MsgPackHelper.ParseArrayList with its row type and keeps the result in items. The box gacha
 * row has no wrapper here. Two row classes add behaviour on top of parsing: the challenge
 * item-control row reports its validity window through IValiditySettings, and the digest-control
 * row turns its comma-separated text columns into integers and looks up a card in the current
 * user's card list.
 */
using System;
using System.Collections.Generic;
using PELDETRO.Net;

namespace PELDETRO.Net
{
	/*
	 * ボックスガチャ管理テーブル
	 */
	public class Tm_box_gacha_management_list : IMsgPack
	{
		/// <summary>
		/// Fields are laid out in the same order as the columns Parse reads, indices 0 to 31, so a
		/// new column has to be added to both lists at the same position.
		/// </summary>
		public int version;
		public int is_impossible;
		public int gacha_special_table_type;
		public int reset_count;
		public int reset_type;
		public int group_players_n;
		public int group_players_r;
		public int group_players_g;
		public int group_players_s;
		public int group_players_ss;
		public int group_players_us;
		public int group_players_le;
		public int group_coach_n;
		public int group_coach_r;
		public int group_coach_sr;
		public int stock_players_n;
		public int stock_players_r;
		public int stock_players_g;
		public int stock_players_s;
		public int stock_players_ss;
		public int stock_players_us;
		public int stock_players_le;
		public int stock_coach_n;
		public int stock_coach_r;
		public int stock_coach_sr;
		public int item_template_id;
		public int exchange_get_card_count;
		public int exchange_use_value_type;
		public int exchange_use_value;
		public string url;
		public string banner_url;
		public int is_design_old;

		public Tm_box_gacha_management_list () {
		}

		/// <summary>
		/// Each field is read from a fixed index, so the server's column order is the contract. A
		/// shorter array throws IndexOutOfRangeException. A null cell becomes 0 through
		/// Convert.ToInt32. A number outside the int range throws OverflowException.
		/// </summary>
		public void Parse (object[] obj)
		{
			version = Convert.ToInt32 (obj [0]);
			is_impossible = Convert.ToInt32 (obj [1]);
			gacha_special_table_type = Convert.ToInt32 (obj [2]);
			reset_count = Convert.ToInt32 (obj [3]);
			reset_type = Convert.ToInt32 (obj [4]);
			// The group columns (5 to 14) and the stock columns (15 to 24) list the same ten keys
			// in the same order: players n, r, g, s, ss, us, le, then coach n, r, sr. Adding 10 to
			// a group index gives the matching stock index, for example group_players_n at 5 and
			// stock_players_n at 15.
			group_players_n = Convert.ToInt32 (obj [5]);
			group_players_r = Convert.ToInt32 (obj [6]);
			group_players_g = Convert.ToInt32 (obj [7]);
			group_players_s = Convert.ToInt32 (obj [8]);
			group_players_ss = Convert.ToInt32 (obj [9]);
			group_players_us = Convert.ToInt32 (obj [10]);
			group_players_le = Convert.ToInt32 (obj [11]);
			group_coach_n = Convert.ToInt32 (obj [12]);
			group_coach_r = Convert.ToInt32 (obj [13]);
			group_coach_sr = Convert.ToInt32 (obj [14]);
			stock_players_n = Convert.ToInt32 (obj [15]);
			stock_players_r = Convert.ToInt32 (obj [16]);
			stock_players_g = Convert.ToInt32 (obj [17]);
			stock_players_s = Convert.ToInt32 (obj [18]);
			stock_players_ss = Convert.ToInt32 (obj [19]);
			stock_players_us = Convert.ToInt32 (obj [20]);
			stock_players_le = Convert.ToInt32 (obj [21]);
			stock_coach_n = Convert.ToInt32 (obj [22]);
			stock_coach_r = Convert.ToInt32 (obj [23]);
			stock_coach_sr = Convert.ToInt32 (obj [24]);
			item_template_id = Convert.ToInt32 (obj [25]);
			exchange_get_card_count = Convert.ToInt32 (obj [26]);
			exchange_use_value_type = Convert.ToInt32 (obj [27]);
			exchange_use_value = Convert.ToInt32 (obj [28]);
			// The as cast yields null when the cell is not a byte array, and Encoding.GetString
			// throws ArgumentNullException on null. Text columns here and in the other rows must
			// therefore arrive as raw bytes, not as already decoded strings.
			url = System.Text.Encoding.UTF8.GetString (obj [29] as byte[]);
			banner_url = System.Text.Encoding.UTF8.GetString (obj [30] as byte[]);
			// The last column, 31, follows the two text columns, so this row mixes numeric and
			// text cells rather than putting all text at the end.
			is_design_old = Convert.ToInt32 (obj [31]);
		}
	}
	
	/*
	 * カウンセラー引く回数課金額テーブル
	 */
	public class Tm_challenge_cost_control : IMsgPack
	{
		/// <summary>
		/// Holds the parsed rows after Parse runs. Before that it is null, because the constructor
		/// assigns nothing.
		/// </summary>
		public Tm_challenge_cost_control_list[] items;

		public Tm_challenge_cost_control () {
		}

		public void Parse (object[] obj)
		{
			// The whole payload goes to the helper in one call. Every wrapper class in this file
			// uses this same single line and differs only in the row type argument.
			items = MsgPackHelper.ParseArrayList<Tm_challenge_cost_control_list> (obj);
		}
	}

	public class Tm_challenge_cost_control_list : IMsgPack
	{
		public int ab_explosion_id;
		public int challenge_number;
		public int use_value_yp;
		public int use_value_special_guidance_tickets;
		public int use_value_yc_mission;
		public int use_value_yc_ab_explosion;

		public Tm_challenge_cost_control_list () {
		}

		/// <summary>
		/// Six numeric columns, 0 to 5. The four use_value columns sit at the end, after the two
		/// key-like columns ab_explosion_id and challenge_number.
		/// </summary>
		public void Parse (object[] obj)
		{
			ab_explosion_id = Convert.ToInt32 (obj [0]);
			challenge_number = Convert.ToInt32 (obj [1]);
			use_value_yp = Convert.ToInt32 (obj [2]);
			use_value_special_guidance_tickets = Convert.ToInt32 (obj [3]);
			use_value_yc_mission = Convert.ToInt32 (obj [4]);
			use_value_yc_ab_explosion = Convert.ToInt32 (obj [5]);
		}
	}

	/*
	 * カウンセラー引く回数管理テーブル
	 */
	public class Tm_challenge_use_item_control : IMsgPack
	{
		public Tm_challenge_use_item_control_list[] items;
		
		public Tm_challenge_use_item_control () {
		}
		
		public void Parse (object[] obj)
		{
			// Same wrapper pattern as the cost table, with the IValiditySettings-aware row type as
			// the type argument.
			items = MsgPackHelper.ParseArrayList<Tm_challenge_use_item_control_list> (obj);
		}
	}
	
	/// <summary>
	/// Beyond plain parsing, this row serves its time window and weekday through the
	/// IValiditySettings properties below.
	/// </summary>
	public class Tm_challenge_use_item_control_list : IMsgPack, IValiditySettings
	{
		public int rarity;
		public int challenge_number;
		public int count;
		/// <summary>
		/// The day and time bounds are kept as unsigned 64-bit values, unlike the int columns
		/// around them.
		/// </summary>
		public UInt64 start_day;
		public UInt64 end_day;
		public int of_the_week;
		public UInt64 start_time;
		public UInt64 end_time;
		public int execution_priority;
		
		public Tm_challenge_use_item_control_list () {
		}
		
		/// <summary>
		/// Nine columns, 0 to 8. Columns 3, 4, 6 and 7 go through Convert.ToUInt64, which throws
		/// OverflowException for a negative number, so these cells must be zero or positive.
		/// </summary>
		public void Parse (object[] obj)
		{
			rarity = Convert.ToInt32 (obj [0]);
			challenge_number = Convert.ToInt32 (obj [1]);
			count = Convert.ToInt32 (obj [2]);
			start_day = Convert.ToUInt64 (obj [3]);
			end_day = Convert.ToUInt64 (obj [4]);
			of_the_week = Convert.ToInt32 (obj [5]);
			start_time = Convert.ToUInt64 (obj [6]);
			end_time = Convert.ToUInt64 (obj [7]);
			execution_priority = Convert.ToInt32 (obj [8]);
		}
		
		/// <summary>
		/// This table has no column for this value, so every row reports 0.
		/// </summary>
		public int IsImpossible {
			get {
				return 0;
			}
		}
		/// <summary>
		/// These getters return the parsed fields unchanged, with no conversion or range check, so
		/// the interface sees exactly the values Parse stored.
		/// </summary>
		public UInt64 StartDay {
			get {
				return start_day;
			}
		}
		public UInt64 EndDay {
			get {
				return end_day;
			}
		}
		public UInt64 StartTime {
			get {
				return start_time;
			}
		}
		public UInt64 EndTime {
			get {
				return end_time;
			}
		}
		public int OfTheWeek {
			get {
				return of_the_week;
			}
		}
		/// <summary>
		/// Like IsImpossible, MinLevel and MaxLevel have no backing column and return 0 for every
		/// row.
		/// </summary>
		public int MinLevel {
			get {
				return 0;
			}
		}
		public int MaxLevel {
			get {
				return 0;
			}
		}
	}

	/*
	 * チア点に加算する応援グッズリストテーブル
	 */
	public class Tm_cheer_point_use_item_list : IMsgPack
	{
		public Tm_cheer_point_use_item_list_list[] items;

		public Tm_cheer_point_use_item_list () {
		}

		public void Parse (object[] obj)
		{
			// Same wrapper pattern, with the two-column cheer item row as the type argument.
			items = MsgPackHelper.ParseArrayList<Tm_cheer_point_use_item_list_list> (obj);
		}
	}

	public class Tm_cheer_point_use_item_list_list : IMsgPack
	{
		public int item_template_id;
		public int use_cheer_point;

		public Tm_cheer_point_use_item_list_list () {
		}

		/// <summary>
		/// Two numeric columns: index 0 to item_template_id and index 1 to use_cheer_point.
		/// </summary>
		public void Parse (object[] obj)
		{
			item_template_id = Convert.ToInt32 (obj [0]);
			use_cheer_point = Convert.ToInt32 (obj [1]);
		}
	}

	/*
	 * クラス名のレンジテーブル
	 */
	public class Tm_class_name : IMsgPack
	{
		public Tm_class_name_list[] items;

		public Tm_class_name () {
		}

		public void Parse (object[] obj)
		{
			// Same wrapper pattern, with the id-and-name row as the type argument.
			items = MsgPackHelper.ParseArrayList<Tm_class_name_list> (obj);
		}
	}

	public class Tm_class_name_list : IMsgPack
	{
		public int class_id;
		public string class_name;

		public Tm_class_name_list () {
		}

		/// <summary>
		/// Column 0 is numeric and column 1 is UTF-8 text, so a class_name cell that is not a byte
		/// array throws ArgumentNullException during decoding.
		/// </summary>
		public void Parse (object[] obj)
		{
			class_id = Convert.ToInt32 (obj [0]);
			class_name = System.Text.Encoding.UTF8.GetString (obj [1] as byte[]);
		}
	}

	/*
	 * 能力上昇数式
	 */
	public class Tm_compose_card_calc : IMsgPack
	{
		public Tm_compose_card_calc_list[] items;

		public Tm_compose_card_calc () {
		}

		public void Parse (object[] obj)
		{
			// Same wrapper pattern, with the 88-column formula row as the type argument.
			items = MsgPackHelper.ParseArrayList<Tm_compose_card_calc_list> (obj);
		}
	}

	/// <summary>
	/// One row of this class carries every formula constant in its table: 88 int fields grouped by
	/// purpose (exp, point, max_point, max_count, evolution), each group keyed by rarity.
	/// </summary>
	public class Tm_compose_card_calc_list : IMsgPack
	{
		public int exp_standard_players_n;
		public int exp_rate_lv_players_n;
		public int exp_rate_skill_players_n;
		public int exp_standard_players_r;
		public int exp_rate_lv_players_r;
		public int exp_rate_skill_players_r;
		public int exp_standard_players_g;
		public int exp_rate_lv_players_g;
		public int exp_rate_skill_players_g;
		public int exp_standard_players_s;
		public int exp_rate_lv_players_s;
		public int exp_rate_skill_players_s;
		public int exp_standard_players_ss;
		public int exp_rate_lv_players_ss;
		public int exp_rate_skill_players_ss;
		public int exp_standard_players_us;
		public int exp_rate_lv_players_us;
		public int exp_rate_skill_players_us;
		public int exp_standard_players_le;
		public int exp_rate_lv_players_le;
		public int exp_rate_skill_players_le;
		public int exp_standard_coach_n;
		public int exp_standard_coach_r;
		public int exp_standard_coach_sr;
		public int exp_players_coefficient;
		public int exp_coach_coefficient;
		public int point_standard_players_n;
		public int point_standard_players_r;
		public int point_standard_players_g;
		public int point_standard_players_s;
		public int point_standard_players_ss;
		public int point_standard_players_us;
		public int point_standard_players_le;
		public int point_standard_coach_n;
		public int point_standard_coach_r;
		public int point_standard_coach_sr;
		public int point_players_coefficient;
		public int point_coach_coefficient;
		public int max_point_standard_players_n;
		public int max_point_standard_players_r;
		public int max_point_standard_players_g;
		public int max_point_standard_players_s;
		public int max_point_standard_players_ss;
		public int max_point_standard_players_us;
		public int max_point_standard_players_le;
		public int max_point_standard_players_us2;
		public int max_point_standard_players_us3;
		public int max_point_standard_players_le2;
		public int max_point_standard_manager_n;
		public int max_point_standard_manager_le;
		public int max_point_standard_manager_le2;
		public int max_point_players_coefficient;
		public int max_point_manager_coefficient;
		public int max_count_manager_players_n;
		public int max_count_manager_players_r;
		public int max_count_manager_players_g;
		public int max_count_manager_players_s;
		public int max_count_manager_players_ss;
		public int max_count_manager_players_us;
		public int max_count_manager_players_le;
		public int max_count_manager_players_us2;
		public int max_count_manager_players_us3;
		public int max_count_manager_players_le2;
		public int evolution_point_standard_players_n;
		public int evolution_point_standard_players_r;
		public int evolution_point_standard_players_g;
		public int evolution_point_standard_players_s;
		public int evolution_point_standard_players_ss;
		public int evolution_point_standard_players_us;
		public int evolution_point_players_coefficient;
		public int evolution_count_manager_players_n;
		public int evolution_count_manager_players_r;
		public int evolution_count_manager_players_g;
		public int evolution_count_manager_players_s;
		public int evolution_count_manager_players_ss;
		public int evolution_count_manager_players_us;
		public int evolution_lv_maximum_players_n;
		public int evolution_lv_maximum_players_r;
		public int evolution_lv_maximum_players_g;
		public int evolution_lv_maximum_players_s;
		public int evolution_lv_maximum_players_ss;
		public int evolution_lv_maximum_players_us;
		public int evolution_max_lv_maximum_players_n;
		public int evolution_max_lv_maximum_players_r;
		public int evolution_max_lv_maximum_players_g;
		public int evolution_max_lv_maximum_players_s;
		public int evolution_max_lv_maximum_players_ss;
		public int evolution_max_lv_maximum_players_us;

		public Tm_compose_card_calc_list () {
		}

		/// <summary>
		/// Reads indices 0 to 87 in declaration order. Exp takes 0 to 25, three columns per player
		/// rarity and then single coach columns. Point takes 26 to 37, max point 38 to 52, max
		/// count 53 to 62, and the evolution groups 63 to 87.
		/// </summary>
		public void Parse (object[] obj)
		{
			// Player rarities in the exp group use three columns each (standard, rate_lv,
			// rate_skill). For example, rarity r occupies 3, 4 and 5, and rarity le occupies 18,
			// 19 and 20.
			exp_standard_players_n = Convert.ToInt32 (obj [0]);
			exp_rate_lv_players_n = Convert.ToInt32 (obj [1]);
			exp_rate_skill_players_n = Convert.ToInt32 (obj [2]);
			exp_standard_players_r = Convert.ToInt32 (obj [3]);
			exp_rate_lv_players_r = Convert.ToInt32 (obj [4]);
			exp_rate_skill_players_r = Convert.ToInt32 (obj [5]);
			exp_standard_players_g = Convert.ToInt32 (obj [6]);
			exp_rate_lv_players_g = Convert.ToInt32 (obj [7]);
			exp_rate_skill_players_g = Convert.ToInt32 (obj [8]);
			exp_standard_players_s = Convert.ToInt32 (obj [9]);
			exp_rate_lv_players_s = Convert.ToInt32 (obj [10]);
			exp_rate_skill_players_s = Convert.ToInt32 (obj [11]);
			exp_standard_players_ss = Convert.ToInt32 (obj [12]);
			exp_rate_lv_players_ss = Convert.ToInt32 (obj [13]);
			exp_rate_skill_players_ss = Convert.ToInt32 (obj [14]);
			exp_standard_players_us = Convert.ToInt32 (obj [15]);
			exp_rate_lv_players_us = Convert.ToInt32 (obj [16]);
			exp_rate_skill_players_us = Convert.ToInt32 (obj [17]);
			exp_standard_players_le = Convert.ToInt32 (obj [18]);
			exp_rate_lv_players_le = Convert.ToInt32 (obj [19]);
			exp_rate_skill_players_le = Convert.ToInt32 (obj [20]);
			// The coach rarities have only a standard column, so the coach part of the exp group
			// is three columns (21 to 23), followed by the two coefficients at 24 and 25.
			exp_standard_coach_n = Convert.ToInt32 (obj [21]);
			exp_standard_coach_r = Convert.ToInt32 (obj [22]);
			exp_standard_coach_sr = Convert.ToInt32 (obj [23]);
			exp_players_coefficient = Convert.ToInt32 (obj [24]);
			exp_coach_coefficient = Convert.ToInt32 (obj [25]);
			point_standard_players_n = Convert.ToInt32 (obj [26]);
			point_standard_players_r = Convert.ToInt32 (obj [27]);
			point_standard_players_g = Convert.ToInt32 (obj [28]);
			point_standard_players_s = Convert.ToInt32 (obj [29]);
			point_standard_players_ss = Convert.ToInt32 (obj [30]);
			point_standard_players_us = Convert.ToInt32 (obj [31]);
			point_standard_players_le = Convert.ToInt32 (obj [32]);
			point_standard_coach_n = Convert.ToInt32 (obj [33]);
			point_standard_coach_r = Convert.ToInt32 (obj [34]);
			point_standard_coach_sr = Convert.ToInt32 (obj [35]);
			point_players_coefficient = Convert.ToInt32 (obj [36]);
			point_coach_coefficient = Convert.ToInt32 (obj [37]);
			// The max_point players block is ten columns wide (38 to 47), not seven, because it
			// adds us2, us3 and le2 after le. The manager columns therefore begin at 48, not 45.
			max_point_standard_players_n = Convert.ToInt32 (obj [38]);
			max_point_standard_players_r = Convert.ToInt32 (obj [39]);
			max_point_standard_players_g = Convert.ToInt32 (obj [40]);
			max_point_standard_players_s = Convert.ToInt32 (obj [41]);
			max_point_standard_players_ss = Convert.ToInt32 (obj [42]);
			max_point_standard_players_us = Convert.ToInt32 (obj [43]);
			max_point_standard_players_le = Convert.ToInt32 (obj [44]);
			max_point_standard_players_us2 = Convert.ToInt32 (obj [45]);
			max_point_standard_players_us3 = Convert.ToInt32 (obj [46]);
			max_point_standard_players_le2 = Convert.ToInt32 (obj [47]);
			max_point_standard_manager_n = Convert.ToInt32 (obj [48]);
			max_point_standard_manager_le = Convert.ToInt32 (obj [49]);
			max_point_standard_manager_le2 = Convert.ToInt32 (obj [50]);
			max_point_players_coefficient = Convert.ToInt32 (obj [51]);
			max_point_manager_coefficient = Convert.ToInt32 (obj [52]);
			// max_count uses the same ten player keys as max_point, including us2, us3 and le2,
			// across 53 to 62. The two blocks line up with an offset of 15 (38 to 53).
			max_count_manager_players_n = Convert.ToInt32 (obj [53]);
			max_count_manager_players_r = Convert.ToInt32 (obj [54]);
			max_count_manager_players_g = Convert.ToInt32 (obj [55]);
			max_count_manager_players_s = Convert.ToInt32 (obj [56]);
			max_count_manager_players_ss = Convert.ToInt32 (obj [57]);
			max_count_manager_players_us = Convert.ToInt32 (obj [58]);
			max_count_manager_players_le = Convert.ToInt32 (obj [59]);
			max_count_manager_players_us2 = Convert.ToInt32 (obj [60]);
			max_count_manager_players_us3 = Convert.ToInt32 (obj [61]);
			max_count_manager_players_le2 = Convert.ToInt32 (obj [62]);
			// The evolution groups cover only six player rarities, n to us, with no le. The points
			// sit at 63 to 68, then one coefficient at 69, then counts at 70 to 75.
			evolution_point_standard_players_n = Convert.ToInt32 (obj [63]);
			evolution_point_standard_players_r = Convert.ToInt32 (obj [64]);
			evolution_point_standard_players_g = Convert.ToInt32 (obj [65]);
			evolution_point_standard_players_s = Convert.ToInt32 (obj [66]);
			evolution_point_standard_players_ss = Convert.ToInt32 (obj [67]);
			evolution_point_standard_players_us = Convert.ToInt32 (obj [68]);
			evolution_point_players_coefficient = Convert.ToInt32 (obj [69]);
			evolution_count_manager_players_n = Convert.ToInt32 (obj [70]);
			evolution_count_manager_players_r = Convert.ToInt32 (obj [71]);
			evolution_count_manager_players_g = Convert.ToInt32 (obj [72]);
			evolution_count_manager_players_s = Convert.ToInt32 (obj [73]);
			evolution_count_manager_players_ss = Convert.ToInt32 (obj [74]);
			evolution_count_manager_players_us = Convert.ToInt32 (obj [75]);
			// The two level-maximum blocks are six columns each, at 76 to 81 and 82 to 87. The
			// final index, 87, makes 88 cells the minimum row length.
			evolution_lv_maximum_players_n = Convert.ToInt32 (obj [76]);
			evolution_lv_maximum_players_r = Convert.ToInt32 (obj [77]);
			evolution_lv_maximum_players_g = Convert.ToInt32 (obj [78]);
			evolution_lv_maximum_players_s = Convert.ToInt32 (obj [79]);
			evolution_lv_maximum_players_ss = Convert.ToInt32 (obj [80]);
			evolution_lv_maximum_players_us = Convert.ToInt32 (obj [81]);
			evolution_max_lv_maximum_players_n = Convert.ToInt32 (obj [82]);
			evolution_max_lv_maximum_players_r = Convert.ToInt32 (obj [83]);
			evolution_max_lv_maximum_players_g = Convert.ToInt32 (obj [84]);
			evolution_max_lv_maximum_players_s = Convert.ToInt32 (obj [85]);
			evolution_max_lv_maximum_players_ss = Convert.ToInt32 (obj [86]);
			evolution_max_lv_maximum_players_us = Convert.ToInt32 (obj [87]);
		}
	}

	/*
	 * 合成可否判定テーブル
	 */
	public class Tm_compose_error_condition : IMsgPack
	{
		public Tm_compose_error_condition_list[] items;

		public Tm_compose_error_condition () {
		}

		public void Parse (object[] obj)
		{
			// Same wrapper pattern, with the three-column condition row as the type argument.
			items = MsgPackHelper.ParseArrayList<Tm_compose_error_condition_list> (obj);
		}
	}

	public class Tm_compose_error_condition_list : IMsgPack
	{
		public int condition_id;
		public int evolution_type;
		public int view_priority;

		public Tm_compose_error_condition_list () {
		}

		/// <summary>
		/// Three numeric columns, 0 to 2, in field order.
		/// </summary>
		public void Parse (object[] obj)
		{
			condition_id = Convert.ToInt32 (obj [0]);
			evolution_type = Convert.ToInt32 (obj [1]);
			view_priority = Convert.ToInt32 (obj [2]);
		}
	}

	/*
	 * 特殊能力上昇数式
	 */
	public class Tm_compose_skill_calc : IMsgPack
	{
		public Tm_compose_skill_calc_list[] items;

		public Tm_compose_skill_calc () {
		}

		public void Parse (object[] obj)
		{
			// Same wrapper pattern, with the 35-column skill formula row as the type argument.
			items = MsgPackHelper.ParseArrayList<Tm_compose_skill_calc_list> (obj);
		}
	}

	public class Tm_compose_skill_calc_list : IMsgPack
	{
		public int initiation_point_skill_rank_d;
		public int initiation_point_skill_rank_c;
		public int initiation_point_skill_rank_b;
		public int initiation_point_skill_rank_a;
		public int initiation_point_skill_rank_s;
		public int initiation_point_skill_rank_ss;
		public int initiation_point_skill_rank_coefficient;
		public int initiation_point_skill_lv_d;
		public int initiation_point_skill_lv_c;
		public int initiation_point_skill_lv_b;
		public int initiation_point_skill_lv_a;
		public int initiation_point_skill_lv_s;
		public int initiation_point_skill_lv_ss;
		public int initiation_point_skill_lv_coefficient;
		public int strength_point_skill_rank_d;
		public int strength_point_skill_rank_c;
		public int strength_point_skill_rank_b;
		public int strength_point_skill_rank_a;
		public int strength_point_skill_rank_s;
		public int strength_point_skill_rank_ss;
		public int strength_point_skill_rank_coefficient;
		public int strength_point_skill_lv_d;
		public int strength_point_skill_lv_c;
		public int strength_point_skill_lv_b;
		public int strength_point_skill_lv_a;
		public int strength_point_skill_lv_s;
		public int strength_point_skill_lv_ss;
		public int strength_point_skill_lv_coefficient;
		public int strength_point_skill_rank_coach_d;
		public int strength_point_skill_rank_coach_c;
		public int strength_point_skill_rank_coach_b;
		public int strength_point_skill_rank_coach_a;
		public int strength_point_skill_rank_coach_s;
		public int strength_point_skill_rank_coach_ss;
		public int strength_point_skill_rank_coach_coefficient;

		public Tm_compose_skill_calc_list () {
		}

		/// <summary>
		/// Reads 35 columns as five blocks of seven. Each block has six rank keys (d, c, b, a, s,
		/// ss) followed by its coefficient: initiation rank at 0 to 6, initiation lv at 7 to 13,
		/// strength rank at 14 to 20, strength lv at 21 to 27, and coach strength rank at 28 to 34.
		/// </summary>
		public void Parse (object[] obj)
		{
			initiation_point_skill_rank_d = Convert.ToInt32 (obj [0]);
			initiation_point_skill_rank_c = Convert.ToInt32 (obj [1]);
			initiation_point_skill_rank_b = Convert.ToInt32 (obj [2]);
			initiation_point_skill_rank_a = Convert.ToInt32 (obj [3]);
			initiation_point_skill_rank_s = Convert.ToInt32 (obj [4]);
			initiation_point_skill_rank_ss = Convert.ToInt32 (obj [5]);
			initiation_point_skill_rank_coefficient = Convert.ToInt32 (obj [6]);
			initiation_point_skill_lv_d = Convert.ToInt32 (obj [7]);
			initiation_point_skill_lv_c = Convert.ToInt32 (obj [8]);
			initiation_point_skill_lv_b = Convert.ToInt32 (obj [9]);
			initiation_point_skill_lv_a = Convert.ToInt32 (obj [10]);
			initiation_point_skill_lv_s = Convert.ToInt32 (obj [11]);
			initiation_point_skill_lv_ss = Convert.ToInt32 (obj [12]);
			initiation_point_skill_lv_coefficient = Convert.ToInt32 (obj [13]);
			strength_point_skill_rank_d = Convert.ToInt32 (obj [14]);
			strength_point_skill_rank_c = Convert.ToInt32 (obj [15]);
			strength_point_skill_rank_b = Convert.ToInt32 (obj [16]);
			strength_point_skill_rank_a = Convert.ToInt32 (obj [17]);
			strength_point_skill_rank_s = Convert.ToInt32 (obj [18]);
			strength_point_skill_rank_ss = Convert.ToInt32 (obj [19]);
			strength_point_skill_rank_coefficient = Convert.ToInt32 (obj [20]);
			strength_point_skill_lv_d = Convert.ToInt32 (obj [21]);
			strength_point_skill_lv_c = Convert.ToInt32 (obj [22]);
			strength_point_skill_lv_b = Convert.ToInt32 (obj [23]);
			strength_point_skill_lv_a = Convert.ToInt32 (obj [24]);
			strength_point_skill_lv_s = Convert.ToInt32 (obj [25]);
			strength_point_skill_lv_ss = Convert.ToInt32 (obj [26]);
			strength_point_skill_lv_coefficient = Convert.ToInt32 (obj [27]);
			strength_point_skill_rank_coach_d = Convert.ToInt32 (obj [28]);
			strength_point_skill_rank_coach_c = Convert.ToInt32 (obj [29]);
			strength_point_skill_rank_coach_b = Convert.ToInt32 (obj [30]);
			strength_point_skill_rank_coach_a = Convert.ToInt32 (obj [31]);
			strength_point_skill_rank_coach_s = Convert.ToInt32 (obj [32]);
			strength_point_skill_rank_coach_ss = Convert.ToInt32 (obj [33]);
			strength_point_skill_rank_coach_coefficient = Convert.ToInt32 (obj [34]);
		}
	}

	/*
	 * 試合結果演出
	 */
	public class Tm_digest_control : IMsgPack
	{
		public Tm_digest_control_list[] items;

		public Tm_digest_control () {
		}

		public void Parse (object[] obj)
		{
			// Same wrapper pattern, with the digest-control row type as the type argument.
			items = MsgPackHelper.ParseArrayList<Tm_digest_control_list> (obj);
		}
	}

	public class Tm_digest_control_list : IMsgPack
	{
		public int digest_id;
		public UInt64 secretary_card_id;
		public int secretary_condition;
		public string secretary_skill;
		public int my_condition;
		public string my_skill;
		public int my_player_index;
		public int ining_number;
		public int scene_id;
		public string ball_count;
		public string runner;
		public string score_change;

		public Tm_digest_control_list () {
		}

		/// <summary>
		/// Twelve columns, 0 to 11. Columns 3, 5, 9, 10 and 11 are UTF-8 text that the helper
		/// methods below parse as numbers or comma-separated lists. Column 1 is read as unsigned
		/// 64-bit.
		/// </summary>
		public void Parse (object[] obj)
		{
			digest_id = Convert.ToInt32 (obj [0]);
			secretary_card_id = Convert.ToUInt64 (obj [1]);
			secretary_condition = Convert.ToInt32 (obj [2]);
			secretary_skill = System.Text.Encoding.UTF8.GetString (obj [3] as byte[]);
			my_condition = Convert.ToInt32 (obj [4]);
			my_skill = System.Text.Encoding.UTF8.GetString (obj [5] as byte[]);
			my_player_index = Convert.ToInt32 (obj [6]);
			ining_number = Convert.ToInt32 (obj [7]);
			scene_id = Convert.ToInt32 (obj [8]);
			ball_count = System.Text.Encoding.UTF8.GetString (obj [9] as byte[]);
			runner = System.Text.Encoding.UTF8.GetString (obj [10] as byte[]);
			score_change = System.Text.Encoding.UTF8.GetString (obj [11] as byte[]);
		}

		/// <summary>
		/// Parses the ball_count text as one int and falls back to 0 when parsing fails. For
		/// example, "2" gives 2, while "" or "2,1" gives 0.
		/// </summary>
		public int GetBallCount () {
			int result;
			if (Int32.TryParse (ball_count, out result)) {
				return result;
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Uses the same rule on runner: the text must be a single integer, and anything else gives
		/// 0.
		/// </summary>
		public int GetRunnerCount () {
			int result;
			if (Int32.TryParse (runner, out result)) {
				return result;
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Searches the current user's card list, read from the shared app instance at call time,
		/// for the first card whose Index equals my_player_index. Array.Find returns null when
		/// there is no match, and that case is reported as ID 0.
		/// </summary>
		public UInt64 GetMyTeamPlayerID () {
			OwnPlayerCard card = Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == my_player_index);
			if (card == null) {
				return 0;
			}
			return card.ID;
		}

		/// <summary>
		/// Wraps scene_id in a one-element array, so callers always get exactly one entry.
		/// </summary>
		public int[] GetPbp () {
			return new int[] {scene_id};
		}

		/// <summary>
		/// Splits score_change on commas into a fixed four-slot array. Each piece that parses goes
		/// to its position, and pieces that fail become 0. For example, "3,1" gives [3,1,0,0],
		/// "3,x" gives [3,0,0,0], and "" gives all zeros, because Split returns a single empty
		/// piece.
		/// </summary>
		public int[] GetScore () {
			string[] split = score_change.Split(',');
			int[] results = new int[4];
			for (int i = 0; i < split.Length; i++) {
				int result;
				if (Int32.TryParse (split[i], out result)) {
					results[i] = result;
				} else {
					results[i] = 0;
				}
			}
			return results;
		}

		/// <summary>
		/// GetMyPlayerSkill and GetSecretaryPlayerSkill share one parser and differ only in which
		/// text column they pass.
		/// </summary>
		public int[] GetMyPlayerSkill () {
			return GetSkillArray(my_skill);
		}

		public int[] GetSecretaryPlayerSkill () {
			return GetSkillArray(secretary_skill);
		}

		/// <summary>
		/// Unlike GetScore, pieces that fail to parse are dropped, not zeroed, so the result length
		/// varies and the order is kept. For example, "12,,7" gives [12,7], and "" gives an empty
		/// array.
		/// </summary>
		private int[] GetSkillArray (string skillStr) {
			string[] split = skillStr.Split(',');
			List<int> skilllist = new List<int>();
			for (int i = 0; i < split.Length; i++) {
				int result;
				if (Int32.TryParse (split[i], out result)) {
					skilllist.Add(result);
				} else {
				}
			}
			return skilllist.ToArray();
		}
	}

	/*
	 * 試合結果演出用リスト
	 */
	public class Tm_digest_list : IMsgPack
	{
		public Tm_digest_list_list[] items;

		public Tm_digest_list () {
		}

		public void Parse (object[] obj)
		{
			// Same wrapper pattern, with the eight-column digest row as the type argument.
			items = MsgPackHelper.ParseArrayList<Tm_digest_list_list> (obj);
		}
	}

	public class Tm_digest_list_list : IMsgPack
	{
		public int pbp_id;
		public int result_id;
		public int action_id_0;
		public int action_id_1;
		public int action_id_2;
		public int action_id_3;
		public int action_id_4;
		public int team_color_type;

		public Tm_digest_list_list () {
		}

		/// <summary>
		/// Eight numeric columns. pbp_id and result_id come first at 0 and 1, the five action slots
		/// take 2 to 6 in order, and team_color_type is last at 7.
		/// </summary>
		public void Parse (object[] obj)
		{
			pbp_id = Convert.ToInt32 (obj [0]);
			result_id = Convert.ToInt32 (obj [1]);
			action_id_0 = Convert.ToInt32 (obj [2]);
			action_id_1 = Convert.ToInt32 (obj [3]);
			action_id_2 = Convert.ToInt32 (obj [4]);
			action_id_3 = Convert.ToInt32 (obj [5]);
			action_id_4 = Convert.ToInt32 (obj [6]);
			team_color_type = Convert.ToInt32 (obj [7]);
		}
	}
}
