/*
 * Holds master tables for card sale values, skill frame release costs and the team, player and
 * organization rank thresholds. Containers pass their array to MsgPackHelper.ParseArrayList to
 * fill items, and each row reads integer columns by fixed position. The three rank tables share
 * one two-column layout: rank_table_id followed by maximum_value.
 */
namespace PELDETRO.Net
{
	/// <summary>カード売却額</summary>
	public class Tm_sale_card_calc : IMsgPack
	{
		public Tm_sale_card_calc_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_sale_card_calc_list>(obj);
		}
	}

	public class Tm_sale_card_calc_list : IMsgPack
	{
		/// <summary>
		/// Twenty-two columns: players_coefficient, then three groups of seven, each ordered by the
		/// suffixes n, r, g, s, ss, us, le.
		/// </summary>
		public int players_coefficient;
		public int standard_players_n;
		public int standard_players_r;
		public int standard_players_g;
		public int standard_players_s;
		public int standard_players_ss;
		public int standard_players_us;
		public int standard_players_le;
		public int rate_skill_players_n;
		public int rate_skill_players_r;
		public int rate_skill_players_g;
		public int rate_skill_players_s;
		public int rate_skill_players_ss;
		public int rate_skill_players_us;
		public int rate_skill_players_le;
		public int rate_lv_players_n;
		public int rate_lv_players_r;
		public int rate_lv_players_g;
		public int rate_lv_players_s;
		public int rate_lv_players_ss;
		public int rate_lv_players_us;
		public int rate_lv_players_le;

		public void Parse(object[] obj)
		{
			// The groups start at column 1 for standard_players_*, column 8 for
			// rate_skill_players_* and column 15 for rate_lv_players_*; for example,
			// rate_skill_players_s is 8 + 3 = column 11.
			players_coefficient = System.Convert.ToInt32(obj[0]);
			standard_players_n = System.Convert.ToInt32(obj[1]);
			standard_players_r = System.Convert.ToInt32(obj[2]);
			standard_players_g = System.Convert.ToInt32(obj[3]);
			standard_players_s = System.Convert.ToInt32(obj[4]);
			standard_players_ss = System.Convert.ToInt32(obj[5]);
			standard_players_us = System.Convert.ToInt32(obj[6]);
			// standard_players_le, the last of its group, is column 7, one before
			// rate_skill_players_n.
			standard_players_le = System.Convert.ToInt32(obj[7]);
			rate_skill_players_n = System.Convert.ToInt32(obj[8]);
			rate_skill_players_r = System.Convert.ToInt32(obj[9]);
			rate_skill_players_g = System.Convert.ToInt32(obj[10]);
			rate_skill_players_s = System.Convert.ToInt32(obj[11]);
			rate_skill_players_ss = System.Convert.ToInt32(obj[12]);
			rate_skill_players_us = System.Convert.ToInt32(obj[13]);
			rate_skill_players_le = System.Convert.ToInt32(obj[14]);
			rate_lv_players_n = System.Convert.ToInt32(obj[15]);
			rate_lv_players_r = System.Convert.ToInt32(obj[16]);
			rate_lv_players_g = System.Convert.ToInt32(obj[17]);
			rate_lv_players_s = System.Convert.ToInt32(obj[18]);
			rate_lv_players_ss = System.Convert.ToInt32(obj[19]);
			rate_lv_players_us = System.Convert.ToInt32(obj[20]);
			rate_lv_players_le = System.Convert.ToInt32(obj[21]);
		}
	}

	/// <summary>スキル枠拡張</summary>
	public class Tm_release_skill_frame_calc : IMsgPack
	{
		public Tm_release_skill_frame_calc_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_release_skill_frame_calc_list>(obj);
		}
	}

	public class Tm_release_skill_frame_calc_list : IMsgPack
	{
		/// <summary>
		/// Six columns: the three release_item values at 0..2, then the three release_point values
		/// at 3..5, so release_point_k is column k + 2.
		/// </summary>
		public int release_item_1;
		public int release_item_2;
		public int release_item_3;
		public int release_point_1;
		public int release_point_2;
		public int release_point_3;

		public void Parse(object[] obj)
		{
			// Convert.ToInt32 maps a null column to 0 instead of throwing.
			release_item_1 = System.Convert.ToInt32(obj[0]);
			release_item_2 = System.Convert.ToInt32(obj[1]);
			release_item_3 = System.Convert.ToInt32(obj[2]);
			release_point_1 = System.Convert.ToInt32(obj[3]);
			release_point_2 = System.Convert.ToInt32(obj[4]);
			release_point_3 = System.Convert.ToInt32(obj[5]);
		}
	}

	/// <summary>チーム戦力ランク</summary>
	public class Tm_rank_table_team_common : IMsgPack
	{
		public Tm_rank_table_team_common_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_rank_table_team_common_list>(obj);
		}
	}

	public class Tm_rank_table_team_common_list : IMsgPack
	{
		public int rank_table_id;
		public int maximum_value;

		public void Parse(object[] obj)
		{
			// rank_table_id is at column 0 and maximum_value at column 1; a one-element row throws
			// IndexOutOfRangeException after rank_table_id has already been set.
			rank_table_id = System.Convert.ToInt32(obj[0]);
			maximum_value = System.Convert.ToInt32(obj[1]);
		}
	}

	/// <summary>選手ランク</summary>
	public class Tm_rank_table_players_common : IMsgPack
	{
		public Tm_rank_table_players_common_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_rank_table_players_common_list>(obj);
		}
	}

	public class Tm_rank_table_players_common_list : IMsgPack
	{
		public int rank_table_id;
		public int maximum_value;

		public void Parse(object[] obj)
		{
			// Uses the same two-column order as Tm_rank_table_team_common_list.
			rank_table_id = System.Convert.ToInt32(obj[0]);
			maximum_value = System.Convert.ToInt32(obj[1]);
		}
	}

	/// <summary>編成ランク</summary>
	public class Tm_rank_table_organization_common : IMsgPack
	{
		public Tm_rank_table_organization_common_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_rank_table_organization_common_list>(obj);
		}
	}

	public class Tm_rank_table_organization_common_list : IMsgPack
	{
		public int rank_table_id;
		public int maximum_value;

		public void Parse(object[] obj)
		{
			// Uses the same two-column order as the team and player rank rows.
			rank_table_id = System.Convert.ToInt32(obj[0]);
			maximum_value = System.Convert.ToInt32(obj[1]);
		}
	}
}
