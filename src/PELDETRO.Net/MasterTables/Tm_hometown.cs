/*
 * Parses the hometown master tables. One table maps hometown ids to UTF-8 names, and the other
 * lists per-area rank rows with experience, item id and item count columns. In both,
 * MsgPackHelper.ParseArrayList builds the row list, and each row reads obj by fixed position.
 */
namespace PELDETRO.Net
{
	/// <summary>出身地名</summary>
	public class Tm_hometown_name : IMsgPack
	{
		public Tm_hometown_name_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_hometown_name_list>(obj);
		}
	}

	public class Tm_hometown_name_list : IMsgPack
	{
		public int hometown_id;
		public string hometown_name;

		public void Parse(object[] obj)
		{
			hometown_id = System.Convert.ToInt32(obj[0]);
			// If the name cell is not a byte array, the as cast yields null and GetString throws.
			hometown_name = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
		}
	}

	/// <summary>ホームタウンのランクアップ</summary>
	public class Tm_hometown_lvup_info : IMsgPack
	{
		public Tm_hometown_lvup_info_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_hometown_lvup_info_list>(obj);
		}
	}

	public class Tm_hometown_lvup_info_list : IMsgPack
	{
		public int area_id;
		public int rank;
		public int exp;
		public int item_template_id;
		public int item_count;

		public void Parse(object[] obj)
		{
			area_id = System.Convert.ToInt32(obj[0]);
			rank = System.Convert.ToInt32(obj[1]);
			exp = System.Convert.ToInt32(obj[2]);
			item_template_id = System.Convert.ToInt32(obj[3]);
			item_count = System.Convert.ToInt32(obj[4]);
		}
	}
}
