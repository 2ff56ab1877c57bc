/*
 * Holds miscellaneous control master tables: global counts, My Page icon periods, invitation
 * campaigns, login bonus steps, local notification texts, and recommended names with NG words.
 * Each container hands its array to MsgPackHelper.ParseArrayList to fill items. Each row reads its
 * columns at fixed positions: integers through Convert.ToInt32, 64-bit day values through
 * Convert.ToUInt64, and strings as UTF-8 from byte arrays.
 */
namespace PELDETRO.Net
{
	/// <summary>全体設定</summary>
	public class Tm_parameter_control : IMsgPack
	{
		public Tm_parameter_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_parameter_control_list>(obj);
		}
	}

	public class Tm_parameter_control_list : IMsgPack
	{
		/// <summary>
		/// These counts are read as plain ints, and no range is checked while parsing.
		/// </summary>
		public int compose_card_count;
		public int sale_card_count;
		public int presentbox_sale_count;
		public int presentbox_scout_all_count;
		public int secretary_quest_list_count;

		public void Parse(object[] obj)
		{
			// Five integer columns, from compose_card_count first to secretary_quest_list_count
			// last.
			compose_card_count = System.Convert.ToInt32(obj[0]);
			sale_card_count = System.Convert.ToInt32(obj[1]);
			presentbox_sale_count = System.Convert.ToInt32(obj[2]);
			presentbox_scout_all_count = System.Convert.ToInt32(obj[3]);
			secretary_quest_list_count = System.Convert.ToInt32(obj[4]);
		}
	}

	/// <summary>マイページのアイコン</summary>
	public class Tm_icon_control : IMsgPack
	{
		public Tm_icon_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_icon_control_list>(obj);
		}
	}

	public class Tm_icon_control_list : IMsgPack
	{
		public int icon_id;
		public int is_impossible;
		public int view_priority;
		public ulong start_day;
		public ulong end_day;
		public ulong start_day_new;
		public ulong end_day_new;
		public ulong start_day_sale;
		public ulong end_day_sale;
		public ulong start_day_event;
		public ulong end_day_event;

		public void Parse(object[] obj)
		{
			// Eleven columns: icon_id, is_impossible and view_priority, then four start/end pairs
			// at columns 3-4, 5-6, 7-8 and 9-10 for the base, new, sale and event periods.
			icon_id = System.Convert.ToInt32(obj[0]);
			is_impossible = System.Convert.ToInt32(obj[1]);
			view_priority = System.Convert.ToInt32(obj[2]);
			// Day columns go through ToUInt64, which throws OverflowException on a negative value.
			start_day = System.Convert.ToUInt64(obj[3]);
			end_day = System.Convert.ToUInt64(obj[4]);
			start_day_new = System.Convert.ToUInt64(obj[5]);
			end_day_new = System.Convert.ToUInt64(obj[6]);
			start_day_sale = System.Convert.ToUInt64(obj[7]);
			end_day_sale = System.Convert.ToUInt64(obj[8]);
			start_day_event = System.Convert.ToUInt64(obj[9]);
			// end_day_event is the last of the eleven columns; a ten-element row throws
			// IndexOutOfRangeException here, after the other fields have been set.
			end_day_event = System.Convert.ToUInt64(obj[10]);
		}
	}

	/// <summary>招待キャンペーン</summary>
	public class Tm_invite_management : IMsgPack
	{
		public Tm_invite_management_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_invite_management_list>(obj);
		}
	}

	public class Tm_invite_management_list : IMsgPack
	{
		public int invite_id;
		public int is_impossible;
		public ulong start_day;
		public ulong end_day;
		public int invite_max_count;
		public int point_prize_id;
		public int point_prize_count;
		public int manager_coach_prize_id;
		public int manager_coach_prize_count;
		public int manager_coach_prize_lot;
		public int item_prize_id_0;
		public int item_prize_count_0;
		public int item_prize_id_1;
		public int item_prize_count_1;
		public int item_prize_id_2;
		public int item_prize_count_2;
		public int item_prize_lot;
		public int was_point_prize_id;
		public int was_point_prize_count;
		public int was_manager_coach_prize_id;
		public int was_manager_coach_prize_count;
		public int was_manager_coach_prize_lot;
		public int was_item_prize_id_0;
		public int was_item_prize_count_0;
		public int was_item_prize_id_1;
		public int was_item_prize_count_1;
		public int was_item_prize_id_2;
		public int was_item_prize_count_2;
		public int was_item_prize_lot;

		public void Parse(object[] obj)
		{
			invite_id = System.Convert.ToInt32(obj[0]);
			is_impossible = System.Convert.ToInt32(obj[1]);
			// start_day and end_day are the only ulong columns here; the remaining twenty-seven
			// are int.
			start_day = System.Convert.ToUInt64(obj[2]);
			end_day = System.Convert.ToUInt64(obj[3]);
			invite_max_count = System.Convert.ToInt32(obj[4]);
			// Columns 5..16 form one prize set: a point prize, a manager/coach prize with a lot
			// value, three item id/count pairs, and an item lot.
			point_prize_id = System.Convert.ToInt32(obj[5]);
			point_prize_count = System.Convert.ToInt32(obj[6]);
			manager_coach_prize_id = System.Convert.ToInt32(obj[7]);
			manager_coach_prize_count = System.Convert.ToInt32(obj[8]);
			manager_coach_prize_lot = System.Convert.ToInt32(obj[9]);
			item_prize_id_0 = System.Convert.ToInt32(obj[10]);
			item_prize_count_0 = System.Convert.ToInt32(obj[11]);
			item_prize_id_1 = System.Convert.ToInt32(obj[12]);
			item_prize_count_1 = System.Convert.ToInt32(obj[13]);
			item_prize_id_2 = System.Convert.ToInt32(obj[14]);
			item_prize_count_2 = System.Convert.ToInt32(obj[15]);
			item_prize_lot = System.Convert.ToInt32(obj[16]);
			// Columns 17..28 repeat that set with a was_ prefix, each was_ column sitting 12
			// places after its counterpart; for example, was_item_prize_id_1 is at 24 and
			// item_prize_id_1 at 12.
			was_point_prize_id = System.Convert.ToInt32(obj[17]);
			was_point_prize_count = System.Convert.ToInt32(obj[18]);
			was_manager_coach_prize_id = System.Convert.ToInt32(obj[19]);
			was_manager_coach_prize_count = System.Convert.ToInt32(obj[20]);
			was_manager_coach_prize_lot = System.Convert.ToInt32(obj[21]);
			was_item_prize_id_0 = System.Convert.ToInt32(obj[22]);
			was_item_prize_count_0 = System.Convert.ToInt32(obj[23]);
			was_item_prize_id_1 = System.Convert.ToInt32(obj[24]);
			was_item_prize_count_1 = System.Convert.ToInt32(obj[25]);
			was_item_prize_id_2 = System.Convert.ToInt32(obj[26]);
			was_item_prize_count_2 = System.Convert.ToInt32(obj[27]);
			// Reading stops at column 28, so any further elements in the row are ignored.
			was_item_prize_lot = System.Convert.ToInt32(obj[28]);
		}
	}

	/// <summary>ログインボーナス</summary>
	public class Tm_new_login_bonus_control : IMsgPack
	{
		public Tm_new_login_bonus_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_new_login_bonus_control_list>(obj);
		}
	}

	public class Tm_new_login_bonus_control_list : IMsgPack
	{
		public int login_bonus_id;
		public int step;
		/// <summary>
		/// next_bonus_time is an int column, unlike the ulong day columns in the other tables.
		/// </summary>
		public int next_bonus_time;

		public void Parse(object[] obj)
		{
			// Three integer columns: login_bonus_id, step and next_bonus_time.
			login_bonus_id = System.Convert.ToInt32(obj[0]);
			step = System.Convert.ToInt32(obj[1]);
			next_bonus_time = System.Convert.ToInt32(obj[2]);
		}
	}

	/// <summary>ローカル通知の文言</summary>
	public class Tm_local_notification : IMsgPack
	{
		public Tm_local_notification_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_local_notification_list>(obj);
		}
	}

	public class Tm_local_notification_list : IMsgPack
	{
		public int message_id;
		public string message;

		public void Parse(object[] obj)
		{
			message_id = System.Convert.ToInt32(obj[0]);
			// message is UTF-8 text; if the column is not a byte array, the as cast yields null
			// and GetString throws ArgumentNullException.
			message = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
		}
	}

	/// <summary>初期設定の推薦名・NGワード</summary>
	public class Tm_start_edit_name : IMsgPack
	{
		public Tm_start_edit_name_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_start_edit_name_list>(obj);
		}
	}

	public class Tm_start_edit_name_list : IMsgPack
	{
		public string recommendation_team_name;
		public string recommendation_owner_name;
		public string ng_word;

		public void Parse(object[] obj)
		{
			// All three columns are UTF-8 strings, each kept as a single string per row with no
			// splitting here.
			recommendation_team_name = System.Text.Encoding.UTF8.GetString(obj[0] as byte[]);
			recommendation_owner_name = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			ng_word = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
		}
	}
}
