/*
 * Parses mission, NPC team, tutorial game and scoreboard master tables from MessagePack rows. Each
 * wrapper hands its object array to MsgPackHelper.ParseArrayList and stores the rows in items,
 * while each row class reads its columns by fixed index. The tutorial game rows go further: they
 * expose the batting-first flag as a bool. They also turn comma-separated color strings into
 * integer arrays through a private static helper, which callers reach through two instance
 * methods.
 */
namespace PELDETRO.Net
{
	/// <summary>ミッションのスケジュール</summary>
	public class Tm_mission_schedule : IMsgPack
	{
		public Tm_mission_schedule_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_mission_schedule_list>(obj);
		}
	}

	public class Tm_mission_schedule_list : IMsgPack
	{
		public int mission_id;
		public int paragraph;
		public int game;
		public int vs_h;
		public int vs_v;
		public int clear_bonus_yp;

		/// <summary>
		/// Six integer columns in fixed order. A shorter row throws IndexOutOfRangeException
		/// partway through, leaving the fields before the failing index already assigned.
		/// </summary>
		public void Parse(object[] obj)
		{
			mission_id = System.Convert.ToInt32(obj[0]);
			paragraph = System.Convert.ToInt32(obj[1]);
			game = System.Convert.ToInt32(obj[2]);
			vs_h = System.Convert.ToInt32(obj[3]);
			vs_v = System.Convert.ToInt32(obj[4]);
			clear_bonus_yp = System.Convert.ToInt32(obj[5]);
		}
	}

	/// <summary>ミッションの演出</summary>
	public class Tm_mission_effect_control : IMsgPack
	{
		public Tm_mission_effect_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_mission_effect_control_list>(obj);
		}
	}

	public class Tm_mission_effect_control_list : IMsgPack
	{
		public int mission_event_id;
		public int rate_0;
		public int rate_1;
		public int rate_2;
		public int rate_3;
		public int rate_4;
		public int rate_5;

		/// <summary>
		/// The six rate columns follow the event id at indices 1 to 6. They are stored as separate
		/// fields, so code that needs them as a set has to gather them itself.
		/// </summary>
		public void Parse(object[] obj)
		{
			mission_event_id = System.Convert.ToInt32(obj[0]);
			rate_0 = System.Convert.ToInt32(obj[1]);
			rate_1 = System.Convert.ToInt32(obj[2]);
			rate_2 = System.Convert.ToInt32(obj[3]);
			rate_3 = System.Convert.ToInt32(obj[4]);
			rate_4 = System.Convert.ToInt32(obj[5]);
			rate_5 = System.Convert.ToInt32(obj[6]);
		}
	}

	/// <summary>ミッションで得られる選手カード</summary>
	public class Tm_mission_get_players_card_list : IMsgPack
	{
		public Tm_mission_get_players_card_list_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_mission_get_players_card_list_list>(obj);
		}
	}

	public class Tm_mission_get_players_card_list_list : IMsgPack
	{
		public ulong players_template_id;
		public int rarity;
		public int is_impossible;
		public int now_printing_flag;

		public void Parse(object[] obj)
		{
			// The template id uses ToUInt64, so a negative cell throws OverflowException rather
			// than wrapping.
			players_template_id = System.Convert.ToUInt64(obj[0]);
			rarity = System.Convert.ToInt32(obj[1]);
			is_impossible = System.Convert.ToInt32(obj[2]);
			now_printing_flag = System.Convert.ToInt32(obj[3]);
		}
	}

	/// <summary>NPCチーム</summary>
	public class Tm_npc_team_control : IMsgPack
	{
		public Tm_npc_team_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_npc_team_control_list>(obj);
		}
	}

	public class Tm_npc_team_control_list : IMsgPack
	{
		public int npc_team_id;
		public int pb_team_id;
		public int lv;
		public int team_value;

		public void Parse(object[] obj)
		{
			npc_team_id = System.Convert.ToInt32(obj[0]);
			pb_team_id = System.Convert.ToInt32(obj[1]);
			lv = System.Convert.ToInt32(obj[2]);
			team_value = System.Convert.ToInt32(obj[3]);
		}
	}

	/// <summary>NPCチーム名</summary>
	public class Tm_npc_team_name : IMsgPack
	{
		public Tm_npc_team_name_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_npc_team_name_list>(obj);
		}
	}

	public class Tm_npc_team_name_list : IMsgPack
	{
		public int npc_team_id;
		public string npc_team_name;

		public void Parse(object[] obj)
		{
			npc_team_id = System.Convert.ToInt32(obj[0]);
			npc_team_name = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
		}
	}

	/// <summary>試合(チュートリアル)</summary>
	public class Tm_game_control : IMsgPack
	{
		public Tm_game_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_game_control_list>(obj);
		}
	}

	public class Tm_game_control_list : IMsgPack
	{
		public int scoreboard_id;
		public int is_my_team_fast;
		public int secretary_team_id;
		public string secretary_team_name;
		public string short_team_name;
		public ulong secretary_leader_card_id;
		public string my_team_color;
		public string secretary_team_color;

		/// <summary>
		/// Numeric and string columns are interleaved, so each index must match the column's type.
		/// A number at a string index makes the as cast yield null and GetString throw.
		/// </summary>
		public void Parse(object[] obj)
		{
			scoreboard_id = System.Convert.ToInt32(obj[0]);
			is_my_team_fast = System.Convert.ToInt32(obj[1]);
			secretary_team_id = System.Convert.ToInt32(obj[2]);
			secretary_team_name = System.Text.Encoding.UTF8.GetString(obj[3] as byte[]);
			short_team_name = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
			secretary_leader_card_id = System.Convert.ToUInt64(obj[5]);
			my_team_color = System.Text.Encoding.UTF8.GetString(obj[6] as byte[]);
			secretary_team_color = System.Text.Encoding.UTF8.GetString(obj[7] as byte[]);
		}

		/// <summary>自チームが先攻かどうか</summary>
		public bool IsMyTeamFast { get { return is_my_team_fast != 0; } }

		/// <summary>
		/// Both color getters parse the stored string on every call and return a new array each
		/// time.
		/// </summary>
		public int[] GetMyTeamColorArray() { return ToColorArray(my_team_color); }

		public int[] GetSecretaryTeamColorArray() { return ToColorArray(secretary_team_color); }

		/// <summary>"1,2,0" 形式のチームカラーIDを配列に</summary>
		static int[] ToColorArray(string colors)
		{
			// Null or empty input yields an empty array instead of an error.
			if (string.IsNullOrEmpty(colors)) {
				return new int[0];
			}
			// Each comma-separated piece is trimmed and converted, so "1, 2,0" gives {1, 2, 0}. A
			// trailing comma leaves an empty piece, and Convert.ToInt32 then throws
			// FormatException.
			return System.Array.ConvertAll(colors.Split(','), s => System.Convert.ToInt32(s.Trim()));
		}
	}

	/// <summary>スコアボード</summary>
	public class Tm_scoreboard_control : IMsgPack
	{
		/// <summary>
		/// Rows are built by MsgPackHelper.ParseArrayList for the Tm_scoreboard_control_list type,
		/// following the same pattern as the other tables.
		/// </summary>
		public Tm_scoreboard_control_list[] items;

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_scoreboard_control_list>(obj);
		}
	}
}
