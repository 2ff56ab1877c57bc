/*
 * Parses owner-versus-event master tables: event schedules with two URL strings, class and rank
 * point ranges, and achievement bonus item rows. Each wrapper stores the rows
 * MsgPackHelper.ParseArrayList builds from the object array, and each row copies its columns by
 * fixed index.
 */
namespace PELDETRO.Net
{
	/// <summary>オーナー対抗戦</summary>
	public class Tm_owner_vs_control : IMsgPack
	{
		public Tm_owner_vs_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_owner_vs_control_list>(obj);
		}
	}

	public class Tm_owner_vs_control_list : IMsgPack
	{
		public int owner_vs_id;
		public int is_impossible;
		public ulong start_day;
		public ulong end_day;
		public ulong delay_day;
		public string url_bonus2;
		public string banner_url_bonus2;

		/// <summary>
		/// The three day columns are read as unsigned 64-bit values, so a negative cell throws
		/// OverflowException; the two string columns must be UTF-8 byte arrays.
		/// </summary>
		public void Parse(object[] obj)
		{
			owner_vs_id = System.Convert.ToInt32(obj[0]);
			is_impossible = System.Convert.ToInt32(obj[1]);
			start_day = System.Convert.ToUInt64(obj[2]);
			end_day = System.Convert.ToUInt64(obj[3]);
			delay_day = System.Convert.ToUInt64(obj[4]);
			url_bonus2 = System.Text.Encoding.UTF8.GetString(obj[5] as byte[]);
			banner_url_bonus2 = System.Text.Encoding.UTF8.GetString(obj[6] as byte[]);
		}

		/// <summary>
		/// Only the day fields get properties; the id, flag and URL fields are read directly as
		/// public fields.
		/// </summary>
		public ulong StartDay { get { return start_day; } }
		public ulong EndDay { get { return end_day; } }
		public ulong DelayDay { get { return delay_day; } }
	}

	/// <summary>オーナー対抗戦のクラス昇降格</summary>
	public class Tm_owner_vs_up_down_control : IMsgPack
	{
		public Tm_owner_vs_up_down_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_owner_vs_up_down_control_list>(obj);
		}
	}

	public class Tm_owner_vs_up_down_control_list : IMsgPack
	{
		public int class_rank_id;
		public int class_id;
		public int rank_id;
		public int point_min;
		public int point_max;

		/// <summary>
		/// point_min and point_max are copied as given; nothing here checks that the minimum does
		/// not exceed the maximum.
		/// </summary>
		public void Parse(object[] obj)
		{
			class_rank_id = System.Convert.ToInt32(obj[0]);
			class_id = System.Convert.ToInt32(obj[1]);
			rank_id = System.Convert.ToInt32(obj[2]);
			point_min = System.Convert.ToInt32(obj[3]);
			point_max = System.Convert.ToInt32(obj[4]);
		}
	}

	/// <summary>オーナー対抗戦の実績ボーナス</summary>
	public class Tm_owner_vs_achievement_bonus : IMsgPack
	{
		public Tm_owner_vs_achievement_bonus_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_owner_vs_achievement_bonus_list>(obj);
		}
	}

	public class Tm_owner_vs_achievement_bonus_list : IMsgPack
	{
		public int owner_vs_id;
		public int bonus_type;
		public int ranking_value;
		public int item_template_id;
		public int item_count;

		public void Parse(object[] obj)
		{
			// Nothing here enforces a unique owner_vs_id, so several bonus rows may carry the same
			// id with different bonus types or ranking values.
			owner_vs_id = System.Convert.ToInt32(obj[0]);
			bonus_type = System.Convert.ToInt32(obj[1]);
			ranking_value = System.Convert.ToInt32(obj[2]);
			item_template_id = System.Convert.ToInt32(obj[3]);
			item_count = System.Convert.ToInt32(obj[4]);
		}
	}
}
