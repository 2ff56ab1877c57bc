/*
 * Holds four event master tables in the same container-and-row pattern: raid events, raid opponent
 * teams, ab_explosion events and ab_explosion settings. Each container hands its rows to
 * MsgPackHelper.ParseArrayList, and each row's Parse reads cells by fixed position through
 * System.Convert. The event control rows carry start, end and delay times that YTSParams compares
 * against server time. YTSParams reads the settings table as a single row.
 */
namespace PELDETRO.Net
{
	/// <summary>レイドイベント</summary>
	public class Tm_raid_control : IMsgPack
	{
		public Tm_raid_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_raid_control_list>(obj);
		}
	}

	public class Tm_raid_control_list : IMsgPack
	{
		public int raid_template_id;
		public int is_impossible;
		public ulong start_day;
		public ulong end_day;
		/// <summary>
		/// YTSParams passes delay_day, not end_day, as the end bound when picking the current raid,
		/// so an event stays current until the delay, and 0 means no end. ToUInt64 throws
		/// OverflowException on a negative cell.
		/// </summary>
		public ulong delay_day;
		public int gacha_version;

		public void Parse(object[] obj)
		{
			raid_template_id = System.Convert.ToInt32(obj[0]);
			is_impossible = System.Convert.ToInt32(obj[1]);
			start_day = System.Convert.ToUInt64(obj[2]);
			end_day = System.Convert.ToUInt64(obj[3]);
			delay_day = System.Convert.ToUInt64(obj[4]);
			gacha_version = System.Convert.ToInt32(obj[5]);
		}
	}

	/// <summary>レイドの対戦チーム</summary>
	public class Tm_raid_team_control : IMsgPack
	{
		public Tm_raid_team_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_raid_team_control_list>(obj);
		}
	}

	public class Tm_raid_team_control_list : IMsgPack
	{
		public int raid_template_id;
		public int npc_team_id;
		public int team_type;
		public int pb_team_id;
		public int scout_point_rate;

		public void Parse(object[] obj)
		{
			// Rows are keyed by the pair raid_template_id and npc_team_id, since GetRaidTeamInfo
			// matches both.
			raid_template_id = System.Convert.ToInt32(obj[0]);
			npc_team_id = System.Convert.ToInt32(obj[1]);
			team_type = System.Convert.ToInt32(obj[2]);
			pb_team_id = System.Convert.ToInt32(obj[3]);
			scout_point_rate = System.Convert.ToInt32(obj[4]);
		}
	}

	/// <summary>能力開花イベント</summary>
	public class Tm_ab_explosion_control : IMsgPack
	{
		public Tm_ab_explosion_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_ab_explosion_control_list>(obj);
		}
	}

	public class Tm_ab_explosion_control_list : IMsgPack
	{
		public int ab_explosion_id;
		public int is_impossible;
		public ulong start_day;
		public ulong end_day;
		public ulong delay_day;

		public void Parse(object[] obj)
		{
			ab_explosion_id = System.Convert.ToInt32(obj[0]);
			is_impossible = System.Convert.ToInt32(obj[1]);
			start_day = System.Convert.ToUInt64(obj[2]);
			end_day = System.Convert.ToUInt64(obj[3]);
			delay_day = System.Convert.ToUInt64(obj[4]);
		}
	}

	/// <summary>能力開花の設定</summary>
	public class Tm_ab_explosion_parameter_control : IMsgPack
	{
		public Tm_ab_explosion_parameter_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_ab_explosion_parameter_control_list>(obj);
		}
	}

	public class Tm_ab_explosion_parameter_control_list : IMsgPack
	{
		public int challenge_history_list_value;
		public int reset_need_value_yp;
		public int reset_need_value_ticket;
		public int share_num;

		public void Parse(object[] obj)
		{
			// Only the first row of this table is used, through GetBurstParamControl.
			challenge_history_list_value = System.Convert.ToInt32(obj[0]);
			reset_need_value_yp = System.Convert.ToInt32(obj[1]);
			reset_need_value_ticket = System.Convert.ToInt32(obj[2]);
			share_num = System.Convert.ToInt32(obj[3]);
		}
	}
}
