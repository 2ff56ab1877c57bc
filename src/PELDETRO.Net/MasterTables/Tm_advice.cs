/*
 * Holds master tables for advice texts, team-analysis chart limits, quests and league ranking
 * comments, all decoded from MessagePack arrays. Each container's Parse hands the outer array to
 * MsgPackHelper.ParseArrayList, and the returned array of row objects becomes items. Each row's
 * Parse reads its columns by fixed position, converting numbers with Convert and decoding text as
 * UTF-8 from byte arrays. Nothing is looked up by name, so the column order in each row must match
 * the order in which the data was packed.
 */
namespace PELDETRO.Net
{
	/// <summary>秘書のアドバイス</summary>
	public class Tm_advice_list : IMsgPack
	{
		public Tm_advice_list_list[] items;

		/// <summary>
		/// Replaces items wholesale on each call; rows from an earlier parse are not kept.
		/// </summary>
		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_advice_list_list>(obj);
		}
	}

	public class Tm_advice_list_list : IMsgPack
	{
		public int advice_type;
		public int category_id;
		public int value_min;
		public int value_max;
		public string advice_text;

		/// <summary>
		/// Expects at least five elements; a shorter array throws IndexOutOfRangeException at the
		/// first missing index.
		/// </summary>
		public void Parse(object[] obj)
		{
			// Columns 0..3 are integers and column 4 is the text; Convert.ToInt32 throws
			// OverflowException for a value outside the int range.
			advice_type = System.Convert.ToInt32(obj[0]);
			category_id = System.Convert.ToInt32(obj[1]);
			value_min = System.Convert.ToInt32(obj[2]);
			value_max = System.Convert.ToInt32(obj[3]);
			// The as cast yields null for a column that is not a byte array, and
			// Encoding.GetString then throws ArgumentNullException, so a text column must always
			// arrive as raw bytes.
			advice_text = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
		}
	}

	/// <summary>チーム分析のアドバイス</summary>
	public class Tm_advice_analyze_list : IMsgPack
	{
		public Tm_advice_analyze_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_advice_analyze_list_list>(obj);
		}
	}

	/// <summary>
	/// Uses the same five-column layout as Tm_advice_list_list and reads it the same way; only the
	/// container type that holds these rows differs.
	/// </summary>
	public class Tm_advice_analyze_list_list : IMsgPack
	{
		public int advice_type;
		public int category_id;
		public int value_min;
		public int value_max;
		public string advice_text;

		public void Parse(object[] obj)
		{
			advice_type = System.Convert.ToInt32(obj[0]);
			category_id = System.Convert.ToInt32(obj[1]);
			value_min = System.Convert.ToInt32(obj[2]);
			value_max = System.Convert.ToInt32(obj[3]);
			advice_text = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
		}
	}

	/// <summary>チーム分析の上下限</summary>
	public class Tm_advice_analyze_value : IMsgPack
	{
		public Tm_advice_analyze_value_list[] items;

		/// <summary>
		/// Each row of this table is one complete set of eleven chart ranges.
		/// </summary>
		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_advice_analyze_value_list>(obj);
		}
	}

	public class Tm_advice_analyze_value_list : IMsgPack
	{
		/// <summary>
		/// Eleven max/min pairs, with the max of each pair coming before its min in the packed
		/// array.
		/// </summary>
		public int chart_max_1;
		public int chart_min_1;
		public int chart_max_2;
		public int chart_min_2;
		public int chart_max_3;
		public int chart_min_3;
		public int chart_max_4;
		public int chart_min_4;
		public int chart_max_5;
		public int chart_min_5;
		public int chart_max_6;
		public int chart_min_6;
		public int chart_max_7;
		public int chart_min_7;
		public int chart_max_8;
		public int chart_min_8;
		public int chart_max_9;
		public int chart_min_9;
		public int chart_max_10;
		public int chart_min_10;
		public int chart_max_11;
		public int chart_min_11;

		public void Parse(object[] obj)
		{
			// Column 2k-2 is chart_max_k and column 2k-1 is chart_min_k; for chart 6, that means
			// columns 10 and 11.
			chart_max_1 = System.Convert.ToInt32(obj[0]);
			chart_min_1 = System.Convert.ToInt32(obj[1]);
			chart_max_2 = System.Convert.ToInt32(obj[2]);
			chart_min_2 = System.Convert.ToInt32(obj[3]);
			chart_max_3 = System.Convert.ToInt32(obj[4]);
			chart_min_3 = System.Convert.ToInt32(obj[5]);
			chart_max_4 = System.Convert.ToInt32(obj[6]);
			chart_min_4 = System.Convert.ToInt32(obj[7]);
			chart_max_5 = System.Convert.ToInt32(obj[8]);
			chart_min_5 = System.Convert.ToInt32(obj[9]);
			chart_max_6 = System.Convert.ToInt32(obj[10]);
			chart_min_6 = System.Convert.ToInt32(obj[11]);
			chart_max_7 = System.Convert.ToInt32(obj[12]);
			chart_min_7 = System.Convert.ToInt32(obj[13]);
			chart_max_8 = System.Convert.ToInt32(obj[14]);
			chart_min_8 = System.Convert.ToInt32(obj[15]);
			chart_max_9 = System.Convert.ToInt32(obj[16]);
			chart_min_9 = System.Convert.ToInt32(obj[17]);
			chart_max_10 = System.Convert.ToInt32(obj[18]);
			chart_min_10 = System.Convert.ToInt32(obj[19]);
			chart_max_11 = System.Convert.ToInt32(obj[20]);
			chart_min_11 = System.Convert.ToInt32(obj[21]);
		}
	}

	/// <summary>秘書のお願い</summary>
	public class Tm_quest_list : IMsgPack
	{
		public Tm_quest_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_quest_list_list>(obj);
		}
	}

	public class Tm_quest_list_list : IMsgPack
	{
		public int quest_template_id;
		public int secretary_quest_id;
		public int parent_child_id;
		public int quest_category_0;
		public int quest_category_1;
		public int quest_icon_id;
		public int secretary_img_id;
		public int jump_id;
		public int point_prize_id;
		public int point_prize_count;
		public int manager_coach_prize_id;
		public int manager_coach_prize_count;
		public int item_prize_id_0;
		public int item_prize_count_0;
		public string quest_title_text;
		public string condition_text;
		public string quest_comment_text;
		public string jump_text;
		public string detail_url;

		public void Parse(object[] obj)
		{
			// Nineteen columns: fourteen integers at 0..13, then five UTF-8 strings at 14..18.
			quest_template_id = System.Convert.ToInt32(obj[0]);
			secretary_quest_id = System.Convert.ToInt32(obj[1]);
			parent_child_id = System.Convert.ToInt32(obj[2]);
			quest_category_0 = System.Convert.ToInt32(obj[3]);
			quest_category_1 = System.Convert.ToInt32(obj[4]);
			quest_icon_id = System.Convert.ToInt32(obj[5]);
			secretary_img_id = System.Convert.ToInt32(obj[6]);
			jump_id = System.Convert.ToInt32(obj[7]);
			point_prize_id = System.Convert.ToInt32(obj[8]);
			point_prize_count = System.Convert.ToInt32(obj[9]);
			manager_coach_prize_id = System.Convert.ToInt32(obj[10]);
			manager_coach_prize_count = System.Convert.ToInt32(obj[11]);
			item_prize_id_0 = System.Convert.ToInt32(obj[12]);
			item_prize_count_0 = System.Convert.ToInt32(obj[13]);
			quest_title_text = System.Text.Encoding.UTF8.GetString(obj[14] as byte[]);
			condition_text = System.Text.Encoding.UTF8.GetString(obj[15] as byte[]);
			quest_comment_text = System.Text.Encoding.UTF8.GetString(obj[16] as byte[]);
			jump_text = System.Text.Encoding.UTF8.GetString(obj[17] as byte[]);
			// detail_url is decoded like the other texts and is not checked as a URL here.
			detail_url = System.Text.Encoding.UTF8.GetString(obj[18] as byte[]);
		}
	}

	/// <summary>秘書のお願いの管理</summary>
	public class Tm_quest_control : IMsgPack
	{
		public Tm_quest_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_quest_control_list>(obj);
		}
	}

	/// <summary>
	/// Quest control row that also serves as IValiditySettings: only IsImpossible, StartDay, EndDay
	/// and EndTime come from parsed columns, and the other four properties return constant 0.
	/// </summary>
	public class Tm_quest_control_list : IMsgPack, IValiditySettings
	{
		public int secretary_quest_id;
		public int is_impossible;
		public int is_event;
		public ulong start_day;
		public ulong end_day;
		public ulong end_time;

		public void Parse(object[] obj)
		{
			secretary_quest_id = System.Convert.ToInt32(obj[0]);
			is_impossible = System.Convert.ToInt32(obj[1]);
			is_event = System.Convert.ToInt32(obj[2]);
			// The three day and time columns are 64-bit; Convert.ToUInt64 throws OverflowException
			// if one of them arrives negative.
			start_day = System.Convert.ToUInt64(obj[3]);
			end_day = System.Convert.ToUInt64(obj[4]);
			end_time = System.Convert.ToUInt64(obj[5]);
		}

		// 開始時刻・曜日・レベルの制限は無い
		public int IsImpossible { get { return is_impossible; } }
		public ulong StartDay { get { return start_day; } }
		public ulong EndDay { get { return end_day; } }
		public ulong StartTime { get { return 0; } }
		public ulong EndTime { get { return end_time; } }
		public int OfTheWeek { get { return 0; } }
		public int MinLevel { get { return 0; } }
		public int MaxLevel { get { return 0; } }
	}

	/// <summary>リーグレベル順位の秘書コメント</summary>
	public class Tm_league_level_ranking_text_list : IMsgPack
	{
		public Tm_league_level_ranking_text_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_league_level_ranking_text_list_list>(obj);
		}
	}

	public class Tm_league_level_ranking_text_list_list : IMsgPack
	{
		public int rank_min;
		public int rank_max;
		public int secretary_img_id;
		public string text;

		public void Parse(object[] obj)
		{
			// rank_min and rank_max come first, then the image id, then the text, for four columns
			// in all.
			rank_min = System.Convert.ToInt32(obj[0]);
			rank_max = System.Convert.ToInt32(obj[1]);
			secretary_img_id = System.Convert.ToInt32(obj[2]);
			text = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
		}
	}

	/// <summary>リーグレベル順位変動の秘書コメント</summary>
	public class Tm_league_level_ranking_fluctuation_text_list : IMsgPack
	{
		public Tm_league_level_ranking_fluctuation_text_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_league_level_ranking_fluctuation_text_list_list>(obj);
		}
	}

	public class Tm_league_level_ranking_fluctuation_text_list_list : IMsgPack
	{
		public int is_first;
		public int fluctuation_min;
		public int fluctuation_max;
		public int secretary_img_id;
		public string text;

		public void Parse(object[] obj)
		{
			// Five columns: is_first, the fluctuation_min/fluctuation_max pair, the image id, and
			// then the UTF-8 text at column 4.
			is_first = System.Convert.ToInt32(obj[0]);
			fluctuation_min = System.Convert.ToInt32(obj[1]);
			fluctuation_max = System.Convert.ToInt32(obj[2]);
			secretary_img_id = System.Convert.ToInt32(obj[3]);
			text = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
		}
	}
}
