/*
 * Parses item-related master tables from MessagePack rows: item settings, item names and texts,
 * item gacha entries and medal shop entries. Each wrapper passes its object array to
 * MsgPackHelper.ParseArrayList and stores the returned rows in items. Each row class copies
 * columns by fixed index, converting numbers with System.Convert and byte-array columns with
 * UTF-8. No row class here adds logic beyond this copying, so the column order in Parse is the
 * only contract with the data.
 */
namespace PELDETRO.Net
{
	/// <summary>アイテム</summary>
	public class Tm_item_use : IMsgPack
	{
		public Tm_item_use_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_item_use_list>(obj);
		}
	}

	public class Tm_item_use_list : IMsgPack
	{
		public int item_template_id;
		public int item_use_type;
		public int category;
		public int item_count_max;
		public int item_value_0;
		public int item_value_1;
		public int sale_value;
		public int count_1day;
		public int view_priority;
		public int view_fix;
		public int is_get_all;

		/// <summary>
		/// Needs at least eleven columns. Convert.ToInt32 turns a null cell into 0 but throws
		/// OverflowException for values outside the int range.
		/// </summary>
		public void Parse(object[] obj)
		{
			item_template_id = System.Convert.ToInt32(obj[0]);
			item_use_type = System.Convert.ToInt32(obj[1]);
			category = System.Convert.ToInt32(obj[2]);
			item_count_max = System.Convert.ToInt32(obj[3]);
			item_value_0 = System.Convert.ToInt32(obj[4]);
			item_value_1 = System.Convert.ToInt32(obj[5]);
			sale_value = System.Convert.ToInt32(obj[6]);
			count_1day = System.Convert.ToInt32(obj[7]);
			view_priority = System.Convert.ToInt32(obj[8]);
			view_fix = System.Convert.ToInt32(obj[9]);
			is_get_all = System.Convert.ToInt32(obj[10]);
		}
	}

	/// <summary>アイテム名</summary>
	public class Tm_item_use_name : IMsgPack
	{
		public Tm_item_use_name_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_item_use_name_list>(obj);
		}
	}

	public class Tm_item_use_name_list : IMsgPack
	{
		public int item_template_id;
		public string item_use_name;
		public string item_use_text;

		public void Parse(object[] obj)
		{
			item_template_id = System.Convert.ToInt32(obj[0]);
			// Name and description are both decoded from UTF-8 bytes; a cell that is not a byte
			// array makes GetString throw.
			item_use_name = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			item_use_text = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
		}
	}

	/// <summary>アイテムガチャ</summary>
	public class Tm_item_gacha_control : IMsgPack
	{
		public Tm_item_gacha_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_item_gacha_control_list>(obj);
		}
	}

	public class Tm_item_gacha_control_list : IMsgPack
	{
		public int item_gacha_id;
		public int item_gacha_type;
		public int category;

		public void Parse(object[] obj)
		{
			item_gacha_id = System.Convert.ToInt32(obj[0]);
			item_gacha_type = System.Convert.ToInt32(obj[1]);
			category = System.Convert.ToInt32(obj[2]);
		}
	}

	/// <summary>メダルショップ</summary>
	public class Tm_medal_shop_list : IMsgPack
	{
		public Tm_medal_shop_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_medal_shop_list_list>(obj);
		}
	}

	public class Tm_medal_shop_list_list : IMsgPack
	{
		public int item_template_id;
		public int count_1day;
		public int limited_shop_count;
		public int league_level_min;
		public int league_level_max;
		public string img_url;

		/// <summary>
		/// Reads six columns; the image address at index 5 is the only string and is decoded from
		/// UTF-8 bytes.
		/// </summary>
		public void Parse(object[] obj)
		{
			item_template_id = System.Convert.ToInt32(obj[0]);
			count_1day = System.Convert.ToInt32(obj[1]);
			limited_shop_count = System.Convert.ToInt32(obj[2]);
			league_level_min = System.Convert.ToInt32(obj[3]);
			league_level_max = System.Convert.ToInt32(obj[4]);
			img_url = System.Text.Encoding.UTF8.GetString(obj[5] as byte[]);
		}
	}
}
