/*
 * Holds box gacha master tables: each container parses its array through
 * MsgPackHelper.ParseArrayList, and each row reads its columns at fixed positions.
 */
namespace PELDETRO.Net
{
	/// <summary>ボックスガチャ管理</summary>
	public class Tm_box_gacha_management : IMsgPack
	{
		public Tm_box_gacha_management_list[] items;

		public void Parse(object[] obj)
		{
			// Rows are Tm_box_gacha_management_list values, built by ParseArrayList from obj.
			items = MsgPackHelper.ParseArrayList<Tm_box_gacha_management_list>(obj);
		}
	}

	/// <summary>ボックスガチャの排出</summary>
	public class Tm_box_gacha_get_card_control : IMsgPack
	{
		public Tm_box_gacha_get_card_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_box_gacha_get_card_control_list>(obj);
		}
	}

	public class Tm_box_gacha_get_card_control_list : IMsgPack
	{
		public int version;
		public int gacha_type;
		public int gacha_template_id;
		public int use_value;

		public void Parse(object[] obj)
		{
			// Four integer columns in order: version, gacha_type, gacha_template_id and use_value.
			version = System.Convert.ToInt32(obj[0]);
			gacha_type = System.Convert.ToInt32(obj[1]);
			gacha_template_id = System.Convert.ToInt32(obj[2]);
			use_value = System.Convert.ToInt32(obj[3]);
		}
	}

	/// <summary>ボックスガチャのリーダーカード</summary>
	public class Tm_box_gacha_get_special_card_list_0 : IMsgPack
	{
		public Tm_box_gacha_get_special_card_list_0_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_box_gacha_get_special_card_list_0_list>(obj);
		}
	}

	public class Tm_box_gacha_get_special_card_list_0_list : IMsgPack
	{
		public ulong card_id;
		public int view_priority;
		public int stock;
		public int rarity;

		public void Parse(object[] obj)
		{
			// card_id is read as a 64-bit unsigned value with ToUInt64, which throws
			// OverflowException on a negative number; the other three columns are int.
			card_id = System.Convert.ToUInt64(obj[0]);
			view_priority = System.Convert.ToInt32(obj[1]);
			stock = System.Convert.ToInt32(obj[2]);
			rarity = System.Convert.ToInt32(obj[3]);
		}
	}
}
